/*
 * Switch or lock that other objects read through isOpen and isTrigger. While the player stays in
 * its trigger, it sets isTrigger and, when no button exists and the key list panel is hidden, adds
 * a button. Unlocked switches toggle isOpen with a sound and relabel themselves; locked ones pass
 * this switch to the Ukey key screen and remove the button. Leaving clears isTrigger, hides the
 * key list and removes the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mswitch : MonoBehaviour
{
    public GameObject group_op;
    private GameObject bt_sw;
    private GameObject keylist;
    private Text text_sw;
    private Ukey ukey;
    private Msound msd;
    public string namestr;
    public bool isOpen;
    public bool isTrigger;
    public bool canOpen;
    public int passWord;
    // Start is called before the first frame update
    void Start()
    {
        ukey = GameObject.Find("Canvas").transform.Find("group_key").GetComponent<Ukey>();
        keylist = ukey.transform.GetChild(0).gameObject;
        msd = transform.GetChild(0).GetComponent<Msound>();
        pdIsUnlock();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            isTrigger = true;
            if (bt_sw == null)
            {

                // The locked path destroys its button, so a fresh one would be created on the next
                // stay frame unless the key list is active.
                if (!keylist.activeSelf)
                {
                    addOpButton();
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            isTrigger = false;
            keylist.SetActive(false);
            Destroy(bt_sw.gameObject);
        }
    }

    private void addOpButton()
    {
        bt_sw = (GameObject)Instantiate(Resources.Load("UI/bt_switch"), group_op.transform);
        text_sw = bt_sw.transform.Find("Text").GetComponent<Text>();
        if (canOpen)
        {
            if (isOpen)
            {
                text_sw.text = "关闭" + namestr;
            }
            else
            {
                text_sw.text = "打开" + namestr;
            }

            bt_sw.GetComponent<Button>().onClick.AddListener(() =>
            {
                msd.PlaySound(0);
                isOpen = !isOpen;
                if (isOpen)
                {
                    text_sw.text = "关闭" + namestr;
                }
                else
                {
                    text_sw.text = "打开" + namestr;
                }
            });
        }
        else
        {
            text_sw.text = "解锁" + namestr + "?";
            bt_sw.GetComponent<Button>().onClick.AddListener(() =>
            {
                ukey.OpenKeyMain(this);
                Destroy(bt_sw.gameObject);
            });
        }
        
    }

    private void pdIsUnlock()
    {
        // A password of 0 means unlocked.
        if (passWord == 0)
        {
            canOpen = true;
        }
        else
        {
            canOpen = false;
        }
    }

    public bool Unlock(int p)
    {
        // On a match, passWord becomes 0, so pdIsUnlock sets canOpen: with passWord 4321 and p
        // 4321 the lock opens for good, while a wrong p leaves it locked and returns false.
        bool b = (passWord == p);
        if (b)
        {
            passWord = passWord - p;
        }
        pdIsUnlock();
        return b;
    }
}
