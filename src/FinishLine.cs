/*
 * Reacts to objects entering this trigger. When an object tagged "Gun" enters, it calls StopWall
 * on the WallMove of every object tagged Env, Target and Finish. It then deactivates the first
 * "Bar" object and starts the timer on one Target's AddTarget. Objects tagged "Enemy" are
 * destroyed whether they arrive through the trigger or through a solid collision.
 */
using UnityEngine;


public class FinishLine : MonoBehaviour
{
    private GameObject gunManager;

    public GameObject enemyPrefab;

    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other + " Collided with Finish Line");

        if(other.gameObject.tag == "Gun")
        {
            // All three arrays are gathered before any stop call. Every object found must carry a
            // WallMove, since the StopWall call below needs a component to act on.
            GameObject[] environment = GameObject.FindGameObjectsWithTag("Env");
            GameObject[] targets = GameObject.FindGameObjectsWithTag("Target");
            GameObject[] finish = GameObject.FindGameObjectsWithTag("Finish");

            foreach(GameObject env in environment)
            {
                env.GetComponent<WallMove>().StopWall();
            }

            foreach(GameObject target in targets)
            {
                target.GetComponent<WallMove>().StopWall();
            }

            foreach(GameObject finishLine in finish)
            {
                finishLine.GetComponent<WallMove>().StopWall();
            }

            GameObject.FindGameObjectWithTag("Bar").SetActive(false);
            
            // FindGameObjectWithTag returns a single match, so only one Target's AddTarget gets
            // StartTimer, even when several Targets exist.
            GameObject.FindGameObjectWithTag("Target").GetComponent<AddTarget>().StartTimer();
        }


        if(other.gameObject.tag == "Enemy")
        {
            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// Handles enemies with non-trigger colliders, which hit the line physically instead of passing
    /// through it.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Enemy")
        {
            Destroy(collision.gameObject);
        }       
    }
}
