/*
 * Backpack panel over the Mwp item list. reWpList builds one button per item, clicking a button
 * selects its index, and setDataByMwp shows the count plus the selected item's name and use text.
 * Use applies the item's effect through PlayerInfo or PlayerControl, and Discard drops the item as
 * a pickup into the current room. Both then remove the item, rebuild the list and reset the
 * selection to the first entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class Backpack : MonoBehaviour
{
    public GameObject content;
    public GameObject text_num;
    public GameObject text_name;
    public GameObject text_about;
    public GameObject bt_use;
    public GameObject bt_dis;
    public GameObject bt_close;
    public GameObject player;
    public Sprite[] sprites;

    private GameObject bag;
    private Text t_num;
    private Text t_name;
    private Text t_about;
    private Mwp mwp;
    private PlayerControl pc;
    private PlayerInfo pi;
    private int index;

    void Start()
    {
        bag = transform.GetChild(0).gameObject;
        t_num = text_num.GetComponent<Text>();
        t_name = text_name.GetComponent<Text>();
        t_about = text_about.GetComponent<Text>();
        mwp = gameObject.GetComponent<Mwp>();
        pc = player.GetComponent<PlayerControl>();
        pi = player.GetComponent<PlayerInfo>();

        setDataByMwp();
        EventTriggerListener.Get(bt_use).onClick = OnUse;
        EventTriggerListener.Get(bt_dis).onClick = OnDis;
        EventTriggerListener.Get(bt_close).onClick = OnClose2;
    }

    void Update()
    {
        
    }

    void OnUse(GameObject go)
    {
        if (go == bt_use)
        {
            // UseWp runs before RemoveAt because the weapon and flashlight cases read Worn, Bullet
            // or Battery from mwpList[index]. The item is removed even when its id has no effect.
            if (mwp.mwpList.Count > 0)
            {
                UseWp(mwp.mwpList[index].Wps);
                mwp.mwpList.RemoveAt(index);
                reWpList();
                index = 0;
                setDataByMwp();
            }
        }
    }

    void OnDis(GameObject go)
    {
        if (go == bt_dis)
        {
            if (mwp.mwpList.Count > 0)
            {
                // The pickup is parented to the room named Room plus roomid_now and loaded from
                // Wp/wp plus the item id, so a prefab must exist for every id that can be dropped.
                GameObject room = GameObject.Find("RoomList").transform.Find("Room" + pi.roomid_now).gameObject;
                GameObject wp = Instantiate(Resources.Load<GameObject>("Wp/wp" + mwp.mwpList[index].Wps), room.transform);
                wp.transform.position = player.transform.position;
                // A random push of -8 to 8 sideways and 18 to 22 upward tosses it out, and SetInfo
                // copies wear, bullets and battery onto the pickup.
                wp.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-8f, 8f), Random.Range(18, 22)));
                wp.GetComponent<Wuping>().SetInfo(mwp.mwpList[index].Wps, mwp.mwpList[index].WpName, mwp.mwpList[index].UseStr, mwp.mwpList[index].Worn, mwp.mwpList[index].Bullet, mwp.mwpList[index].Battery);
                mwp.mwpList.RemoveAt(index);
                reWpList();
                index = 0;
                setDataByMwp();
            }
        }
    }

    void OnClose2(GameObject go)
    {
        if(go == bt_close)
        {
            bag.SetActive(false);
        }
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so childCount stays fixed while the loop
    /// removes children by index.
    /// </summary>
    public void reWpList()
    {
        index = 0;
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < mwp.mwpList.Count; i++)
        {
            GameObject wp = Instantiate(Resources.Load<GameObject>("UI/wpitem2"), content.transform);
            // The icon comes from sprites at the parsed id, so sprites needs an entry for every
            // id; for example, id "10" needs at least 11 entries. Item "8" is drawn greyed.
            wp.transform.Find("tp").GetComponent<Image>().sprite = sprites[int.Parse(mwp.mwpList[i].Wps)];
            if(mwp.mwpList[i].Wps == "8")
            {
                wp.transform.Find("tp").GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
            }

            // ind is copied on each pass so that each click handler selects its own index rather
            // than the loop's final value.
            int ind = i;
            wp.GetComponent<Button>().onClick.AddListener(delegate () {
                index = ind;
                setDataByMwp();
            });
        }
    }

    public void setDataByMwp()
    {
        t_num.text = "背包(20/" + mwp.mwpList.Count +")";
        // index must be valid here, which is why every removal path resets it to 0 first.
        if (mwp.mwpList.Count > 0)
        {
            t_name.text = mwp.mwpList[index].WpName;
            t_about.text = "使用：" + mwp.mwpList[index].UseStr;
        }
        else
        {
            t_name.text = "空";
            t_about.text = "空";
        }
    }

    void UseWp(string wps)
    {
        // Ids "1", "8" and any unknown id do nothing, and ammo ("4") and battery ("7") only apply
        // while the gun or flashlight is held. Ids "3" and "6" equip first, stowing the held
        // weapon, then copy the stored bullets or worn onto it.
        switch (wps)
        {
            case "0":
                pi.AddHungry(30);
                break;
            case "1":
                break;
            case "2":
                pi.AddThirsty(50);
                break;
            case "3":
                pc.SetWuQi(2);
                pc.wq2.GetComponent<Wuqi_gun>().bullet = mwp.mwpList[index].Bullet;
                break;
            case "4":
                if (pi.ackNum == 2)
                {
                    pc.wq2.GetComponent<Wuqi_gun>().AddBullet(6);
                }
                break;
            case "5":
                pi.SetInjuried(false);
                break;
            case "6":
                pc.SetWuQi(1);
                pc.wq1.GetComponent<Wuqi_dollar>().worn = mwp.mwpList[index].Worn;
                break;
            case "7":
                if (pi.IsFlashlight)
                {
                    pc.fl.GetComponent<Flashlight>().AddBattery();
                }
                break;
            case "8":
                break;
            case "9":
                pi.AddHp(50);
                break;
            case "10":
                pc.SetFlashlight(true);
                pc.fl.GetComponent<Flashlight>().battery = mwp.mwpList[index].Battery;
                break;
        }
    }
}
