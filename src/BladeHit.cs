/*
 * Handles a blade obstacle touching the gun. It sends every moving course object back, switches
 * off the blade's own collider so the hit cannot repeat, and lowers bullet damage through the
 * GunManager on the object tagged GunParent. Enemy.enemyHit repeats the same sequence. Player and
 * enemy bullets that strike the blade are removed.
 */
using TMPro;
using UnityEngine;

public class BladeHit : MonoBehaviour
{
    public GameObject gunManager;

    void Start()
    {
        // This replaces any inspector value, and the GunParent object must exist when Start runs,
        // because bladeHit uses this field without a null check.
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
    }

    void Update()
    {

    }

    public void bladeHit(Collision collision)
    {
        // Only active objects are returned, and each must carry the script fetched below
        // (WallMove, EnemyMove for enemies, GoldMove for gold), since every GetComponent result is
        // used unchecked.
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


        // Turning off this blade's collider stops a gun that stays in contact, or touches it
        // again, from repeating the bounce and the damage cut.
        GetComponent<Collider>().enabled = false;

        // A tenth of the current damage is passed negated; e.g. damage 20 gives damageCut 2 and
        // setBulletDamage(-2).
        double damageCut = gunManager.GetComponent<GunManager>().getBulletDamage() * 0.1;
        gunManager.GetComponent<GunManager>().setBulletDamage(-damageCut);
    }

    //when collided with player who is the gun
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Gun")
        {
            bladeHit(collision);
        }

        if (collision.gameObject.tag == "Bullet")
        {
            Destroy(collision.gameObject);
        }

        if (collision.gameObject.tag == "EnemyBullet")
        {
            Destroy(collision.gameObject);
        }
    }
}
