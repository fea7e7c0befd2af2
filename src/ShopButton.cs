/*
 * Switches between the shop screen and the main menu. Entering the shop also shows only the gun
 * image whose name matches the current gun.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopButton : MonoBehaviour
{
    public GameObject shop;
    public GameObject mainMenu;
    public GameObject canvas;
    public GameObject gameManager;
    public GameObject[] GunUpgradeRawImages;

    public void GoToShop()
    {
        canvas.SetActive(false);
        shop.SetActive(true);
        mainMenu.SetActive(false);
        GunUpgradeRawImages = GameObject.FindGameObjectsWithTag("GunUpgradeRawImage");
        gameManager = GameObject.FindGameObjectWithTag("GameManager");

        foreach (GameObject g in GunUpgradeRawImages)
        {
            // One-based names: GetGun() returning 0 keeps only "Gun1" visible.
            if (g.name == "Gun" + (gameManager.GetComponent<GameManager>().GetGun() + 1).ToString())
            {
                g.SetActive(true);
            }
            else
            {
                g.SetActive(false);
            }
        }
    }

    public void GoBack()
    {
        // Reverses GoToShop's three visibility changes; gun images stay as GoToShop left them.
        canvas.SetActive(true);
        shop.SetActive(false);
        mainMenu.SetActive(true);
    }



}
