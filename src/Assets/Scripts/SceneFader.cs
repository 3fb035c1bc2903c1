/*
 * Fades a black image in when the scene starts, and fades it out before loading a scene by name or
 * by build index. The alpha comes from curve, evaluated at the progress of the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SceneFader : MonoBehaviour
{
    public Image image;
    public AnimationCurve curve;
    void Start()
    {
        StartCoroutine(FadeIn());
    }
    public void FadeTo(string scene)
    {
        StartCoroutine(FadeOut(scene));
    }
    public void FadeTo(int index)
    {
        StartCoroutine(FadeOut(index));
    }
    IEnumerator FadeIn()
    {
        // Progress runs from 1 down to 0 over about one second, so curve is read backwards.
        float t = 1f;
        while (t > 0)
        {
            t -= Time.deltaTime;
            float a = curve.Evaluate(t);
            image.color = new Color(0f, 0f, 0f, a);
            yield return 0;
        }
    }
    IEnumerator FadeOut(string scene)
    {
        float t = 0;
        while (t < 1)
        {
            // Fading out runs 1.5 times faster, about 0.67 seconds, and the scene loads only after
            // the loop ends.
            t += Time.deltaTime * 1.5f;
            float a = curve.Evaluate(t);
            image.color = new Color(0f, 0f, 0f, a);
            yield return 0;
        }
        SceneManager.LoadScene(scene);
    }
    IEnumerator FadeOut(int index)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * 1.5f;
            float a = curve.Evaluate(t);
            image.color = new Color(0f, 0f, 0f, a);
            yield return 0;
        }
        SceneManager.LoadScene(index);
    }
}
