/*
 * Handles a pointer click on this object by picking one action from three inspector flags. It
 * either loads the GunGame scene or logs a range, income or menu message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UpgradeMenu : MonoBehaviour, IPointerClickHandler
{
    public bool isRange;
    public bool isIncome;
    public bool isUpgradeMenu;
    public GameObject upgradeMenu;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The scene loads only when isUpgradeMenu is set and both upgrade flags are off. If
        // isRange and isIncome are both set, isRange wins.
        if(!isRange && !isIncome && isUpgradeMenu)
        {
            Debug.Log("Loading GunGame scene...");
            SceneManager.LoadScene("GunGame");
        }
        else if (isRange)
        {
            Debug.Log("Range Upgrade");
        }
        else if (isIncome)
        {
            Debug.Log("Income Upgrade");
        }
        else if (isUpgradeMenu)
        {
            Debug.Log("Upgrade Menu");
        }
    }
}
