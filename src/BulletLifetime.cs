/*
 * Destroys a player bullet after its lifetime, or on hitting anything except a fire point, the
 * gun, another bullet or the plane.
 */
using UnityEngine;

public class BulletLifetime : MonoBehaviour
{
    public float lifetime = 2f;
    void Start()
    {
        // Destroy pellet after 2 seconds
        Destroy(gameObject, lifetime);
    }

    void Update()
    {

    }
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collided with " + collision.gameObject.tag);
        if (collision.gameObject.tag != "FirePoint" && collision.gameObject.tag != "Gun" && collision.gameObject.tag != "Bullet" && collision.gameObject.tag != "Plane")
        {
            //destroy the bullet

            Destroy(gameObject);
        }

    }

    public void setLifetime(float lifetime)
    {
        // The lifetime is read only in Start, so this must run before Start to change the timer.
        this.lifetime = lifetime;
    }
}
