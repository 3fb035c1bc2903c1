/*
 * Moves an object back and forth between per-axis bounds at per-axis speeds, can rotate it around
 * a fixed point, and can switch to a new speed once half the coloured pickups are gone. Start
 * counts the pickups only when that trigger is chosen. Update then moves, bounces, rotates and
 * checks the trigger each frame.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    public Vector3 rotatePoint;
    public bool rotating;
    public float rotateSpeed;
    public Vector3 rotateVector = Vector3.up;
    public float Xspeed;
    public float Yspeed;
    public float Zspeed;

    public float XupperBound;
    public float XlowerBound;
    public float YupperBound;
    public float YlowerBound;
    public float ZupperBound;
    public float ZlowerBound;

    /// <summary>
    /// Each flag records the axis direction: false means heading for the upper bound, so a positive
    /// speed goes with a false flag.
    /// </summary>
    public bool Xnegative;
    public bool Ynegative;
    public bool Znegative;

    public bool increaseSpeed;
    public string increaseTrigger;
    public float newSpeed;
    int totalPickUps;
    bool hasIncreased = false;
   
    void Start()
    {
        if (increaseTrigger == "pickup") {
            totalPickUps = GameObject.FindGameObjectsWithTag("CollectBlue").Length + 
                GameObject.FindGameObjectsWithTag("CollectYellow").Length + 
                GameObject.FindGameObjectsWithTag("CollectGreen").Length;
        }
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position += new Vector3(Xspeed, Yspeed, Zspeed) * Time.deltaTime;

        // The flag lets each bound flip the speed only once; without it, an object still past the
        // bound on the next frame would flip back and stay stuck there.
        if (gameObject.transform.position.x >= XupperBound && !Xnegative) {
            Xspeed *= -1;
            Xnegative = true;
        } else if (gameObject.transform.position.x <= XlowerBound && Xnegative) {
            Xspeed *= -1;
            Xnegative = false;
        }

        if (gameObject.transform.position.y >= YupperBound && !Ynegative) {
            Yspeed *= -1;
            Ynegative = true;
        } else if (gameObject.transform.position.y <= YlowerBound && Ynegative) {
            Yspeed *= -1;
            Ynegative = false;
        }

        if (gameObject.transform.position.z >= ZupperBound && !Znegative) {
            Zspeed *= -1;
            Znegative = true;
        } else if (gameObject.transform.position.z <= ZlowerBound && Znegative) {
            Zspeed *= -1;
            Znegative = false;
        }

        if (rotating) {
            transform.RotateAround(rotatePoint, rotateVector, rotateSpeed * Time.deltaTime);
        }

        if (increaseSpeed) {
            if (increaseTrigger == "pickup") {
                // Integer division sets the threshold: with 7 pickups it is 3, so the change
                // happens once 3 or fewer remain, and hasIncreased keeps it from repeating.
                if ((GameObject.FindGameObjectsWithTag("CollectBlue").Length + GameObject.FindGameObjectsWithTag("CollectYellow").Length
                    + GameObject.FindGameObjectsWithTag("CollectGreen").Length <= totalPickUps / 2) && !hasIncreased) {
                    // Only moving axes, and rotation only if it turns, take newSpeed, so axes at
                    // rest stay at rest.
                    if (Xspeed != 0) {
                        Xspeed = newSpeed;
                    }
                    if (Yspeed != 0) {
                        Yspeed = newSpeed;
                    }
                    if (Zspeed != 0) {
                        Zspeed = newSpeed;
                    }
                    if (rotateSpeed != 0) {
                        rotateSpeed = newSpeed;
                    }
                    hasIncreased = true;
                }
            }
        }
    }
}
