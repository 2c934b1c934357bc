/*
 * Start menu. Continue is shown only when a player save exists, and both Continue and Play load
 * Room1Scene, with Play first deleting all four saves. The ao field also acts as a lock: once
 * loading has begun, every button handler does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class StartGame : MonoBehaviour
{
    public GameObject bt_play;
    public GameObject text_loading;
    public GameObject bt_continue;
    public GameObject bt_qq;
    public GameObject bt_exit;

    private Text t_loading;
    private AsyncOperation ao;
    private float loadNum;
    private string file_playerPath;
    private string file_mwpPath;
    private string file_roomPath;
    private string file_usbPath;

    void Start()
    {
        // The four saves live in persistentDataPath, and only playerSave.txt decides whether
        // Continue appears.
        file_playerPath = Application.persistentDataPath + "/playerSave.txt";
        file_mwpPath = Application.persistentDataPath + "/mwpSave.txt";
        file_roomPath = Application.persistentDataPath + "/roomSave.txt";
        file_usbPath = Application.persistentDataPath + "/usbSave.txt";

        t_loading = text_loading.GetComponent<Text>();

        if (File.Exists(file_playerPath))
        {
            bt_continue.SetActive(true);
        }

        bt_continue.GetComponent<Button>().onClick.AddListener(delegate () {
            if (ao == null)
            {
                StartCoroutine(LoadGameScene());
                text_loading.SetActive(true);
            }
        });

        bt_play.GetComponent<Button>().onClick.AddListener(delegate () {
            if(ao == null)
            {
                // A new game clears all four files, but only when the player save is present.
                if (File.Exists(file_playerPath))
                {
                    File.Delete(file_playerPath);
                    File.Delete(file_mwpPath);
                    File.Delete(file_roomPath);
                    File.Delete(file_usbPath);
                }
                StartCoroutine(LoadGameScene());
                text_loading.SetActive(true);
            }
        });

        bt_qq.GetComponent<Button>().onClick.AddListener(delegate () {
            if (ao == null)
            {
                // Opens an external page in the browser.
                Application.OpenURL("https://jq.qq.com/?_wv=1027&k=GROUP_KEY");
            }
        });

        bt_exit.GetComponent<Button>().onClick.AddListener(delegate () {
            if (ao == null)
            {
                Application.Quit();
            }
            
        });
    }

    IEnumerator LoadGameScene()
    {
        ao = SceneManager.LoadSceneAsync("Room1Scene");

        // With activation held back, Unity stops progress at 0.9, so the loop shows 0–89% until
        // then.
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            yield return new WaitForEndOfFrame();

            // Example: progress 0.45 shows Loading...45%. At 0.9 it shows 100%, waits 0.8 s, then
            // allows activation so that isDone can turn true and end the loop.
            if(ao.progress < 0.9f)
            {   
                loadNum = ao.progress;
                t_loading.text = "Loading...";
                t_loading.text += (int)(loadNum * 100) + "%";
            }
            else
            {
                loadNum = 1.0f;
                t_loading.text = "Loading...";
                t_loading.text += (int)(loadNum * 100)+ "%";
                yield return new WaitForSeconds(0.8f);
                ao.allowSceneActivation = true;
            }
        }
    }
}
