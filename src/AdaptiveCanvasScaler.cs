/*
 * Sets the CanvasScaler reference resolution once, at startup, from the screen's shape. Start
 * fetches the scaler on this object, then AdjustCanvas uses it, so a CanvasScaler must be on the
 * same object before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptiveCanvasScaler : MonoBehaviour
{
    private CanvasScaler canvasScaler;

    void Start()
    {
        // Get CanvasScaler component
        canvasScaler = GetComponent<CanvasScaler>();

        // Adjust canvas scaling based on screen resolution
        AdjustCanvas();
    }

    void AdjustCanvas()
    {
        // Calculate aspect ratio
        float aspectRatio = (float)Screen.width / Screen.height;

        // Log screen dimensions and aspect ratio for debugging
        Debug.Log("Aspect ratio: " + aspectRatio + " (" + Screen.width + "x" + Screen.height + ")");

        // Check if aspect ratio indicates landscape mode
        if (aspectRatio > 1f)
        {
            // Landscape mode
            canvasScaler.referenceResolution = new Vector2(1920f, 1080f);
        }
        else
        {
            // Portrait mode
            canvasScaler.referenceResolution = new Vector2(1080f, 1920f);
        }
    }
}
