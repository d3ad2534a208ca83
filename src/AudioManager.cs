/*
 * Keeps one lazily created AudioManager with two AudioSources on one host object kept across scene
 * loads: a looping one for music and one for sounds. GetInstance rebuilds the host and both
 * sources when the host is gone, while the switches read from PlayerPrefs stay as they are.
 * PlayMusic records the track name even when music is off, so turning IsMusic on later starts it.
 * PlaySound with a delay schedules itself through UpdateManager.
 */
using UnityEngine;

/// <summary>
/// Music and sounds, by name, from Resources "Audio/Music/..." and "Audio/Sound/...". The music and
/// sound switches start from PlayerPrefs "Music" and "Sound" (1: on), as the settings screen keeps them.
/// </summary>
public class AudioManager
{
    private static AudioManager mInstance;

    private GameObject mHost;
    private AudioSource mMusic;
    private AudioSource mSound;
    private bool mIsMusic;
    private bool mIsSound;
    private string mMusicName;
    private string mBackName;

    public static AudioManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new AudioManager();
            mInstance.mIsMusic = PlayerPrefs.GetInt("Music", 1) == 1;
            mInstance.mIsSound = PlayerPrefs.GetInt("Sound", 1) == 1;
        }
        // Checked apart from the instance: a destroyed Unity object compares equal to null, so the
        // sources are recreated without losing the switches.
        if (mInstance.mHost == null)
        {
            mInstance.mHost = new GameObject("AudioManager");
            mInstance.mMusic = mInstance.mHost.AddComponent<AudioSource>();
            mInstance.mMusic.loop = true;
            mInstance.mSound = mInstance.mHost.AddComponent<AudioSource>();
            Object.DontDestroyOnLoad(mInstance.mHost);
        }
        return mInstance;
    }

    public static void PlayButtonSound()
    {
        GetInstance().PlaySound("normal_button");
    }

    public bool IsMusic
    {
        get { return mIsMusic; }
        set
        {
            mIsMusic = value;
            // Turning music on replays the last requested track from the start; after StopMusic
            // there is none, and nothing plays.
            if (value && mMusicName != null)
            {
                PlayMusic(mMusicName, false);
            }
            else if (!value)
            {
                mMusic.Stop();
            }
        }
    }

    public bool IsSound
    {
        get { return mIsSound; }
        set
        {
            mIsSound = value;
            if (!value)
            {
                mSound.Stop();
            }
        }
    }

    /// <summary>
    /// Plays music name in a loop; with isBack it is also the music PlayMusicBack returns to.
    /// </summary>
    public void PlayMusic(string name, bool isBack)
    {
        mMusicName = name;
        if (isBack)
        {
            mBackName = name;
        }
        if (!mIsMusic)
        {
            return;
        }
        mMusic.clip = AssetManager.Load<AudioClip>(AssetURI.GetAudioPath("Music", name));
        mMusic.Play();
    }

    public void PlayMusicBack()
    {
        if (mBackName != null)
        {
            PlayMusic(mBackName, true);
        }
    }

    public void StopMusic()
    {
        mMusicName = null;
        mMusic.Stop();
    }

    public void PlaySound(string name, float delay = 0f)
    {
        if (!mIsSound)
        {
            return;
        }
        if (delay > 0f)
        {
            // The delayed call re-enters with delay 0 and checks the switch again then, so a sound
            // switched off in the meantime stays silent.
            UpdateManager.GetInstance().DelayCall(delegate { PlaySound(name); }, delay);
            return;
        }
        mSound.clip = AssetManager.Load<AudioClip>(AssetURI.GetAudioPath("Sound", name));
        // With a single source, a new sound cuts off the one playing, and rewinding to 0 lets the
        // same clip start over.
        mSound.time = 0f;
        mSound.Play();
    }
}
