/*
 * Each frame tints its button to show a setting's state: white when the named setting is on, or
 * when its volume is at least this button's level; otherwise black.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScalarButton : MonoBehaviour
{
    public float level;
    public string appliedTo;
    public Button button;
    void Update()
    {
        // Volume buttons compare against level × 0.2; for example, level 3 stays white while the
        // scale is at least 0.6.
        if (appliedTo == "SFX" && Buttons.SFXScale >= level * 2 / 10 || appliedTo == "Music" && Buttons.MusicScale >= level * 2 / 10 || appliedTo == "MuteSFX" && Buttons.SFXScale > 0.1 || appliedTo == "MuteMusic" && Buttons.MusicScale > 0.1 || appliedTo == "ChangeControls" && Buttons.AlternateControls == false || appliedTo == "Timer" && Buttons.TimerActive == false)
        {
            button.GetComponent<Image>().color = Color.white;
        }
        else
        {
            button.GetComponent<Image>().color = Color.black;
        }
    }
}
