using UnityEngine;

/// <summary>
/// Wraps one engine object made from a prefab by name; it is placed in design pixels and stays
/// hidden until shown.
/// </summary>
public class CustomObject {
	public GameObject obj;

	public void setObject(string name) {
		obj = (GameObject)Object.Instantiate(Resources.Load(name));
		obj.SetActive(false);
	}

	public T GetComponent<T>() where T : Component {
		return obj.GetComponent<T>();
	}

	public void setPosition(float x, float y) {
		setPosition(x, y, obj.transform.position.z);
	}

	public void setPosition(float x, float y, float z) {
		obj.transform.position = new Vector3(x, y, z);
	}

	public void setZ(float z) {
		setPosition(obj.transform.position.x, obj.transform.position.y, z);
	}

	public void show() {
		obj.SetActive(true);
	}

	public void hide() {
		obj.SetActive(false);
	}

	public virtual void destroy() {
		Object.Destroy(obj);
	}
}
