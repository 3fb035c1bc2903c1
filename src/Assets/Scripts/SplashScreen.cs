/*
 * Plays the splash intro, starts the outro after 4.5 s, then loads the next build index 0.95 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SplashScreen : MonoBehaviour
{
    private Animator animator;
    void Start()
    {
        // The coroutine first uses animator after its first wait, by which time Start has assigned
        // it.
        StartCoroutine(ToMenu());
        animator = GetComponent<Animator>();
        animator.Play("SplashStart");
    }
    IEnumerator ToMenu()
    {
        yield return new WaitForSeconds(4.5f);
        animator.Play("SplashEnd");
        yield return new WaitForSeconds(0.95f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
