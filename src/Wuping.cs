/*
 * Item lying in the world. Entering a trigger tagged "search" registers it in that Msea's wpList,
 * and touching an "entity" makes its body static. pickUpWp copies its fields into an Ewuping for
 * Mwp and destroys itself when there is room. SetInfo fills all six fields at once.
 */
using UnityEngine;

public class Wuping : MonoBehaviour
{
    public string wps;
    public string wpName;
    public string useStr;

    public int worn;
    public int bullet;
    public float battery;
    private Rigidbody2D rb;
    private Msea msea;
    private Mwp mwp;

    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        mwp = GameObject.Find("Canvas").transform.Find("mwp").GetComponent<Mwp>();
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "search")
        {
            msea = collision.gameObject.GetComponent<Msea>();
            // Nothing here checks for duplicates, so each new entry into a search trigger adds the
            // item again.
            msea.wpList.Add(this);
        }

        if (collision.gameObject.tag == "entity")
        {
            // The check skips freezing when no Rigidbody2D was found in Start.
            if (rb != null)
            {
                rb.bodyType = RigidbodyType2D.Static;
            }
        }
    }

    public bool pickUpWp()
    {
        bool x;
        // Holds at most 20 entries: with 19 the add succeeds and makes 20, and with 20 the call
        // returns false and the item stays.
        if (mwp.mwpList.Count < 20)
        {
            Ewuping wp = new Ewuping(wps, wpName, useStr);
            wp.Worn = worn;
            wp.Bullet = bullet;
            wp.Battery = battery;

            mwp.AddWp(wp);
            // Unity destroys the object at the end of the frame, so the method still returns true
            // to the caller.
            Destroy(this.gameObject);
            x = true;
        }
        else
        {
            x = false;
        }
        return x;
    }

    public void SetInfo(string s, string n, string u, int w, int b, float f)
    {
        wps = s;
        wpName = n;
        useStr = u;
        worn = w;
        bullet = b;
        battery = f;
    }
}
