/*
 * Key picker for locked objects. OpenKeyMain stores the lock, shows the panel and rebuilds one row
 * for each key held in Mwp. Each row's use button asks the stored lock to Unlock with that key's
 * PassWord. On success the key is removed, the panel closes and a subtitle reports it; otherwise a
 * subtitle says the key does not fit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ukey : MonoBehaviour
{
    public GameObject content;
    public GameObject bt_close;

    private GameObject keylist;
    public Sprite[] sprites;

    private Mwp mwp;
    private Mswitch ms;

    private Usubtitle usub;

    // Start is called before the first frame update
    void Start()
    {
        keylist = transform.GetChild(0).gameObject;
        mwp = GameObject.Find("Canvas").transform.Find("mwp").GetComponent<Mwp>();
        usub = GameObject.Find("Canvas").transform.Find("subtitle").GetComponent<Usubtitle>();

        bt_close.GetComponent<Button>().onClick.AddListener(delegate
        {
            keylist.SetActive(false);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public void OpenKeyMain(Mswitch m)
    {
        // Stored before the rows are built, because every use button calls Unlock on whatever lock
        // is held here at click time.
        ms = m;
        keylist.SetActive(true);
        reKeyList();
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    public void reKeyList()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during this loop
        // and every old row is removed.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < mwp.mkeyList.Count; i++)
        {
            GameObject item = Instantiate(Resources.Load("UI/keyitem"), content.transform) as GameObject;

            // Keys is used as an index into sprites, so it must be below sprites.Length.
            item.transform.Find("tp").GetComponent<Image>().sprite = sprites[mwp.mkeyList[i].Keys];
            item.transform.Find("name").GetComponent<Text>().text = mwp.mkeyList[i].KeyName;

            // Copied into a local per row, so each button's handler keeps its own key's PassWord
            // rather than the last one.
            int p = mwp.mkeyList[i].PassWord;

            item.transform.Find("bt_use").GetComponent<Button>().onClick.AddListener(delegate
            {
                if (ms.Unlock(p))
                {
                    mwp.RemoveKey(p);
                    keylist.SetActive(false);
                    usub.SetText("解开锁了！");
                }
                else
                {
                    usub.SetText("不行，这把钥匙打不开！");
                }
            });
        }
    }
}
