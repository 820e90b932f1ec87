/*
 * Plays the game's sound effects through one lazily created shared instance. The first access to
 * Instance loads every clip from Resources and reads a saved on/off flag. Play then maps a Sounds
 * value to its clip and plays it as a one-shot on the main camera's AudioSource, adding that
 * source if the camera has none. Stop halts the same source, and SoundOn writes each change back
 * to the preferences store.
 */
using System;
using UnityEngine;

public class AudioManager
{
    /// <summary>
    /// Play switches on the member itself, so these explicit numbers matter only where a Sounds
    /// value is cast to or from an int.
    /// </summary>
    public enum Sounds
    {
        rolling = 0,
        badChoice = 1,
        smallWin = 2,
        bigWin = 3,
        bonusMachineIn = 4,
        bonusMachineOut = 5,
        bonusOver = 6,
        bounsUnLock = 7,
        normalButtonClick = 8,
        ledFive = 9,
        levelUp = 10,
        timeRunningOut = 11,
        error = 12,
        coinPurchase = 13,
        upgrade = 14,	

    };

    /// <summary>
    /// Each clip is loaded once in the constructor and kept for the life of the instance. A clip
    /// whose asset path is not found stays null, and Play then plays nothing for it.
    /// </summary>
    private AudioClip rollingAudioClip;
    private AudioClip badChoiceAudioClip;
    private AudioClip smallWinAudioClip;
    private AudioClip bigWinAudioClip;
    private AudioClip bonusMachineInClip;
    private AudioClip bonusMachineOutClip;
    private AudioClip bounsUnLockClip;
    private AudioClip bounsOverkClip;
    private AudioClip normalButtonClickClip;
    private AudioClip ledFiveClip;
    private AudioClip levelUpClip;
    private AudioClip timeRunningOutClip;
    private AudioClip errorClip;
    private AudioClip coinPurchaseClip;
    private AudioClip upgradePurchasClip;
    private string soundOnPrefsKey = "soundOn";

    //values are 0,1
    private Int32 soundOn;

    /// <summary>
    /// This stays null until the first read of Instance, so no clips are loaded before then.
    /// </summary>
    static private AudioManager instance = null;

    /// <summary>
    /// The constructor is private, so Instance is the only way to get an AudioManager, and all
    /// fifteen clips load at that moment.
    /// </summary>
    private AudioManager()
    {
        // The fallback of 1 is passed to the preferences read, so sound starts on unless a 0 has
        // been saved.
        soundOn = SlotMachinePLayerPrefs.GetInt(soundOnPrefsKey, 1);
        rollingAudioClip = (AudioClip) Resources.Load("sounds/spin");
        badChoiceAudioClip = (AudioClip) Resources.Load("sounds/Win Not Best");
        smallWinAudioClip = (AudioClip) Resources.Load("sounds/strike");
        bigWinAudioClip = (AudioClip) Resources.Load("sounds/fiveinarowwin");
        bonusMachineInClip = (AudioClip) Resources.Load("sounds/Bonus In");
        bonusMachineOutClip = (AudioClip) Resources.Load("sounds/Bonus Out");
        bounsUnLockClip = (AudioClip) Resources.Load("sounds/Bonus Unlock");
        bounsOverkClip = (AudioClip) Resources.Load("sounds/Bonus Over");
        normalButtonClickClip = (AudioClip) Resources.Load("sounds/Click");
        ledFiveClip = (AudioClip) Resources.Load("sounds/Led fives");
        levelUpClip = (AudioClip) Resources.Load("sounds/Level Up");
        timeRunningOutClip = (AudioClip) Resources.Load("sounds/Time Run Out");
        errorClip = (AudioClip) Resources.Load("sounds/Error 1");
        coinPurchaseClip = (AudioClip) Resources.Load("sounds/Coin Purchase");
        upgradePurchasClip = (AudioClip) Resources.Load("sounds/Upgrade");
    }

    public static AudioManager Instance
    {
        get
        {
            // The null check builds the instance once. Every later call returns the same object
            // with its already loaded clips.
            if (instance == null)
            {
                instance = new AudioManager();
            }
            return instance;
        }
    }

    public void print()
    {
    }

    public void Play(Sounds sound)
    {
        // The source is taken from the main camera on every call. It is added on first use even
        // when sound is off, because the mute check comes only after the switch.
        AudioSource source = Camera.main.audio;
        if (source == null)
        {
            source = Camera.main.gameObject.AddComponent<AudioSource>();
        }

        AudioClip clip = null;
        // The cases are in a different order from the enum, and each maps by name. For example,
        // Sounds.bonusOver selects bounsOverkClip.
        switch (sound)
        {
            case Sounds.rolling:
                clip = rollingAudioClip;
                break;
            case Sounds.badChoice:
                clip = badChoiceAudioClip;
                break;
            case Sounds.bigWin:
                clip = bigWinAudioClip;
                break;
            case Sounds.smallWin:
                clip = smallWinAudioClip;
                break;
            case Sounds.bonusMachineIn:
                clip = bonusMachineInClip;
                break;
            case Sounds.bonusMachineOut:
                clip = bonusMachineOutClip;
                break;
            case Sounds.bounsUnLock:
                clip = bounsUnLockClip;
                break;
            case Sounds.normalButtonClick:
                clip = normalButtonClickClip;
                break;
            case Sounds.ledFive:
                clip = ledFiveClip;
                break;
            case Sounds.levelUp:
                clip = levelUpClip;
                break;
            case Sounds.timeRunningOut:
                clip = timeRunningOutClip;
                break;
            case Sounds.error:
                clip = errorClip;
                break;
            case Sounds.bonusOver:
                clip = bounsOverkClip;
                break;
            case Sounds.coinPurchase:
                clip = coinPurchaseClip;
                break;
            case Sounds.upgrade:
                clip = upgradePurchasClip;
                break;
            // Every sound has its own case; only a value outside the enum returns here and plays nothing.
            default:
                return;
        }

        // Both muting and a clip that failed to load end here with no sound, while the source
        // lookup above has already run.
        if (SoundOn && clip != null)
        {
            // PlayOneShot lets several effects overlap on the single camera source instead of
            // replacing one another.
            source.PlayOneShot(clip);
        }
    }

    public void Stop()
    {
        // This uses the same lookup as Play, so Stop acts on the source that Play used.
        AudioSource source = Camera.main.audio;
        if (source == null)
        {
            source = Camera.main.gameObject.AddComponent<AudioSource>();
        }
        source.Stop();
    }

    public bool SoundOn
    {
        get { return soundOn == 1; }
        // Each assignment is saved to preferences, even when the value does not change.
        set
        {
            if (value)
            {
                soundOn = 1;
            }
            else
            {
                soundOn = 0;
            }

            SlotMachinePLayerPrefs.SetInt(soundOnPrefsKey, soundOn);
        }
    }
}
