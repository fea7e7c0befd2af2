/*
 * Places a random enemy prefab every 30 units along z at startup, at a random x kept 3 units
 * inside each side of the plane, with every enemy turned 180 degrees.
 */
using UnityEngine;

public class AddEnemies : MonoBehaviour
{
    public GameObject[] objectsToSpawn;
    public GameObject plane;

    private void Start()
    {
        float planeWidth = plane.GetComponent<Renderer>().bounds.size.x;
        float planeLength = plane.GetComponent<Renderer>().bounds.size.z;
        Vector3 planePosition = plane.transform.position;
        int numObjects = (int)planeLength / 3;
        float spawnOffsetY = 0.155f;
        float objectZSpacing = 30;
        float zStart = planePosition.z - planeLength / 2 + 10;

        // Loop to spawn objects in a straight line
        for (int i = 0; i < numObjects; i++)
        {
            // zStart moves to each spawn's z at the end of the loop, so positions step by 30. The
            // first check measures half the length from the plane's centre: a plane at z 0 with
            // length 200 gives -60, -30, 0, 30, 60, 90, and then 120 stops the loop.
            float zPosition = zStart + objectZSpacing;
            if (zPosition >= planePosition.z + planeLength * 0.5f)
            {
                break;
            }

            float xPosition = Random.Range(planePosition.x - planeWidth / 2 + 3, planePosition.x + planeWidth / 2 - 3);
            Vector3 spawnPosition = new Vector3(xPosition, spawnOffsetY, zPosition);
            if (zPosition > planePosition.z + planeLength / 2)
            {
                break;
            }

            // Select a random object from the array
            int index = Random.Range(0, objectsToSpawn.Length);

            // Instantiate object at the spawn position
            Instantiate(objectsToSpawn[index], spawnPosition, Quaternion.Euler(0, 180, 0));
            zStart = zPosition;

        }

    }
}
