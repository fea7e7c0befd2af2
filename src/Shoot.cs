/*
 * Fires bullets at a timed rate during play and sells four upgrades: range, income, damage and
 * fire rate. GameManager holds the persistent levels and money; money here is a local copy
 * reloaded every Update and adjusted by setMoney. Each upgrade method checks the local copy,
 * spends through setMoney, raises the level in GameManager, then reprices that upgrade. Firing and
 * label updates run only after CameraLogic reports the game running. fireRate and bulletDamage are
 * rebuilt from the levels once per session, then adjusted in place.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shoot : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform firePoint;
    /// <summary>
    /// Rounds per second; shots are spaced 1 / fireRate seconds apart, so 2.0 gives one every 0.5
    /// s.
    /// </summary>
    private double fireRate = 2.0;
    private double bulletDamage = 1.0;
    private float nextFireTime = 0;
    private float lifetime = 2.0f;
    /// <summary>
    /// Price of the next range upgrade, set by lifetimeCost.
    /// </summary>
    private int cost = 100;
    private int incomeCost = 100;
    private int damageCost = 100;
    private int speedCost = 100;
    /// <summary>
    /// Can lag GameManager within a frame: Update reloads it, and setMoney changes both together.
    /// </summary>
    private float money;
    public GameObject cam;
    public GameObject gameManager;

    public TextMeshProUGUI shootingSpeedText;
    public TextMeshProUGUI damageText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI lifetimeText;
    public TextMeshProUGUI lifetimeCostText;

    public GameObject buttonUpgradeLifetime;
    public GameObject buttonUpgradeIncome;

    public TextMeshProUGUI MoneyCostText;
    public TextMeshProUGUI IncomeLevelText;
    public GameObject BulletDamage;
    public GameObject ShootingSpeed;
    public TextMeshProUGUI DamageCostText;
    public TextMeshProUGUI SpeedCostText;
    public TextMeshProUGUI SpeedTextLevel;
    public TextMeshProUGUI DamageTextLevel;

    /// <summary>
    /// Once set, every running frame recomputes all four prices and button states.
    /// </summary>
    public bool targetDone = false;

    private bool updated = false;
    /// <summary>
    /// The 0.1f goes to GameManager through setLifetime, which also raises the range level, so
    /// lifetimeCost then prices the next level.
    /// </summary>
    public void increaseLifetime()
    {
        if (money >= cost)
        {
            setMoney(-cost);
            setLifetime(0.1f);
            lifetimeCost();
        }

    }

    /// <summary>
    /// incomeCost must already be current, which MoneyCost ensures in Start and after each
    /// purchase.
    /// </summary>
    public void IncreaseIncome()
    {
        if (money >= incomeCost)
        {
            setMoney(-incomeCost);
            gameManager.GetComponent<GameManager>().SetIncomeLevel();
            MoneyCost();
        }
    }

    public void IncreaseDamage()
    {
        if (money >= damageCost)
        {
            setMoney(-damageCost);
            gameManager.GetComponent<GameManager>().SetDamageLevel();
            // The 0.1 step matches the 1 + level * 0.1 formula, so level 2 (1.2) becomes 1.3 at
            // level 3.
            setBulletDamage(0.1);
            increaseDamageCost();
        }
    }

    public void IncreaseFireRate()
    {
        if (money >= speedCost)
        {
            setMoney(-speedCost);
            gameManager.GetComponent<GameManager>().SetShootingSpeedLevel();
            // The 0.2 step matches the 2 + level * 0.2 formula, so 2.4 at level 2 becomes 2.6 at
            // level 3.
            setFireRate(0.2);
            increaseFireRateCost();
        }
    }

    public void TargetDone()
    {
        targetDone = true;
    }

    void Start()
    {
        // Both tagged objects must exist; every later step reads GameManager.
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        cam = GameObject.FindGameObjectWithTag("MainMenu");
        fireRate = 2.0 + (gameManager.GetComponent<GameManager>().GetShootingSpeedLevel()) * 0.2;
        bulletDamage = 1.0 + (gameManager.GetComponent<GameManager>().GetDamageLevel()) * 0.1;

        money = gameManager.GetComponent<GameManager>().GetMoney();

        // Repeated additions of 0.1 or 0.2 carry binary error in a double, for example 1.0 + 0.1 +
        // 0.1 + 0.1 is 1.3000000000000003, so labels show two decimals.
        double roundedFireRate = System.Math.Round(fireRate, 2);
        shootingSpeedText.text = "Bullet Speed " + roundedFireRate.ToString();

        double roundedBulletDamage = System.Math.Round(bulletDamage, 2);
        damageText.text = "Damage " + roundedBulletDamage.ToString();
        money = gameManager.GetComponent<GameManager>().GetMoney();
        moneyText.text = money.ToString();

        // lifetime
        lifetime = gameManager.GetComponent<GameManager>().GetLifetime();
        lifetimeText.text = "Level " + gameManager.GetComponent<GameManager>().GetRangeLevel().ToString();

        // highscore

        GameObject target = GameObject.FindGameObjectWithTag("Target");
        // Requires an object tagged Target with an AddTarget component.
        target.GetComponent<AddTarget>().displayHighScore();

        // Pricing comes last, because the price checks read the money loaded above.
        MoneyCost();
        lifetimeCost();
        increaseDamageCost();
        increaseFireRateCost();
    }


    public void MoneyCost()
    {
        // 100 times 1.5 per income level, truncated at each step: level 2 costs 225.
        incomeCost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetIncomeLevel(); i++)
        {
            incomeCost = (int)(incomeCost * 1.5);
        }

        IncomeLevelText.text = "Level " + gameManager.GetComponent<GameManager>().GetIncomeLevel().ToString();
        MoneyCostText.text = incomeCost.ToString();

        // Unlike the other price methods, this compares against GameManager's money rather than
        // the local copy.
        if (gameManager.GetComponent<GameManager>().GetMoney() < incomeCost)
        {
            // not enough money
            buttonUpgradeIncome.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonUpgradeIncome.GetComponent<Button>().interactable = true;
        }
    }

    public void lifetimeCost()
    {
        // Same growth keyed on range level: level 3 costs 337, not 337.5.
        cost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetRangeLevel(); i++)
        {
            cost = (int)(cost * 1.5);
        }

        lifetimeCostText.text = cost.ToString();

        if (money < cost)
        {
            // not enough money
            buttonUpgradeLifetime.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonUpgradeLifetime.GetComponent<Button>().interactable = true;
        }
    }


    void Update()
    {
        // Refreshed before the running check, so upgrade checks made from the menu see current
        // money.
        money = gameManager.GetComponent<GameManager>().GetMoney();
        if (cam.GetComponent<CameraLogic>().isGameRunning())
        {
            // nextFireTime starts at 0, so the first running frame fires; at most one bullet
            // leaves per frame, whatever the rate.
            if (Time.time > nextFireTime)
            {
                nextFireTime = Time.time + 1f / ((float)fireRate); // fireRate rounds per second
                ShootBullet();
            }
            if (!updated)
            {
                // if for some reason we updated while it was Time.timeScale = 0, make sure we update after
                fireRate = 2.0 + (gameManager.GetComponent<GameManager>().GetShootingSpeedLevel()) * 0.2;
                bulletDamage = 1.0 + (gameManager.GetComponent<GameManager>().GetDamageLevel()) * 0.1;
                updated = true;
            }
            double roundedFireRate = System.Math.Round(fireRate, 2);
            shootingSpeedText.text = "Bullet Speed " + roundedFireRate.ToString();

            double roundedBulletDamage = System.Math.Round(bulletDamage, 2);
            damageText.text = "Damage " + roundedBulletDamage.ToString();
            money = gameManager.GetComponent<GameManager>().GetMoney();
            moneyText.text = money.ToString();
            // Before TargetDone is called, prices change only in Start and after a purchase.
            if (targetDone)
            {
                MoneyCost();
                lifetimeCost();
                increaseDamageCost();
                increaseFireRateCost();
            }
        }
    }

    public void setLifetime(float newLifetime)
    {
        gameManager.GetComponent<GameManager>().SetLifetime(newLifetime);
        // Read back from GameManager, so bullets use whatever value GameManager now stores.
        lifetime = gameManager.GetComponent<GameManager>().GetLifetime();
        gameManager.GetComponent<GameManager>().SetRangeLevel();
        lifetimeText.text = "Level " + gameManager.GetComponent<GameManager>().GetRangeLevel().ToString();
    }

    void ShootBullet()
    {
        // Spawned at firePoint with no rotation; the prefab must have a Bullet component.
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);
        Debug.Log("Bullet" + bullet);
        // Set the lifetime of the bullet
        BulletLifetime bulletLifetimeScript = bullet.AddComponent<BulletLifetime>();
        bulletLifetimeScript.setLifetime(lifetime);

        bullet.GetComponent<Bullet>().setSize(bulletDamage);
    }

    /// <summary>
    /// Adds the argument as a change, despite the name: 2.0 plus 0.2 gives 2.2.
    /// </summary>
    public void setFireRate(double newFireRate)
    {
        fireRate = fireRate + newFireRate;
    }

    /// <summary>
    /// Takes a signed change applied to both the local copy and GameManager; spending passes a
    /// negative amount.
    /// </summary>
    public void setMoney(int newMoney)
    {
        money = money + newMoney;
        gameManager.GetComponent<GameManager>().AddMoney(newMoney);
    }

    public void increaseFireRateCost()
    {
        // 100 times 1.5 per shooting-speed level, truncated at each step: level 4 costs 505.
        speedCost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetShootingSpeedLevel(); i++)
        {
            speedCost = (int)(speedCost * 1.5);
        }

        SpeedCostText.text = speedCost.ToString();

        SpeedTextLevel.text = "Level " + gameManager.GetComponent<GameManager>().GetShootingSpeedLevel().ToString();

        if (money < speedCost)
        {
            // not enough money
            ShootingSpeed.GetComponent<Button>().interactable = false;
        }
        else
        {
            ShootingSpeed.GetComponent<Button>().interactable = true;
        }
    }

    public void increaseDamageCost()
    {
        // Same growth keyed on damage level, checked against the local money copy.
        damageCost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetDamageLevel(); i++)
        {
            damageCost = (int)(damageCost * 1.5);
        }

        DamageCostText.text = damageCost.ToString();

        DamageTextLevel.text = "Level " + gameManager.GetComponent<GameManager>().GetDamageLevel().ToString();

        if (money < damageCost)
        {
            // not enough money
            BulletDamage.GetComponent<Button>().interactable = false;
        }
        else
        {
            BulletDamage.GetComponent<Button>().interactable = true;
        }
    }

    public void stealMoney()
    {
        // Takes 3% of local money, with the int cast truncating toward zero: 250 becomes -7.5,
        // then -7.
        setMoney((int)(-money * 0.03));
    }

    public void decreaseFireRate()
    {
        // Each call removes 0.01 rounds per second: ten calls take 2.0 to 1.9, spacing shots about
        // 0.526 s apart.
        fireRate -= 0.01;
    }

    public void setBulletDamage(double newBulletDamage)
    {
        bulletDamage = bulletDamage + newBulletDamage;
    }

    public double getBulletDamage()
    {
        // Returns the unrounded value, unlike the label.
        return bulletDamage;
    }
}
