/*
 * Holds one lazily created NetRoom; double-checked locking on syncRoot stops two concurrent first
 * calls from each creating one.
 */
using UnityEngine;

public class NetRoom
{
	//생성자
	private NetRoom()
	{

	}


	private static NetRoom instance = null;
	private static object syncRoot = new object();
	
	//c#용 싱글톤. .특별히 움직이지 않으면 Thread-safe
	public static NetRoom getInstance
	{
		get 
		{
			if(instance == null)
			{
				lock(syncRoot)
				{
					if (instance == null) 
					{
						instance = new NetRoom();
					}
				}
			}
			
			
			return instance;
		}
	}
}
