using UnityEngine;

public class ResetGameStats : MonoBehaviour
{

    public GameObject gameManager;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Semicolon))
        {
            gameManager.GetComponent<GameManager>().ResetStats();
        }
    }
}
