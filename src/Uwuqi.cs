/*
 * Weapon panel in the HUD. Clicking this button toggles the detail panel and tints the button, and
 * the remove button calls SetWuQi(0). While the panel is open, the text shows the stats of the
 * weapon chosen by wqs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Uwuqi : MonoBehaviour
{
    public GameObject main;
    public GameObject text;
    public GameObject bt_remove;
    /// <summary>
    /// Selects the weapon shown: 1 reads worn from wq1's Wuqi_dollar as a percentage, and 2 reads
    /// bullet from wq2's Wuqi_gun. Any other value leaves the text unchanged.
    /// </summary>
    public int wqs;

    private PlayerControl pc;

    private Image image;
    private Text tt;

    bool open = false;
    // Start is called before the first frame update
    void Start()
    {
        pc = GameObject.Find("PlayerObj").GetComponent<PlayerControl>();

        image = GetComponent<Image>();
        tt = text.GetComponent<Text>();

        //主页面
        gameObject.GetComponent<Button>().onClick.AddListener(delegate
        {
            open = !open;
            main.SetActive(open);
            if (open)
            {
                image.color = new Color(0.8f, 0.7f, 0.7f);
            }
            else
            {
                image.color = new Color(1, 1, 1);
            }
        });

        //取下武器
        bt_remove.GetComponent<Button>().onClick.AddListener(delegate
        {
            pc.SetWuQi(0);
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (open)
        {
            if (wqs == 1)
            {
                tt.text = "耐久：" + pc.wq1.GetComponent<Wuqi_dollar>().worn + "%";
            }
            else if (wqs == 2)
            {
                // For example, a bullet value of 12 shows as 纸弹：6/12.
                tt.text = "纸弹：6/" + pc.wq2.GetComponent<Wuqi_gun>().bullet;
            }
        }
    }
}
