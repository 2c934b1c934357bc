/*
 * UI row for one pickable item or key. setItem or setKeyItem fills in the icon and name. Start
 * binds the bt_sq click to OnPickUp. An item row is destroyed only if Wuping accepts the pickup,
 * while a key row is always picked up and destroyed.
 */
using UnityEngine;

public class WpItem : MonoBehaviour
{
    public GameObject tp;
    public GameObject na;
    public GameObject bt_sq;
    public Sprite[] sprites;
    public Sprite[] sprites_key;

    private Wuping wp;
    private Key key;

    void Start()
    {
        EventTriggerListener.Get(bt_sq).onClick = OnPickUp;
    }

    void Update()
    {

    }

    void OnPickUp(GameObject go)
    {
        if (go == bt_sq)
        {
            if (wp != null)
            {
                // pickUpWp returns false when the carried list is full, and the row then stays in
                // place.
                if (wp.pickUpWp())
                {
                    Destroy(this.gameObject);
                }
            }

            if (key != null)
            {
                key.pickUpKey();
                Destroy(this.gameObject);
            }
        }
    }

    public void setItem(Wuping w)
    {
        wp = w;
        // wps must parse as an integer inside the sprites range; for example "8" picks sprites[8],
        // which is also tinted gray below.
        tp.GetComponent<UnityEngine.UI.Image>().sprite = sprites[int.Parse(wp.wps)];
        if (wp.wps == "8")
        {
            tp.GetComponent<UnityEngine.UI.Image>().color = new Color(0.4f, 0.4f, 0.4f);
        }
        na.GetComponent<UnityEngine.UI.Text>().text = wp.wpName;
    }

    public void setKeyItem(Key k)
    {
        key = k;
        // keys is used directly as the index into sprites_key.
        tp.GetComponent<UnityEngine.UI.Image>().sprite = sprites_key[key.keys];
        na.GetComponent<UnityEngine.UI.Text>().text = key.keyName;
    }
}
