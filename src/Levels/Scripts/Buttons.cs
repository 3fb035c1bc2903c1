/*
 * Handles the menu and pause buttons and keeps game-wide settings in static fields that other
 * scripts read. Start loads saved data, pushes the saved volume scales into the AudioManager
 * singleton and shows or hides the timer. Update toggles pause on Escape or P, and keeps the
 * controls text matching AlternateControls while the options menu is open. Most button methods
 * play a click through AudioManager before acting, and scene changes go through SceneFader. Volume
 * scales here move in 0.2 steps between 0 and 1 while AudioManager applies the matching change to
 * each sound, so both sides must be changed together.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour {
    /// <summary>
    /// These statics outlive scene loads and instances; LoadPlayer fills them from saved data, and
    /// CameraBehavior and AudioManager read them directly.
    /// </summary>
    public static bool IsGamePaused = false;
    public static float SFXScale = 1f;
    public static float MusicScale = 1f;
    public static bool AlternateControls = false;
    public static bool TimerActive = false;

    public GameObject timer;
    public GameObject pauseMenu;
    public GameObject optionsMenu;
    public GameObject defaultControlsText;
    public GameObject alternateControlsText;
    public SceneFader sceneFader;

    AudioManager audioManager;
    [SerializeField] string hoverOverSound = "ButtonHover";
    [SerializeField] string buttonClickSound = "ButtonClick";
    [SerializeField] string pauseSound = "Pause";
    [SerializeField] string resumeSound = "Resume";

    private void Start() {
        audioManager = AudioManager.instance;
        LoadPlayer();
        // Scales are stored as 0 to 1, but SetSFX and SetMusic take a 0 to 5 level and divide it
        // back, so the value round-trips: SFXScale 0.6 gives level 3, which sets each effect to
        // 60% of its original volume and sets SFXScale back to 0.6.
        SetSFX(SFXScale * 5);
        SetMusic(MusicScale * 5);

        // The saved TimerActive is applied only when a timer object is assigned.
        if (timer != null) {
            if (TimerActive == false) {
                timer.SetActive(false);
            } else {
                timer.SetActive(true);
            }
        }
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) {
            // Pause toggles only where a pause menu is assigned. Resume plays no sound itself, so
            // the key path plays it here, while Pause plays its own.
            if (pauseMenu != null) {
                if (IsGamePaused) {
                    Resume();
                    audioManager.PlaySound(resumeSound);
                } else {
                    Pause();
                }
            }   
        }

        if (optionsMenu != null) {
            // While options are open, the two texts are kept matching AlternateControls each
            // frame; the inner check skips SetActive when they already match. Both texts must be
            // assigned wherever optionsMenu is.
            if (optionsMenu.activeSelf) {
                if (AlternateControls == false) {
                    if (!defaultControlsText.activeSelf || alternateControlsText.activeSelf) {
                        defaultControlsText.SetActive(true);
                        alternateControlsText.SetActive(false);
                    }
                } else if (AlternateControls == true) {
                    if (!alternateControlsText.activeSelf || defaultControlsText.activeSelf) {
                        defaultControlsText.SetActive(false);
                        alternateControlsText.SetActive(true);
                    }
                }
            }
        }
    }

    public void Resume() {
        // Undoes Pause: hides the cursor, restores normal time and multiplies each playing Music1,
        // Music2 or Music3 source by 5, reversing Pause's division.
        Cursor.visible = false;
        pauseMenu.SetActive(false);
        optionsMenu.SetActive(false);
        Time.timeScale = 1f;
        IsGamePaused = false;
        for (int i = 0; i < audioManager.sounds.Length; i++) {
            if (audioManager.sounds[i].name == "Music1" || audioManager.sounds[i].name == "Music2" || audioManager.sounds[i].name == "Music3") {
                if (audioManager.sounds[i].IsPlaying()) {
                    audioManager.sounds[i].source.volume *= 5f;
                }
            }
        }
        
    }

    public void Pause() {
        Cursor.visible = true;
        pauseMenu.SetActive(true);
        // A timeScale of 0 makes Time.deltaTime zero. Music drops to a fifth, and the AudioManager
        // music methods use the same factor while IsGamePaused is true.
        Time.timeScale = 0f;
        IsGamePaused = true;
        for (int i = 0; i < audioManager.sounds.Length; i++) {
            if (audioManager.sounds[i].name == "Music1" || audioManager.sounds[i].name == "Music2" || audioManager.sounds[i].name == "Music3") {
                if (audioManager.sounds[i].IsPlaying()) {
                    audioManager.sounds[i].source.volume /= 5f;
                }
            }
        }
        audioManager.PlaySound(pauseSound);
    }

    public void GoToMenu() {
        audioManager.PlaySound(buttonClickSound);
        // Resuming first puts the global timeScale back to 1 and restores music volume before the
        // scene changes; the cursor is shown again afterwards because Resume hides it.
        if (IsGamePaused) {
            Resume();
        }
        Cursor.visible = true;
        sceneFader.FadeTo("MENU");
    }

    public void GoToInstructions() {
        audioManager.PlaySound(buttonClickSound);
        sceneFader.FadeTo("INSTRUCTIONS");
    }

    public void GoToLevelSelect () {
        audioManager.PlaySound(buttonClickSound);
        sceneFader.FadeTo("LevelSelect");
    }
    public void Options () {
        pauseMenu.SetActive(false);
        optionsMenu.SetActive(true);
        audioManager.PlaySound(buttonClickSound);
    }

    public void LeaveOptions() {
        optionsMenu.SetActive(false);
        pauseMenu.SetActive(true);
        audioManager.PlaySound(buttonClickSound);
    }
        public void GoToCredits() {
        audioManager.PlaySound(buttonClickSound);
        sceneFader.FadeTo("CREDITS");
    }

    public void Click() {
        audioManager.PlaySound(buttonClickSound);
    }

    public void ResumeSound() {
        audioManager.PlaySound(resumeSound);
    }

    public void QuitGame() {
        audioManager.PlaySound(buttonClickSound);
        SavePlayer();
        Application.Quit();
    }

    public void ResetProgress() {
        audioManager.PlaySound(buttonClickSound);
         // Resets every saved value to its declared default and saves. Audio volumes are not
         // touched here; they follow the scales when a Buttons instance next runs Start.
         LevelNavigator.levelReached = 1;
        SFXScale = 1;
        MusicScale = 1;
        AlternateControls = false;
        TimerActive = false;
        SavePlayer();
        sceneFader.FadeTo("LevelSelect");
    }

    public void OnMouseHover() {
        audioManager.PlaySound(hoverOverSound);
    }

    public void IncreaseSFX() {
        audioManager.IncrementSFXVolume(true);
        audioManager.PlaySound(buttonClickSound);
        // Mirrors AudioManager's 20% step: 0.8 becomes 1.0, and at 1.0 the sum 1.2 is clamped back
        // to 1.
        SFXScale += .2f;
        if (SFXScale > 1f) {
            SFXScale = 1f;
        }
    }

    public void DecreaseSFX() {
        audioManager.IncrementSFXVolume(false);
        audioManager.PlaySound(buttonClickSound);
        SFXScale -= .2f;
        if (SFXScale < 0f) {
            SFXScale = 0f;
        }
    }

    public void SetSFX(float level) {
        SFXScale = level * 2f / 10f;
        audioManager.SetSFXVolume(level);
    }

    public void MuteSFX() {
        // AudioManager.MuteSFX reads SFXScale to decide, so it must run before the flip here.
        // Scales above 0.1 count as audible, so float leftovers from repeated 0.2 steps count as
        // zero.
        audioManager.MuteSFX();
        audioManager.PlaySound(buttonClickSound);
        if (SFXScale > .1) {
            SFXScale = 0f;
        } else {
            SFXScale = 1f;
        }
    }

    public void IncreaseMusic() {
        audioManager.IncrementMusicVolume(true);
        audioManager.PlaySound(buttonClickSound);
        MusicScale += .2f;
        if (MusicScale > 1f) {
            MusicScale = 1f;
        }
    }

    public void DecreaseMusic() {
        audioManager.IncrementMusicVolume(false);
        audioManager.PlaySound(buttonClickSound);
        MusicScale -= .2f;
        if (MusicScale < 0f) {
            MusicScale = 0f;
        }
    }

    public void SetMusic(float level) {
        MusicScale = level * 2f / 10f;
        audioManager.SetMusicVolume(level);
    }

    public void MuteMusic() {
        // Same order as MuteSFX: AudioManager.MuteMusic reads the old MusicScale before it is
        // toggled.
        audioManager.MuteMusic();
        audioManager.PlaySound(buttonClickSound);
        if (MusicScale > .1) {
            MusicScale = 0f;
        } else {
            MusicScale = 1f;
        }
    }

    public void ChangeControls () {
        if (AlternateControls == false) {
            AlternateControls = true;
        } else {
            AlternateControls = false;
        }
        audioManager.PlaySound(buttonClickSound);
    }

    public void ToggleTimer () {
        if (TimerActive == false) {
            TimerActive = true;
            timer.SetActive(true);
        } else {
            TimerActive = false;
            timer.SetActive(false);
        }
        audioManager.PlaySound(buttonClickSound);
    }

    /// <summary>
    /// Static so LevelNavigator and PickUpLeft can save without a Buttons instance.
    /// </summary>
    public static void SavePlayer () {
        SaveSystem.SaveData();
    }

    public static void LoadPlayer () {
        PlayerData data = SaveSystem.LoadData();
        // With no saved data, the statics keep their current values, which on a first run are the
        // declared defaults.
        if (data == null) {
            return;
        }
        LevelNavigator.levelReached = data.levelReached;
        SFXScale = data.SFXScale;
        MusicScale = data.MusicScale;
        AlternateControls = data.AlternateControls;
        TimerActive = data.TimerActive;
    }
}
