/*
 * Holds the player's persistent progress: money, high score, bullet lifetime, upgrade levels and
 * gun index. Awake keeps the first instance alive across scene loads and destroys any later
 * duplicate. Start loads the stored values, and quitting saves them. Every mutator except
 * SetHighScore writes to PlayerPrefs immediately, so the stored copy follows each purchase made
 * through GunManager.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int playerMoney;
    public int highScore;
    public float lifetime;
    public int incomeLevel;
    public int rangeLevel;
    public int damageLevel;
    public int shootingSpeedLevel;
    public int gun;

    /// <summary>
    /// Static reference to the kept instance. It is private, so other scripts locate this object by
    /// its "GameManager" tag instead.
    /// </summary>
    private static GameManager _instance;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second GameManager, for example from a scene that contains one being loaded again,
            // is removed so only the first survives with its data.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Until this load runs, the fields hold their inspector values; afterwards they hold the
        // stored values or the defaults below.
        LoadPlayerData();
    }

    void OnApplicationQuit()
    {
        SavePlayerData();
    }

    public void SavePlayerData()
    {
        PlayerPrefs.SetInt("PlayerMoney", playerMoney);
        PlayerPrefs.SetInt("HighScore", highScore);
        PlayerPrefs.SetFloat("Lifetime", lifetime);
        PlayerPrefs.SetInt("IncomeLevel", incomeLevel);
        PlayerPrefs.SetInt("RangeLevel", rangeLevel);
        PlayerPrefs.SetInt("DamageLevel", damageLevel);
        PlayerPrefs.SetInt("ShootingSpeedLevel", shootingSpeedLevel);
        PlayerPrefs.SetInt("Gun", gun);
        // Flushes the keys to storage now instead of waiting for the application to exit.
        PlayerPrefs.Save();

        Debug.Log("Data Saved: Money - " + playerMoney + ", High Score - " + highScore + ", Lifetime - " + lifetime + ", Income Level - " + incomeLevel + ", Range Level - " + rangeLevel + ", Damage Level - " + damageLevel + ", Shooting Speed Level - " + shootingSpeedLevel + ", Gun - " + gun);
    }

    public void LoadPlayerData()
    {
        playerMoney = PlayerPrefs.GetInt("PlayerMoney", 0);
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        // Lifetime defaults to 2, not 0, matching ResetStats and GunManager's initial lifetime
        // field.
        lifetime = PlayerPrefs.GetFloat("Lifetime", 2f);
        incomeLevel = PlayerPrefs.GetInt("IncomeLevel", 0);
        rangeLevel = PlayerPrefs.GetInt("RangeLevel", 0);
        damageLevel = PlayerPrefs.GetInt("DamageLevel", 0);
        shootingSpeedLevel = PlayerPrefs.GetInt("ShootingSpeedLevel", 0);
        gun = PlayerPrefs.GetInt("Gun", 0);

        Debug.Log("Data Loaded: Money - " + playerMoney + ", High Score - " + highScore + ", Lifetime - " + lifetime + ", Income Level - " + incomeLevel + ", Range Level - " + rangeLevel + ", Damage Level - " + damageLevel + ", Shooting Speed Level - " + shootingSpeedLevel + ", Gun - " + gun);
    }

    public void ResetStats()
    {
        playerMoney = 0;
        highScore = 0;
        lifetime = 2f;
        incomeLevel = 0;
        rangeLevel = 0;
        damageLevel = 0;
        shootingSpeedLevel = 0;
        gun = 0;
        // Saving immediately makes the reset persist without waiting for OnApplicationQuit.
        SavePlayerData();
    }

    public void AddMoney(int amount)
    {
        // Negative amounts subtract, and GunManager passes negative costs here when buying. No
        // lower bound is applied to the total.
        playerMoney += amount;
        SavePlayerData();
    }

    public int GetMoney()
    {
        return playerMoney;
    }

    public int GetHighScore()
    {
        return highScore;
    }

    public void SetHighScore(int score)
    {
        // Replaces the value without saving; it is persisted only by the next save from another
        // setter or on quit.
        highScore = score;
    }

    public void SetLifetime(float newLifetime)
    {
        // Adds to the stored lifetime instead of replacing it: 2 plus 0.1 becomes 2.1.
        lifetime += newLifetime;
        SavePlayerData();
    }

    public float GetLifetime()
    {
        return lifetime;
    }

    public void SetIncomeLevel()
    {
        // Each level setter takes no argument, raises its level by exactly one and then saves.
        incomeLevel += 1;
        SavePlayerData();
    }

    public int GetIncomeLevel()
    {
        return incomeLevel;
    }

    public void SetRangeLevel()
    {
        rangeLevel += 1;
        SavePlayerData();
    }

    public int GetRangeLevel()
    {
        return rangeLevel;
    }

    public void SetDamageLevel()
    {
        damageLevel += 1;
        SavePlayerData();
    }

    public int GetDamageLevel()
    {
        return damageLevel;
    }

    public void SetShootingSpeedLevel()
    {
        shootingSpeedLevel += 1;
        SavePlayerData();
    }

    public int GetShootingSpeedLevel()
    {
        return shootingSpeedLevel;
    }

    public void SetGun()
    {
        // The gun index selects which object named "Gun" followed by the index is active in
        // GunManager and GunChange.
        gun += 1;
        SavePlayerData();
    }

    public int GetGun()
    {
        return gun;
    }
}
