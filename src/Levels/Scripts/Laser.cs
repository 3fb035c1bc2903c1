using UnityEngine;

public class Laser : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Transform firePoint;
    public string direction = "forward";

    // Update is called once per frame
    void Update()
    {
        lineRenderer.SetPosition(0, firePoint.position);
        //makes the beam fire along your z-axis in the local space, not the world's forward.
        if (direction == "forward") {
            RaycastHit hit;
            if (Physics.Raycast(firePoint.position, firePoint.forward, out hit)) { //This is a way to shoot in the object's forward
                if(hit.collider) {
                    lineRenderer.SetPosition(1, hit.point);
                }
            } else {
                lineRenderer.SetPosition(1, (firePoint.forward * 500));
            }
        } else if (direction == "right") {
            RaycastHit hit;
            if(Physics.Raycast(firePoint.position, firePoint.right, out hit)) {
                if(hit.collider) {
                    lineRenderer.SetPosition(1, hit.point);
                }
            } else {
                lineRenderer.SetPosition(1, (firePoint.right * 500));
            }
        } else if (direction == "up") {
            lineRenderer.SetPosition(1, (firePoint.up * 50));
        }
    }
}
