/*
 * Periodically spawns one BlackManObj enemy at this object's position inside a fixed room, but
 * only while canadd is set, which Door drives from its switch's open state. One coroutine started
 * in Start loops forever, and a new enemy appears only after the previous one is gone, so each
 * spawner has at most one alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddBm : MonoBehaviour
{
    public bool canadd;
    public float addtime;
    public bool isRandom;
    [Tooltip("1:面朝左,-1:面朝右")]
    public int flip;
    public int roomid;
    private GameObject room;
    private GameObject bmobj;
    private GameObject tx;
    private WaitForSeconds wfs;
    private BlackMan bm;
    // Start is called before the first frame update
    void Start()
    {
        // The room is found by name under RoomList; transform.Find also returns inactive children,
        // so the room does not need to be active.
        room = GameObject.Find("RoomList").transform.Find("Room" + roomid).gameObject;
        wfs = new WaitForSeconds(addtime);
        StartCoroutine(AddBlackMan());
    }

    IEnumerator AddBlackMan()
    {
        while (true)
        {
            yield return wfs;
            if (canadd)
            {
                if (isRandom)
                {
                    // Random.Range with ints excludes its upper bound, so each eligible tick
                    // shifts the interval by -20 to 19 seconds, and the shifts add up: 30 can
                    // become 45, then 27.
                    addtime = addtime + Random.Range(-20, 20);
                    wfs = new WaitForSeconds(addtime);
                }
                // Unity reports a destroyed object as null, so this spawns again only after the
                // previous enemy has been destroyed.
                if (bmobj == null)
                {
                    tx = Instantiate(Resources.Load("Tx/tx_blackdes")) as GameObject;
                    tx.transform.position = transform.position;
                    bmobj = Instantiate(Resources.Load("Rw/BlackManObj"), room.transform) as GameObject;
                    bmobj.transform.position = transform.position;
                    bmobj.transform.localScale = new Vector3(flip, 1, 1);
                    bm = bmobj.GetComponent<BlackMan>();
                    bm.flip = flip;
                }
            }
        }
    }

}
