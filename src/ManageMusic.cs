using UnityEngine;

/// <summary>
/// The one music player of the game, reached from every scene through Instance.
/// </summary>
public class ManageMusic : MonoBehaviour {

	public static ManageMusic Instance;
	public AudioClip AudioButton;

	AudioSource myAudio;

	void Awake () {
		Instance = this;
		myAudio = GetComponent<AudioSource> ();
	}

	public void PlayMusic () {
		if (!myAudio.isPlaying)
			myAudio.Play ();
	}

	public void StopMusic () {
		myAudio.Stop ();
	}

	/// <summary>
	/// The click of a button, heard only while sound is on.
	/// </summary>
	public void PlayButton () {
		if (PlayerPrefs.GetInt ("ConfigSound", 1) == 1)
			myAudio.PlayOneShot (AudioButton);
	}
}
