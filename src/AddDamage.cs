/*
 * Makes a damage board that counts player bullets and hands the gathered bonus to the gun when the
 * gun reaches it. Each bullet adds 1 and refreshes the board's label, while enemy bullets are only
 * absorbed. Contact is detected both by a short sideways raycast every frame and by trigger entry,
 * and both paths do the same things.
 */
using UnityEngine;
using TMPro;

public class AddDamage : MonoBehaviour
{
    private float damageIncrease = 1.0f;
    private float damageTotalIncrease;
    private float raycastLength = 1.0f;

    private GameObject gunManager;

    /// <summary>
    /// Set before the hand-off so that a ray hit and a trigger in the same frame cannot both pass
    /// the bonus, because Destroy only takes effect at the end of the frame.
    /// </summary>
    private bool given;

    // Start is called before the first frame update
    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
    }

    void Update()
    {
        RaycastHit hit;

        // Rotate the vector by 90 degrees around the Y-axis
        Vector3 direction = Quaternion.Euler(0, 90, 0) * -transform.forward;


        // Draw a debug ray that originates from the board
        Debug.DrawRay(transform.position, direction * raycastLength, Color.red);

        // Check if the ray hits anything
        if (Physics.Raycast(transform.position, direction, out hit, raycastLength))
        {
            // Check if the ray hit the object we are interested in
            if (hit.collider.tag == "Gun" && !given)
            {
                GunManager gunManagerScript = gunManager.GetComponent<GunManager>();
                given = true;
                // Passes the running total, so a board hit by five bullets sends 5.
                gunManagerScript.setBulletDamage(damageTotalIncrease);

                Destroy(gameObject);
            }

            if (hit.collider.tag == "Bullet")
            {
                damageTotalIncrease += damageIncrease;
                updateDamageText();
                Destroy(hit.collider.gameObject);
            }

            if (hit.collider.tag == "EnemyBullet")
            {
                Destroy(hit.collider.gameObject);
            }
        }


    }

    private void OnTriggerEnter(Collider other)
    {
        // get gun manager
        if (other.gameObject.tag == "Gun" && !given)
        {
            GunManager gunManagerScript = gunManager.GetComponent<GunManager>();
            given = true;
            gunManagerScript.setBulletDamage(damageTotalIncrease);

            Destroy(gameObject);
        }

        if (other.gameObject.tag == "Bullet")
        {
            damageTotalIncrease += damageIncrease;
            updateDamageText();
            Destroy(other.gameObject);
        }

        if (other.gameObject.tag == "EnemyBullet")
        {
            Destroy(other.gameObject);
        }
    }

    void updateDamageText()
    {
        // Find the damage text component by its path
        TextMeshProUGUI damageText = transform.Find("Canvas/BulletDamageText").GetComponent<TextMeshProUGUI>();

        // set the text
        if (damageText != null)
        {
            // Truncated for display; with steps of 1 the total is already a whole number.
            int damageInt = (int)damageTotalIncrease;
            damageText.text = "<b>Damage</b> + " + damageInt;
        }
        else
        {
            Debug.LogError("damageText not found!");
        }
    }
}
