/*
 * Once per second, places children y1 and y2 at one of two fixed pairs of local offsets, depending
 * on which side of this object the player stands.
 */
using UnityEngine;
using System.Collections;

public class Hua : MonoBehaviour
{
    public GameObject y1;
    public GameObject y2;

    private GameObject player;
    private WaitForSeconds wfs;
    private Vector3 left1;
    private Vector3 left2;
    private Vector3 right1;
    private Vector3 right2;

    void Start()
    {
        player = GameObject.Find("PlayerObj");
        // Created once and yielded on every pass, so no new wait object is made each second.
        wfs = new WaitForSeconds(1);
        left1 = new Vector3(-0.08f, 0f, 0f);
        left2 = new Vector3(0.06f, 0f, 0f);
        right1 = new Vector3(-0.03f, 0f, 0f);
        right2 = new Vector3(0.13f, 0f, 0f);

        StartCoroutine(Wait());
    }
    IEnumerator Wait()
    {
        // The loop has no exit; it runs as long as Unity keeps the coroutine alive on this object.
        while (true)
        {
            yield return wfs;

            // A player at exactly the same x gets the left-side offsets.
            if (player.transform.position.x > this.transform.position.x)
            {
                y1.transform.localPosition = right1;
                y2.transform.localPosition = right2;
            }
            else
            {
                y1.transform.localPosition = left1;
                y2.transform.localPosition = left2;
            }
        }
    }
}
