/*
 * When the Player enters its trigger, advances a cycling state counter, then ignores presses for a
 * cooldown counted in frames. SwitchAffectedObject reads currentState.
 */
using UnityEngine;
public class SwitchScript : MonoBehaviour
{
    public int currentState;
    public int numberOfStates;
    private Animator animator;
    private bool canActivate;
    private float timer;
    private AudioManager audioManager;
    [SerializeField]
    private string switchSound = "SwitchEngage";
    void Start()
    {
        canActivate = true;
        timer = 68f;
        audioManager = AudioManager.instance;
        animator = GetComponent<Animator>();
    }
    void Update()
    {
        if (canActivate == false)
        {
            // The cooldown counts Update calls, not seconds, so its length of about 68 frames
            // lasts longer at low frame rates.
            if (timer <= 0)
            {
                canActivate = true;
                timer = 68f;
            }
            timer--;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && canActivate == true)
        {
            audioManager.PlaySound(switchSound);
            animator.Play("Animating");
            currentState++;
            // After the last state the counter wraps to 1; with 3 states it runs 1, 2, 3, 1.
            if (currentState > numberOfStates)
            {
                currentState = 1;
            }
            canActivate = false;
        }
    }
}
