/*
 * Keeps a text label showing GameManager's money, reloaded every frame. A helper maps a digit
 * count to a horizontal offset.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class Shop : MonoBehaviour
{
    public TextMeshProUGUI moneyText;
    public int money;
    public GameObject gameManager;
    public GameObject[] GunUpgradeRawImages;
    int numberOfDigits;
    float baseXMoneyText = 1260f;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        GunUpgradeRawImages = GameObject.FindGameObjectsWithTag("GunUpgradeRawImage");
        money = gameManager.GetComponent<GameManager>().GetMoney();
    }

    // Update is called once per frame
    void Update()
    {
        // Reloaded each frame, so spending elsewhere shows up on the next frame.
        money = gameManager.GetComponent<GameManager>().GetMoney();
        moneyText.text = money.ToString();
    }

    /// <summary>
    /// Up to 3 digits gives 0, 4 gives 80, 5 gives 130, then 30 more per extra digit: 7 digits
    /// gives 190.
    /// </summary>
    private float CalculateOffset(int digits)
    {
        float offset = 0;
        if (digits <= 3)
        {
            return offset;
        }
        else if (digits == 4)
        {
            return offset + 80;
        }
        else if (digits == 5)
        {
            return 130;
        }
        else
        {
            return 130 + (digits - 5) * 30;
        }
    }
}
