using UnityEngine;

public class FloorMove : MonoBehaviour
{
    private float speed = 10;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.right * -1 * Time.deltaTime * speed);
    }
}
