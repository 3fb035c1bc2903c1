/*
 * Keeps one persistent AudioManager that owns an AudioSource per configured Sound and plays sounds
 * by name. Awake keeps the first instance across scene loads and destroys later copies; Start
 * creates the sources; Update picks the background track from the active scene's name. The four
 * sounds named MenuMusic, Music1, Music2 and Music3 are music, and everything else is treated as
 * effects. Each Sound's volume is the level used on its next Play and originalVolume is its
 * inspector level, while the music methods also change the live volume of tracks already playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Sound {
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume = .7f;

    /// <summary>
    /// Copied from volume in AudioManager.Start and used as the 100% reference by every volume
    /// method.
    /// </summary>
    public float originalVolume;

    [Range(.5f, 1.5f)]
    public float pitch = 1f;

    [Range(0f, .5f)]
    public float randomVolume = 0.1f;

    [Range(0f, .5f)]
    public float randomPitch = 0.1f;

    public bool loop;

    public AudioSource source;

    /// <summary>
    /// Must run before Play, Stop or IsPlaying, which all use source.
    /// </summary>
    public void SetSource(AudioSource _source) {
        source = _source;
        source.clip = clip;
        source.loop = loop;
    }

    public void Play() {
        // Volume and pitch vary by up to half the random range either way: volume 0.7 with
        // randomVolume 0.1 gives a factor of 0.95 to 1.05, so 0.665 to 0.735. The source volume is
        // set from volume here, so volume is what a restarted sound gets.
        source.volume = volume * (1 + Random.Range(-randomVolume / 2f, randomVolume / 2f));
        source.pitch = pitch * (1 + Random.Range(-randomPitch / 2f, randomPitch / 2f));
        source.Play();


    }

    public void Stop() {
        source.Stop();
    }

    public bool IsPlaying() {
        if (source.isPlaying) {
            return true;
        }
        return false;
    }
}

public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Other scripts reach the manager through this; Buttons caches it in Start.
    /// </summary>
    public static AudioManager instance;

    /// <summary>
    /// These flags record which track this manager has started, so Update plays a track once
    /// instead of restarting it every frame.
    /// </summary>
    public bool IsMenuMusic;
    public bool IsMusic1;
    public bool IsMusic2;
    public bool IsMusic3;

    [SerializeField] public Sound[] sounds;
    static Dictionary<string, int> soundLookup;

    void Awake() {
        // A copy that comes with a later scene is destroyed, so the sounds and music flags stay on
        // the first instance.
        if (instance != null) {
            if (instance != this) {
                Destroy(this.gameObject);
            }
        }
        else {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    void Start() {
        for (int i = 0; i < sounds.Length; i++) {
            // One child object per sound, named by index and name, holds its AudioSource.
            GameObject _go = new GameObject("Sound_" + i + "_" + sounds[i].name);
            _go.transform.SetParent(this.transform);
            sounds[i].SetSource(_go.AddComponent<AudioSource>());
            // The volume methods scale from originalVolume, so they rely on this having run.
            sounds[i].originalVolume = sounds[i].volume;
        }
    }

    void Update() {
        string curScene = SceneManager.GetActiveScene().name;
        // Menu-type scenes play MenuMusic; scenes named 1 to 9 play Music3, 10 to 18 play Music1,
        // and 19 to 27 play Music2, stopping whichever flagged track was on before. Any other
        // scene name leaves the music unchanged.
        switch (curScene) {
            case "MENU":
            case "INSTRUCTIONS":
            case "CREDITS":
            case "LevelSelect":
            case "VICTORY":
                if (!IsMenuMusic) {
                    PlaySound("MenuMusic");
                    IsMenuMusic = true;
                }
                if (IsMusic1) {
                    StopSound("Music1");
                    IsMusic1 = false;
                }
                if (IsMusic2) {
                    StopSound("Music2");
                    IsMusic2 = false;
                }
                if (IsMusic3) {
                    StopSound("Music3");
                    IsMusic3 = false;
                }

                break;
            case "1":
            case "2":
            case "3":
            case "4":
            case "5":
            case "6":
            case "7":
            case "8":
            case "9":
                if (IsMenuMusic) {
                    StopSound("MenuMusic");
                    IsMenuMusic = false;
                }
                if (!IsMusic3) {
                    PlaySound("Music3");
                    IsMusic3 = true;
                }
                if (IsMusic1) {
                    StopSound("Music1");
                    IsMusic1 = false;
                }
                if (IsMusic2) {
                    StopSound("Music2");
                    IsMusic2 = false;
                }
                break;

            case "10":
            case "11":
            case "12":
            case "13":
            case "14":
            case "15":
            case "16":
            case "17":
            case "18":
                if (IsMenuMusic) {
                    StopSound("MenuMusic");
                    IsMenuMusic = false;
                }
                if (IsMusic3) {
                    StopSound("Music3");
                    IsMusic3 = false;
                }
                if (!IsMusic1) {
                    PlaySound("Music1");
                    IsMusic1 = true;
                }
                if (IsMusic2) {
                    StopSound("Music2");
                    IsMusic2 = false;
                }
                break;

            case "19":
            case "20":
            case "21":
            case "22":
            case "23":
            case "24":
            case "25":
            case "26":
            case "27":
                if (IsMenuMusic) {
                    StopSound("MenuMusic");
                    IsMenuMusic = false;
                }
                if (IsMusic1) {
                    StopSound("Music1");
                    IsMusic1 = false;
                }
                if (!IsMusic2) {
                    PlaySound("Music2");
                    IsMusic2 = true;
                }
                break;
        }
    }

    public void PlaySound(string _name) {
        // A linear search by name: with duplicate names only the first is used, and an unknown
        // name only logs a warning.
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name == _name) {
                sounds[i].Play();
                return;
            }
        }

        Debug.LogWarning("AudioManager sound not found." + _name);
    }

    public void StopSound (string _name) {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name == _name) {
                sounds[i].Stop();
                return;
            }
        }

        Debug.LogWarning("AudioManager sound not found." + _name);
    }

    public void IncrementSFXVolume(bool increase) {
        for (int i = 0; i < sounds.Length; i++) {
            // Effects step by 20% of their original volume and stay between 0 and originalVolume:
            // with original 0.5, a decrease goes 0.5, 0.4, 0.3. Only volume changes, so the new
            // level is heard on the next Play.
            if (sounds[i].name != "MenuMusic" && sounds[i].name != "Music1" && sounds[i].name != "Music2" && sounds[i].name != "Music3") {
                if (increase == false) {
                    sounds[i].volume -= sounds[i].originalVolume * .2f;
                    if (sounds[i].volume < 0f) {
                        sounds[i].volume = 0f;
                    }
                } else {
                    sounds[i].volume += sounds[i].originalVolume * .2f;
                    if (sounds[i].volume > sounds[i].originalVolume) {
                        sounds[i].volume = sounds[i].originalVolume;
                    }
                }
                
            }
        }
    }

    public void SetSFXVolume(float level) {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name != "MenuMusic" && sounds[i].name != "Music1" && sounds[i].name != "Music2" && sounds[i].name != "Music3") {
                // level runs 0 to 5: level 3 with original 0.7 gives 0.42.
                sounds[i].volume = sounds[i].originalVolume * (level / 5f);
            }
        }
    }

    public void MuteSFX() {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name != "MenuMusic" && sounds[i].name != "Music1" && sounds[i].name != "Music2" && sounds[i].name != "Music3") {
                // Buttons.MuteSFX calls this before flipping SFXScale, so the old scale decides:
                // above 0.1 mutes, otherwise each effect returns to its full original volume.
                if (Buttons.SFXScale > .1) {
                    sounds[i].volume = 0f;
                } else {
                    sounds[i].volume = sounds[i].originalVolume;
                }
            }
        }
    }


    public void IncrementMusicVolume(bool increase) {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name == "MenuMusic" || sounds[i].name == "Music1" || sounds[i].name == "Music2" || sounds[i].name == "Music3")
            {
                if (increase == false)
                {
                    sounds[i].volume -= sounds[i].originalVolume * .2f;
                    if (sounds[i].volume < 0f)
                    {
                        sounds[i].volume = 0f;
                    }
                    // A playing track is also changed live. While paused its source is at a fifth,
                    // so the step is 0.04, a fifth of 0.2: with original 0.5 that is 0.02 instead
                    // of 0.1.
                    if (sounds[i].IsPlaying())
                    {
                        if (Buttons.IsGamePaused)
                        {
                            sounds[i].source.volume -= sounds[i].originalVolume * .04f;
                        }
                        else
                        {
                            sounds[i].source.volume -= sounds[i].originalVolume * .2f;

                        }
                    }
                    if (sounds[i].source.volume < 0f)
                    {
                        sounds[i].source.volume = 0f;
                    }
                }
                else
                {
                    sounds[i].volume += sounds[i].originalVolume * .2f;
                    if (sounds[i].volume > sounds[i].originalVolume)
                    {
                        sounds[i].volume = sounds[i].originalVolume;
                    }
                    if (sounds[i].IsPlaying())
                    {
                        if (Buttons.IsGamePaused)
                        {
                            sounds[i].source.volume += sounds[i].originalVolume * .04f;
                        }
                        else
                        {
                            sounds[i].source.volume += sounds[i].originalVolume * .2f;

                        }
                    }
                    if (sounds[i].source.volume > sounds[i].originalVolume / 5f)
                    {
                        sounds[i].source.volume = sounds[i].originalVolume / 5f;
                    }
                }
            }
        }
    }

    public void SetMusicVolume (float level) {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name == "MenuMusic" || sounds[i].name == "Music1" || sounds[i].name == "Music2" || sounds[i].name == "Music3") {
                sounds[i].volume = sounds[i].originalVolume * (level / 5f);
            }
            // The paused factor level / 25 is level / 5 divided again by 5, matching Pause: level
            // 5 with original 0.6 gives 0.6 normally and 0.12 while paused.
            if (sounds[i].IsPlaying())
            {
                if (Buttons.IsGamePaused)
                {
                    sounds[i].source.volume = sounds[i].originalVolume * (level / 25f);
                }
                else
                {
                    sounds[i].source.volume = sounds[i].originalVolume * (level / 5f);

                }
            }
        }
    }

    public void MuteMusic() {
        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i].name == "MenuMusic" || sounds[i].name == "Music1" || sounds[i].name == "Music2" || sounds[i].name == "Music3") {
                // Buttons.MuteMusic calls this before toggling MusicScale, so the old scale
                // decides whether to mute. Unmuting restores volume to the original and sets a
                // playing source to a fifth of it.
                if (Buttons.MusicScale > .1) {
                    sounds[i].volume = 0f;
                    if (sounds[i].IsPlaying()) {
                        sounds[i].source.volume = 0f;
                    }
                } else {
                    sounds[i].volume = sounds[i].originalVolume;
                    if (sounds[i].IsPlaying()) {
                        sounds[i].source.volume = sounds[i].originalVolume / 5f;
                    }
                }
            }
        }
    }
}
