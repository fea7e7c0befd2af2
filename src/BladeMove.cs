/*
 * Moves the blade along its local forward axis at 10 units per second, only while CameraLogic
 * reports the game running.
 */
using UnityEngine;

public class BladeMove : MonoBehaviour
{
    public GameObject cam;
    private float speed = 10f;

    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
    }

    void Update()
    {
        if (cam.GetComponent<CameraLogic>().isGameRunning())
        {
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
    
        }
    }
}
