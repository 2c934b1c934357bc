using UnityEngine;

/// <summary>
/// Shows the subtitle the first time the player touches the sofa.
/// </summary>
public class Sofa : MonoBehaviour
{
    Usubtitle usb;

    // Use this for initialization
    void Start()
    {
        usb = GameObject.Find("Canvas").transform.Find("subtitle").GetComponent<Usubtitle>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            usb.SetNiuText();
            // Collision messages still reach a disabled component; SetNiuText's own flag keeps the
            // text to the first touch.
            this.enabled = false;
        }
    }
}
