/*
 * Moves an enemy along its local forward axis while the game runs, with a random speed and an even
 * chance of zigzagging sideways. A call to setBounceBack replaces that movement with a ten-frame
 * bounce, then normal movement resumes.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour
{
    public float speed;
    bool isMovingRight = true;
    public Collider enemyCollider;
    float objectWidth;
    float halfWidth;

    public bool ifZig;

    private float minX = -5f;
    private float maxX = 4f;
    private float zigzagThreshold = 1f;

    private int maxBounceCount = 10;

    bool bounceBack;
    int bounceCount;


    public GameObject cam;



    float oldSpeed;
    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
        objectWidth = enemyCollider.bounds.size.x;
        halfWidth = objectWidth / 2;
        // The int overload excludes the upper bound, so straight movers get 7 or 8 and zigzaggers
        // get 3 or 4.
        speed = Random.Range(7, 9);
        ifZig = Random.Range(0, 2) == 0;
        if (ifZig)
        {
            speed = Random.Range(3, 5);
        }
    }

    void Update()
    {
        if (cam.GetComponent<CameraLogic>().isGameRunning() && !bounceBack)
        {


            if (bounceCount != 0 && bounceCount < maxBounceCount)
            {
                //do nothing
            }
            else
            {
                transform.Translate(Vector3.forward * Time.deltaTime * speed);

                if (isMovingRight && ifZig)
                {
                    // World x is checked against limits inset by half the collider width plus 1;
                    // e.g. width 1 gives turn points at 2.5 and -3.5.
                    if (transform.position.x < maxX - halfWidth - zigzagThreshold)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * -speed);
                    }
                    else
                    {
                        isMovingRight = false;
                    }
                }
                else if (!isMovingRight && ifZig)
                {
                    if (transform.position.x > minX + halfWidth + zigzagThreshold)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * speed);
                    }
                    else
                    {
                        isMovingRight = true;
                    }
                }
            }
        }

        //bounce back
        if (bounceBack)
        {
            if (bounceCount < maxBounceCount)
            {
                bounceCount++;
                BounceBack();
            }
        }

        //reset
        if (bounceCount >= maxBounceCount)
        {
            // This reset runs in the same frame as the tenth bounce step, so normal movement
            // resumes on the next frame.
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
        oldSpeed = speed;
        speed = 10;
        // Speed is forced to 10 and multiplied by 10/5, giving 20 units per second along local
        // forward. At 60 fps, ten frames cover about 3.3 units, so the bounce distance depends on
        // frame rate.
        transform.Translate(Vector3.forward * Time.deltaTime * speed * (speed / 5));

        speed = oldSpeed;

    }
}
