/*
 * Moves its object between its starting position and targetPosition by the watched switch's
 * currentState. A state equal to any of the four activeState values sends it toward the target,
 * and any other state sends it back.
 */
using UnityEngine;
public class SwitchAffectedObject : MonoBehaviour
{
    [SerializeField]
    private GameObject affectingSwitch;
    public int activeState;
    public int activeState1;
    public int activeState2;
    public int activeState3;
    public string mode;
    private Vector3 startingPosition;
    private float requiredSpeed;
    public Vector3 targetPosition;
    public float targetTime;
    void Start()
    {
        // Speed is chosen so a full move takes targetTime seconds; for example, 6 units in 2 s
        // gives 3 units per second.
        requiredSpeed = Vector3.Distance(transform.position, targetPosition) / targetTime;
        startingPosition = transform.position;
    }
    void Update()
    {
        // activeState fields left unset stay 0, so a switch state of 0 also counts as active.
        if (affectingSwitch.GetComponent<SwitchScript>().currentState == activeState || affectingSwitch.GetComponent<SwitchScript>().currentState == activeState1 || affectingSwitch.GetComponent<SwitchScript>().currentState == activeState2 || affectingSwitch.GetComponent<SwitchScript>().currentState == activeState3)
        {
            // "move" glides at requiredSpeed and "shift" snaps at once; any other mode leaves the
            // object in place.
            if (mode == "move")
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * requiredSpeed);
            }
            if (mode == "shift")
            {
                transform.position = targetPosition;
            }
        }
        else
        {
            if (mode == "move")
            {
                transform.position = Vector3.MoveTowards(transform.position, startingPosition, Time.deltaTime * requiredSpeed);
            }
            if (mode == "shift")
            {
                transform.position = startingPosition;
            }
        }
    }
}
