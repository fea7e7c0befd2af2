/*
 * Writes labelled shooting speed, damage and money values into three assigned text fields, each
 * call replacing that field's whole text.
 */
using UnityEngine;
using TMPro;

public class StatsManager : MonoBehaviour
{
    public TextMeshProUGUI shootingSpeedText;
    public TextMeshProUGUI damageText;
    public TextMeshProUGUI moneyText;

    public void UpdateShootingSpeed(float speed)
    {
        shootingSpeedText.text = "Shooting Speed: " + speed.ToString();
    }

    public void UpdateDamage(int damage)
    {
        damageText.text = "Damage: " + damage.ToString();
    }

    public void UpdateMoney(int money)
    {
        moneyText.text = "Money: $" + money.ToString();
    }
}
