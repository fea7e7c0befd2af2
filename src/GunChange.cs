/*
 * Advances the saved gun index on the GameManager found by tag and shows only the matching gun.
 * changeGun first activates every entry in guns. It then deactivates each entry whose name differs
 * from "Gun" plus the new index, so only objects named, for example, "Gun2" stay visible.
 */
using UnityEngine;

public class GunChange : MonoBehaviour
{
    public GameObject GameManager;

    public GameObject[] guns;

    // Start is called before the first frame update
    void Start()
    {
        GameManager = GameObject.FindGameObjectWithTag("GameManager");
    }

    void Update()
    {
    }

    public void changeGun()
    {
        // The increment is saved before the value is read back, so the index used below is already
        // the new one.
        GameManager.GetComponent<GameManager>().SetGun();
        int gun = GameManager.GetComponent<GameManager>().GetGun();

        foreach(GameObject gunActive in guns)
        {
            Debug.Log(gunActive.name + " " + gun);
            gunActive.SetActive(true);
        }

        foreach (GameObject newGun in guns)
        {
            Debug.Log(newGun.name + " " + gun);
            if(newGun.name != "Gun" + gun)
            {
                newGun.SetActive(false);
            }
            else
            {
                newGun.SetActive(true);
            }
        }
    }
}
