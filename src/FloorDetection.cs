/*
 * Each frame casts a ray straight down, stores the hit distance and scales x and z to the bounds
 * of the collider that was hit; without a hit, nothing changes.
 */
using UnityEngine;


public class FloorDetection : MonoBehaviour
{
    public float distanceToGround;

    void Update()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, -Vector3.up, out hit))
        {
            distanceToGround = hit.distance;
            transform.localScale = new Vector3(hit.collider.bounds.size.x, transform.localScale.y, hit.collider.bounds.size.z);
        }
    }
}
