/*
 * Keeps a boss's health, starting at 1000, and shows it in a child text label. Each bullet contact
 * subtracts the GunManager's current bullet damage, and the boss is destroyed at zero or below.
 * Contact with the gun only writes a log message.
 */
using TMPro;
using UnityEngine;

public class BossEnemy : MonoBehaviour
{
    GameObject gunManager;
    TextMeshProUGUI Health;
    private double health = 1000;

    public void TakeDamage(double damage)
    {
        health -= damage;
        Health.text = health.ToString();
        
        
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            GunManager gunM = gunManager.GetComponent<GunManager>();
            TakeDamage(gunM.getBulletDamage());
        }
        else if (collision.gameObject.tag == "Gun")
        {
            Debug.Log("Game Over");
        }
    }

    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");

        Health = transform.Find("Canvas/Health").GetComponent<TextMeshProUGUI>();


        Health.text = health.ToString();
    }

    void Update()
    {

    }
}
