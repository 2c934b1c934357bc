/*
 * The player's items and keys. Nothing here rebuilds the bag's list: Backpack does that when the
 * bag opens and after a use or a discard.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mwp : MonoBehaviour
{
    public List<Ewuping> mwpList = new List<Ewuping>();
    public List<Ekey> mkeyList = new List<Ekey>();

    public void AddWp(Ewuping wp)
    {
        mwpList.Add(wp);
    }

    public int HasWpNum(string wps)
    {
        int n = 0;
        for (int i = 0; i < mwpList.Count; i++)
        {
            if (mwpList[i].Wps == wps)
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Removes the first n items of that id; callers check HasWpNum first.
    /// </summary>
    public void RemoveWp(string wps, int n)
    {
        int i = 0;
        while (n > 0 && i < mwpList.Count)
        {
            if (mwpList[i].Wps == wps)
            {
                mwpList.RemoveAt(i);
                n--;
            }
            else
            {
                i++;
            }
        }
    }

    public void RemoveKey(int passWord)
    {
        for (int i = 0; i < mkeyList.Count; i++)
        {
            if (mkeyList[i].PassWord == passWord)
            {
                mkeyList.RemoveAt(i);
                break;
            }
        }
    }

    public void OnCharge()
    {
        // Every spent battery "8" becomes a battery "7" named as the wp7 prefab names it.
        Wuping wp7 = Resources.Load<GameObject>("Wp/wp7").GetComponent<Wuping>();
        for (int i = 0; i < mwpList.Count; i++)
        {
            if (mwpList[i].Wps == "8")
            {
                mwpList[i].Wps = "7";
                mwpList[i].WpName = wp7.wpName;
                mwpList[i].UseStr = wp7.useStr;
            }
        }
    }
}
