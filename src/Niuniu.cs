/*
 * Controls a body that charges left once a lever is thrown. PdResh enables the charge while the
 * sofa sits right of x -9 and the end has not been reached. The lever's Mset shows a button, and
 * pressing it flips angle. SetSpin then shakes spin and turns it to 90 degrees, or brings it back
 * to 0, and toggles isSwitch. FixedUpdate moves the body left while both isResh and isSwitch hold.
 * It reacts to the Mack child's hits: hitting the player sends the body back right, and hitting
 * the sofa pins it there for good.
 */
using UnityEngine;

public class Niuniu : MonoBehaviour
{
    public GameObject sofa;
    public GameObject co;
    public GameObject spin;
    public GameObject lamp;
    private GameObject bt_cs;
    private GameObject group_op;

    private Rigidbody2D rb;
    private Mack mack;
    private Mset mset;

    private bool isResh;
    private bool isBack;
    private bool isEnd;
    private bool isSwitch;

    int angle = -45;
    private float shakeTime;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        mack = transform.GetChild(0).GetComponent<Mack>();
        mset = co.GetComponent<Mset>();
        group_op = GameObject.Find("Canvas").transform.Find("group_operation").gameObject;
    }

    void Update()
    {
        PdResh();
        SetSpin();
    }

    void FixedUpdate()
    {
        OnResh();
        OnBack();
    }

    void PdResh()
    {
        // isEnd overrides the sofa position, so after the sofa hit the lamp and attack child stay
        // off.
        if (sofa.transform.position.x > -9f && !isEnd)
        {
            isResh = true;
            lamp.SetActive(true);
            mack.gameObject.SetActive(true);
        }
        else
        {
            isResh = false;
            lamp.SetActive(false);
            mack.gameObject.SetActive(false);
        }

        if (mset.isCo)
        {
            if (bt_cs == null)
            {
                addOpButton();
            }
        }
        else
        {
            if (bt_cs != null)
            {
                Destroy(bt_cs);
            }
        }
    }

    void OnResh()
    {
        if (isResh && isSwitch)
        {
            // Multiplying by the fixed step ties the speed to it; at 0.02 s this is 18 units per
            // second left, with vertical speed kept.
            rb.velocity = new Vector2(-900f * Time.fixedDeltaTime, rb.velocity.y);

            if (mack.isAck)
            {
                if (mack.cotag == "Player")
                {
                    rb.velocity = Vector2.zero;
                    mack.isAck = false;
                    isBack = true;

                    // Moving the sofa to x -14 puts it left of -9, so the next PdResh also keeps
                    // the charge off and hides the lamp and attack child.
                    sofa.transform.position = new Vector3(-14f, 7f, 0f);
                    sofa.transform.eulerAngles = new Vector3(0, 0, 180);
                    isResh = false;
                }

                if (mack.coname == "sofa")
                {
                    rb.velocity = Vector2.zero;
                    sofa.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    rb.bodyType = RigidbodyType2D.Static;

                    // The body is placed 2.5 right of and 1.8 above the sofa and tilted 45
                    // degrees, both now static.
                    this.transform.position = new Vector3(sofa.transform.position.x + 2.5f, sofa.transform.position.y + 1.8f, 0f);
                    this.transform.eulerAngles = new Vector3(0, 0, 45);

                    isEnd = true;
                    isResh = false;
                }
            }
        }
    }

    void OnBack()
    {
        if (isBack)
        {

            if (this.transform.position.x < 14.5f)
            {
                // At a 0.02 s step this drives right at 10 units per second until x reaches 14.5,
                // where it is snapped into place.
                rb.velocity = new Vector2(500f * Time.fixedDeltaTime, rb.velocity.y);
            }
            else
            {
                rb.velocity = Vector2.zero;
                this.transform.position = new Vector3(14.5f, 5.2f, 0f);
                isBack = false;
            }
        }
    }

    void addOpButton()
    {
        bt_cs = Instantiate(Resources.Load("UI/bt_more"), group_op.transform) as GameObject;
        bt_cs.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "设置";
        bt_cs.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // Each press resets the shake to 2.5 s, but the shake only runs when angle becomes
            // positive.
            shakeTime = 2.5f;
            angle = -angle;
            co.transform.eulerAngles = new Vector3(0, 0, angle);
        });
    }

    void SetSpin()
    {
        // angle starts at -45, so odd-numbered presses take this branch and even ones the reverse.
        if (angle > 0)
        {
            if (shakeTime > 0f)
            {
                spin.transform.position = spin.transform.position + Random.insideUnitSphere * 0.008f;
                shakeTime -= Time.deltaTime;
            }
            else
            {
                // Resetting to the fixed spot every frame after the shake removes the jitter the
                // shake built up.
                spin.transform.position = new Vector3(12, 3.75f, 0);
                // At 400 degrees per second, turning from 0 to 90 takes about 0.23 s; once there
                // the collider is turned off and the charge is allowed.
                if (spin.transform.eulerAngles.z < 90)
                {
                    spin.transform.Rotate(0, 0, Time.deltaTime * 400);
                }
                else
                {
                    spin.transform.eulerAngles = new Vector3(0, 0, 90);
                    spin.GetComponent<BoxCollider2D>().enabled = false;
                    isSwitch = true;
                }
            }
        }
        else
        {
            // Horizontal velocity is zeroed only on the frame the switch turns off; vertical
            // motion is left to physics.
            if (isSwitch)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            isSwitch = false;
            spin.transform.position = new Vector3(12, 3.75f, 0);
            if (spin.transform.eulerAngles.z > 10)
            {
                // Returning from 90 at 50 degrees per second takes about 1.6 s to pass 10, after
                // which the angle snaps to 0 and the collider comes back.
                spin.transform.Rotate(0, 0, Time.deltaTime * -50);
            }
            else
            {
                spin.transform.eulerAngles = new Vector3(0, 0, 0);
                spin.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }
}
