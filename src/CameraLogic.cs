/*
 * Runs the main menu and its hand-off into play. While nothing has been clicked, Update refreshes
 * upgrade labels, prices and button states from GameManager every frame. Once clicking() sets the
 * flag, Update clears the menu text and starts a coroutine that glides the menu camera onto the
 * character camera's pose. At the end the coroutine swaps the cameras, starts the WallMove objects
 * that Start stopped, and disables this component. isGameRunning lets other scripts wait for that
 * swap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraLogic : MonoBehaviour
{
    public Camera mainMenuCamera;
    public Camera characterCamera;
    /// <summary>
    /// Length of the glide in seconds; at zero or below the loop is skipped and the camera jumps
    /// straight to the end pose.
    /// </summary>
    public float transitionDuration = 2f;

    public TextMeshProUGUI shootingSpeedText;
    public TextMeshProUGUI damageText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI ExitText;
    public TextMeshProUGUI StartText;
    public TextMeshProUGUI TitleText;
    public GameObject upgradeMenu;

    public GameObject buttons;
    public GameObject shop;
    public GameObject shopMenu;
    public GameObject BulletDamage;
    public GameObject ShootingSpeed;
    public TextMeshProUGUI DamageCostText;
    public TextMeshProUGUI SpeedCostText;
    public TextMeshProUGUI SpeedTextLevel;
    public TextMeshProUGUI DamageTextLevel;

    public GameObject gameManager;

    /// <summary>
    /// Added to the first active target's position to place the character camera; it is chosen by
    /// gun index in Start and chosen again when the transition begins.
    /// </summary>
    public Vector3 offset;
    /// <summary>
    /// At least one entry must be activeSelf when the transition runs, because the first active one
    /// in array order sets the camera position.
    /// </summary>
    public Transform[] targets;

    /// <summary>
    /// The coroutine sets this in its first step, which runs inside StartCoroutine, so Update
    /// starts the coroutine only once per click.
    /// </summary>
    private bool isTransitioning = false;
    private bool clicked = false;

    void Start()
    {
        // Requires an object tagged GameManager; every other reference comes from the Inspector.
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        mainMenuCamera.gameObject.SetActive(true);
        upgradeMenu.SetActive(false);
        shopMenu.SetActive(false);
        // GetGun() returning 8 gets its own offset; every other value shares the second one.
        if (gameManager.GetComponent<GameManager>().GetGun() == 8)
        {
            offset = new Vector3(-0.5f, 0.641f, -2.089f);
        }
        else
        {
            offset = new Vector3(-0.3f, 0.672f, -2.0f);
        }
        characterCamera.gameObject.SetActive(false);
        // Walls, targets and the finish stay frozen until EnableGameLogic runs at the end of the
        // transition.
        DisableGameLogic();
    }

    public void clicking()
    {
        clicked = true;
    }

    void Update()
    {
        if (clicked && !isTransitioning)
        {
            if (ExitText.text != null)
            {
                ExitText.text = "";
            }
            StartText.text = "";
            TitleText.text = "";
            buttons.SetActive(false);
            shop.SetActive(false);
            StartCoroutine(TransitionToCharacterCamera());
        }

        // Menu-only refresh: it stops once clicked is set, so the labels keep their last values
        // during the glide.
        if (!clicked && !isTransitioning)
        {
            // Fire Rate

            double fireRate = 2 + gameManager.GetComponent<GameManager>().GetShootingSpeedLevel() * 0.2;
            // Damage rises by 0.1 per level, so level 4 gives 1 + 0.4 = 1.4, just as fire rate
            // rises by 0.2 per level from 2.
            double bulletDamage = 1 + gameManager.GetComponent<GameManager>().GetDamageLevel() * 0.1;
            shootingSpeedText.text = "Bullet Speed " + fireRate.ToString();
            damageText.text = "Damage " + bulletDamage.ToString();
            SpeedTextLevel.text = "Level: " + gameManager.GetComponent<GameManager>().GetShootingSpeedLevel().ToString();
            DamageTextLevel.text = "Level: " + gameManager.GetComponent<GameManager>().GetDamageLevel().ToString();

            int cost;

            // Cost starts at 100 and is multiplied by 1.5 per level, with the fraction dropped at
            // each step: 100, 150, 225, 337, 505.
            cost = 100;

            for (int i = 0; i < gameManager.GetComponent<GameManager>().GetShootingSpeedLevel(); i++)
            {
                cost = (int)(cost * 1.5);
            }

            SpeedCostText.text = cost.ToString();

            // The button accepts clicks only while GameManager's money is at least the current
            // price.
            if (gameManager.GetComponent<GameManager>().GetMoney() < cost)
            {
                // not enough money
                ShootingSpeed.GetComponent<Button>().interactable = false;
            }
            else
            {
                ShootingSpeed.GetComponent<Button>().interactable = true;
            }

            cost = 100;

            for (int i = 0; i < gameManager.GetComponent<GameManager>().GetDamageLevel(); i++)
            {
                cost = (int)(cost * 1.5);
            }

            DamageCostText.text = cost.ToString();

            if (gameManager.GetComponent<GameManager>().GetMoney() < cost)
            {
                // not enough money
                BulletDamage.GetComponent<Button>().interactable = false;
            }
            else
            {
                BulletDamage.GetComponent<Button>().interactable = true;
            }

            // Money
            moneyText.text = gameManager.GetComponent<GameManager>().GetMoney().ToString();
        }
    }

    IEnumerator TransitionToCharacterCamera()
    {
        isTransitioning = true;
        if (gameManager.GetComponent<GameManager>().GetGun() == 8)
        {
            offset = new Vector3(-0.5f, 0.641f, -2.089f);
        }
        else
        {
            offset = new Vector3(-0.3f, 0.672f, -2.0f);
        }

        // The start pose is captured once, so each frame interpolates from a fixed point rather
        // than from the camera's moving position.
        Vector3 startPosition = mainMenuCamera.transform.position;
        Quaternion startRotation = mainMenuCamera.transform.rotation;

        List<Transform> activeTargets = new List<Transform>();

        foreach (Transform target in targets)
        {
            // activeSelf checks the target's own flag, so a target under an inactive parent still
            // counts.
            if (target.gameObject.activeSelf)
            {
                activeTargets.Add(target);
            }
        }

        Vector3 cameraPosition = activeTargets[0].position + offset;
        // The character camera is moved before its pose is read, so the end position includes the
        // offset while the end rotation is whatever that camera already has.
        characterCamera.transform.position = cameraPosition;

        Vector3 endPosition = characterCamera.transform.position;
        Quaternion endRotation = characterCamera.transform.rotation;

        float elapsedTime = 0f;
        while (elapsedTime < transitionDuration)
        {
            // t = elapsed / duration; with 2 s at 60 fps it grows by about 0.017 per frame and
            // stays below 1 inside the loop.
            mainMenuCamera.transform.position = Vector3.Lerp(startPosition, endPosition, elapsedTime / transitionDuration);
            mainMenuCamera.transform.rotation = Quaternion.Lerp(startRotation, endRotation, elapsedTime / transitionDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Ensure the final position and rotation match the target camera
        mainMenuCamera.transform.position = endPosition;
        mainMenuCamera.transform.rotation = endRotation;
        // The menu camera is turned off first, and that is what makes isGameRunning return true.
        mainMenuCamera.gameObject.SetActive(false);
        characterCamera.gameObject.SetActive(true);

        // Enable the game logic
        EnableGameLogic();
        isTransitioning = false;
        // clicked stays set, so Update would start the transition again: it has nothing left to do.
        enabled = false;
    }

    public bool isGameRunning()
    {
        // False until the transition finishes, because Start activates the menu camera; Movement
        // polls this each frame before moving.
        return !mainMenuCamera.gameObject.activeSelf;
    }

    private void DisableGameLogic()
    {
        // Every object carrying one of these tags must have a WallMove component.
        foreach (string tagName in new string[] { "Env", "Target", "Finish" })
        {
            foreach (GameObject thing in GameObject.FindGameObjectsWithTag(tagName))
            {
                thing.GetComponent<WallMove>().StopWall();
            }
        }
    }

    private void EnableGameLogic()
    {
        GameObject[] environments = GameObject.FindGameObjectsWithTag("Env");
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Target");
        GameObject[] finish = GameObject.FindGameObjectsWithTag("Finish");
        foreach (GameObject env in environments)
        {
            env.GetComponent<WallMove>().StartWall();
        }

        foreach (GameObject target in targets)
        {
            target.GetComponent<WallMove>().StartWall();
        }
        foreach (GameObject thing in finish)
        {
            thing.GetComponent<WallMove>().StartWall();
        }
        // An object tagged Bar must exist at this point.
        GameObject bar = GameObject.FindGameObjectWithTag("Bar");
        bar.SetActive(true);

        Debug.Log("Game Started!");
    }
}
