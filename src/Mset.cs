/*
 * Tracks whether an object whose name equals coname overlaps this trigger (isCo) or is in physical
 * contact (isCol). The flags are set on enter and cleared on exit, so with two matching objects
 * the first one to leave clears the flag.
 */
using UnityEngine;

public class Mset : MonoBehaviour
{
    public string coname;
    public bool isCo;
    public bool isCol;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == coname)
        {
            isCo = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == coname)
        {
            isCo = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == coname)
        {
            isCol = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == coname)
        {
            isCol = false;
        }
    }

}
