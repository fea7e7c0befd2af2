/*
 * Gives a regular enemy 10 health, shown in a child text label. Each bullet contact subtracts the
 * GunManager's bullet damage, and at zero or below the enemy is destroyed and drops a gold object.
 * Touching the gun runs enemyHit, which pushes every moving course object back and lowers bullet
 * damage, just as BladeHit does. Reaching the finish simply removes the enemy.
 */
using System;
using TMPro;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private double health = 10;
    GameObject gunManager;
    public TextMeshProUGUI Health;
    public GameObject gold;

    public void TakeDamage(double damage)
    {
        health -= damage;
        // Rounding to one decimal strips floating-point leftovers before display; e.g. 10 - 3.3
        // gives 6.699999..., which is stored and shown as 6.7.
        health = Math.Round(health, 1);
        Health.text = health.ToString();


        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        // Destroy takes effect at the end of the frame, so the position read below is still valid.
        Destroy(gameObject);

        //spawn gold
        Vector3 goldPosition = new Vector3(transform.position.x, transform.position.y + 0.33f, transform.position.z);
        // Gold appears 0.33 above the enemy, turned 270 degrees about y. The gold prefab must be
        // assigned in the inspector for Instantiate to work.
        Instantiate(gold, goldPosition, Quaternion.Euler(0, 270, 0));
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            GunManager gunM = gunManager.GetComponent<GunManager>();
            TakeDamage(gunM.getBulletDamage());
        }
        //else if enemy hit gun, call enemyHit
        else if (collision.gameObject.tag == "Gun")
        {
            enemyHit(collision);
        }
        //else if enemy hit finish, delete itself
        else if (collision.gameObject.tag == "Finish")
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");

        // Replaces any inspector-assigned label with the child at Canvas/Health, which must exist.
        Health = transform.Find("Canvas/Health").GetComponent<TextMeshProUGUI>();


        Health.text = health.ToString();
    }

    void Update()
    {

    }

    public void enemyHit(Collision collision)
    {
        // Only active objects are found, and each must carry the movement script fetched below,
        // since the results are used unchecked.
        GameObject[] allEnvs = GameObject.FindGameObjectsWithTag("Env");
        GameObject[] allTargets = GameObject.FindGameObjectsWithTag("Target");
        GameObject[] allFinishes = GameObject.FindGameObjectsWithTag("Finish");
        GameObject[] allBlades = GameObject.FindGameObjectsWithTag("Blade");
        GameObject[] allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] allBoosts = GameObject.FindGameObjectsWithTag("Boost");
        GameObject[] allCombined = GameObject.FindGameObjectsWithTag("DamageFireRateCombined");
        GameObject[] allGolds = GameObject.FindGameObjectsWithTag("Gold");

        // Find all objects with the "Env" tag and bounce them back
        foreach (GameObject env in allEnvs)
        {
            env.GetComponent<WallMove>().setBounceBack();
        }

        // Find all objects with the "Target" tag and bounce them back
        foreach (GameObject target in allTargets)
        {
            target.GetComponent<WallMove>().setBounceBack();
        }

        // Find all objects with the "Finish" tag and bounce them back
        foreach (GameObject finish in allFinishes)
        {
            finish.GetComponent<WallMove>().setBounceBack();
        }

        // Find all objects with the "Blade" tag and bounce them back
        foreach (GameObject blade in allBlades)
        {
            blade.GetComponent<WallMove>().setBounceBack();
        }

        // Find all objects with the "Enemy" tag and bounce them back
        foreach (GameObject enemy in allEnemies)
        {
            enemy.GetComponent<EnemyMove>().setBounceBack();
        }

        // Find all objects with the "Boost" tag and bounce them back
        foreach (GameObject boost in allBoosts)
        {
            boost.GetComponent<WallMove>().setBounceBack();
        }

        // Find all objects with the "DamageFireRateCombined" tag and bounce them back
        foreach (GameObject combined in allCombined)
        {
            combined.GetComponent<WallMove>().setBounceBack();
        }

        // Find all objects with the "Gold" tag and bounce them back
        foreach (GameObject gold in allGolds)
        {
            gold.GetComponent<GoldMove>().setBounceBack();
        }

        // Disabling this enemy's collider stops it from repeating the hit and from receiving any
        // further bullet collisions.
        GetComponent<Collider>().enabled = false;

        GunManager manager = gunManager.GetComponent<GunManager>();
        // A tenth of the current damage is passed negated; e.g. damage 15 gives
        // setBulletDamage(-1.5).
        double damageCut = manager.getBulletDamage() * 0.1;
        manager.setBulletDamage(-damageCut);
    }
}
