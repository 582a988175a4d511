/*
 * Loads clips from Resources/Sounds, indexing strSoundFileName with the SND_ constants. A single
 * looping AudioSource on the manager object plays background music. Each entry also gets its own
 * child object for effects, named by its index. playFX and flushSoundVolume find effect sources by
 * walking those children. Volumes are volBGM and volFX divided by 100, read through
 * Ctrl.theSoundMgr.
 */
using UnityEngine;
public class SoundManager : CustomObject
{
	public const int SND_TITLE				= 0;
	public const int SND_PLAY_BG			= 1;
	public const int SND_BELL				= 2;
	public const int SND_BUTTON				= 3;
	public const int SND_CARDCHANGE			= 4;
	public const int SND_CARDDEAL			= 5;
	public const int SND_CARDGET			= 6;
	public const int SND_LOSE				= 7;
	public const int SND_MISS				= 8;
	public const int SND_POPUP				= 9;
	public const int SND_START				= 10;
	public const int SND_WIN				= 11;
	public const int SND_SLOT_COIN			= 12;
	public const int SND_SLOT_MACHINE		= 13;
	public const int SND_SLOT_JACKPOT		= 14;
	public const int SND_START2				= 15;
	public const int SND_CLEAR				= 16;
	
	public class SoundClip : CustomObject
	{
		private int idx;
		public SoundClip(int idx,string str)
		{
			this.idx = idx;
			this.obj = new GameObject();
			obj.AddComponent<AudioSource>();
			AudioSource src = GetComponent<AudioSource>();
			src.clip = Resources.Load("Sounds/"+str) as AudioClip;
			src.panLevel = 0;
			src.pan		= 0;
			src.volume = 1;
		}
	};
	
	public SoundManager.SoundClip[] soundClip;
	public AudioSource bgAudio;
	public int volBGM;
	public int volFX;
	/// <summary>
	/// Positions line up with the SND_ constants; SND_TITLE and SND_PLAY_BG name the same file.
	/// </summary>
	string[] strSoundFileName = {"BGM", "BGM", "Bell", "Button", "CardChange", "CardDeal", "CardGet", "LOSE", "Miss", "Popup", "Ready&Start", "WIN", "Slot_GetCoins", "Slotmachine", "Slot_Jackpot", "Ready&Start2", "Up&Clear"};
	/// <summary>
	/// -1 makes the first playBG load a clip. Calls that repeat the current index do nothing, so
	/// the track does not restart.
	/// </summary>
	private int bgIdx = -1;
	public SoundManager()
	{
		this.setObject("soundMgr");
		bgAudio = GetComponent<AudioSource>();
		bgAudio.volume = 1;
		bgAudio.panLevel = 0;
		bgAudio.pan		= 0;
		show();
		soundClip = new SoundClip[strSoundFileName.Length];
		int idx =0;
		foreach(string s in strSoundFileName)
		{
			// playFX matches the child name, the index as text. Parenting makes the child
			// reachable from this.obj.transform.
			SoundClip sc = new SoundClip(idx,s);
			sc.obj.transform.name=idx.ToString();
			sc.obj.transform.parent = this.obj.transform;
			idx++;
		}
		
	}
	
	/// <summary>
	/// Only NullReferenceException is caught, so an index outside strSoundFileName still throws.
	/// </summary>
	public void playBG(int idx)
	{
		try
		{
			if(idx != bgIdx)
			{
				bgAudio.clip = Resources.Load("Sounds/"+strSoundFileName[idx]) as AudioClip;
				bgAudio.loop = true;
				bgIdx = idx;
				flushBGMVolume();
				bgAudio.Play();
			}
		}
		catch (System.NullReferenceException e)
		{
			UnityEngine.Debug.Log("NullReferenceException playBG = "+e);
		}
	}
	public void flushBGMVolume()
	{
		bgAudio.volume = Ctrl.theSoundMgr.volBGM/100.0f;
	}
	/// <summary>
	/// Applies volFX to every child source; for example, volFX 40 gives volume 0.4.
	/// </summary>
	public void flushSoundVolume()
	{
		bgAudio.volume = Ctrl.theSoundMgr.volBGM/100.0f;
		
		foreach(Transform src in this.obj.transform)
		{
			src.gameObject.audio.volume = Ctrl.theSoundMgr.volFX/100.0f;
		}
	}
	/// <summary>
	/// Scans the children by name rather than indexing, so an idx with no matching child plays
	/// nothing. The volume is reapplied on each play.
	/// </summary>
	public void playFX(int idx)
	{
		try
		{
			foreach(Transform src in this.obj.transform)
			{
				if(src.name == idx.ToString()){
					src.gameObject.audio.volume = Ctrl.theSoundMgr.volFX/100.0f;
					src.gameObject.audio.Play();
				}
			}
		}
		catch (System.NullReferenceException e)
		{
			UnityEngine.Debug.Log("NullReferenceException playFX = "+e);
		}
		
		
		
	}
}
