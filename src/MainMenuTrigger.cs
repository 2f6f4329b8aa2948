/*
 * Keeps one instance alive across scene loads: the first to wake becomes current and persists, and
 * any later copy destroys its own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuTrigger : MonoBehaviour {

	[System.NonSerialized]
	public static MainMenuTrigger current;
	public bool startup;

	public MainMenuTrigger () {
		startup = true;
	}

	public virtual void Awake () {
		if ((current != null && current != this)) Object.Destroy(gameObject); else {
		    Object.DontDestroyOnLoad(gameObject);
		    current = this;
		}
	}
	public virtual void Main () {
	}
}
