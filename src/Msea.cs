/*
 * The player's search area. Items and keys add themselves to wpList and keyList as they enter it,
 * and each seaItems call reveals the next find as an entry in the search list: items first, then
 * keys. With nothing left to reveal the search stops counting (isSea false).
 */
using System.Collections.Generic;
using UnityEngine;

public class Msea : MonoBehaviour
{
    public List<Wuping> wpList = new List<Wuping>();
    public List<Key> keyList = new List<Key>();
    public bool isSea;
    public GameObject sealist;
    public GameObject content;

    public void seaItems()
    {
        sealist.SetActive(true);
        if (wpList.Count > 0)
        {
            GameObject item = Instantiate(Resources.Load("UI/wpitem"), content.transform) as GameObject;
            item.GetComponent<WpItem>().setItem(wpList[0]);
            wpList.RemoveAt(0);
        }
        else if (keyList.Count > 0)
        {
            GameObject item = Instantiate(Resources.Load("UI/wpitem"), content.transform) as GameObject;
            item.GetComponent<WpItem>().setKeyItem(keyList[0]);
            keyList.RemoveAt(0);
        }
        else
        {
            isSea = false;
        }
    }

    public void closeOldItems()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
        wpList.Clear();
        keyList.Clear();
        sealist.SetActive(false);
    }
}
