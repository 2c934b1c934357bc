/*
 * Door controlled by an Mswitch. While the player stands in the switch's trigger, each frame
 * copies the switch's open state onto the closed and open door visuals and, for spawner doors,
 * onto AddBm.canadd. Standing in the door's own trigger creates an enter button in the operation
 * panel, and the button is visible only while the switch is open. Clicking it moves the player
 * either sideways through the door or into another room.
 */
using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
    public GameObject men1;
    public GameObject men2;
    public GameObject mswitch;
    public int roomid_in;
    public Vector3 doorv3;
    public bool isAbm;
    private GameObject bt_in;
    private GameObject group_op;
    private Mswitch ms;
    private PlayerInfo pi;
    private AddBm abm;
    private Usubtitle usb;
    private Upause up;
    // Start is called before the first frame update
    void Start()
    {
        ms = mswitch.GetComponent<Mswitch>();
        group_op = GameObject.Find("Canvas").transform.Find("group_operation").gameObject;
        pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();
        if (isAbm)
        {
            abm = transform.Find("addbm").GetComponent<AddBm>();
        }
        usb = GameObject.Find("Canvas").transform.Find("subtitle").GetComponent<Usubtitle>();
        up = GameObject.Find("Canvas").transform.Find("pauseMain").GetComponent<Upause>();
    }

    // Update is called once per frame
    void Update()
    {
        menSwitch();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Stay is used instead of Enter, so a button destroyed after use is recreated while
            // the player remains inside.
            if(bt_in == null)
            {
                addOpButton();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Destroy(bt_in);
        }
    }

    private void menSwitch()
    {
        // isTrigger is true only while the player is inside the switch trigger, so the visuals
        // change only then and otherwise keep their last state.
        if (ms.isTrigger)
        {
            men1.SetActive(!ms.isOpen);
            men2.SetActive(ms.isOpen);
            if (isAbm)
            {
                abm.canadd = ms.isOpen;
            }
        }
        if(bt_in!= null)
        {
            bt_in.SetActive(ms.isOpen);
        }
    }

    private void addOpButton()
    {
        bt_in = (GameObject)Instantiate(Resources.Load("UI/bt_more"), group_op.transform);
        bt_in.transform.GetChild(0).GetComponent<Text>().text = "进入";
        bt_in.GetComponent<Button>().onClick.AddListener(() =>
        {
            InRoom();
            Destroy(bt_in);
        });
    }

    private void InRoom()
    {
        // Id 99 means no room change: the player is moved 1.5 units to the far side of the door's
        // x position.
        if(roomid_in == 99)
        {
            if(pi.transform.position.x < transform.position.x)
            {
                pi.gameObject.transform.position = new Vector3(pi.transform.position.x + 1.5f, pi.transform.position.y, pi.transform.position.z);
            }
            else
            {
                pi.gameObject.transform.position = new Vector3(pi.transform.position.x - 1.5f, pi.transform.position.y, pi.transform.position.z);
            }
        }
        else
        {
            GameObject roomlist = GameObject.Find("RoomList");
            GameObject roomout = roomlist.transform.Find("Room" + pi.roomid_now).gameObject;
            GameObject roomin = roomlist.transform.Find("Room" + roomid_in).gameObject;
            // pi.roomid_now must still hold the old id here, because it is overwritten only after
            // the rooms are swapped.
            roomout.SetActive(false);
            roomin.SetActive(true);

            pi.gameObject.transform.position = doorv3;
            pi.roomid_now = roomid_in;
            // Entering room 6 or 66 also sets subtitle text, and room 66 additionally calls
            // Upause.OnEnd.
            if (roomid_in == 6)
            {
                usb.SetExitText();
            }
            else if(roomid_in == 66)
            {
                usb.SetEndText();
                up.OnEnd();
            }
        }
        
    }
}
