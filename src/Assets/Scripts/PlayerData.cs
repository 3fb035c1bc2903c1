/// <summary>
/// Snapshot of the static progress and settings values, copied when constructed; JsonUtility
/// serialises these public fields when saving.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int levelReached;
    public float SFXScale;
    public float MusicScale;
    public bool AlternateControls;
    public bool TimerActive;
    public PlayerData()
    {
        levelReached = LevelNavigator.levelReached;
        SFXScale = Buttons.SFXScale;
        MusicScale = Buttons.MusicScale;
        AlternateControls = Buttons.AlternateControls;
        TimerActive = Buttons.TimerActive;
    }
}
