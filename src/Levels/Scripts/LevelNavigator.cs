/*
 * Disables level-select buttons past the highest unlocked level and, on selection, saves progress
 * before fading to the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelNavigator : MonoBehaviour
{
    public SceneFader sceneFader;
    public static int levelReached = 1;
    public Button[] levelButtons;

    void Start () {
        for (int i = 0; i < levelButtons.Length; i++) {
            // Button i stands for level i + 1: with levelReached 3, buttons 0 to 2 stay usable and
            // the rest are disabled.
            if (i + 1 > levelReached) {
                levelButtons[i].interactable = false;
            }
        }
    }

    public void Select(string levelName) {
        Buttons.SavePlayer();
        sceneFader.FadeTo(levelName);
    }
}
