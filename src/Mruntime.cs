/*
 * Destroys its object after runtime seconds, counted down by frame time; a runtime of zero or less
 * destroys it on the first Update.
 */
using UnityEngine;

public class Mruntime : MonoBehaviour
{
    public float runtime;

    // Update is called once per frame
    void Update()
    {
        if(runtime <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            runtime = runtime - Time.deltaTime;
        }
    }
}
