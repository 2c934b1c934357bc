using UnityEngine;

/// <summary>
/// The player's feet. isGrounding holds while an entity is touched; isGround is only set on
/// landing, and PlayerControl clears it on a jump.
/// </summary>
public class IsGround : MonoBehaviour
{
    public bool isGrounding;
    public bool isGround;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "entity")
        {
            isGrounding = true;
            isGround = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "entity")
        {
            isGrounding = false;
        }
    }
}
