/*
 * Runs a timed target round. Every bullet entering the trigger adds the gun's current bullet
 * damage to an on-screen total, and after StartTimer a 7-second countdown ticks in Update. At
 * zero, the total may become the new high score and is converted to coins through the gun manager.
 * The upgrade menu then opens with its level and cost labels filled, and the target deactivates
 * itself. IncreaseIncome and MoneyCost serve the income upgrade button, spending the game
 * manager's money and repricing the upgrade.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;

public class AddTarget : MonoBehaviour
{
    private double totalDamage = 0;
    public GameObject gameManager;
    /// <summary>
    /// Seconds left in the round. Nothing here resets it, so each instance runs its round once.
    /// </summary>
    private double timer = 7;
    private bool timerStarted = false;
    public TextMeshProUGUI damageAddedText;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI highScoreText;
    public GameObject gunManager;
    public TextMeshProUGUI lifetimeText;
    public TextMeshProUGUI IncomeLevelText;
    public TextMeshProUGUI MoneyCostText;
    public GameObject upgradeMenu;
    public GameObject guns;
    private int cost = 100;
    public GameObject buttonUpgradeIncome;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        guns = GameObject.FindGameObjectWithTag("GunParent");
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
    }

    public void IncreaseIncome()
    {
        // Buys only when the money covers the cost, and the new price is computed after the level
        // rises.
        if (gameManager.GetComponent<GameManager>().GetMoney() >= cost)
        {
            gameManager.GetComponent<GameManager>().AddMoney(-cost);
            gameManager.GetComponent<GameManager>().SetIncomeLevel();
            MoneyCost();
        }
    }

    public void StartTimer()
    {
        timerStarted = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (timerStarted)
        {
            timer -= Time.deltaTime;
            if (timer > 0)
            {
                // Rounded to two decimals for display only, while the unrounded value keeps
                // counting down.
                double timeRounded = Math.Round(timer, 2);
                timerText.text = timeRounded.ToString();
            }
            else
            {
                // stop timer
                if ((int)totalDamage > gameManager.GetComponent<GameManager>().GetHighScore())
                {
                    gameManager.GetComponent<GameManager>().SetHighScore((int)totalDamage);
                }

                // Greedy conversion from the largest threshold down: each full threshold of damage
                // pays its coin amount and is subtracted. For example, 1750 damage pays 1200 for
                // 1000, 400 for 500 and 100 for 200, which is 1700 coins. The 50 left is below 100
                // and pays nothing.
                int[] thresholds = { 5000, 1000, 500, 200, 100 };
                int[] addedCoins = { 6000, 1200, 400, 100, 50 };

                int moneyGained = 0;

                for (int i = 0; i < thresholds.Length; i++)
                {
                    while (totalDamage >= thresholds[i])
                    {
                        moneyGained += addedCoins[i];
                        totalDamage -= thresholds[i];
                    }
                }

                gunManager.GetComponent<GunManager>().setMoney(moneyGained);


                upgradeMenu.SetActive(true);
                int rangeLevel = gameManager.GetComponent<GameManager>().GetRangeLevel();

                Debug.Log("Range Level: " + rangeLevel);

                lifetimeText.text = "Level " + gameManager.GetComponent<GameManager>().GetRangeLevel();
                IncomeLevelText.text = "Level " + gameManager.GetComponent<GameManager>().GetIncomeLevel();
                MoneyCost();
                guns.GetComponent<GunManager>().lifetimeCost();

                guns.GetComponent<GunManager>().TargetDone();

                // Deactivating the object stops Update, so this branch runs only once.
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the cost at 100 and multiplies it by 1.5 once per income level, truncating at each
    /// step, then shows it and enables the button only if the money covers it. At level 2, a cost
    /// of 100 becomes 150 and then 225.
    /// </summary>
    public void MoneyCost()
    {
        cost = 100;
        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetIncomeLevel(); i++)
        {
            cost = (int)(cost * 1.5);
        }
        MoneyCostText.text = cost.ToString();

        if (gameManager.GetComponent<GameManager>().GetMoney() < cost)
        {
            buttonUpgradeIncome.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonUpgradeIncome.GetComponent<Button>().interactable = true;
        }
    }

    public void displayHighScore()
    {
        highScoreText.text = "<b>High Score</b>" + "\n" + gameManager.GetComponent<GameManager>().GetHighScore();
    }

    private void OnTriggerEnter(Collider other)
    {
        // get gun manager
        if (other.gameObject.tag == "Bullet")
        {
            GunManager gunManagerScript = guns.GetComponent<GunManager>();
            // Uses the gun's damage at the moment of impact, so upgrades taken before the target
            // raise the value of every hit.
            totalDamage += gunManagerScript.getBulletDamage();
            Destroy(other.gameObject);

            // round total damage 
            double totalDamageRounded = Math.Round(totalDamage, 2);
            damageAddedText.text = "Damage = " + totalDamageRounded;
        }
    }
}
