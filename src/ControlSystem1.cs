/*
 * Runs a machine tied to the Mdes component on des. When the player enters the trigger, an
 * operation button is added to the canvas group. Pressing it sets speed to 0 and colorg to 1. Each
 * Update then winds speed back toward 60, turning the switch and fading the lamp's green channel.
 * Once md.isDes turns true, CsDes hides the switch and spinner and drops items, but only if the
 * machine was seen intact first. It then plays smoke, sets both lamps blinking and disables this
 * component, so that sequence runs once.
 */
using UnityEngine;

public class ControlSystem1 : MonoBehaviour
{
    public GameObject cr1;
    public GameObject cr2;
    public GameObject cswitch;
    public GameObject des;
    public GameObject spin;
    public GameObject lamp_r;
    private GameObject bt_cs;
    private GameObject group_op;
    private Mdes md;
    private Lamp lamp;

    /// <summary>
    /// Starts at 60, so the switch stays put and the spinner turns at full rate until the button is
    /// pressed.
    /// </summary>
    private float speed = 60;
    private float colorg;
    private bool isAdd;

    void Start()
    {
        group_op = GameObject.Find("Canvas").transform.Find("group_operation").gameObject;
        md = des.GetComponent<Mdes>();
        lamp = GetComponent<Lamp>();
    }

    void Update()
    {
        SetSpeed();
        CsDes();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && bt_cs == null)
        {
            addOpButton();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Destroy(bt_cs);
        }
    }

    void addOpButton()
    {
        bt_cs = Instantiate(Resources.Load("UI/bt_more"), group_op.transform) as GameObject;
        bt_cs.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "设置";
        bt_cs.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            speed = 0;
            colorg = 1f;
        });
    }

    void SetSpeed()
    {

        if (speed < 60)
        {
            // Speed rises 5 per second, so from 0 it takes 12 s to reach 60; the switch angle runs
            // from 30 down to -30 over that time.
            speed += Time.deltaTime * 5;
            cswitch.transform.rotation = Quaternion.Euler(0, 0, -speed + 30);
        }
        if (colorg > 0)
        {
            // Falling 0.083 per second, green goes from 1 to about 0 in roughly 12 s, close to the
            // speed ramp.
            colorg -= Time.deltaTime * 0.083f;
            lamp.SetColor(0.8f, colorg, 0f);
        }
        if (!md.isDes)
        {
            // At full speed the spinner turns -150 degrees per second; at speed 0 it stands still.
            spin.transform.Rotate(0, 0, Time.deltaTime * speed * -2.5f);
        }
    }

    void CsDes()
    {
        if (md.isDes)
        {
            cswitch.SetActive(false);
            spin.SetActive(false);

            // isAdd is only set on a frame where the machine was not yet destroyed, so a machine
            // already destroyed on its first Update drops nothing.
            if (isAdd)
            {
                addWps();
            }

            Instantiate(Resources.Load("Tx/tx_smoke"), this.transform);
            lamp.SetBuLing(true, 0.2f, 3f);
            lamp_r.GetComponent<Lamp>().SetIntensity(0.5f);
            lamp_r.GetComponent<Lamp>().SetBuLing(true, 0.2f, 3f);
            this.enabled = false;
        }
        else
        {
            isAdd = true;
        }

        // This check still runs on the frame the component disables itself, but it is not run on
        // later frames.
        if (md.damage >= 30)
        {
            cr1.SetActive(false);
            cr2.SetActive(true);
        }
    }

    void addWps()
    {
        PlayerInfo pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();
        // The drop room is found by the name "Room" plus the player's current room id.
        GameObject rm = GameObject.Find("RoomList").transform.Find("Room" + pi.roomid_now).gameObject;

        for (int i = 0; i < 4; i++)
        {
            GameObject wp1 = Instantiate(Resources.Load("Wp/wp1"), rm.transform) as GameObject;
            wp1.transform.position = new Vector3(-3.6f, -3f, 0f);
            wp1.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-8f, 8f), Random.Range(18, 22)));
        }

        GameObject ci = Instantiate(Resources.Load("Wp/ci"), rm.transform) as GameObject;
        ci.transform.position = new Vector3(-3.6f, 0f, 0f);
    }
}
