/*
 * Removes an enemy bullet after one second by default, or on hitting anything other than an enemy,
 * an enemy fire point, another enemy bullet or the plane. Hitting the gun also calls
 * GunManager.decreaseFireRate.
 */
using UnityEngine;

public class EnemyBulletLifetime : MonoBehaviour
{

    private GameObject gunManager;


    public float lifetime = 1f;
    void Start()
    {
        // Destroy pellet after its lifetime
        Destroy(gameObject, lifetime);


        //get gun manager
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
    }

    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        //not hit tags: EnemyFirePoint, Plane, EnemyBullet, Enemy
        if (collision.gameObject.tag != "EnemyFirePoint" && collision.gameObject.tag != "EnemyBullet" && collision.gameObject.tag != "Enemy" && collision.gameObject.tag != "Plane")
        {
            Destroy(gameObject);
        }

        //if hit gun, gun fire rate decrease
        if (collision.gameObject.tag == "Gun")
        {
            // Each contact with the gun lowers the fire rate once.
            gunManager.GetComponent<GunManager>().decreaseFireRate();
            Destroy(gameObject);
        }
    }
}
