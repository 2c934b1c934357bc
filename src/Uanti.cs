/*
 * Age-check gate: the play button is shown and works only while the TestAntiAddiction component on
 * the AntiAddictionApi object reports flag as true. Close loads MainScene either way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Uanti : MonoBehaviour
{
    public GameObject bt_play;
    public GameObject bt_close;

    private GameObject anti;
    private TestAntiAddiction ta;

    void Start()
    {
        anti = GameObject.Find("AntiAddictionApi");
        ta = anti.GetComponent<TestAntiAddiction>();

        bt_play.GetComponent<Button>().onClick.AddListener(delegate () {
            if (ta.flag)
            {
                SceneManager.LoadScene("MainScene");
            }
        });

        bt_close.GetComponent<Button>().onClick.AddListener(delegate () {
            SceneManager.LoadScene("MainScene");
        });
    }

    void Update()
    {
        // Visibility is re-checked every frame.
        bt_play.SetActive(ta.flag);
    }
}
