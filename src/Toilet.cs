/*
 * While this object has exactly one child, spawns a wp0 and a wp2 item above fixed world points
 * about every 2 s and pushes them up. The spawned items are parented here, so the count rises
 * above one and spawning stops until it drops back to one.
 */
using UnityEngine;

public class Toilet : MonoBehaviour
{
    bool runtime = false;
    private float time;

    void Start()
    {

    }

    void Update()
    {
        // With zero children neither branch runs, so runtime keeps its previous value.
        if (this.transform.childCount > 1)
        {
            runtime = false;
        }
        else if (this.transform.childCount == 1)
        {
            runtime = true;
        }

        if (runtime)
        {
            if (time > 2f)
            {
                GameObject w1 = (GameObject)Instantiate(Resources.Load("Wp/wp0"), this.transform);
                w1.transform.position = new Vector3(-14.66f, -2.30f, 0f);
                w1.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 18));

                GameObject w2 = (GameObject)Instantiate(Resources.Load("Wp/wp2"), this.transform);
                w2.transform.position = new Vector3(-14.36f, -2.1f, 0f);
                w2.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 18));
                // The timer only counts while runtime is true, so a pause keeps the time already
                // gathered.
                time = 0;
            }
            else
            {
                time += Time.deltaTime;
            }
        }
    }
}
