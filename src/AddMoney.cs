/*
 * Makes a money board whose payout is 10 times one more than the income level read at startup. It
 * pays the gun manager when the gun meets it, through either the sideways raycast or the trigger,
 * and then destroys itself. setMoneyIncrease lets other code raise this board's payout and the
 * shared income level, and it updates a level label.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AddMoney : MonoBehaviour
{
    private int moneyIncrease = 10;
    private float raycastLength = 1.0f;

    private GameObject gunManager;
    public GameObject gameManager;
    public TextMeshProUGUI IncomeLevelText;
    public TextMeshProUGUI MoneyCostText;
    public GameObject buttonUpgradeIncome;

    /// <summary>
    /// Set before the payout so that a ray hit and a trigger in the same frame cannot both pay,
    /// because Destroy only takes effect at the end of the frame.
    /// </summary>
    private bool given;

    // Start is called before the first frame update
    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        // Income level 2 gives 10 * 3 = 30. The level is read only here, so a later level change
        // does not alter this board's payout except through setMoneyIncrease.
        moneyIncrease *= (1 + gameManager.GetComponent<GameManager>().GetIncomeLevel());

        Debug.Log("Money Increase: " + moneyIncrease);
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
                gunManagerScript.setMoney(moneyIncrease);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Adds the amount to this board's payout, asks the game manager to raise the income level,
    /// then shows the new level. IncomeLevelText must be assigned in the inspector, because Start
    /// never looks it up.
    /// </summary>
    public void setMoneyIncrease(int money)
    {
        Debug.Log("Money Increase");

        moneyIncrease += money;

        Debug.Log("Money Increase: " + moneyIncrease);
        gameManager.GetComponent<GameManager>().SetIncomeLevel();
        IncomeLevelText.text = "Level " + gameManager.GetComponent<GameManager>().GetIncomeLevel();
    }

    private void OnTriggerEnter(Collider other)
    {
        // get gun manager
        if (other.gameObject.tag == "Gun" && !given)
        {
            GunManager gunManagerScript = gunManager.GetComponent<GunManager>();
            given = true;
            gunManagerScript.setMoney(moneyIncrease);
            Destroy(gameObject);
        }
    }
}
