/*
 * Gives a component a public Select method that takes a level name as a string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour {
    public void Select(string LevelName) {
    }
}
