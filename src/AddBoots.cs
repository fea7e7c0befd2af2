/*
 * Fills the plane at startup with one randomly chosen prefab every 30 units along z, each at a
 * random x. The plane's renderer bounds give the width and length, the object found by the name
 * "Plane" gives the z centre, and the first object tagged "FireRate" sets a wider side margin. The
 * prefab's name picks its height and rotation: "Combined" prefabs float higher and use the
 * fire-rate margin, "SawBlade" and "spike" sit at fixed heights, and anything else stands at gun
 * height turned 270 degrees. Nothing runs after Start.
 */
using UnityEngine;

public class AddBoots : MonoBehaviour
{
    public GameObject[] objectsToSpawn;
    public GameObject plane;

    private void Start()
    {
        // Get the size of the plane
        float planeWidth = plane.GetComponent<Renderer>().bounds.size.x;
        float planeLength = plane.GetComponent<Renderer>().bounds.size.z;

        // A quarter of the plane length, which is more than the 30-unit spacing can fit, so the z
        // bound inside the loop is what actually stops spawning; a length of 200 gives 50
        // candidates.
        int numObjects = (int)planeLength / 4;

        // get z coordinate of plane
        float zplane = GameObject.Find("Plane").transform.position.z;        
        // Four times the fire-rate board's width, used to keep "Combined" prefabs away from both
        // side edges.
        float fireRateWidth = GameObject.FindGameObjectWithTag("FireRate").GetComponent<Renderer>().bounds.size.x * 4;
        
        float divider = 2.5f;
        float spawnOffsetY = 2.8f;
        float gunHeight = 0.75f;
        float objectZSpacing = 30;
        // Spawns start 10 units past zplane - length/2.5 and must stay below zplane + length/2.5.
        // With zplane 0 and length 200, z runs -70, -40, -10, 20, 50, and 80 fails the check,
        // giving five objects.
        float zStart = zplane - planeLength / divider + 10;
        
        // Loop to spawn objects in a straight line
        for (int i = 0; i < numObjects; i++)
        {

            if (zStart + objectZSpacing * i < zplane + planeLength / divider)
            {
                int index = Random.Range(0, objectsToSpawn.Length);
                // get name of index gameobject
                GameObject obj = objectsToSpawn[index];

                if (obj.name.Contains("Combined"))
                {
                    // Calculate spawn position
                    Vector3 spawnPosition = new Vector3(Random.Range((-planeWidth + fireRateWidth + 2) / divider, (planeWidth - fireRateWidth) / divider), gunHeight + spawnOffsetY, zStart + objectZSpacing * i);

                    // Instantiate object at the spawn position
                    Instantiate(obj, spawnPosition, Quaternion.identity);
                }

                else if (obj.name.Contains("SawBlade"))
                {
                    Vector3 spawnPosition = new Vector3(Random.Range(-planeWidth / divider + 2, planeWidth / divider - 2), 6.17f, zStart + objectZSpacing * i);

                    // Instantiate object at the spawn position
                    Instantiate(obj, spawnPosition, Quaternion.Euler(0, 180, 0));
                }

                else if (obj.name.Contains("spike"))
                {
                    Vector3 spawnPosition = new Vector3( Random.Range(-planeWidth / divider + 2, planeWidth / divider - 2), 0.0228f, zStart + objectZSpacing * i);

                    // Instantiate object at the spawn position
                    Instantiate(obj, spawnPosition, Quaternion.identity);
                }

                else
                {
                    // Calculate spawn position
                    Vector3 spawnPosition = new Vector3(Random.Range(-planeWidth / divider + 1, planeWidth / divider - 1), gunHeight, zStart + objectZSpacing * i);

                    // Instantiate object at the spawn position
                    Instantiate(obj, spawnPosition, Quaternion.Euler(0, 270, 0));
                }

            }

            else
            {
                // Setting numObjects to i ends the loop, because the following increment puts i
                // past it.
                numObjects = i;
            }
        }
    }
}
