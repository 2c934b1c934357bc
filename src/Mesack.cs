/*
 * Electric hazard that works only while isHurt is set. Entering deals 10 damage, and staying deals
 * 5 each time over 0.2 seconds has built up while keeping one tx_es effect at the point of the
 * player's bounds nearest this object. Leaving resets the timer and calls Mwp.OnCharge.
 */
using UnityEngine;

public class Mesack : MonoBehaviour
{
    private GameObject tx;
    private PlayerControl pc;
    private Mwp mwp;
    public bool isHurt;
    private float duration;
    // Start is called before the first frame update
    void Start()
    {
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();
        mwp = GameObject.Find("Canvas").transform.Find("mwp").GetComponent<Mwp>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && isHurt == true)
        {
            pc.BeHurt(false, 10);
        }
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && isHurt == true)
        {
            if (duration > 0.2)
            {
                pc.BeHurt(false, 5);
                duration = 0f;
            }
            else
            {
                duration = duration + Time.deltaTime;
            }
           
            // A new effect is spawned only after the previous one has been destroyed, since Unity
            // compares destroyed objects as equal to null.
            if (tx == null)
            {
                tx = Instantiate(Resources.Load("Tx/tx_es")) as GameObject;
                tx.transform.position = collision.bounds.ClosestPoint(transform.position);
            }
           
        }
       
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && isHurt == true)
        {
            duration = 0f;
            mwp.OnCharge();
        }
    }

}
