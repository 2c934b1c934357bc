/*
 * Each frame, checks the isCo flags of the two Mset components on d1 and d2. While either is set,
 * the tx objects are hidden, both Mesack isHurt flags are cleared, the su lamp dims to 0.3 and the
 * spring on tu lengthens to 5. Otherwise all of these go back to their active values, with a
 * spring distance of 4.2.
 */
using UnityEngine;

public class ControlSystem2 : MonoBehaviour
{
    public GameObject tx1;
    public GameObject tx2;
    public GameObject d1;
    public GameObject d2;
    public GameObject tu;
    public GameObject su;

    private Mset ms1;
    private Mset ms2;

    void Start()
    {
        ms1 = d1.GetComponent<Mset>();
        ms2 = d2.GetComponent<Mset>();
    }

    void Update()
    {
        SetCurrent();
    }

    void SetCurrent()
    {
        if (ms1.isCo || ms2.isCo)
        {
            tx1.SetActive(false);
            tx2.SetActive(false);
            d1.GetComponent<Mesack>().isHurt = false;
            d2.GetComponent<Mesack>().isHurt = false;
            su.GetComponent<Lamp>().SetIntensity(0.3f);

            tu.GetComponent<SpringJoint2D>().distance = 5f;
            // The same small upward force is applied every frame in both branches; AddForce wakes
            // a sleeping body, so the changed spring distance gets acted on.
            tu.GetComponent<Rigidbody2D>().AddForce(Vector2.up);
        }
        else
        {
            tx1.SetActive(true);
            tx2.SetActive(true);
            d1.GetComponent<Mesack>().isHurt = true;
            d2.GetComponent<Mesack>().isHurt = true;
            su.GetComponent<Lamp>().SetIntensity(1f);

            tu.GetComponent<SpringJoint2D>().distance = 4.2f;
            tu.GetComponent<Rigidbody2D>().AddForce(Vector2.up);
        }
    }
}
