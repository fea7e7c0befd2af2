using UnityEngine;

public class Movement : MonoBehaviour
{

    public float horizontalInput;
    float speed;
    public Collider gun;
    public GameObject cam;

    // Horizontal boundaries
    float leftBound = -5.0f;
    float rightBound = 3.0f;

    private Vector2 lastTouchPos;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
        speed = 8.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (cam.GetComponent<CameraLogic>().isGameRunning())
        {
            Move();
        }
    }

    void Move()
    {
        // Get horizontal input for keyboard controls
        horizontalInput = Input.GetAxis("Horizontal");

        // Check for touch on mobile devices
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                // Save initial touch position
                lastTouchPos = touch.position;
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                // Calculate horizontal input based on touch movement
                float deltaX = (touch.position.x - lastTouchPos.x) / Screen.width;
                horizontalInput = deltaX * speed * speed;

                // Update the position for the next move
                lastTouchPos = touch.position;
            }
        }

        // Calculate half the width of the gun
        float gunHalfWidth = gun.bounds.size.x / 2.0f;

        // Calculate new position
        Vector3 newPosition = transform.position + Vector3.right * Time.deltaTime * horizontalInput * speed;

        // Clamp the new position within the boundaries
        newPosition.x = Mathf.Clamp(newPosition.x, leftBound + gunHalfWidth, rightBound - gunHalfWidth);

        // Apply the new position
        transform.position = newPosition;
    }
}
