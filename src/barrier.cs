/*
 * Destroys any player or enemy bullet that enters this trigger collider, leaving other objects
 * untouched.
 */
using UnityEngine;
public class barrier : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            Destroy(other.gameObject);
        }

        if (other.gameObject.tag == "EnemyBullet")
        {
            Destroy(other.gameObject);
        }
    }
}
