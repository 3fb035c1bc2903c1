/*
 * Spins its object each frame at the given per-second rates, or at a fixed default tumble when all
 * three rates are zero.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float xRotation;
    public float yRotation;
    public float zRotation;
    void Update()
    {
        transform.Rotate(new Vector3(xRotation, yRotation, zRotation) * Time.deltaTime);
        if (xRotation == 0f && yRotation == 0f & zRotation == 0f)
        {
            transform.Rotate(new Vector3(-20f, 18f, -15f) * Time.deltaTime);
        }
    }
}
