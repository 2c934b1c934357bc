/*
 * Generic recipe button. On click, OnMake checks that Mwp holds at least neednum[i] of each
 * needwps[i]. Only after every check passes does it remove all the inputs. It then spawns the
 * Wp/<wpname> prefab in the player's current room, one unit beside the player on the side given by
 * isFlip.
 */
using UnityEngine;
using UnityEngine.UI;

public class Umakemore : MonoBehaviour
{
    public GameObject bt_m;

    public string wpname;

    /// <summary>
    /// Paired by index with neednum, which must be at least as long as this array.
    /// </summary>
    public string[] needwps;

    public int[] neednum;

    private PlayerControl pc;

    private Mwp mwp;

    // Start is called before the first frame update
    void Start()
    {
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();
        mwp = GameObject.Find("Canvas").transform.Find("mwp").GetComponent<Mwp>();

        //制造
        bt_m.GetComponent<Button>().onClick.AddListener(delegate
        {
            OnMake();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    //制造逻辑
    private void OnMake()
    {
        // Stays false when needwps is empty, so a recipe with no inputs makes nothing.
        bool isHasAll = false;
        Vector3 p = pc.gameObject.transform.position;

        //判断物品
        for (int i = 0; i < needwps.Length; i++)
        {
            if (mwp.HasWpNum(needwps[i]) >= neednum[i])
            {
                isHasAll = true;
            }
            else
            {
                // One shortfall ends the check, so no item is removed unless every input is on
                // hand.
                isHasAll = false;
                break;
            }
        }
        if (isHasAll)
        {
            //移除物品
            for (int i = 0; i < needwps.Length; i++)
            {
                mwp.RemoveWp(needwps[i], neednum[i]);
            }

            Vector3 s;

            //制造地点
            if (pc.isFlip)
            {
                // Flipped places the item one unit to the right at the player's height; otherwise
                // it goes one unit left.
                s = new Vector3(p.x + 1, p.y, p.z);
            }
            else
            {
                s = new Vector3(p.x - 1, p.y, p.z);
            }

            //生成物品
            PlayerInfo pi = pc.GetComponent<PlayerInfo>();
            GameObject roomn = GameObject.Find("RoomList").transform.Find("Room" + pi.roomid_now).gameObject;

            GameObject make = Instantiate(Resources.Load("Wp/" + wpname), roomn.transform) as GameObject;
            make.transform.position = s;
        }
    }

}
