/*
 * Sets this object's AudioSource volume from a stored percentage, the sound setting or the music
 * one depending on isSound.
 */
using UnityEngine;

public class VolumeManager : MonoBehaviour {

	public bool isSound = true;

	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey("VolumeMusic"))
		{
			// Both defaults are written only when the music key is absent.
			PlayerPrefs.SetInt("VolumeMusic", 25);
			PlayerPrefs.SetInt("VolumeSounds", 100);
		}

		UpdateVolume();
	}
	
	public void UpdateVolume() {
		if (isSound)
		{
			// A stored 100 becomes full volume 1.0.
			GetComponent<AudioSource>().volume = (PlayerPrefs.GetInt("VolumeSounds")) / 100f;
		} else
		{
			GetComponent<AudioSource>().volume = (PlayerPrefs.GetInt("VolumeMusic")) / 100f;
		}
	}
}
