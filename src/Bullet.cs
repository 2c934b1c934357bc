/*
 * Moves the bullet 20 units per second along its local up axis, or along local down after
 * SetFlip(true), and destroys it once its Mack component reports isAck.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    private bool isFlip;
    private Mack mack;
    // Start is called before the first frame update
    void Start()
    {
        mack = GetComponent<Mack>();
    }

    void FixedUpdate()
    {
        if (isFlip)
        {
            // Translate defaults to local space, so the direction follows the bullet's rotation.
            transform.Translate(Vector3.down * Time.fixedDeltaTime * 20);
        }
        else
        {
            transform.Translate(Vector3.up * Time.fixedDeltaTime * 20);
        }

        if (mack.isAck)
        {
            Destroy(gameObject);
        }
    }

    public void SetFlip(bool f)
    {
        isFlip = f;
        if (isFlip)
        {
            transform.localScale = new Vector3(0.2f, -0.2f, 1);
        }
        else
        {
            transform.localScale = new Vector3(0.2f, 0.2f, 1);
        }
    }
}
