/*
 * Drives a rolling player body from camera-relative key input and handles what it touches. Each
 * physics step blends the previous movement direction (oldVelocity) with the currently held
 * direction (newVelocity) by the 0–1 factor speed. It pushes the Rigidbody with that blend and
 * keeps the blend as the next oldVelocity. Trigger contacts collect pickups of the matching
 * colour, end the run on Red, or recolour the player, which switches collision with the coloured
 * solids. Pressing R, falling below y = -3 or touching Red restarts the current scene by build
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerBehavior : MonoBehaviour
{
    /// <summary>
    /// Blend weight between the old and new direction, kept in 0..1 by the clamps below. It also
    /// scales the force, so it acts as a throttle that ramps up while keys are held and decays
    /// otherwise.
    /// </summary>
    public float speed;
    /// <summary>
    /// Scales both the per-step change of speed and the pushing force.
    /// </summary>
    public float maxSpeed;
    private float acceleration;
    private float deceleration;
    public Vector3 oldVelocity;
    public Vector3 newVelocity;
    public SceneFader sceneFader;
    private int current;
    private int next;
    public Material[] material;
    private Renderer rend;
    private string color;
    /// <summary>
    /// Static, so one value is shared by every instance and survives scene loads; Start sets it
    /// back to true after a reload.
    /// </summary>
    public static bool canMove = true;
    [SerializeField]
    private Camera playerCamera;
    private Collider playerCollider;
    private AudioManager audioManager;
    [SerializeField]
    private string collectSound = "Collect";
    [SerializeField]
    private string colorChangeSound = "ColorChange";
    [SerializeField]
    private string deathSound = "Death";
    [SerializeField]
    private string bounceSound = "Bounce";
    void Start()
    {
        Cursor.visible = false;
        rend = GetComponent<Renderer>();
        rend.enabled = true;
        rend.sharedMaterial = material[0];
        color = "white";
        audioManager = AudioManager.instance;
        // Per-step changes of speed, multiplied by maxSpeed. With maxSpeed 1, speed reaches 1
        // after 13 held steps (0.08 × 13 = 1.04, clamped) and falls from 1 to 0 over 500 idle
        // steps.
        acceleration = 0.08f;
        deceleration = 0.002f;
        speed = 0f;
        canMove = true;
        playerCollider = gameObject.GetComponent<Collider>();
        // Stored once so that R, falling and Red all reload this same scene.
        current = SceneManager.GetActiveScene().buildIndex;
        next = SceneManager.GetActiveScene().buildIndex + 1;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(current);
        }
    }
    void FixedUpdate()
    {
        if (canMove == true)
        {
            // Rebuilt every step, so it is zero whenever no movement key is held.
            newVelocity = Vector3.zero;
            // With AlternateControls false only WASD counts, and with it true only the arrow keys.
            // && binds tighter than ||, so each key group pairs with its own flag.
            if (((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D)) && Buttons.AlternateControls == false || (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.RightArrow)) && Buttons.AlternateControls == true) == true)
            {
                speed = speed + (acceleration * maxSpeed);
                if (speed > 1)
                {
                    speed = 1;
                }
                if (Input.GetKey(KeyCode.A) && Buttons.AlternateControls == false || Input.GetKey(KeyCode.LeftArrow) && Buttons.AlternateControls == true)
                {
                    newVelocity = newVelocity + (playerCamera.transform.right * -1);
                }
                if (Input.GetKey(KeyCode.D) && Buttons.AlternateControls == false || Input.GetKey(KeyCode.RightArrow) && Buttons.AlternateControls == true)
                {
                    newVelocity = newVelocity + playerCamera.transform.right;
                }
                if (Input.GetKey(KeyCode.W) && Buttons.AlternateControls == false || Input.GetKey(KeyCode.UpArrow) && Buttons.AlternateControls == true)
                {
                    // Forward is flattened to the XZ plane and renormalised, so camera pitch
                    // neither tilts nor shortens forward movement; right is used unchanged.
                    newVelocity = newVelocity + new Vector3(playerCamera.transform.forward.x, 0.0f, playerCamera.transform.forward.z).normalized;
                }
                if (Input.GetKey(KeyCode.S) && Buttons.AlternateControls == false || Input.GetKey(KeyCode.DownArrow) && Buttons.AlternateControls == true)
                {
                    newVelocity = newVelocity + new Vector3(playerCamera.transform.forward.x, 0.0f, playerCamera.transform.forward.z).normalized * -1;
                }
            }
            else
            {
                // With no key held, the push keeps following oldVelocity with weight 1 - speed
                // until speed reaches 0 and the direction is cleared.
                speed = speed - (deceleration * maxSpeed);
                if (speed < 0)
                {
                    speed = 0;
                    oldVelocity = Vector3.zero;
                }
            }
        }
        else
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        // Both directions are unit length or zero before blending, so a held diagonal pushes no
        // harder than a single key.
        oldVelocity.Normalize();
        newVelocity.Normalize();
        // Time.deltaTime here is the fixed step length. With speed 0.25, 75% of the push follows
        // the previous direction and 25% follows the keys, so turns take several steps.
        GetComponent<Rigidbody>().AddForce(oldVelocity * (1 - speed) * maxSpeed * Time.deltaTime + newVelocity * speed * maxSpeed * Time.deltaTime);
        oldVelocity = oldVelocity * (1 - speed) + newVelocity * speed;
        if (transform.position.y <= -3)
        {
            sceneFader.FadeTo(current);
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Bounce")
        {
            // One upward impulse per contact, which changes vertical velocity by 8 divided by the
            // body's mass.
            GetComponent<Rigidbody>().AddForce(new Vector3(0.0f, 8.0f, 0.0f), ForceMode.Impulse);
            audioManager.PlaySound(bounceSound);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // A pickup is taken only while the player has the matching colour; otherwise it stays.
        if (other.gameObject.tag == "CollectYellow" && color == "yellow")
        {
            audioManager.PlaySound(collectSound);
            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "CollectBlue" && color == "blue")
        {
            audioManager.PlaySound(collectSound);
            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "CollectGreen" && color == "green")
        {
            audioManager.PlaySound(collectSound);
            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Red")
        {
            canMove = false;
            audioManager.PlaySound(deathSound);
            sceneFader.FadeTo(current);
        }
        // The guard runs the sound and collider updates only on an actual colour change. Solids of
        // the new colour stop colliding with the player, and the other two colours collide again.
        // Material 1 is blue, 2 yellow and 3 green; the starting white, material 0, ignores no
        // solid.
        if (other.gameObject.tag == "ChangeToBlue" && !(color == "blue"))
        {
            rend.sharedMaterial = material[1];
            audioManager.PlaySound(colorChangeSound);
            color = "blue";
            // FindGameObjectsWithTag returns only objects active at this moment, and each solid
            // needs a BoxCollider for its pair to be toggled.
            GameObject[] blueSolids = GameObject.FindGameObjectsWithTag("BlueSolid");
            foreach (GameObject blueSolid in blueSolids)
            {
                Physics.IgnoreCollision(playerCollider, blueSolid.GetComponent<BoxCollider>(), true);
            }
            GameObject[] greenSolids = GameObject.FindGameObjectsWithTag("GreenSolid");
            foreach (GameObject greenSolid in greenSolids)
            {
                Physics.IgnoreCollision(playerCollider, greenSolid.GetComponent<BoxCollider>(), false);
            }
            GameObject[] yellowSolids = GameObject.FindGameObjectsWithTag("YellowSolid");
            foreach (GameObject yellowSolid in yellowSolids)
            {
                Physics.IgnoreCollision(playerCollider, yellowSolid.GetComponent<BoxCollider>(), false);
            }
        }
        if (other.gameObject.tag == "ChangeToYellow" && !(color == "yellow"))
        {
            rend.sharedMaterial = material[2];
            audioManager.PlaySound(colorChangeSound);
            color = "yellow";
            GameObject[] yellowSolids = GameObject.FindGameObjectsWithTag("YellowSolid");
            foreach (GameObject yellowSolid in yellowSolids)
            {
                Physics.IgnoreCollision(playerCollider, yellowSolid.GetComponent<BoxCollider>(), true);
            }
            GameObject[] greenSolids = GameObject.FindGameObjectsWithTag("GreenSolid");
            foreach (GameObject greenSolid in greenSolids)
            {
                Physics.IgnoreCollision(playerCollider, greenSolid.GetComponent<BoxCollider>(), false);
            }
            GameObject[] blueSolids = GameObject.FindGameObjectsWithTag("BlueSolid");
            foreach (GameObject blueSolid in blueSolids)
            {
                Physics.IgnoreCollision(playerCollider, blueSolid.GetComponent<BoxCollider>(), false);
            }
        }
        if (other.gameObject.tag == "ChangeToGreen" && !(color == "green"))
        {
            rend.sharedMaterial = material[3];
            audioManager.PlaySound(colorChangeSound);
            color = "green";
            GameObject[] greenSolids = GameObject.FindGameObjectsWithTag("GreenSolid");
            foreach (GameObject greenSolid in greenSolids)
            {
                Physics.IgnoreCollision(playerCollider, greenSolid.GetComponent<BoxCollider>(), true);
            }
            GameObject[] blueSolids = GameObject.FindGameObjectsWithTag("BlueSolid");
            foreach (GameObject blueSolid in blueSolids)
            {
                Physics.IgnoreCollision(playerCollider, blueSolid.GetComponent<BoxCollider>(), false);
            }
            GameObject[] yellowSolids = GameObject.FindGameObjectsWithTag("YellowSolid");
            foreach (GameObject yellowSolid in yellowSolids)
            {
                Physics.IgnoreCollision(playerCollider, yellowSolid.GetComponent<BoxCollider>(), false);
            }
        }
    }
}
