/*
 * Drives the game for the tests by sending text commands to Program.Run and returning the text it
 * gives back. Boot resets the shared static settings and boots on a fresh temporary data folder,
 * Start then waits past the splash, and Level goes on into one level. Tests run one at a time
 * because they share these statics.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static string Start(string dataPath = null)
    {
        Boot(dataPath);
        return Program.Run("wait 330");
    }

    public static void Boot(string dataPath = null)
    {
        Buttons.IsGamePaused = false;
        Buttons.SFXScale = Buttons.MusicScale = 1f;
        Buttons.AlternateControls = Buttons.TimerActive = false;
        LevelNavigator.levelReached = 1;
        Program.Boot(dataPath ?? Directory.CreateTempSubdirectory().FullName);
    }

    public static string Level(string level)
    {
        Start();
        Program.Run("click GoToLevelSelect");
        Program.Run("wait 40");
        Program.Run("click Select " + level);
        return Program.Run("wait 40");
    }

    /// <summary>
    /// ToArray makes every command run in order before Last returns only the final command's
    /// output.
    /// </summary>
    public static string Run(params string[] commands) => commands.Select(Program.Run).ToArray().Last();

    public static GameObject Find(string name) => Object.FindObjectsOfType<Transform>().First(t => t.gameObject.name == name).gameObject;

    public static GameObject Put(float x, float z)
    {
        GameObject ball = Find("Ball");
        ball.transform.position = new Vector3(x, 0.5f, z);
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        return ball;
    }

    public static Sound Sound(string name) => AudioManager.instance.sounds.First(s => s.name == name);
}
