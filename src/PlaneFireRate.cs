/*
 * At start, places FireRateToSpawn pickups in a row along the object named "Plane", one every 40
 * units of z, each at a random x within plus or minus width / 2.5.
 */
using UnityEngine;

public class PlaneFireRate : MonoBehaviour
{
    public GameObject FireRateToSpawn;

    // Start is called before the first frame update
    void Start()
    {
        float width = GameObject.Find("Plane").GetComponent<Renderer>().bounds.size.x;
        float length = GameObject.Find("Plane").GetComponent<Renderer>().bounds.size.z;

        int numberOfObjects = (int)length / 30;

        float zOfPlane = GameObject.Find("Plane").transform.position.z;
        float divider = 2.5f;
        float yPosition = 1.0f;
        float objectZSpacing = 40;

        // The row begins 10 units past length / 2.5 behind the plane's centre and stops before the
        // same distance ahead of it.
        float startZ = zOfPlane - (length / divider) + 10.0f;
        for (int i = 0; i < numberOfObjects; i++)
        {
            if (startZ + objectZSpacing * i < (zOfPlane + length / divider))
            {
                Vector3 position = new Vector3(Random.Range(-width / divider, width / divider), yPosition, startZ + objectZSpacing * i);
                Instantiate(FireRateToSpawn, position, Quaternion.identity);
            }
            else
            {
                // Lowering the bound to i ends the loop at once, because the next check compares i
                // + 1 with i.
                numberOfObjects = i;
            }
        }
    }
}
