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
            // Turning the component off stops any further collision messages from reaching it, so
            // the text is shown only once.
            this.enabled = false;
        }
    }
}
