/*
 * Openable container: while the player is in its Mswitch trigger, each frame shows the closed or
 * open visual and shows the item list wplist only when open.
 */
using UnityEngine;

public class GuiZi : MonoBehaviour
{
    public GameObject men1;
    public GameObject men2;
    public GameObject mswitch;
    public GameObject wplist;
    private Mswitch ms;
    // Start is called before the first frame update
    void Start()
    {
        ms = mswitch.GetComponent<Mswitch>();
    }

    // Update is called once per frame
    void Update()
    {
        menSwitch();
    }

    private void menSwitch()
    {
        if (ms.isTrigger)
        {
            men1.SetActive(!ms.isOpen);
            men2.SetActive(ms.isOpen);
            wplist.SetActive(ms.isOpen);
        }
    }

}
