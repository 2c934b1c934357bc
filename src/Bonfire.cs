/*
 * Fire hazard that hurts the player and wrecks breakable objects it touches. Entering deals 30
 * damage with a fire effect, and staying deals 10 more each time over a second has built up.
 * Leaving resets that timer, and touching an entity-tagged collider freezes the fire's own body in
 * place.
 */
using UnityEngine;

public class Bonfire : MonoBehaviour
{
    public string wps;
    public GameObject tx;
    public GameObject lamp;
    private Rigidbody2D rb;
    private PlayerControl pc;
    private Mdes mdes;
    private float duration;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "entity")
        {
            rb.bodyType = RigidbodyType2D.Static;
        }
        if (collision.gameObject.tag == "Player")
        {
            pc.BeHurt(false, 30);
            Instantiate(Resources.Load("Tx/tx_onfire"), pc.gameObject.transform);
        }
        if(collision.gameObject.tag == "behurt")
        {
            mdes = collision.gameObject.GetComponent<Mdes>();
            // Adding worn to damage pushes damage to at least worn when it was not negative, so
            // Mdes marks the object destroyed in one touch: with worn 20, damage 5 becomes 25.
            mdes.beHurt(mdes.worn);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if(duration > 1)
            {
                pc.BeHurt(false, 10);
                Instantiate(Resources.Load("Tx/tx_onfire"), pc.gameObject.transform);
                duration = 0f;
            }
            else
            {
                duration = duration + Time.deltaTime;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            duration = 0f;
        }
    }

}
