/*
 * Moves this object backward along its local Z each frame while the game runs and it is neither
 * stopped nor bouncing. setBounceBack starts a bounce of maxBounceCount frames that pushes it
 * forward, and then the wall advances again.
 */
using UnityEngine;

public class WallMove : MonoBehaviour
{
    float speed = 10.0f;
    public GameObject cam;
    private bool stopWall = false;
    private bool bounceBack = false;
    private int bounceCount = 0;
    private int maxBounceCount = 10;

    // Start is called before the first frame update
    void Start()
    {
        // This replaces any inspector value. Update reads CameraLogic from this object every
        // frame, so a MainMenu-tagged object carrying that component must exist.
        cam = GameObject.FindGameObjectWithTag("MainMenu");
    }

    // Update is called once per frame
    void Update()
    {
        if (cam.GetComponent<CameraLogic>().isGameRunning() && !stopWall && !bounceBack)
            if(bounceCount == 0 || bounceCount >= maxBounceCount)
            {
                transform.Translate(Vector3.forward * -1.0f * Time.deltaTime * speed);
            }

        // bounceCount rises by one per frame before each push, so a bounce lasts ten frames at 20
        // units per second (10 * 10/5), twice the advance speed.
        if (bounceBack && bounceCount < maxBounceCount)
        {
            bounceCount++;
            BounceBack();
        }

        if (bounceCount >= maxBounceCount)
        {
            // The reset happens in the same frame as the tenth push, so advancing resumes on the
            // next frame.
            bounceCount = 0;
            bounceBack = false;
        }
    }
    public void setBounceBack() { bounceBack = true; }
    public void BounceBack()
    {
            transform.Translate(Vector3.forward * Time.deltaTime * speed * (speed/5));
    }

    public void StopWall() { stopWall = true; }
    public void StartWall() { stopWall = false; }
}
