/*
 * Every frame, shows the child object named after the current gun, hides every other child except
 * four menu items it leaves alone, and, when both labels are assigned, writes the bonus range for
 * the next gun level.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GunImage : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject[] GunUpgradeRawImages;

    public TextMeshProUGUI FireRateText;
    public TextMeshProUGUI DamageText;
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        GunUpgradeRawImages = GameObject.FindGameObjectsWithTag("GunUpgradeRawImage");
    }

    void Update()
    {
        SetActiveImages();

        if (FireRateText != null && DamageText != null)
        {
            ShowUpgradeBonuses();
        }
    }

    public void SetActiveImages()
    {
        foreach (Transform t in transform)
        {
            // Gun names are one-based: GetGun() returning 2 activates the child named "Gun3".
            if (t.name == "Gun" + (gameManager.GetComponent<GameManager>().GetGun() + 1).ToString())
            {
                t.gameObject.SetActive(true);
            }
            else if (t.name == "GunUpgrade" || t.name == "WatchVideo" || t.name == "Gold" || t.name == "Support")
            {

            }
            else
            {
                t.gameObject.SetActive(false);
            }
        }
    }

    public void ShowUpgradeBonuses()
    {
        int gun = gameManager.GetComponent<GameManager>().GetGun();
        // Both stats show the same range, two per gun index: gun 3 shows "6 -> 8".
        int From = 2 * gun;
        int To = 2 * (gun + 1);

        FireRateText.text = "Fire Rate: " + From.ToString() + " -> " + To.ToString();
        DamageText.text = "Damage: " + From.ToString() + " -> " + To.ToString();
    }
}
