/*
 * Flashlight with two lamp objects that switch together through SetLamp. While lit, the battery
 * drains 0.2 per second, so a full 100 lasts about 500 seconds; at zero it clamps to 0 and turns
 * itself off. AddBattery refills to 100 and drops a wp8 item into the player's current room.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour
{
    public GameObject lamp1;
    public GameObject lamp2;
    public float battery;
    private PlayerInfo pi;
    private bool isLight;
    // Start is called before the first frame update
    void Start()
    {
        pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();
        SetLamp(false);
    }

    // Update is called once per frame
    void Update()
    {
        UseBattery();
    }

    public void SetLamp(bool b)
    {
        isLight = b;
        lamp1.SetActive(b);
        lamp2.SetActive(b);
    }

    private void UseBattery()
    {
        if (isLight)
        {
            // The last drain step can take the battery below zero; the next frame clamps it and
            // switches the lamps off.
            if (battery > 0)
            {
                battery = battery - Time.deltaTime * 0.2f;
            }
            else
            {
                battery = 0;
                SetLamp(false);
            }
        }
    }

    public void AddBattery()
    {
        battery = 100;

        GameObject room = GameObject.Find("RoomList").transform.Find("Room" + pi.roomid_now).gameObject;
        GameObject obj = Instantiate(Resources.Load("Wp/wp8"), room.transform) as GameObject;
        obj.transform.position = transform.position;
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-8f, 8f), Random.Range(18, 22)));
    }
}
