/*
 * Cycles spin between local height 0 and 6.6. In the isDown phase it waits time1 seconds, then
 * rises at 10 units per second; at the top it hides zd. In the other phase it waits time2 seconds,
 * then sinks at 15 units per second and shows zd again. Meanwhile c1 and c2 turn in opposite
 * directions, at 100 degrees per second in the first phase and 150 in reverse in the second.
 */
using UnityEngine;

public class ControlSystem3 : MonoBehaviour
{
    public GameObject spin;
    public GameObject c1;
    public GameObject c2;
    public GameObject zd;
    public float time1;
    public float time2;

    private float time;
    /// <summary>
    /// True means the phase that waits time1 and then raises spin, so a new object begins by
    /// waiting and rising.
    /// </summary>
    private bool isDown = true;

    void Start()
    {
        
    }

    void Update()
    {
        OnControl();
    }

    void OnControl()
    {
        if (isDown)
        {
            c1.transform.Rotate(0, 0, 100 * Time.deltaTime);
            c2.transform.Rotate(0, 0, -100 * Time.deltaTime);

            if (time >= time1)
            {
                // A step can carry spin past 6.6; the next frame sees that and snaps it to exactly
                // 6.6. A full rise takes about 0.66 s.
                if (spin.transform.localPosition.y < 6.6f)
                {
                    spin.transform.Translate(Vector3.up * 10 * Time.deltaTime);
                }
                else
                {
                    spin.transform.localPosition = new Vector3(0, 6.6f, 0);
                    isDown = false;
                    zd.SetActive(false);
                    // Clearing the timer here lets the following phase start its wait from zero.
                    time = 0;
                }
            }
            else
            {
                time += Time.deltaTime;
            }
        }
        else
        {
            c1.transform.Rotate(0, 0, -150 * Time.deltaTime);
            c2.transform.Rotate(0, 0, 150 * Time.deltaTime);

            if (time >= time2)
            {
                if (spin.transform.localPosition.y > 0f)
                {
                    // Sinking the full 6.6 at 15 units per second takes about 0.44 s.
                    spin.transform.Translate(Vector3.down * 15 * Time.deltaTime);
                }
                else
                {
                    spin.transform.localPosition = new Vector3(0, 0, 0);
                    isDown = true;
                    zd.SetActive(true);
                    time = 0;
                }
            }
            else
            {
                time += Time.deltaTime;
            }
        }
    }
}
