/*
 * Counts down a time limit, shown in whole seconds, and restarts the current scene through the
 * fade when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Timer : MonoBehaviour
{
    public float timeLeft;
    private float timer;
    private int current;
    public SceneFader sceneFader;
    private Text text;
    void Start()
    {
        current = SceneManager.GetActiveScene().buildIndex;
        timer = timeLeft;
        text = GetComponent<Text>();
    }
    void Update()
    {
        timer = timer - Time.deltaTime;
        if (timer <= 1)
        {
            sceneFader.FadeTo(current);
        }
        // The truncated remainder overwrites timeLeft, so its inspector value only sets the start.
        timeLeft = (int)timer;
        text.text = "Time: " + timeLeft.ToString();
    }
}
