/*
 * Climbable ladder that is also breakable. Entering its trigger creates a ladder button and
 * refreshes isFlip from the x scale. Clicking calls PlayerControl.OnLadder with the ladder's
 * position, maxY and isFlip, and removes the button only when that call returns true. When the des
 * child's Mdes reports destruction, the ladder drops wood and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ladder : MonoBehaviour
{
    public float maxY;
    public int wood;
    public bool isFlip;
    public string wps;
    private Rigidbody2D rb;
    private Mdes mdes;
    private GameObject bt_on;
    private GameObject group_op;
    private PlayerControl pc;
    private bool isWood;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        mdes = transform.Find("des").GetComponent<Mdes>();
        group_op = GameObject.Find("Canvas").transform.Find("group_operation").gameObject;
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();
    }

    // Update is called once per frame
    void Update()
    {
        OnDes();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Touching an entity-tagged collider freezes the ladder's body so it stops moving.
        if (collision.gameObject.tag == "entity")
        {
            rb.bodyType = RigidbodyType2D.Static;
        }

        if (collision.gameObject.tag == "Player")
        {
            // Enter fires once per entry, so a button removed after a successful climb is not
            // recreated until the player leaves and comes back.
            if (bt_on == null)
            {
                addOpButton();
                PdFlip();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Destroy(bt_on);
        }
    }

    private void addOpButton()
    {
        bt_on = (GameObject)Instantiate(Resources.Load("UI/bt_ladder"), group_op.transform);
        bt_on.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (pc.OnLadder(gameObject.transform.position.x, transform.position.y, maxY, isFlip))
            {
                Destroy(bt_on);
            }
        });
    }

    private void OnDes()
    {
        if (mdes.isDes)
        {
            // isWood turns true only after a frame where the ladder was intact, so a ladder
            // already destroyed on its first Update drops nothing; Destroy completes at the end of
            // the frame, so the drop runs only once.
            if (isWood)
            {
                addWoods(wood);
            }
            Destroy(gameObject);
        }
        else
        {
            isWood = true;
        }
    }

    private void addWoods(int s)
    {
        PlayerInfo pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();
        GameObject room = GameObject.Find("RoomList").transform.Find("Room" + pi.roomid_now).gameObject;
        for (int i = 0; i < s; i++)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Wp/wp1"), room.transform);
            obj.transform.position = mdes.gameObject.transform.position;
            obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-8f, 8f), Random.Range(18, 22)));
        }
    }

    private void PdFlip()
    {
        // Only an x scale of exactly -1 or 1 changes isFlip; any other scale keeps the inspector
        // value.
        if(transform.localScale.x == -1)
        {
            isFlip = true;
        }
        else if (transform.localScale.x == 1)
        {
            isFlip = false;
        }
    }
}
