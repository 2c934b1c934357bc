/*
 * Turns a breakable bed's Mdes damage into visuals and loot. At 20 damage the mt1 look is swapped
 * for mt2; on destruction all parts are hidden, three wood items burst out, and the component
 * disables itself so the drop happens only once.
 */
using UnityEngine;

public class Bed : MonoBehaviour
{
    public GameObject mt1;
    public GameObject mt2;
    public GameObject des;
    private Mdes mdes;
    private bool isWood;
    // Start is called before the first frame update
    void Start()
    {
        mdes = des.GetComponent<Mdes>();
    }

    // Update is called once per frame
    void Update()
    {
        bedDes();
    }

    private void bedDes()
    {
        if (mdes.isDes)
        {
            mt1.SetActive(false);
            mt2.SetActive(false);
            des.SetActive(false);
            // isWood becomes true only after a frame where the bed was still intact, so a bed
            // already destroyed on its first Update drops nothing.
            if (isWood)
            {
                addWoods(3);
            }
            enabled = false;
        }
        else
        {
            isWood = true;
            if (mdes.damage >= 20)
            {
                mt1.SetActive(false);
                mt2.SetActive(true);
            }
        }
    }

    private void addWoods(int s)
    {
        PlayerInfo pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();
        GameObject room = GameObject.Find("RoomList").transform.Find("Room" + pi.roomid_now).gameObject;
        for (int i = 0; i < s; i++)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Wp/wp1"), room.transform);
            obj.transform.position = mt2.transform.position;
            // The integer Range(18, 22) gives an upward push of 18 to 21, and the sideways push is
            // -8 to 8, which scatters the pieces.
            obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-8f, 8f), Random.Range(18, 22)));
        }
    }

}
