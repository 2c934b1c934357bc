/*
 * Ladder crafting panel. The raise and lower buttons step num between 1 and 3 and refresh the
 * labels. The make button calls OnMake, then resets num to 1 whether or not anything was built.
 * OnMake spends item "1" and spawns the ladder prefab inside the player's current room, beside the
 * player and one unit lower.
 */
using UnityEngine;
using UnityEngine.UI;

public class Umakeladder : MonoBehaviour
{
    public GameObject text_n;
    public GameObject text_m;
    public GameObject bt_m;
    public GameObject bt_a;
    public GameObject bt_l;

    private PlayerControl pc;

    private Mwp mwp;

    /// <summary>
    /// Size step, kept from 1 to 3. Ladder level is num*2+2 (4, 6, 8) and the item count needed is
    /// num*3+3 (6, 9, 12).
    /// </summary>
    private int num = 1;
    // Start is called before the first frame update
    void Start()
    {
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();
        mwp = GameObject.Find("Canvas").transform.Find("mwp").GetComponent<Mwp>();

        //升级
        bt_a.GetComponent<Button>().onClick.AddListener(delegate
        {
            if (num < 3)
            {
                num++;
                text_m.GetComponent<Text>().text = num * 2 + 2 + "级梯子";
                text_n.GetComponent<Text>().text = "需求:木块×" + (num * 3 + 3);
            }
        });
        //降级
        bt_l.GetComponent<Button>().onClick.AddListener(delegate
        {
            if (num > 1)
            {
                num--;
                text_m.GetComponent<Text>().text = num * 2 + 2 + "级梯子";
                text_n.GetComponent<Text>().text = "需求:木块×" + (num * 3 + 3);
            }
        });
        //制造
        bt_m.GetComponent<Button>().onClick.AddListener(delegate
        {
            OnMake();
            num = 1;
            text_m.GetComponent<Text>().text = num * 2 + 2 + "级梯子";
            text_n.GetComponent<Text>().text = "需求:木块×" + (num * 3 + 3);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    //制造逻辑
    private void OnMake()
    {
        // Needs at least num*3+3 of item "1", which is 9 at num 2. With fewer, nothing is removed
        // or built.
        if (mwp.HasWpNum("1") >= (num * 3 + 3))
        {
            mwp.RemoveWp("1", num * 3 + 3);

            PlayerInfo pi = pc.GetComponent<PlayerInfo>();
            // Parented under RoomList/Room<roomid_now>, for example Room3 for id 3, so the ladder
            // belongs to the player's current room.
            GameObject roomn = GameObject.Find("RoomList").transform.Find("Room" + pi.roomid_now).gameObject;
            Vector3 p = pc.gameObject.transform.position;

            // The prefab path follows the level, so num 3 loads Wp/wpl8.
            GameObject make = Instantiate(Resources.Load("Wp/wpl" + (num * 2 + 2)), roomn.transform) as GameObject;

            //制造位置
            if (pc.isFlip)
            {
                // When flipped, the ladder goes one unit right, is mirrored by the -1 x scale, and
                // its Ladder is marked flipped. Otherwise it goes one unit left; both cases place
                // it one unit below the player.
                make.transform.position = new Vector3(p.x + 1, p.y - 1, p.z);
                make.transform.localScale = new Vector3(-1, 1, 1);
                make.GetComponent<Ladder>().isFlip = true;
            }
            else
            {
                make.transform.position = new Vector3(p.x - 1, p.y - 1, p.z);
            }
        }
    }

}
