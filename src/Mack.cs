using UnityEngine;

/// <summary>
/// Attack trigger of a weapon, bullet or enemy. It records what it touched and hurts breakables
/// (tag behurt) and the player.
/// </summary>
public class Mack : MonoBehaviour
{
    public bool isAck;
    public string cotag;
    public string coname;
    public int harm;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        isAck = true;
        cotag = collision.gameObject.tag;
        coname = collision.gameObject.name;
        if (collision.gameObject.tag == "behurt")
        {
            collision.gameObject.GetComponent<Mdes>().beHurt(harm);
        }
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<PlayerControl>().BeHurt(true, harm);
        }
    }
}
