/*
 * Shows how many blue, yellow and green pickups are collected and moves on when all are. Start
 * counts the tagged objects once. Update recounts them each frame and treats the missing ones as
 * collected. When none remain, it may raise LevelNavigator.levelReached, saves, and fades to the
 * next build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PickUpLeft : MonoBehaviour
{
    GameObject[] pickUpCount;
    public SceneFader sceneFader;
    public int levelToUnlock = 2;
    int pickUpCountTotal;
    int updatedCount;
    Scene current;
    Text text;


    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        pickUpCount = GameObject.FindGameObjectsWithTag("CollectBlue");
        pickUpCountTotal = pickUpCount.Length;
        pickUpCount = GameObject.FindGameObjectsWithTag("CollectYellow");
        pickUpCountTotal += pickUpCount.Length;
        pickUpCount = GameObject.FindGameObjectsWithTag("CollectGreen");
        pickUpCountTotal += pickUpCount.Length;

        current = SceneManager.GetActiveScene();

        levelToUnlock = LevelNavigator.levelReached + 1;
    }

    // Update is called once per frame
    void Update()
    {
        pickUpCount = GameObject.FindGameObjectsWithTag("CollectBlue");
        updatedCount = pickUpCount.Length;
        pickUpCount = GameObject.FindGameObjectsWithTag("CollectYellow");
        updatedCount += pickUpCount.Length;
        pickUpCount = GameObject.FindGameObjectsWithTag("CollectGreen");
        updatedCount += pickUpCount.Length;
        // Example: 12 found in Start and 9 still found gives 3/12. A scene with no pickups counts
        // as complete at once.
        updatedCount = pickUpCountTotal - updatedCount;
        text.text = "COLLECTED: " + updatedCount + "/" + pickUpCountTotal;

        if (updatedCount == pickUpCountTotal) {
            // With build index 5 and levelReached 3, 4 > 3, so levelReached becomes 4, the
            // levelToUnlock set in Start.
            if (current.buildIndex - 1 > LevelNavigator.levelReached) {
                LevelNavigator.levelReached = levelToUnlock;
            }
            Buttons.SavePlayer();
            sceneFader.FadeTo(current.buildIndex + 1);
        }  
    }
}
