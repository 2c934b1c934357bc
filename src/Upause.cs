/*
 * Pause menu. The pause button freezes the game with timeScale 0, shows the panel, and labels the
 * save button by whether an ad is ready. Home, save and delete-save each set timeScale back to 1
 * before loading MainScene, because timeScale is static and carries into the new scene. Continue
 * hides the panel and resumes play. Save shows an ad when one is ready, then writes the save
 * through GameSaveManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Upause : MonoBehaviour
{
    public GameObject bt_pause;
    public GameObject bt_home;
    public GameObject bt_continue;
    public GameObject bt_save;
    public GameObject bt_end;

    private GameObject pause;
    private GameSaveManager gsm;

    private Text t_save;
    void Start()
    {
        gsm = GameObject.Find("mmp").GetComponent<GameSaveManager>();
        pause = transform.GetChild(0).gameObject;

        t_save = bt_save.transform.GetChild(0).GetComponent<Text>();

        // Ads are initialised here so IsReady can be checked when the pause panel opens.
        Advertisement.Initialize("YOUR_GAME_ID", false);

        //打开暂停界面
        bt_pause.GetComponent<Button>().onClick.AddListener(delegate
        {
            Time.timeScale = 0;
            bt_pause.SetActive(false);
            pause.SetActive(true);

            //判定广告
            if (Advertisement.IsReady())
            {
                // The label reflects readiness at pause time; the save handler checks again when
                // clicked.
                t_save.text = "保存并退出并看广告";
            }
            else
            {
                t_save.text = "保存并退出";
            }
        });

        //返回主页
        bt_home.GetComponent<Button>().onClick.AddListener(delegate
        {
            Time.timeScale = 1f;
            SceneManager.LoadScene("MainScene");
        });

        //继续游戏
        bt_continue.GetComponent<Button>().onClick.AddListener(delegate
        {
            pause.SetActive(false);
            bt_pause.SetActive(true);
            Time.timeScale = 1;
        });

        //存档退出
        bt_save.GetComponent<Button>().onClick.AddListener(delegate
        {
            Time.timeScale = 1f;
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }        
            gsm.SaveByXml();
            SceneManager.LoadScene("MainScene");
        });

        //删除存档
        bt_end.GetComponent<Button>().onClick.AddListener(delegate
        {
            Time.timeScale = 1f;
            gsm.DeleteSaves();
            SceneManager.LoadScene("MainScene");
        });
    }

    //死亡时开启
    public void OnEnd()
    {
        // Shows the delete-save button, so after death the menu offers removing the save.
        bt_end.SetActive(true);
    }
}
