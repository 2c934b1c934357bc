/*
 * Shows the player's health, food and water, and keeps one status line each for hunger, thirst and
 * injury under this object. XsInfo reads PlayerInfo and rewrites the three texts. For each
 * condition it then creates a line from the UI/text_info prefab when the condition starts and
 * destroys that line when it ends. The zt flags remember which lines exist, so repeated calls do
 * not stack duplicates.
 */
using UnityEngine;
using UnityEngine.UI;

public class Uinfo : MonoBehaviour
{
    public GameObject text_hp;
    public GameObject text_hu;
    public GameObject text_th;

    private Text t_hp;
    private Text t_hu;
    private Text t_th;
    private PlayerInfo pi;

    //info text
    private GameObject tinfo1;
    private GameObject tinfo2;
    private GameObject tinfo3;

    /// <summary>
    /// One flag per status line (zt1 hunger, zt2 thirst, zt3 injury), each true while its line
    /// exists.
    /// </summary>
    bool zt1 = false;
    bool zt2 = false;
    bool zt3 = false;

    // Start is called before the first frame update
    void Start()
    {
        pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();
        t_hp = text_hp.GetComponent<Text>();
        t_hu = text_hu.GetComponent<Text>();
        t_th = text_th.GetComponent<Text>();

        //刷新信息
        XsInfo();
    }

    public void XsInfo()
    {
        t_hp.text = "生命:" + pi.hp;
        t_hu.text = "食物:" + pi.hungry;
        t_th.text = "水分:" + pi.thirsty;

        //饥饿中
        if (pi.hungry <= 0)
        {
            // Hunger counts at zero or below. The flag stops a second line being added on later
            // calls while it lasts.
            if (!zt1)
            {
                tinfo1 = Instantiate(Resources.Load("UI/text_info"), transform) as GameObject;
                tinfo1.GetComponent<Text>().text = "饥饿中…";
                zt1 = true;
            }
        }
        else
        {
            // Clears the line once food is above zero and resets the flag, so the next hunger
            // episode creates a fresh line.
            Destroy(tinfo1);
            zt1 = false;
        }
        //口渴中
        if (pi.thirsty <= 0)
        {
            if (!zt2)
            {
                tinfo2 = Instantiate(Resources.Load("UI/text_info"), transform) as GameObject;
                tinfo2.GetComponent<Text>().text = "口渴中…";
                zt2 = true;
            }
        }
        else
        {
            Destroy(tinfo2);
            zt2 = false;
        }
        //受伤中
        if (pi.IsInjuried)
        {
            if (!zt3)
            {
                tinfo3 = Instantiate(Resources.Load("UI/text_info"), transform) as GameObject;
                tinfo3.GetComponent<Text>().text = "受伤中…";
                zt3 = true;
            }
        }
        else
        {
            Destroy(tinfo3);
            zt3 = false;
        }
    }
}
