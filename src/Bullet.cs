/*
 * Launches the bullet along its forward axis at 20 units per second and scales it up with damage.
 */
using UnityEngine;


public class Bullet : MonoBehaviour
{
    private float speed;
    private Rigidbody rb;
    private float size = 5;
        void Start(){
            speed = 20f;
            rb = GetComponent<Rigidbody>();
        rb.velocity = transform.forward * speed;
        
        }

        public void setSize(double damage){
        // Growth adds to the running size from 5; e.g. damage 10 gives size 6.
        size = size + ((float)damage * 0.1f);
        transform.localScale = new Vector3(size, size, size);
        }
        void setSpeed(float speed){

            this.speed = speed;
        }
}
