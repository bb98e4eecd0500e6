/*
 * Checks that the sound manager asks for effects and music by path under SFX and BGM. It checks
 * that switching tracks drops the volume to 0 before loading the next track and then climbs back
 * to the BGM volume. It also checks that a delayed effect and the level music start as set up.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
	public MusicTests() { World.Reset(); }

	[Fact]
	public void SoundsAndMusicAreAskedForByNameAndFade()
	{
		SoundManagerA sound = World.Sound();
		sound.sfxVolume = 0.5f;
		sound.bgmVolume = 0.8f;
		sound.SetDefVolume();
		AudioSource music = sound.GetComponent<AudioSource>();
		sound.PlayingSound("Touch");
		Assert.Contains("SFX/Touch", Resources.Requests);

		sound.PlayingBGM("6005");
		Assert.Contains("BGM/6005", Resources.Requests);
		Assert.Equal(0.8f, music.volume);
		// Over 0.9 s the volume falls but 6003 is not loaded yet. It is at 0 by 2.1 s, and the
		// track is loaded after 2.7 s.
		sound.M_FadeInOutBGM(0.5f, "6003");
		EngineHost.Run(0.9f);
		Assert.True(music.volume < 0.8f && music.volume > 0f);
		Assert.DoesNotContain("BGM/6003", Resources.Requests);
		EngineHost.Run(1.2f);
		Assert.Equal(0f, music.volume);
		EngineHost.Run(0.6f);
		Assert.Contains("BGM/6003", Resources.Requests);
		EngineHost.Run(2f);
		Assert.Equal(0.8f, music.volume, 3);
		sound.StartCoroutine(sound.FadeOutBGM());
		EngineHost.Run(2.2f);
		Assert.Equal(0f, music.volume);

		// The effect takes the sfx volume of 0.5 and waits out its 0.5 s start delay before
		// playing.
		AudioSource effect = World.Build<SoundAdjust>("Sfx", s => { s.startDelay = 0.5f; s.gameObject.AddComponent<AudioSource>().clip = new AudioClip(); }).GetComponent<AudioSource>();
		EngineHost.Step();
		Assert.Equal(0.5f, effect.volume);
		Assert.False(effect.isPlaying);
		EngineHost.Run(0.6f);
		Assert.True(effect.isPlaying);

		BackgroundMusic level = World.Build<BackgroundMusic>("Level Music", b => b.SoundClip = new AudioClip());
		EngineHost.Step();
		Assert.Same(level.GetComponent<AudioSource>(), SoundManager.Instance.backgroundMusic);
		Assert.True(level.GetComponent<AudioSource>().isPlaying);
	}
}
