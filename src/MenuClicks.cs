using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class MenuClicks : MonoBehaviour, IPointerClickHandler
{

    public bool isDamage = false;
    public bool isSpeed = false;
    public bool isMenu = false;

    public GameObject cam;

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
        if (!isDamage && !isSpeed && isMenu)
        {
            cam.GetComponent<CameraLogic>().clicking();
        }
        else if (isDamage)
        {
            Debug.Log("Damage");
        }
        else if (isSpeed)
        {
            Debug.Log("Speed");
        }
    }
}
