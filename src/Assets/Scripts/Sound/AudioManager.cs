/*
 * Plays sound effects and background music through one component whose static entry points forward
 * to the single instance set in Awake. Effects are assigned fixed sources, or pooled source
 * collections, and some pick a random clip from a small set. Music is driven by MusicState
 * presets. A preset either plays a start clip and then loops a loop clip, or shuffles a clip list
 * and plays it through in turn. OrderMusicClip starts a clip at once or queues it behind the
 * playing one. Each LateUpdate then fades the current clip out, swaps in the queued clip and fades
 * that in, before advancing the playlist when the source stops. Pause flags freeze fading and
 * advancing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Utilities;

public class AudioManager : MonoBehaviour
{
    public enum MusicType
    {
        NoMusic,
        Menu,
        Balderossa,
        JulianStar,
        AtlantIce,
        OmegaOutpost,
        FarRim,
        NilsPoint
    }

    public enum SoundEffect
    {
        AchievementDing,
        ChoiceSimple, ChoiceFail, ChoiceSuccess,
        CoinPouch, CoinSmall, CoinMedium, CoinBig,
        Gunshot, Explosion, Thunder,
        ShipFlyBy,
        Punch,
        PortalTravel
    }

    public enum MusicStateType
    {
        StartAndLoop, MultipleSongs
    }

    /// <summary>
    /// The effect and music volume setters write mixer parameters in the range minVolume to
    /// maxVolume, shaped by volumeCurve.
    /// </summary>
    public AudioMixer mixer;
    public float minVolume, maxVolume;
    public AnimationCurve volumeCurve = new AnimationCurve();

    [SerializeField]
    float musicFadeTime = 3f;

    #region Sound Clips

    [Header("Music Sources")]
    [SerializeField]
    AudioSource musicSource;
    [SerializeField]
    AudioSource ambienceSource;
    /// <summary>
    /// Position in currentMusicClips. It is reset when a new list is shuffled and only increases
    /// after that.
    /// </summary>
    int currentMusicIndex = 0;

    [Header("Sound Sources")]
    [SerializeField]
    AudioSourceCollection generalEffectsSources;
    
    [SerializeField]
    AudioSource choiceResultSource;
    [SerializeField]
    AudioSource achievementSource;
    [SerializeField]
    AudioSourceCollection coinSources;
    [SerializeField]
    AudioSource fuelSource;
    [SerializeField]
    AudioSource travelSource;

    [Header("Sound Clips")]
    [SerializeField]
    AudioClip achievementDingClip;
    [SerializeField]
    AudioClip portalTravelClip;

    [Header("Choices")]
    [SerializeField]
    AudioClip choiceSimpleClip;
    [SerializeField]
    AudioClip choiceFailClip;
    [SerializeField]
    AudioClip choiceSuccessClip;

    [Header("Currency")]
    [SerializeField]
    AudioClip coinSmallClip;
    [SerializeField]
    AudioClip coinMediumClip;
    [SerializeField]
    AudioClip coinBigClip;
    [SerializeField]
    AudioClip thunder1Clip;
    [SerializeField]
    AudioClip thunder2Clip;
    [SerializeField]
    AudioClip thunder3Clip;
    [SerializeField]
    AudioClip coinPouch1Clip;
    [SerializeField]
    AudioClip coinPouch2Clip;
    [SerializeField]
    AudioClip coinPouch3Clip;
    [SerializeField]
    AudioClip coinPouch4Clip;

    [Header("General Effects Clips")]
    [SerializeField]
    AudioClip explosionClip;
    [SerializeField]
    AudioClip gunShot1;
    [SerializeField]
    AudioClip gunShot2;
    [SerializeField]
    AudioClip gunShot3;
    [SerializeField]
    AudioClip gunShot4;
    [SerializeField]
    AudioClip shipFlyByClip;
    [SerializeField]
    AudioClip punch1;
    [SerializeField]
    AudioClip punch2;
    [SerializeField]
    AudioClip punch3;
    [SerializeField]
    AudioClip punch4;

    /// <summary>
    /// Built in Awake from the serialized single clips so an effect can pick one at random.
    /// </summary>
    AudioClip[] thunderClips;
    AudioClip[] coinPouchClips;
    AudioClip[] gunshotClips;
    AudioClip[] punchClips;

    #endregion

    #region Music State

    [Header("Music State")]
    [SerializeField]
    MusicState menuState = new MusicState();
    [SerializeField]
    MusicState balderossaState = new MusicState();
    [SerializeField]
    MusicState julianStarState = new MusicState();
    [SerializeField]
    MusicState atlantIceState = new MusicState();
    [SerializeField]
    MusicState omegaOutpostState = new MusicState();
    [SerializeField]
    MusicState farRimState = new MusicState();
    [SerializeField]
    MusicState nilsPointState = new MusicState();
    
    List<AudioClip> currentMusicClips = new List<AudioClip>();

    /// <summary>
    /// Starts at the enum's first value, NoMusic, so a first request for NoMusic returns early and
    /// does nothing.
    /// </summary>
    MusicType currentMusicType;
    MusicState currentMusicState;
    /// <summary>
    /// A clip waiting for the current one to fade out. Null while a fade is running means that fade
    /// is a fade-in.
    /// </summary>
    AudioClip nextMusicClip;
    IxvenixTimer musicFadeTimer = new IxvenixTimer();
    /// <summary>
    /// The music source's volume as set in the inspector, captured in Awake. Every fade runs
    /// between 0 and this value.
    /// </summary>
    float musicMaxVolume;
    /// <summary>
    /// Marks the running fade as a fade to silence rather than a fade to another clip.
    /// </summary>
    bool turnOffMusic = false;
    bool musicPaused;
    bool appPaused;

    #endregion

    public static AudioManager instance { get; private set; }

    void Awake()
    {
        // The static methods dereference this, so they throw if called before Awake or after
        // OnDestroy.
        instance = this;
        thunderClips = new AudioClip[]
        {
            thunder1Clip,thunder2Clip,thunder3Clip
        };
        coinPouchClips = new AudioClip[]
        {
            coinPouch1Clip, coinPouch2Clip, coinPouch3Clip, coinPouch4Clip
        };
        gunshotClips = new AudioClip[]
        {
            gunShot1, gunShot2, gunShot3, gunShot4
        };
        punchClips = new AudioClip[]
        {
            punch1, punch2, punch3, punch4
        };
        if (musicSource)
        {
            // Zeroes the source after recording its volume, so the first clip fades in from
            // silence.
            musicMaxVolume = musicSource.volume;
            musicSource.volume = 0f;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void SetEffectsVolume(float percentage)
    {
        AppSettings.data.effectsVolume = percentage;
        // Stores the raw percentage in AppSettings, then maps it through volumeCurve and
        // interpolates. For example, a curve output of 0.5 with minVolume -80 and maxVolume 0
        // gives -40.
        mixer.SetFloat("EffectsVolume", Mathf.Lerp(minVolume, maxVolume, volumeCurve.Evaluate(percentage)));
    }

    public void SetMusicVolume(float percentage)
    {
        AppSettings.data.musicVolume = percentage;
        mixer.SetFloat("MusicVolume", Mathf.Lerp(minVolume, maxVolume, volumeCurve.Evaluate(percentage)));
    }

    public static void PlaySound(SoundEffect effect)
    {
        instance.PlaySoundPrivate(effect);
    }

    void PlaySoundPrivate(SoundEffect effect)
    {
        switch (effect)
        {
            case SoundEffect.AchievementDing:
                PlayClipFromSource(achievementDingClip, achievementSource);
                break;
            case SoundEffect.ChoiceSimple:
                PlayClipFromSource(choiceSimpleClip, choiceResultSource);
                break;
            case SoundEffect.ChoiceFail:
                PlayClipFromSource(choiceFailClip, choiceResultSource);
                break;
            case SoundEffect.ChoiceSuccess:
                PlayClipFromSource(choiceSuccessClip, choiceResultSource);
                break;
            case SoundEffect.CoinPouch:
                // The integer Random.Range excludes its upper bound, so any index of the array can
                // be picked.
                coinSources.PlayClip(coinPouchClips[Random.Range(0, coinPouchClips.Length)]);
                break;
            case SoundEffect.CoinSmall:
                coinSources.PlayClip(coinSmallClip);
                break;
            case SoundEffect.CoinMedium:
                coinSources.PlayClip(coinMediumClip);
                break;
            case SoundEffect.CoinBig:
                coinSources.PlayClip(coinBigClip);
                break;
            case SoundEffect.Explosion:
                generalEffectsSources.PlayClip(explosionClip);
                break;
            case SoundEffect.Gunshot:
                generalEffectsSources.PlayClip(gunshotClips[Random.Range(0, gunshotClips.Length)]);
                break;
            case SoundEffect.Thunder:
                // Thunder shares fuelSource, so it replaces whatever clip that source is playing.
                PlayClipFromSource(thunderClips[Random.Range(0, thunderClips.Length)], fuelSource);
                break;
            case SoundEffect.PortalTravel:
                PlayClipFromSource(portalTravelClip, travelSource);
                break;
            case SoundEffect.ShipFlyBy:
                generalEffectsSources.PlayClip(shipFlyByClip);
                break;
            case SoundEffect.Punch:
                generalEffectsSources.PlayClip(punchClips[Random.Range(0, punchClips.Length)]);
                break;
        }
    }

    //This AudioSource assumes that loop and oneShot is handled outside of this function
    //eg. If you need to loop the clip (or a collection of clips), make sure loop is set to false in AudioSource
    public static void PlayClipFromSource(AudioClip clip, AudioSource source)
    {
        // Swapping the clip and calling Play restarts the source, cutting off any clip it was
        // playing.
        source.clip = clip;
        source.Play();
    }

    public static void SetMusicState(MusicType state)
    {
        instance.SetMusicStatePrivate(state);
    }

    public static void SetMusicBySector(Sector sector)
    {
        // Sectors without their own music log a warning and fade the music out.
        switch (sector)
        {
            case Sector.Balderossa:
                SetMusicState(MusicType.Balderossa);
                break;
            case Sector.JulianStar:
                SetMusicState(MusicType.JulianStar);
                break;
            case Sector.AtlantIce:
                SetMusicState(MusicType.AtlantIce);
                break;
            case Sector.OmegaOutpost:
                SetMusicState(MusicType.OmegaOutpost);
                break;
            case Sector.FarRim:
                SetMusicState(MusicType.FarRim);
                break;
            case Sector.NilsPoint:
                SetMusicState(MusicType.NilsPoint);
                break;
            default:
                Debug.LogWarningFormat("Could not find music for sector {0}", sector);
                SetMusicState(MusicType.NoMusic);
                break;
        }
    }

    public void SetMusicStatePrivate(MusicType state)
    {
        // Asking for the current type again is ignored, so a playlist is not reshuffled and a
        // track is not restarted.
        if (currentMusicType == state)
        {
            return;
        }
        currentMusicType = state;
        switch (state)
        {
            case MusicType.NoMusic:
                TurnOffMusic();
                break;
            case MusicType.Menu:
                SetMusicState(menuState);
                break;
            case MusicType.Balderossa:
                SetMusicState(balderossaState);
                break;
            case MusicType.JulianStar:
                SetMusicState(julianStarState);
                break;
            case MusicType.AtlantIce:
                SetMusicState(atlantIceState);
                break;
            case MusicType.OmegaOutpost:
                SetMusicState(omegaOutpostState);
                break;
            case MusicType.FarRim:
                SetMusicState(farRimState);
                break;
            case MusicType.NilsPoint:
                SetMusicState(nilsPointState);
                break;
        }
    }

    void TurnOffMusic()
    {
        // Starts a fade-out over musicFadeTime. Clearing currentMusicState stops
        // UpdateMusicPlayList from starting anything new.
        turnOffMusic = true;
        musicSource.loop = false;
        musicFadeTimer.StartTimerBySeconds(musicFadeTime);
        nextMusicClip = null;
        currentMusicState = null;
    }

    void SetMusicState(MusicState state)
    {
        currentMusicState = state;
        switch (currentMusicState.stateType)
        {
            case MusicStateType.MultipleSongs:
                SetRandomizeAndPlayMusicList(currentMusicState.multipleClips);
                break;
            case MusicStateType.StartAndLoop:
                SetMusicToStartAndLoop(currentMusicState);
                break;
        }
    }

    void SetMusicToStartAndLoop(MusicState state)
    {
        currentMusicClips.Clear();
        nextMusicClip = state.loopClip;
        // Only the start clip is ordered here. The loop clip is started by UpdateMusicPlayList
        // once the source stops, with looping on.
        OrderMusicClip(state.startClip, true);
    }

    void SetRandomizeAndPlayMusicList(AudioClip[] musicClips)
    {
        currentMusicClips.Clear();
        currentMusicClips.AddRange(musicClips);
        // Shuffle comes from Utilities. multipleClips needs at least one clip, because index 0 is
        // read straight away.
        currentMusicClips.Shuffle();
        currentMusicIndex = 0;
        OrderMusicClip(currentMusicClips[currentMusicIndex], true);
    }

    void ProgressMusicPlaylist()
    {
        // Pre-increments, then wraps. With 3 clips and the index at 2, the result is 3 % 3 = 0,
        // which replays the first shuffled clip.
        OrderMusicClip(currentMusicClips[++currentMusicIndex % currentMusicClips.Count], true);
    }

    /// <summary>
    /// If music is playing, the clip is only queued, and the restarted timer makes
    /// UpdateMusicTransitions fade the current clip out before playing it. Otherwise it starts now
    /// at volume 0 to fade in, or at full volume when fadeIn is false.
    /// </summary>
    void OrderMusicClip(AudioClip clip, bool fadeIn, bool loop = false)
    {
        turnOffMusic = false;
        musicSource.loop = loop;
        if (fadeIn)
        {
            musicFadeTimer.StartTimerBySeconds(musicFadeTime);
        }
        else
        {
            musicFadeTimer.SetToComplete();
        }
        
        if (musicSource.isPlaying)
        {
            nextMusicClip = clip;
        }
        else
        {
            nextMusicClip = null;
            musicSource.volume = fadeIn ? 0f : musicMaxVolume;
            PlayClipFromSource(clip, musicSource);
        }
    }

    private void LateUpdate()
    {
        // Transitions run first, so a clip swapped in this frame is already playing when the
        // playlist check asks isPlaying.
        UpdateMusicTransitions();
        UpdateMusicPlayList();
    }

    void UpdateMusicPlayList()
    {
        // A paused source reports isPlaying as false, so without this check a pause would skip to
        // the next track.
        if (currentMusicState == null || musicPaused || appPaused)
            return;

        switch (currentMusicState.stateType)
        {
            case MusicStateType.StartAndLoop:
                if (!musicSource.isPlaying && currentMusicType != MusicType.NoMusic)
                {
                    // The loop clip starts at full volume with looping on, so it keeps playing
                    // until the state changes.
                    OrderMusicClip(currentMusicState.loopClip, false, true);
                }
                break;
            case MusicStateType.MultipleSongs:
                if (!musicSource.isPlaying && currentMusicType != MusicType.NoMusic)
                {
                    ProgressMusicPlaylist();
                }
                break;
        }
    }

    void UpdateMusicTransitions()
    {
        // A complete timer means no fade is in progress, and this method does nothing until a new
        // fade starts.
        if (musicFadeTimer.IsComplete || musicPaused)
        {
            return;
        }
        else if (turnOffMusic)
        {
            musicFadeTimer.Update();
            if (musicFadeTimer.IsComplete)
            {
                // When the fade-out ends, the source stops and stays silent until another clip is
                // ordered.
                musicSource.volume = 0f;
                musicSource.Stop();
                nextMusicClip = null;
            }
            else
            {
                float startVolume = musicMaxVolume;
                float endVolume = 0f;
                musicSource.volume = Mathf.Lerp(startVolume, endVolume, musicFadeTimer.PercentComplete());
            }
        }
        else
        {
            // Read before the timer update. True means the current clip is fading in; false means
            // it is fading out for a queued clip.
            bool noMusicSetTransition = nextMusicClip == null;
            musicFadeTimer.Update();
            if (musicFadeTimer.IsComplete)
            {
                if (!noMusicSetTransition)
                {
                    musicSource.volume = 0f;
                    PlayClipFromSource(nextMusicClip, musicSource);
                    // Restarts the timer with no clip queued, so the next frames fade the new clip
                    // in. A switch with musicFadeTime 3 takes 3 s down and 3 s up.
                    musicFadeTimer.StartTimerBySeconds(musicFadeTime);
                    nextMusicClip = null;
                }
                else
                {
                    musicSource.volume = musicMaxVolume;
                }
            }
            else
            {
                float startVolume = noMusicSetTransition ? 0f : musicMaxVolume;
                float endVolume = noMusicSetTransition ? musicMaxVolume : 0f;
                musicSource.volume = Mathf.Lerp(startVolume, endVolume, musicFadeTimer.PercentComplete());
            }
        }
    }

    public void PlayAmbianceSound(bool play = true)
    {
        if (play)
        {
            // Calling Play on an already playing source would restart it, so it is only started
            // when silent.
            if (!ambienceSource.isPlaying)
            {
                ambienceSource.Play();
            }
        }
        else
        {
            ambienceSource.Stop();
        }
    }

    public void PauseAllSound(bool pause = true)
    {
        PauseMusic(pause);
        PauseSoundEffects(pause);
    }

    public void PauseMusic(bool pause = true)
    {
        PauseAudioSource(musicSource, pause);
        PauseAudioSource(ambienceSource, pause);
        musicPaused = pause;
    }

    public void PauseSoundEffects(bool pause = true)
    {
        PauseAudioSource(achievementSource, pause);
        generalEffectsSources.PauseClips(pause);
        PauseAudioSource(choiceResultSource, pause);
        coinSources.PauseClips(pause);
        PauseAudioSource(fuelSource, pause);
        PauseAudioSource(travelSource, pause);
    }

    public static void PauseAudioSource(AudioSource source, bool pause = true)
    {
        if (pause)
        {
            // Only playing sources are paused; on unpause every source gets UnPause.
            if (source.isPlaying)
            {
                source.Pause();
            }
        }
        else
        {
            source.UnPause();
        }
    }

    void OnApplicationPause(bool status)
    {
        // Blocks only playlist advancing; fades still run while the app is paused.
        appPaused = status;
    }
}

/// <summary>
/// Inspector preset: startClip and loopClip are used when stateType is StartAndLoop, and
/// multipleClips when it is MultipleSongs, which is the default.
/// </summary>
[System.Serializable]
public class MusicState
{
    [Header("Start And Loop")]
    public AudioClip startClip;
    public AudioClip loopClip;

    [Header("Multiple Songs")]
    public AudioClip[] multipleClips;

    public AudioManager.MusicStateType stateType = AudioManager.MusicStateType.MultipleSongs;
}
