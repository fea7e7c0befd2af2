/*
 * Slides the object backward along its local forward axis at 10 units per second.
 */
using UnityEngine;

public class BoostMove : MonoBehaviour
{
    private float speed = 10f;

    void Start()
    {

    }

    void Update()
    {
        transform.Translate(Vector3.forward * -1 * Time.deltaTime * speed);
    }
}
