/*
 * Checks that on a first start VolumeManager stores default levels of 25 for music and 100 for
 * sounds in PlayerPrefs. It also checks that each AudioSource is set to its level over 100.
 */
using UnityEngine;
using Xunit;

public class VolumeTests : SceneTest {

	AudioSource music => GameObject.Find("Music").GetComponent<AudioSource>();

	[Fact]
	public void FirstStartWritesDefaultsAndUpdateVolumeAppliesAChange () {
		GameObject sounds = new GameObject("Sounds");
		AudioSource sound = sounds.AddComponent<AudioSource>();
		sounds.AddComponent<VolumeManager>();
		Engine.Run(0);
		Assert.Equal(new[] { 25, 100 }, new[] { PlayerPrefs.GetInt("VolumeMusic"), PlayerPrefs.GetInt("VolumeSounds") });
		Assert.Equal(0.25f, music.volume);
		Assert.Equal(1f, sound.volume);

		PlayerPrefs.SetInt("VolumeMusic", 60);
		music.GetComponent<VolumeManager>().UpdateVolume();
		Assert.Equal(0.6f, music.volume);
	}

	[Fact]
	public void SecondStartKeepsTheStoredLevel () {
		// This is set before Start, so the stored 60 is kept rather than overwritten.
		PlayerPrefs.SetInt("VolumeMusic", 60);
		Engine.Run(0);
		Assert.Equal(0.6f, music.volume);
		Assert.Equal(60, PlayerPrefs.GetInt("VolumeMusic"));
	}
}
