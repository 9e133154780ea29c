/*
 * Keeps one LevelParams object alive across scene loads; Instance creates it on demand, and copies
 * placed in scenes destroy themselves in Awake.
 */
using UnityEngine;

public class LevelParams : MonoBehaviour {
	public int levelIndex;

	private static LevelParams instance;

	public static LevelParams Instance () {
		if (instance == null) {
			GameObject go = new GameObject ("LevelParams", typeof(LevelParams));
			// Adding the component runs Awake, which already registers it; this call then finds
			// the same instance and does nothing.
			Register (go.GetComponent <LevelParams> ());
		}
		return instance;
	}

	public bool allowTutorialMode = true;

	public static void Destroy () {
		if (instance != null) {
			GameObject.Destroy (instance.gameObject);
			instance = null;
		}
	}

	static void Register (LevelParams newInstance) {
		if (instance == null) {
			instance = newInstance;
			GameObject.DontDestroyOnLoad (newInstance.gameObject);
		} else {
			if (instance != newInstance) {
				GameObject.Destroy (newInstance.gameObject);
			}
		}
	}

	void Awake () {
		Register (this);
	}
}
