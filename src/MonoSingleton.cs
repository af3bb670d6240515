/*
 * Base for single-instance components. inst returns the cached instance, else one found in the
 * scene, else a new GameObject carrying T. inst_noneCreate does the lookup without ever creating
 * one, and Awake destroys later duplicates.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
	
	protected static T _instance;
	public static T inst {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(T)) as T;
				if (_instance == null) {
					_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
			}
			return _instance;
		}
	}
	
	public static T inst_noneCreate {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(T)) as T;
			}
			return _instance;
		}
	}
	
	void Awake() {
		if (_instance == null) {
			_instance = this as T;
		} else if (_instance != (this as T)) {
			DestroyImmediate(this.gameObject);
			return;
		}
	}
}
