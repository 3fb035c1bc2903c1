/*
 * Carries the player with the platform: while the player stays in the trigger, its offset from the
 * platform is recorded. After each frame's movement, LateUpdate places the player at that offset
 * from the platform's new position.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        target = null;
    }

    void OnTriggerStay(Collider col) {
        if (col.tag == "Player") {
            target = col.gameObject;
            offset = target.transform.position - transform.position;
        }
    }

   void OnTriggerExit(Collider col) {
       target = null;
   }

   void LateUpdate() {
       if (target != null) {
           target.transform.position = transform.position + offset;
       }
   }
}
