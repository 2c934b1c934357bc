/*
 * Shows one subtitle at a time from the UI/text_subtitle prefab and keeps one-shot story lines
 * from repeating. SetText shows a single line only when none is on screen, while SetTexts queues
 * several lines and waits for each to disappear. The isStart, isHurt, isNiu and isExit flags mark
 * lines already shown. SaveByXml writes these flags to usbSave.txt, and Start reads them back
 * before SetStartText, so the intro is skipped after a save.
 */
using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class Usubtitle : MonoBehaviour
{
    private GameObject sub;

    /// <summary>
    /// Created once and reused by every wait in SetTexts.
    /// </summary>
    private WaitForSeconds wfs;

    bool isStart = false;
    bool isHurt = false;
    bool isNiu = false;
    bool isExit = false;

    private string filePath;

    // Start is called before the first frame update
    void Start()
    {
        // persistentDataPath survives restarts, so the flags outlive the session.
        filePath = Application.persistentDataPath + "/usbSave.txt";
        wfs = new WaitForSeconds(0.3f);

        // Must run before SetStartText; otherwise isStart would still be false and the intro would
        // replay on every load.
        LoadByXml();

        SetStartText();
    }

    //设置文本接口
    public void SetText(string text)
    {
        // If a subtitle is still showing, the new text is dropped rather than queued.
        if (sub == null)
        {
            sub = Instantiate(Resources.Load("UI/text_subtitle"), transform) as GameObject;
            sub.GetComponent<Text>().text = text;
            // Display time is 0.3 s per character, so a 10-character line gets 3.0.
            sub.GetComponent<Mruntime>().runtime = text.Length * 0.3f;
        }
    }

    //开始文本
    public void SetStartText()
    {
        if (!isStart)
        {
            string[] texts = { "嗯……这里是什么地方……", "……我记得我好像睡了一觉……醒来", "却发现身处这个陌生的房间！",
            "在我睡着时发生了什么……","不过现在紧要的是离开这个地方！"};
            StartCoroutine(SetTexts(texts));
            isStart = true;
        }
    }

    //受伤文本
    public void SetHurtText()
    {
        if (!isHurt)
        {
            string[] texts = {"啊！为什么我受伤会冒出绿色的球球……",
            "我怕不是在做梦吧？"};
            StartCoroutine(SetTexts(texts));
            isHurt = true;
        }
    }

    //沙发文本
    public void SetNiuText()
    {
        if (!isNiu)
        {
            string[] texts = {"噢！这里有个红色的沙发……",
            "我喜欢红色，它能让我感到兴奋，",
            "就像牛儿一样。"};
            StartCoroutine(SetTexts(texts));
            isNiu = true;
        }
    }

    //离开房间文本
    public void SetExitText()
    {
        if (!isExit)
        {
            string text = "出口怎么会在楼上呢！";
            SetText(text);
            // The flag is set whether or not SetText actually showed the line.
            isExit = true;
        }
    }

    //离开游戏文本
    public void SetEndText()
    {
        // There is no flag here, so this line can be shown any number of times.
        string text = "呼~终于逃出来了！";
        SetText(text);
    }

    //顺序打印文本
    IEnumerator SetTexts(string[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            // Unity's null check becomes true once the current subtitle object is destroyed. Until
            // then this polls every 0.3 s.
            while (sub != null)
            {
                yield return wfs;
            }
            if (sub == null)
            {
                sub = Instantiate(Resources.Load("UI/text_subtitle"), transform) as GameObject;
                sub.GetComponent<Text>().text = texts[i];
                sub.GetComponent<Mruntime>().runtime = texts[i].Length * 0.3f;
            }
        }
    }

    /*
     * 保存逻辑
     */
    public void SaveByXml()
    {
        XmlDocument xmlDocument = new XmlDocument();
        XmlElement root = xmlDocument.CreateElement("save");
        root.SetAttribute("name", "usbsave");

        XmlElement startE = xmlDocument.CreateElement("isStart");
        // bool.ToString gives "True" or "False", which bool.Parse in LoadByXml reads back.
        startE.InnerText = isStart.ToString();

        XmlElement hurtE = xmlDocument.CreateElement("isHurt");
        hurtE.InnerText = isHurt.ToString();

        XmlElement niuE = xmlDocument.CreateElement("isNiu");
        niuE.InnerText = isNiu.ToString();

        XmlElement exitE = xmlDocument.CreateElement("isExit");
        exitE.InnerText = isExit.ToString();

        root.AppendChild(startE);
        root.AppendChild(hurtE);
        root.AppendChild(niuE);
        root.AppendChild(exitE);

        xmlDocument.AppendChild(root);

        xmlDocument.Save(filePath);
    }

    //读取存档
    private void LoadByXml()
    {
        if (File.Exists(filePath)) {
            //加载进度
            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver stops the load from fetching external entities or DTDs.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(filePath);

            XmlNodeList startL = xmlDocument.GetElementsByTagName("isStart");
            // Each tag must exist and hold a boolean value. A missing element or other text throws
            // and ends the load.
            isStart = bool.Parse(startL[0].InnerText);

            XmlNodeList hurtL = xmlDocument.GetElementsByTagName("isHurt");
            isHurt = bool.Parse(hurtL[0].InnerText);

            XmlNodeList niuL = xmlDocument.GetElementsByTagName("isNiu");
            isNiu = bool.Parse(niuL[0].InnerText);

            XmlNodeList exitL = xmlDocument.GetElementsByTagName("isExit");
            isExit = bool.Parse(exitL[0].InnerText);
        }
    }

    //删除存档
    public void DeleteSaves()
    {
        // File.Delete does nothing if the file is absent, so this is harmless when no save exists.
        File.Delete(filePath);
    }
}
