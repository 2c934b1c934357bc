/*
 * Hurts the player on contact. Entering the trigger calls BeHurt with the hurt value and spawns a
 * bleed effect. Staying in it deals 10 damage each time the timer passes one second. Leaving the
 * trigger resets the timer.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    private GameObject tx;
    private PlayerControl pc;
    public int hurt;
    private float duration;

    // Use this for initialization
    void Start()
    {
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            pc.BeHurt(true, hurt);

            tx = Instantiate(Resources.Load("Tx/tx_bleed")) as GameObject;
            // The effect is placed on the point of the player's collider bounds nearest this
            // object's position.
            tx.transform.position = collision.bounds.ClosestPoint(transform.position);
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // The contact callback runs on physics steps, where Time.deltaTime gives the fixed
            // step. At 0.02 s this fires a little over once per second and uses a flat 10 instead
            // of hurt.
            if (duration > 1f)
            {
                pc.BeHurt(true, 10);

                tx = Instantiate(Resources.Load("Tx/tx_bleed")) as GameObject;
                tx.transform.position = collision.bounds.ClosestPoint(transform.position);
                // The timer is reset without counting the current step, so each interval restarts
                // from zero.
                duration = 0f;
            }
            else
            {
                duration += Time.deltaTime;
            }

        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            duration = 0f;
        }
    }
}
