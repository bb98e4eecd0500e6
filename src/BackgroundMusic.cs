using UnityEngine;


/// <summary>
/// Persistent background music
/// </summary>
public class BackgroundMusic : PersistentHumbleSingleton<BackgroundMusic>
{
	/// the sound this object will play when unpaused
	public AudioClip SoundClip;
	
	AudioSource _source;
	
	/// <summary>
	/// On Start, instantiates the audio source component
	/// </summary>
	void Start ()
	{
		// The source is created in code, so the object needs no AudioSource. A spatialBlend of 0
		// makes it fully 2D.
		_source = gameObject.AddComponent<AudioSource>();
		_source.playOnAwake = false;
		_source.spatialBlend = 0;
		_source.rolloffMode = AudioRolloffMode.Logarithmic;
		_source.loop = true;
		_source.clip = SoundClip;
		// Playback is handed to SoundManager rather than started here.
		SoundManager.Instance.PlayBackgroundMusic(_source);
	}
}
