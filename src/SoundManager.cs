/*
 * Keeps one persistent audio manager with separate sources for music and sound effects. Awake
 * makes the first instance the shared one and keeps it across scene loads, destroying any later
 * copy, and the methods then play, pause or stop clips on those two sources, with an optional
 * random pitch for effects.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    [SerializeField]
    public AudioSource musicSource;
    [SerializeField]
    public AudioSource soundSource;

    [SerializeField] float lowPitchRange;
    [SerializeField] float highPitchRange;

    public static SoundManager SharedSoundManager {get; private set;}

    public bool isMusicPlaying{
        get{
            return musicSource.isPlaying;
        }
    }

    void Awake(){
        if(SharedSoundManager==null){
            SharedSoundManager=this;
            DontDestroyOnLoad(this.gameObject);
        } else if(this != SharedSoundManager){
            Destroy(this.gameObject);
        }
    }

    public void PlayMusic(AudioClip clip){
        musicSource.clip=clip;
        musicSource.Play();
    }

    /// <summary>
    /// A paused source reports isPlaying as false, so StopMusic leaves paused music and its clip in
    /// place.
    /// </summary>
    public void PauseMusic(){
        if(musicSource.isPlaying){
            musicSource.Pause();
        }
    }

    public void UnPauseMusic(){
        musicSource.UnPause();
    }

    public void StopMusic(){
        if(musicSource.isPlaying){
            musicSource.Stop();
            musicSource.clip=null;
        }
    }

    public void PlayRandomSound(bool randomizePitch,params AudioClip[] clips){
        // clips must not be empty: Random.Range(0, 0) gives 0 and clips[0] then throws.
        PlaySound(randomizePitch,clips[Random.Range(0,clips.Length)]);

    }

    public void PlaySound(bool randomizePitch,AudioClip audioClip){
        if(randomizePitch){
            // The random pitch stays on the source, so later sounds played without randomizing
            // keep it.
            soundSource.pitch=Random.Range(lowPitchRange,highPitchRange);
        }

        soundSource.clip=audioClip;
        soundSource.Play();
    }

    public void StopSound(){
        if(soundSource.isPlaying){
            soundSource.Stop();
        }
    }
}
