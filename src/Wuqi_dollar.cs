/*
 * Tracks a melee weapon's wear. BeWorn takes off 5 for each hit its Mack child has flagged and
 * clears the flag so the hit counts once. BeDes, once worn is at or below 0, spawns an effect and
 * switches the player to weapon 0. For example, worn 12 drops to 7, 2, then -3 on the third hit.
 */
using UnityEngine;

public class Wuqi_dollar : MonoBehaviour
{
    public int worn;
    private PlayerControl pc;
    private Mack mack;

    void Start()
    {
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();
        mack = transform.GetChild(0).GetComponent<Mack>();
    }

    public void BeWorn()
    {
        if (mack.isAck)
        {
            worn = worn - 5;
            mack.isAck = false;
        }
    }

    public void BeDes()
    {
        if (worn <= 0)
        {
            GameObject tx = Instantiate(Resources.Load("Tx/tx_dollar")) as GameObject;
            tx.transform.position = this.transform.position;
            pc.SetWuQi(0);
        }
    }
}
