/*
 * Orbits the camera around a vertical axis through the player at 120 degrees per second while a
 * turn key is held. The turn keys are the arrow keys by default, or A and D when
 * Buttons.AlternateControls is set.
 */
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{
    public GameObject player;

    Vector3 point;
    Vector3 distance;
    Vector3 newDistance;


    // Update is called once per frame
    void Update()
    {
        if ((Input.GetKey(KeyCode.LeftArrow) && !Buttons.AlternateControls) || (Input.GetKey(KeyCode.A) && Buttons.AlternateControls)){
            // The pivot uses the camera's own height, so the camera circles horizontally; holding
            // both keys cancels out.
            point = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
            transform.RotateAround(point, Vector3.up, -120 * Time.deltaTime);
        }
        if ((Input.GetKey(KeyCode.RightArrow) && !Buttons.AlternateControls) || (Input.GetKey(KeyCode.D) && Buttons.AlternateControls)){
            point = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
            transform.RotateAround(point, Vector3.up, 120 * Time.deltaTime);
        }
    }
}
