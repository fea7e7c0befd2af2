/*
 * Moves this object along its negative local forward axis each frame until StopWall is called.
 * setBounceBack starts a knock-back: for the next ten frames BounceBack pushes the object forward,
 * then the counter resets and normal movement resumes.
 */
using UnityEngine;

public class GoldMove : MonoBehaviour
{
    private float speed = 10f;

    private bool stopWall = false;

    private bool bounceBack = false;

    private int maxBounceCount = 10;

    private int bounceCount = 0;

    void Start()
    {
    }

    void Update()
    {
        if (stopWall == false && bounceBack == false)
        {
            if (bounceCount == 0 || bounceCount >= maxBounceCount)
            {
                // This branch runs only while no bounce is counting; outside a bounce, bounceCount
                // is 0 because it is reset on reaching 10.
                transform.Translate(Vector3.forward * -1 * Time.deltaTime * speed);
            }
        }
        else if (bounceBack == true && bounceCount < maxBounceCount)
        {
            bounceCount++;
            BounceBack();
        }

        if (bounceCount >= maxBounceCount)
        {
            bounceCount = 0;
            bounceBack = false;
        }
    }

    public void setBounceBack()
    {
        bounceBack = true;
    }

    public void BounceBack()
    {
        // With speed 10 the factor is 10 × (10 / 5) = 20 units per second, twice the normal drift
        // and in the opposite direction.
        transform.Translate(Vector3.forward * Time.deltaTime * speed * (speed / 5));
    }

    public void StopWall()
    {
        stopWall = true;
    }

    public void StartWall()
    {
        stopWall = false;
    }
}
