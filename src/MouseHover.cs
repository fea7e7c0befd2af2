using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.SceneManagement;

public class MouseHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public TextMeshProUGUI textMesh;
    private Color originalColor;

    public bool isStart = false;
    public bool isQuit = false;
    void Start()
    {
        // Get the TextMeshProUGUI component attached to the game object
        textMesh = GetComponent<TextMeshProUGUI>();

        // Check if the component is found
        Debug.Log(textMesh);
        if (textMesh == null)
        {
            Debug.LogError("TextMeshProUGUI component not found on the game object.");
            return;
        }

        // Store the original color
        originalColor = textMesh.color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (textMesh != null)
        {
            // Change the color to red
            textMesh.color = Color.red;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (textMesh != null)
        {
            // Revert to the original color
            textMesh.color = originalColor;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isStart)
        {
            Debug.Log("Loading GunGame scene...");
            SceneManager.LoadScene("GunGame");
        }

        if (isQuit)
        {
            Debug.Log("Quitting application...");
            Application.Quit();
        }
    }
}
