/*
 * Moves a boss forward at a fixed 10 units per second while the game runs. When ifZig is set in
 * the inspector, it also sweeps the boss sideways between two x limits, flipping direction at each
 * one.
 */
using UnityEngine;

public class BossEnemyMove : MonoBehaviour
{
    float speed;
    public Collider enemyCollider;
    float objectWidth;
    float halfWidth;
    bool isMovingRight = true;
    public bool ifZig;

    private float minX = -5f;
    private float maxX = 4f;
    private float zigzagThreshold = 1f;
    public GameObject cam;

    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
        objectWidth = enemyCollider.bounds.size.x;
        halfWidth = objectWidth / 2;
        speed = 10f;
    }

    void Update()
    {
        if (cam.GetComponent<CameraLogic>().isGameRunning())
        {

            transform.Translate(Vector3.forward * Time.deltaTime * speed);

            if (isMovingRight && ifZig)
            {
                // The limits are pulled in by half the collider width plus the threshold; e.g. a
                // width of 2 stops one sweep at x = 4 - 1 - 1 = 2 and the other at x = -5 + 1 + 1
                // = -3.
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
    
}
