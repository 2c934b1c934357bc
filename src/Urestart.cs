/*
 * Death screen. Home returns to MainScene at normal speed. Continue works only when an ad is
 * ready: it shows the ad and revives the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Urestart : MonoBehaviour
{
    public GameObject bt_home;
    public GameObject bt_continue;

    private PlayerInfo pi;

    // Start is called before the first frame update
    void Start()
    {
        pi = GameObject.Find("PlayerObj").GetComponent<PlayerInfo>();

        bt_home.GetComponent<Button>().onClick.AddListener(delegate
        {
            Time.timeScale = 1f;
            SceneManager.LoadScene("MainScene");
        });

        bt_continue.GetComponent<Button>().onClick.AddListener(delegate
        {
            if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                UnityEngine.Advertisements.Advertisement.Show();

                // Revival plays the player_dh_zc animation, adds 50 hp, clears injury, hides this
                // screen and resumes time. With no ad ready, the click does nothing.
                pi.GetComponent<Animator>().Play("player_dh_zc");
                pi.AddHp(50);
                pi.SetInjuried(false);
                gameObject.SetActive(false);
                Time.timeScale = 1;
            }
        });
    }
}
