using UnityEngine;

public class PlaneFireRate : MonoBehaviour
{
    public GameObject FireRateToSpawn;

    // Start is called before the first frame update
    void Start()
    {
        float width = GameObject.Find("Plane").GetComponent<Renderer>().bounds.size.x;
        float height = GameObject.Find("Plane").GetComponent<Renderer>().bounds.size.z;

        int numberOfObjects = (int)height / 30;

        float zOfPlane = GameObject.Find("Plane").transform.position.z;
        float half = 2.5f;
        float yPosition = 1.0f;
        float startOffset = 40;

        float startZ = zOfPlane - (height / half) + 10.0f;
        for (int i = 0; i < numberOfObjects; i++)
        {
            if (startZ + startOffset * i < (zOfPlane + height / (half)))
            {
                Vector3 position = new Vector3(Random.Range(-width / half, width / half), yPosition, (startZ) + startOffset * i);
                Instantiate(FireRateToSpawn, position, Quaternion.identity);
            }
            else
            {
                numberOfObjects = i;
            }
        }
    }
}
