/*
 * Makes a fire-rate board. Each player bullet raises a stored bonus by 0.05 and refreshes the
 * label, and enemy bullets are only absorbed. When the gun reaches the board, the total goes to
 * the gun manager and the board is destroyed. A sideways one-unit raycast every frame and trigger
 * entry both detect contact and do the same things.
 */
using UnityEngine;
using TMPro;

public class AddFireRate : MonoBehaviour
{
    /// <summary>
    /// The bonus for each bullet hit; five hits make 0.25.
    /// </summary>
    private float fireRateIncrease = 0.05f;
    private float fireRateTotalIncrease;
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
                // The gun manager receives the whole accumulated bonus, for example 0.25 after
                // five hits.
                gunManagerScript.setFireRate(fireRateTotalIncrease);

                Destroy(gameObject);
            }

            if (hit.collider.tag == "Bullet")
            {
                fireRateTotalIncrease += fireRateIncrease;
                updateFireRateText();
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
            gunManagerScript.setFireRate(fireRateTotalIncrease);

            Destroy(gameObject);
        }

        if (other.gameObject.tag == "Bullet")
        {
            fireRateTotalIncrease += fireRateIncrease;
            updateFireRateText();
            Destroy(other.gameObject);
        }

        if (other.gameObject.tag == "EnemyBullet")
        {
            Destroy(other.gameObject);
        }
    }

    void updateFireRateText()
    {
        // Find the FireRate text component by its path
        TextMeshProUGUI fireRateText = transform.Find("Canvas/FireRateText").GetComponent<TextMeshProUGUI>();

        // set the text
        if (fireRateText != null)
        {
            // Shows the hit count rather than the raw bonus, because total * 100 / 5 equals total
            // / 0.05; three hits give 0.15 * 100 / 5 = 3.
            int fireRateAddInt = (int)(fireRateTotalIncrease * 100 / 5);
            fireRateText.text = "<b>Fire Rate</b> + " + fireRateAddInt;
        }
        else
        {
            Debug.LogError("FireRateText not found!");
        }
    }
}
