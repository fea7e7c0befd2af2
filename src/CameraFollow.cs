/*
 * Each frame, places the camera at the first active transform in targets plus a fixed offset. A
 * second offset is used while GameManager.GetGun() returns 8.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform[] targets;
    public GameObject gameManager;
    private Vector3 offset = new Vector3(-0.3f, 0.672f, -2f);

    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        if(gameManager.GetComponent<GameManager>().GetGun() == 8){
            offset = new Vector3(-0.5f, 0.641f, -2.089f);
        }
    }

    void Update()
    {
        // Once switched, the offset is never set back to the default, even if GetGun later returns
        // another value.
        if(gameManager.GetComponent<GameManager>().GetGun() == 8){
            offset = new Vector3(-0.5f, 0.641f, -2.089f);
        }

        // collect the targets that are active
        List<Transform> activeTargets = new List<Transform>();
        foreach(Transform target in targets)
        {
            if(target.gameObject.activeSelf)
            {
                activeTargets.Add(target);
            }
        }



        // set the position of the camera to the first active target

        Vector3 newPosition = activeTargets[0].position + offset;
        // At least one target must be active; with none, indexing the empty list throws.
        transform.position = newPosition;
    }
}
