/*
 * Drives a laser cannon through a repeating three-phase cycle in Update: wait, fire, close. Each
 * phase is timed by its own countdown and plays its own animation. While firing, Shoot draws the
 * beam with a LineRenderer along the fire point's right axis. If the ray hits the player, Shoot
 * stops player movement and reloads the current scene through SceneFader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HedronCannon : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Transform firePoint;
    public float fireCooldown;
    float fireTimer;
    public float laserDuration;
    float durationTimer;
    public float closingDuration;
    float closingTimer;

    private Animator animator;

    /* states: 
     * 0 - cooldown (firing)
     * 1 - firing
     * 2 - closing
     */
    public int state;
    public SceneFader sceneFader;
    int current;

    // Start is called before the first frame update
    void Start()
    {
        // Timers start full, so the first phase lasts its whole duration; state is public, so the
        // inspector decides which phase runs first.
        fireTimer = fireCooldown;
        durationTimer = laserDuration;
        closingTimer = closingDuration;
        animator = GetComponent<Animator>();
        current = SceneManager.GetActiveScene().buildIndex;
    }

    // Update is called once per frame
    void Update() {
        if (state == 0) {
            animator.Play("fire");
            // The check comes before the subtraction, so a phase ends on the first frame its timer
            // is already at or below zero, about one frame after its duration.
            if (fireTimer <= 0) {
                state = 1;
                fireTimer = fireCooldown;
            }
            fireTimer -= Time.deltaTime;
        } else if (state == 1) {
            Shoot();
            animator.Play("Open");
            if (durationTimer <= 0) {
                state = 2;
                durationTimer = laserDuration;
            }
            durationTimer -= Time.deltaTime;
        } else {
            animator.Play("closing");
            if (lineRenderer.enabled == true) {
                lineRenderer.enabled = false;
            }
            if (closingTimer <= 0) {
                state = 0;
                closingTimer = closingDuration;
            }
            closingTimer -= Time.deltaTime;
        }
    }

    void Shoot () {
        // The first call in a firing phase only enables the renderer, and endpoints are set from
        // the next frame on; phase 2 disables it again, so this repeats each cycle.
        if (lineRenderer.enabled == false) {
            lineRenderer.enabled = true;
        } else {
            lineRenderer.SetPosition(0, firePoint.position);

            RaycastHit hit;

            if (Physics.Raycast(firePoint.position, firePoint.right, out hit)) {
                if(hit.collider) {
                    lineRenderer.SetPosition(1, hit.point);
                    if (hit.collider.tag == "Player") {
                        PlayerBehavior.canMove = false;
                        // Reloads using the build index captured in Start.
                        sceneFader.FadeTo(current);
                    }
                }
            } else {
                lineRenderer.SetPosition(1, (firePoint.right * 500));
            }
        }
    }
}
