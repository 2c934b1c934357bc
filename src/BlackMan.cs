/*
 * Enemy spawned by AddBm. It walks the way it faces, and when the Mdes of its des child is
 * destroyed it leaves the tx_blackdes effect and destroys itself, so that AddBm spawns the next.
 */
using UnityEngine;

public class BlackMan : MonoBehaviour
{
    [Tooltip("1:面朝左,-1:面朝右")]
    public int flip;
    public float speed;
    private Rigidbody2D rb;
    private Mdes mdes;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        mdes = transform.Find("des").GetComponent<Mdes>();
    }

    void Update()
    {
        if (mdes.isDes)
        {
            GameObject tx = Instantiate(Resources.Load("Tx/tx_blackdes")) as GameObject;
            tx.transform.position = transform.position;
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        rb.velocity = new Vector2(-flip * speed, rb.velocity.y);
    }
}
