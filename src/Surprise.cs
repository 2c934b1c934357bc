/*
 * One-shot trigger: the player's first entry activates bm1, bm2 and every object in bms, then
 * deactivates this object so it cannot fire again.
 */
using UnityEngine;

public class Surprise : MonoBehaviour
{

    public GameObject bm1;
    public GameObject bm2;
    public GameObject[] bms;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            bm1.SetActive(true);
            bm2.SetActive(true);

            for (int i = 0; i < bms.Length; i++)
            {
                bms[i].SetActive(true);
            }

            this.gameObject.SetActive(false);
        }
    }
}
