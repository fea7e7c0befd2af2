/*
 * Runs the player's gun and upgrade shop during a run. Start derives fire rate and damage from
 * GameManager's saved levels and gun index, then fills in the shop texts. Each frame, Update
 * refreshes money and stats and fires on a 1 / fireRate schedule while CameraLogic reports the
 * game running; once TargetDone has been called, it also recomputes every upgrade cost and button
 * state. Purchases spend money through setMoney, which records the change in GameManager and shows
 * a gold delta label for one second.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GunManager : MonoBehaviour
{
    public GameObject[] guns;
    public GameObject bulletPrefab;
    /// <summary>
    /// Shots per second. It is recalculated from level and gun index in Start and changeGun, so
    /// setFireRate and decreaseFireRate changes last only until the next recalculation.
    /// </summary>
    private double fireRate = 2;
    private double bulletDamage = 1;
    /// <summary>
    /// Lifetime handed to each spawned bullet's BulletLifetime, copied from GameManager's stored
    /// lifetime.
    /// </summary>
    private float lifetime = 2f;
    private float nextFireTime;
    /// <summary>
    /// Local copy of GameManager's money, refreshed every Update; purchase checks compare against
    /// it.
    /// </summary>
    private float money;

    private int numberOfDigits;
    private int baseXMoneyText = 1250;

    public GameObject cam;
    public GameObject gameManager;
    public TextMeshProUGUI shootingSpeedText;
    public TextMeshProUGUI damageText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI lifetimeText;
    public TextMeshProUGUI lifetimeCostText;
    public TextMeshProUGUI highScoreText;
    public GameObject buttonUpgradeLifetime;
    public GameObject buttonUpgradeIncome;
    public GameObject buttonGunUpgrade;
    public TextMeshProUGUI MoneyCostText;
    public TextMeshProUGUI IncomeLevelText;
    public GameObject BulletDamage;
    public GameObject ShootingSpeed;
    public TextMeshProUGUI DamageCostText;
    public TextMeshProUGUI SpeedCostText;
    public TextMeshProUGUI SpeedTextLevel;
    public TextMeshProUGUI DamageTextLevel;
    public TextMeshProUGUI GunCostText;
    public GameObject GoldAdd;
    private int numberOfDigitsGoldAdd;
    private float goldAddTextPosX = 457f;
    public TextMeshProUGUI GoldAddText;
    private int cost = 100;
    private int incomeCost = 100;
    private int damageCost = 100;
    private int speedCost = 100;
    /// <summary>
    /// Once true, Update recomputes all upgrade costs in each running frame, so buttons become
    /// interactable as money arrives.
    /// </summary>
    public bool targetDone = false;

    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        // Example: speed level 3 gives 2 + 3 × 0.2 = 2.6 shots per second; changeGun below then
        // overwrites this with the gun bonus included.
        fireRate = 2 + (gameManager.GetComponent<GameManager>().GetShootingSpeedLevel() * 0.2);
        bulletDamage = 1 + (gameManager.GetComponent<GameManager>().GetDamageLevel() * 0.1);
        money = gameManager.GetComponent<GameManager>().GetMoney();
        moneyText.text = money.ToString();
        lifetime = gameManager.GetComponent<GameManager>().GetLifetime();
        lifetimeText.text = "Level " + gameManager.GetComponent<GameManager>().GetRangeLevel().ToString();
        // Only the first object tagged Target is asked to display the high score.
        GameObject.FindGameObjectWithTag("Target").GetComponent<AddTarget>().displayHighScore();
        
        increaseDamageCost();
        increaseFireRateCost();

        // Guns are collected while all are still active, because FindGameObjectsWithTag skips
        // inactive objects; changeGun, which deactivates them, must run after this lookup.
        guns = GameObject.FindGameObjectsWithTag("Gun");
        changeGun();

       double fireRateRounded = System.Math.Round(fireRate,2);

        shootingSpeedText.text = "Bullet Speed " + fireRateRounded.ToString();

        double damageRounded = System.Math.Round(bulletDamage,2);

        damageText.text = "Damage " + damageRounded.ToString();
    }

    void Update()
    {
        // Runs every frame and, as a side effect, also refreshes the interactable state of the gun
        // upgrade button.
        GunCostText.text = getGunUpgradeCost().ToString();
        money = gameManager.GetComponent<GameManager>().GetMoney();

        moneyText.text = money.ToString();
        double fireRateRounded = System.Math.Round(fireRate,2);

        shootingSpeedText.text = "Bullet Speed " + fireRateRounded.ToString();

        double damageRounded = System.Math.Round(bulletDamage,2);

        damageText.text = "Damage " + damageRounded.ToString();

        if(cam.GetComponent<CameraLogic>().isGameRunning())
        {
        // Konstanter Schuss-Rhythmus
            if (Time.time > nextFireTime)
            {
                // Cast to float because Time.time is float; at fireRate 4 the next shot comes 0.25
                // seconds later.
                nextFireTime = Time.time + 1f / (float)fireRate;
                ShootBullet();
            }

            if(targetDone == true)
            {
                MoneyCost();
                lifetimeCost();
                increaseDamageCost();
                increaseFireRateCost();
            }
        }
    }

    /// <summary>
    /// Returns the FirePoint child of the first gun named "Gun" plus the saved index, or null when
    /// no gun matches.
    /// </summary>
    public Transform setFirePoint(){
        int gunNumber = gameManager.GetComponent<GameManager>().GetGun();

        foreach(GameObject gun in guns){
            Debug.Log("Checking gun: " + gun.name + " for gun: Gun" + gunNumber);

        if(gun.name == "Gun" + gunNumber){
                Debug.Log("Found gun: " + gun.name);

                return gun.transform.Find("FirePoint");
            }
        }

        return null; 
    }

    public void ShootBullet()
    {
        // Instanziiert das Projektilobjekt
        Transform firePoint = setFirePoint();
        // Bullets spawn with identity rotation, not the fire point's rotation. setFirePoint must
        // find a gun here, because its position is read directly.
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);

        bullet.AddComponent<BulletLifetime>().setLifetime(lifetime);
        // Bullet size follows damage; the prefab must already carry a Bullet component.
        bullet.GetComponent<Bullet>().setSize(bulletDamage);
    }

    /// <summary>
    /// Each purchase method checks money against its cached cost, pays through setMoney with a
    /// negative amount, raises the level and then recomputes the next cost.
    /// </summary>
    public void increaseLifetime()
    {
        if (money >= cost)
        {
            setMoney(-cost);
            // Adds 0.1 to lifetime and one range level through setLifetime.
            setLifetime(0.1f);
            lifetimeCost();
        }
    }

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
            // Adds 0.1 damage per level, matching the per-level term used in Start and changeGun.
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
            setFireRate(0.2);
            increaseFireRateCost();
        }
    }

    public void TargetDone()
    {
        targetDone = true;
    }

    /// <summary>
    /// Cost is 100 multiplied by 1.5 per income level and truncated at each step: levels 0, 1, 2
    /// and 3 give 100, 150, 225 and 337.
    /// </summary>
    public void MoneyCost()
    {
        incomeCost = 100;
        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetIncomeLevel(); i++)
        {
            incomeCost = (int)(incomeCost * 1.5);
        }

        IncomeLevelText.text = "Level " + gameManager.GetComponent<GameManager>().GetIncomeLevel().ToString();
        MoneyCostText.text = incomeCost.ToString();
        // This button compares against GameManager's money directly, while the other cost methods
        // use the local copy.
        if (gameManager.GetComponent<GameManager>().GetMoney() < incomeCost)
        {
            buttonUpgradeIncome.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonUpgradeIncome.GetComponent<Button>().interactable = true;
        }
    }

    public void lifetimeCost()
    {
        // Uses the same ×1.5 growth, driven by the range level.
        cost = 100;
        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetRangeLevel(); i++)
        {
            cost = (int)(cost * 1.5);
        }

        lifetimeCostText.text = cost.ToString();
        if(money < cost)
            {
                buttonUpgradeLifetime.GetComponent<Button>().interactable = false;
            }
            else
            {
                buttonUpgradeLifetime.GetComponent<Button>().interactable = true;
            }
    }

    /// <summary>
    /// Order matters: add lifetime in GameManager, read it back, then raise the range level, so
    /// both the label and the next cost see the new level.
    /// </summary>
    public void setLifetime(float newLifetime)
    {
        gameManager.GetComponent<GameManager>().SetLifetime(newLifetime);
        lifetime = gameManager.GetComponent<GameManager>().GetLifetime();
        gameManager.GetComponent<GameManager>().SetRangeLevel();
        lifetimeText.text = "Level " + gameManager.GetComponent<GameManager>().GetRangeLevel().ToString();
    }

    public void setFireRate(double newFireRate)
    {
        fireRate += newFireRate;
    }

    /// <summary>
    /// Positive amounts show as "+N" and negative amounts keep their minus sign. Zero leaves the
    /// previous label text but still shows the label.
    /// </summary>
    public void setMoney(int newMoney)
    {
        money += newMoney;
        gameManager.GetComponent<GameManager>().AddMoney(newMoney);

        GoldAdd.SetActive(true);

        if (newMoney > 0)
        {
            GoldAddText.text = "+" + newMoney.ToString();
        }
        else if (newMoney < 0)
        {
            GoldAddText.text = newMoney.ToString();
        }

        // Each call schedules its own hide, so when changes overlap the label disappears about one
        // second after the earliest one.
        Invoke("HideGoldAdd", 1f);
    }

    /// <summary>
    /// Extra horizontal offset by digit count: 1 gives 0, 2 gives 10, 3 gives 25, 4 gives 40, 5
    /// gives 60, and 7 gives 60 + 2 × 30 = 120.
    /// </summary>
    float CalculateOffsetAddGold(int digits)
    {
        // Definiere hier die Offsets für verschiedene Ziffern

        float offset = 0f;

        if (digits <= 1)
        {
            return offset;
        }
        else if (digits == 2)
        {
            return 10f;
        }
        else if (digits == 3)
        {
            return 25f;
        }
        else if (digits == 4)
        {
            return 40f; // Zusätzlicher Offset für 4 Ziffern
        }
        else if(digits == 5)
        {
            return 60f; // Zusätzlicher Offset für 5 Ziffern
        }
        else
        {
            return 60f + (digits - 5) * 30f; // Zusätzlicher Offset für mehr als 5 Ziffern
        }
    }

    public void HideGoldAdd()
    {
        GoldAdd.SetActive(false);
    }

    /// <summary>
    /// Same pattern with larger steps: up to 3 digits gives 0, 4 gives 80, 5 gives 130 and 6 gives
    /// 160.
    /// </summary>
    float CalculateOffset(int digits)
    {
        // Definiere hier die Offsets für verschiedene Ziffern

        float offset = 0f;

        if (digits <= 3)
        {
            return offset; // Kein zusätzlicher Offset für Zahlen kleiner als 1000
        }

        if (digits == 4)
        {
            return offset + 80f; // Zusätzlicher Offset für 4 Ziffern
        }

        if(digits == 5)
        {
            return 130f; // Zusätzlicher Offset für 5 Ziffern
        }
        else
        {
            return 130f + (digits - 5) * 30f; // Zusätzlicher Offset für mehr als 5 Ziffern
        }
    }

    public void increaseFireRateCost()
    {
        speedCost = 100;
        // Uses the same ×1.5 growth, driven by the shooting speed level.
        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetShootingSpeedLevel(); i++)
        {
            speedCost = (int)(speedCost * 1.5);
        }

        SpeedCostText.text = speedCost.ToString();

        SpeedTextLevel.text = "Level " + gameManager.GetComponent<GameManager>().GetShootingSpeedLevel().ToString();

        if(money < speedCost)
        {
            ShootingSpeed.GetComponent<Button>().interactable = false;
        }
        else
        {
            ShootingSpeed.GetComponent<Button>().interactable = true;
        }
    }

    public void increaseDamageCost()
    {
        damageCost = 100;
        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetDamageLevel(); i++)
        {
            damageCost = (int)(damageCost * 1.5);
        }

        DamageCostText.text = damageCost.ToString();

        DamageTextLevel.text = "Level " + gameManager.GetComponent<GameManager>().GetDamageLevel().ToString();

        if(money < damageCost)
        {
            BulletDamage.GetComponent<Button>().interactable = false;
        }
        else
        {
            BulletDamage.GetComponent<Button>().interactable = true;
        }
    }

    public void changeGun()
    {
        int gunNumber = gameManager.GetComponent<GameManager>().GetGun();

        foreach (GameObject gun in guns) {

            Debug.Log("Checking gun: " + gun.name + " for gun: Gun" + gunNumber);

            if(gun.name != "Gun" + gunNumber)
            {
                gun.SetActive(false);
            }
            else
            {
                Debug.Log("Found gun: " + gun.name);
                gun.SetActive(true);
            }
        }

        // The gun bonus adds 2 per gun index to both stats: gun 2 with damage level 5 gives 1 + 4
        // + 0.5 = 5.5 damage.
        bulletDamage = 1 + (2 * gunNumber) + (gameManager.GetComponent<GameManager>().GetDamageLevel() * 0.1);
        fireRate = 2 + (2 * gunNumber) + (gameManager.GetComponent<GameManager>().GetShootingSpeedLevel() * 0.2);
        Debug.Log("Bullet Damage: " + bulletDamage + " Fire Rate: " + fireRate);
            
    }

    /// <summary>
    /// Starts at 10000; for each gun index step it multiplies by 1.3 and adds 10000 × the step
    /// number. Gun index 0 costs 10000, 1 costs 13000 + 10000 = 23000, and 2 costs 29900 + 20000 =
    /// 49900.
    /// </summary>
    public int getGunUpgradeCost()
    {
        int upgradeCost = 10000;
        int gunNumber = gameManager.GetComponent<GameManager>().GetGun();

        for (int i = 0; i < gunNumber; i++)
        {
            upgradeCost = (int)(upgradeCost * 1.3) + (10000 * (i + 1));
        }

        if(money < upgradeCost)
        {
            buttonGunUpgrade.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonGunUpgrade.GetComponent<Button>().interactable = true;
        }

        

        return upgradeCost;
    }

    /// <summary>
    /// Raises the gun index and applies it without checking or deducting money.
    /// </summary>
    public void upgradeGunRealMoney()
    {
        gameManager.GetComponent<GameManager>().SetGun();
        changeGun();

    }

    

    public void upgradeGun()
    {
        int upgradeCost = getGunUpgradeCost();

        if(money >= upgradeCost)
        {
            // The price is paid before the index advances, so the amount deducted is the cost
            // computed for the current gun.
            setMoney(upgradeCost * -1);

            gameManager.GetComponent<GameManager>().SetGun();
            changeGun();
        }
    }

    public void stealMoney()
    {
        // Takes 3% of current money, truncated toward zero: 1000 loses 30, and any amount below 34
        // loses nothing.
        setMoney((int)((-money) * 0.03));
    }

    public void decreaseFireRate()
    {
        // Lowers the rate by 0.01 per call with no floor; the next changeGun recomputes it.
        fireRate -= 0.01;
    }

    public void setBulletDamage(double newBulletDamage)
    {
        bulletDamage += newBulletDamage;
    }

    public double getBulletDamage()
    {
        return bulletDamage;
    }
}
