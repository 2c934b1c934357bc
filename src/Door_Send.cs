/*
 * Teleporter that acts on trigger entry with no button. With roomid_in 99 it moves the player,
 * objects named cube and wp-tagged objects to doorv3 and plays a send effect there. With any other
 * id it moves only the player and switches the active room the same way Door does.
 */
using UnityEngine;

public class Door_Send : MonoBehaviour
{
    public int roomid_in;
    public Vector3 doorv3;
    private PlayerInfo pi;
    // Start is called before the first frame update
    void Start()
    {
        pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if(roomid_in == 99)
            {
                SendPosition(collision.gameObject);
            }
            else
            {
                InRoom();
            }
        }
        if(collision.gameObject.name == "cube" && roomid_in == 99)
        {
            SendPosition(collision.gameObject);
        }        
        if (collision.gameObject.tag == "wp" && roomid_in == 99)
        {
            SendPosition(collision.gameObject);
        }
    }

    private void InRoom()
    {
        GameObject roomlist = GameObject.Find("RoomList");
        GameObject roomout = roomlist.transform.Find("Room" + pi.roomid_now).gameObject;
        GameObject roomin = roomlist.transform.Find("Room" + roomid_in).gameObject;
        roomout.SetActive(false);
        roomin.SetActive(true);

        // The player is placed after the new room is activated, and roomid_now is updated last
        // because the old room was looked up from the previous id.
        pi.gameObject.transform.position = doorv3;
        pi.roomid_now = roomid_in;
    }

    private void SendPosition(GameObject obj)
    {
        obj.transform.position = doorv3;
        GameObject tx = Instantiate(Resources.Load("Tx/tx_send")) as GameObject;
        tx.transform.position = doorv3;
    }
}
