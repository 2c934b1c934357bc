/*
 * Runs a gate-and-bucket puzzle. The first time the player gets more than 1 unit past qs1, both
 * gates appear and drop 18 units. While the lever's Mset on co1 reports contact, an operation
 * button exists. Each press flips the lever, moves the gates 4.5 units and, if allowed, moves the
 * bucket 6.65 units. When the Mset on bset reports contact, ShakeBucket shakes the bucket and
 * lifts it. isUpBucket then stops all later lever-driven bucket moves. isCoing keeps the button
 * away until the press's gate move finishes.
 */
using UnityEngine;
using System.Collections;

public class ControlSystem5 : MonoBehaviour
{
    public GameObject qs1;
    public GameObject qs2;
    public GameObject co1;
    public GameObject set1;
    public GameObject set2;
    public GameObject bucket;
    public GameObject bset;
    public GameObject dset;
    private GameObject player;
    private GameObject bt_cs;
    private GameObject group_op;
    private Mset ms1;
    private Mset ms2;
    private Mset msco1;
    private Mset msb;
    private Mset msd;

    /// <summary>
    /// The first press flips this to false, so the first lever-driven gate move goes down.
    /// </summary>
    private bool isUp = true;
    private bool isDownQs;
    /// <summary>
    /// The first press flips this to true, so bucket moves alternate up 6.65 and then down 6.65,
    /// starting with up.
    /// </summary>
    private bool isUp2 = false;
    private bool isCoing = false;
    private bool isUpBucket;

    /// <summary>
    /// Negated on every press, so the lever alternates between 45 and -45 degrees, starting at 45.
    /// </summary>
    int angle = -45;
    private float shakeTime;

    void Start()
    {
        player = GameObject.Find("PlayerObj");
        group_op = GameObject.Find("Canvas").transform.Find("group_operation").gameObject;
        ms1 = set1.GetComponent<Mset>();
        ms2 = set2.GetComponent<Mset>();
        msco1 = co1.GetComponent<Mset>();
        msb = bset.GetComponent<Mset>();
        msd = dset.GetComponent<Mset>();
    }

    void Update()
    {
        OnDownQs();
    }

    void OnDownQs()
    {
        if (!isDownQs)
        {
            // This runs only until isDownQs is set, so the gates drop once.
            if (player.transform.position.x > qs1.transform.position.x + 1f)
            {
                qs1.SetActive(true);
                qs2.SetActive(true);
                StartCoroutine(YdQs(4, false));
                isDownQs = true;
            }
        }

        if (msco1.isCo)
        {
            if (bt_cs == null && !isCoing)
            {
                addOpButton();
            }
        }
        else
        {
            // Leaving the lever removes the button even if no press happened.
            if (bt_cs != null)
            {
                Destroy(bt_cs);
            }
        }

        if (!isUpBucket)
        {
            if (msb.isCo)
            {
                StartCoroutine(ShakeBucket());
                isUpBucket = true;
            }
        }
    }

    IEnumerator YdQs(int s, bool f)
    {
        // This moves 4.5 × s units at 10 units per second. A gate held by its own Mset stays in
        // place, but the distance still counts up. Each move counts its own distance, so a lever
        // press during another move runs in full beside it.
        float distance = 0;
        // With s of 4 the target is 18 units; at a 0.02 s fixed step each pass adds 0.2, so the
        // drop takes about 90 steps.
        while (distance < 4.5f * s)
        {
            yield return new WaitForFixedUpdate();

            if (f)
            {
                if (!ms1.isCo)
                {
                    qs1.transform.Translate(Vector3.up * Time.fixedDeltaTime * 10);
                }
                if (!ms2.isCo)
                {
                    qs2.transform.Translate(Vector3.up * Time.fixedDeltaTime * 10);
                }
                distance += Time.fixedDeltaTime * 10;
            }
            else
            {
                if (!ms1.isCo)
                {
                    qs1.transform.Translate(Vector3.down * Time.fixedDeltaTime * 10);
                }
                if (!ms2.isCo)
                {
                    qs2.transform.Translate(Vector3.down * Time.fixedDeltaTime * 10);
                }
                distance += Time.fixedDeltaTime * 10;
            }
        }
        // Any finishing gate move clears this, including the initial drop.
        isCoing = false;
    }

    IEnumerator YdBucket(int s, bool f)
    {
        // Each move counts its own distance and takes back only its own overshoot at the end, so
        // a move that starts while another runs adds to it.
        float distance = 0;
        // s of 5 gives 6.65 units for a lever move and s of 2 gives 2.66 for the lift after
        // shaking.
        while (distance < 1.33f * s)
        {
            yield return new WaitForFixedUpdate();

            if (f)
            {
                bucket.transform.Translate(Vector3.up * Time.fixedDeltaTime * 10);
                distance += Time.fixedDeltaTime * 10;
            }
            else
            {
                bucket.transform.Translate(Vector3.down * Time.fixedDeltaTime * 10);
                distance += Time.fixedDeltaTime * 10;
            }
        }

        if (f)
        {
            // The last step can overshoot the target. For 2.66 at 0.2 per step the count ends at
            // 2.8, so the bucket is moved back 0.14.
            bucket.transform.position = bucket.transform.position - new Vector3(0, distance - 1.33f * s, 0);
        }
        else
        {
            bucket.transform.position = bucket.transform.position + new Vector3(0, distance - 1.33f * s, 0);
        }
    }

    IEnumerator ShakeBucket()
    {
        shakeTime = 2f;
        while (shakeTime > 0f)
        {
            yield return new WaitForFixedUpdate();

            // Each step adds a fresh random offset of up to 0.01, z included, to the current
            // position. Offsets add up over about 100 steps in 2 s rather than returning to a base
            // point.
            bucket.transform.position = bucket.transform.position + Random.insideUnitSphere * 0.01f;
            shakeTime -= Time.fixedDeltaTime;
        }
        // The lift is started as its own coroutine and is not tied to any lever press.
        StartCoroutine(YdBucket(2, true));
    }

    void addOpButton()
    {
        bt_cs = Instantiate(Resources.Load("UI/bt_more"), group_op.transform) as GameObject;
        bt_cs.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "设置";
        bt_cs.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            angle = -angle;
            isUp = !isUp;
            co1.transform.eulerAngles = new Vector3(0, 0, angle);
            StartCoroutine(YdQs(1, isUp));
            // After the shake has begun, lever presses still move the gates but not the bucket;
            // the Mset on dset also blocks bucket moves.
            if (!isUpBucket)
            {
                if (!msd.isCo)
                {
                    isUp2 = !isUp2;
                    StartCoroutine(YdBucket(5, isUp2));
                }
            }
            // The gate move of 4.5 units at 10 per second lasts about 0.45 s; until it ends,
            // OnDownQs will not add the button again.
            isCoing = true;
            // The button is removed after one press; OnDownQs adds it again once isCoing is cleared.
            Destroy(bt_cs);
        });
    }
}
