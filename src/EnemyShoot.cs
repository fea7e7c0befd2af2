/*
 * Fires enemy projectiles at a steady rate, but only while the CameraLogic on the object tagged
 * "MainMenu" reports the game as running. Start looks that object up. Update checks it and the
 * nextFireTime timestamp, then ShootBullet spawns the prefab at firePoint, moves it one unit along
 * its forward axis and attaches EnemyBulletLifetime.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform firePoint;
    /// <summary>
    /// Shots per second; at 2 the gap between shots is 1 / 2 = 0.5 seconds.
    /// </summary>
    private float fireRate = 2f;
    private float nextFireTime;

    public GameObject cam;

    private float bulletDamage = 1f;

    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
    }

    void Update()
    {
        if(cam.GetComponent<CameraLogic>().isGameRunning())
        {
        // Konstanter Schuss-Rhythmus
        if (Time.time > nextFireTime)
        {
            // The next shot is scheduled from the current time, so a long frame fires once rather
            // than catching up on missed shots.
            nextFireTime = Time.time + 1f / fireRate;
            ShootBullet();
        }
        }
    }

    void ShootBullet()
    {
        // Instanziiert das Projektilobjekt
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);

        // Bewegt das Projektil in die angegebene Richtung
        bullet.transform.Translate(Vector3.forward);

        bullet.AddComponent<EnemyBulletLifetime>();
    }

    public void setFireRate(float newFireRate)
    {
        // Adds to the current rate rather than replacing it: 2 plus 0.5 gives 2.5 shots per
        // second.
        fireRate += newFireRate;
    }

    public void setBulletDamage(float newBulletDamage)
    {
        bulletDamage += newBulletDamage;
    }

    public float getBulletDamage()
    {
        return bulletDamage;
    }
}
