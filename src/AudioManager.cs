using UnityEngine;

/// <summary>
/// Plays the music on this object's AudioSource; ads pause and resume it.
/// </summary>
public class AudioManager : MonoBehaviour {

	AudioSource music;

	void Awake () {
		music = gameObject.GetComponent<AudioSource> ();
	}

	void Start () {
		music.Play ();
	}

	public void pauseMusic () {
		Debug.Log ("[AudioManager] music paused");
		music.Pause ();
	}

	public void resumeMusic () {
		Debug.Log ("[AudioManager] music resumed");
		music.UnPause ();
	}
}
