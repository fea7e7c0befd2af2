/*
 * Activates every connected display once, at start.
 */
using UnityEngine;

public class DisplaySetup : MonoBehaviour
{
    void Start()
    {
        for (int i = 0; i < Display.displays.Length; i++)
        {
            Display.displays[i].Activate();
        }
    }
}
