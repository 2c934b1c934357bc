/*
 * Drives the flashlight panel in the HUD. Clicking this button toggles the detail panel and tints
 * the button, the switch button flips the lamp, and the remove button calls SetFlashlight(false)
 * on PlayerControl. While the panel is open, the battery level is redrawn every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Uflight : MonoBehaviour
{
    public GameObject main;
    public GameObject text;
    public GameObject bt_switch;
    public GameObject bt_remove;

    private PlayerControl pc;

    private Image image;
    private Text tt;

    bool open = false;
    /// <summary>
    /// Holds the lamp state locally, starting off. Each click inverts it and passes the new value
    /// to SetLamp.
    /// </summary>
    bool fswitch = false;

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
        //开关
        bt_switch.GetComponent<Button>().onClick.AddListener(delegate
        {
            fswitch = !fswitch;
            pc.fl.GetComponent<Flashlight>().SetLamp(fswitch);
        });
        //取下手电筒
        bt_remove.GetComponent<Button>().onClick.AddListener(delegate
        {
            pc.SetFlashlight(false);
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (open)
        {
            // Refreshed only while the panel is open. "f1" keeps one decimal, so a battery of
            // 37.26 shows as 37.3.
            tt.text = "电量:" + pc.fl.GetComponent<Flashlight>().battery.ToString("f1");
        }
    }
}
