/*
 * Persistent audio manager with one AudioSource for background music and a separate sfxPlayer for
 * effects, both taking clips loaded by name from Resources. Music changes go through SetNewBGM,
 * which unloads unused assets once an earlier clip has been loaded. The fade coroutines move the
 * volume by 0.1 every 0.2 seconds. defBGMVolume holds the level to fade back up to and is
 * refreshed from bgmVolume by SetDefVolume, FadeOutBGM and FadeInBGM.
 */
using UnityEngine;
using System.Collections;

public class SoundManagerA : MonoBehaviour {

    [Range(0,1)]
    public float sfxVolume; 

    [Range(0, 1)]
    public float bgmVolume; 

    public IEnumerator _cFadeOut; 
    public static SoundManagerA Instance;
    float defBGMVolume;
    AudioSource manageBGM;
    public AudioClip saveBGM;
    bool canDestroy;
    public AudioSource sfxPlayer;
    // Use this for initialization
    public void Awake() {

        // Passing the component keeps its whole GameObject across scene loads, and Instance points
        // to the one awakened last.
        DontDestroyOnLoad(this);
        Instance = this;

        // This only creates the fade-out iterator; nothing runs until it is started.
        _cFadeOut = FadeOutBGM();
        defBGMVolume = bgmVolume;

		manageBGM = GetComponent<AudioSource>();

        sfxPlayer.spatialBlend = 0f;
        sfxPlayer.volume = sfxVolume;
    }

    public void SetDefVolume() {
        defBGMVolume = bgmVolume;
    }

    public void PlayingSound(string _soundName) {
        sfxPlayer.clip = Resources.Load("SFX/" + _soundName) as AudioClip;
        // Only one effect sounds at a time, since each call replaces sfxPlayer's clip and restarts
        // it.
        sfxPlayer.Play();

    }

    /// <summary>
    /// timeScale undo 사운드. 
    /// </summary>
    public void PlayingSoundTimeScale(string _soundName) {

        float oriVal = Time.timeScale;
        Time.timeScale = 1;
        sfxPlayer.clip = Resources.Load("SFX/" + _soundName) as AudioClip;
        sfxPlayer.Play();
        Time.timeScale = oriVal;
    }

    public void PlayBGM() {

		manageBGM.Stop ();
        manageBGM.volume = bgmVolume;
		manageBGM.Play ();
	}

	public void PlayingBGM (string _bgmName) {

		manageBGM.Stop ();
        manageBGM.volume = bgmVolume;
        SetNewBGM(_bgmName);
        manageBGM.Play();
	}

	public IEnumerator FadeOutBGM()
	{

        manageBGM.volume = bgmVolume;

        defBGMVolume = manageBGM.volume;


        float volume = manageBGM.volume;

        // Each step waits before it applies, so from 0.5 the music reaches 0 after about five
        // 0.2-second steps. The clamp keeps the volume from going negative.
        while(volume > 0)
        {
            volume -= 0.1f;
            yield return new WaitForSeconds(0.2f);
            if (volume < 0) {
                volume = 0;
            }
            manageBGM.volume = volume;
        }

        yield return null;
    }

	public void StartFadeIn(string _bgm)
	{
		StartCoroutine(FadeInBGM (_bgm));

	}
        
    public void PrepareBGM(string _nBGM)
    {
        // The first load has nothing to release. After that, the old clip reference is dropped
        // before unused assets are unloaded.
        if (canDestroy == true) {
            saveBGM = null;

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

         manageBGM.Stop();       

         saveBGM = Resources.Load("BGM/" + _nBGM) as AudioClip;

         manageBGM.clip = saveBGM;

         canDestroy = true;
    }

    public void SetNewBGM(string _nBGM) {

        if (canDestroy == true) {
            saveBGM = null;

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        

        saveBGM = Resources.Load("BGM/" + _nBGM) as AudioClip;

        manageBGM.clip = saveBGM;

        canDestroy = true;
    }

	IEnumerator FadeInBGM(string _newBGM)
	{


        SetNewBGM(_newBGM);
        manageBGM.volume = bgmVolume;

        defBGMVolume = manageBGM.volume;

        // The music starts silent and rises to the bgmVolume captured just above.
        manageBGM.volume = 0;

        float volume = 0;
		
		manageBGM.Play();
        while (volume < defBGMVolume)
        {
            volume += 0.1f;
            yield return new WaitForSeconds(0.2f);
            if (volume > defBGMVolume) {
                volume = defBGMVolume;
            }
            manageBGM.volume = volume;
        }
	}
        
    public void M_FadeInOutBGM(float wTime, string nBGM ){
        if(nBGM == string.Empty){
            return;
        }
        
        StartCoroutine(FadeInOutBGM(wTime, nBGM));
		
	}

    public IEnumerator FadeInOutBGM(float _waitingTime,string _newBGM)
	{
		
        float volume = manageBGM.volume;
        // The fade back up aims at defBGMVolume as it was when this call began, not at the volume
        // currently playing.
        float defVolume = defBGMVolume;

        while(volume > 0)
        {
            volume -= 0.1f;
            yield return new WaitForSeconds(0.2f);
            if (volume < 0) {
                volume = 0;
            }
            manageBGM.volume = volume;
        }

        // The music stays silent for _waitingTime between fading out the old clip and starting the
        // new one.
        yield return new WaitForSeconds(_waitingTime);

        manageBGM.Stop();       

        SetNewBGM(_newBGM);

        manageBGM.Play();

        while (volume < defVolume)
        {
            volume += 0.1f;
            yield return new WaitForSeconds(0.2f);
            if (volume > defVolume) {
                volume = defVolume;
            }
            manageBGM.volume = volume;
        }


	}
}
