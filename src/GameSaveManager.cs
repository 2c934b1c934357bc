/*
 * Saves and restores a game in Room1Scene as three XML files in persistentDataPath: the player,
 * the bag (Mwp) and the rooms under RoomList. The subtitle keeps its own file. Start restores a
 * save where one exists; it runs after the other objects' Start, since mmp is made last.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

public class GameSaveManager : MonoBehaviour
{
    /// <summary>
    /// Paths of the three save files, set in Start; until Start has run they are null, so SaveByXml
    /// and DeleteSaves need Start to have run first.
    /// </summary>
    private string file_playerPath;
    private string file_mwpPath;
    private string file_roomPath;
    /// <summary>
    /// Looked up by name in Start: the player, RoomList and components on three Canvas children.
    /// </summary>
    private GameObject player;
    private GameObject roomlist;
    private Mwp mwp;
    private Usubtitle usb;
    private Uinfo uinfo;

    void Start()
    {
        file_playerPath = Application.persistentDataPath + "/playerSave.txt";
        file_mwpPath = Application.persistentDataPath + "/mwpSave.txt";
        file_roomPath = Application.persistentDataPath + "/roomSave.txt";
        // GameObject.Find only sees active objects, while canvas.Find looks up direct children of
        // Canvas by name.
        player = GameObject.Find("PlayerObj");
        roomlist = GameObject.Find("RoomList");
        Transform canvas = GameObject.Find("Canvas").transform;
        mwp = canvas.Find("mwp").GetComponent<Mwp>();
        usb = canvas.Find("subtitle").GetComponent<Usubtitle>();
        uinfo = canvas.Find("group_info").GetComponent<Uinfo>();

        // Only the player file's presence is checked; SaveByXml writes all three files together,
        // and LoadByXml reads all three.
        if (File.Exists(file_playerPath))
        {
            LoadByXml();
        }
    }

    public void SaveByXml()
    {
        PlayerInfo pi = player.GetComponent<PlayerInfo>();
        // Eplayer only gathers the values before they become attributes of the one save element.
        Eplayer ep = new Eplayer();
        ep.savePosition = player.transform.position;
        ep.saveScale = player.transform.localScale;
        ep.isFlip = player.GetComponent<PlayerControl>().isFlip;
        ep.Hp = pi.hp;
        ep.hungry = pi.hungry;
        ep.thirsty = pi.thirsty;
        ep.ackNum = pi.ackNum;
        ep.IsInjuried = pi.IsInjuried;
        ep.IsFlashlight = pi.IsFlashlight;
        ep.roomid_now = pi.roomid_now;

        //玩家
        XmlDocument xml = new XmlDocument();
        XmlElement root = xml.CreateElement("save");
        root.SetAttribute("savePosition", V3Str(ep.savePosition));
        root.SetAttribute("saveScale", V3Str(ep.saveScale));
        // bool.ToString writes True or False, which bool.Parse reads back in LoadByXml.
        root.SetAttribute("isFlip", ep.isFlip.ToString());
        root.SetAttribute("Hp", ep.Hp.ToString());
        root.SetAttribute("hungry", ep.hungry.ToString());
        root.SetAttribute("thirsty", ep.thirsty.ToString());
        root.SetAttribute("ackNum", ep.ackNum.ToString());
        root.SetAttribute("IsInjuried", ep.IsInjuried.ToString());
        root.SetAttribute("IsFlashlight", ep.IsFlashlight.ToString());
        root.SetAttribute("roomid_now", ep.roomid_now.ToString());
        xml.AppendChild(root);
        xml.Save(file_playerPath);

        //背包
        xml = new XmlDocument();
        root = xml.CreateElement("save");
        // The bag file holds one wp element per item, then one key element per key, under a single
        // save root; loading picks each kind out by tag, so their order relative to each other
        // doesn't matter.
        foreach (Ewuping wp in mwp.mwpList)
        {
            XmlElement e = xml.CreateElement("wp");
            e.SetAttribute("wps", wp.Wps);
            e.SetAttribute("name", wp.WpName);
            e.SetAttribute("use", wp.UseStr);
            e.SetAttribute("worn", wp.Worn.ToString());
            e.SetAttribute("bullet", wp.Bullet.ToString());
            // "R" in the invariant culture writes a float that float.Parse reads back to the same
            // value, for example 37.5 as "37.5" with a dot whatever the system culture.
            e.SetAttribute("battery", wp.Battery.ToString("R", CultureInfo.InvariantCulture));
            root.AppendChild(e);
        }
        foreach (Ekey key in mwp.mkeyList)
        {
            XmlElement e = xml.CreateElement("key");
            e.SetAttribute("passWord", key.PassWord.ToString());
            e.SetAttribute("keys", key.Keys.ToString());
            e.SetAttribute("name", key.KeyName);
            root.AppendChild(e);
        }
        xml.AppendChild(root);
        xml.Save(file_mwpPath);

        //房间
        xml = new XmlDocument();
        root = xml.CreateElement("save");
        // One room element per RoomList child, in child order, carrying the room's own active
        // flag; the hidden Room2 is written with active False.
        for (int i = 0; i < roomlist.transform.childCount; i++)
        {
            Transform room = roomlist.transform.GetChild(i);
            DontSaveGroup dsg = room.GetComponent<DontSaveGroup>();
            XmlElement re = xml.CreateElement("room");
            re.SetAttribute("name", room.gameObject.name);
            re.SetAttribute("active", room.gameObject.activeSelf.ToString());
            for (int j = 0; j < room.childCount; j++)
            {
                GameObject obj = room.GetChild(j).gameObject;
                // A room with no DontSaveGroup has every child written; a room with one has only
                // the names that PdCanSave accepts.
                if (dsg == null || dsg.PdCanSave(obj.name))
                {
                    XmlElement e = xml.CreateElement("obj");
                    e.SetAttribute("name", obj.name);
                    e.SetAttribute("active", obj.activeSelf.ToString());
                    // The world position is saved, restored later with Transform.position, along
                    // with the local scale.
                    e.SetAttribute("position", V3Str(obj.transform.position));
                    e.SetAttribute("scale", V3Str(obj.transform.localScale));
                    Wuping wp = obj.GetComponent<Wuping>();
                    if (wp != null)
                    {
                        e.SetAttribute("wps", wp.wps);
                        e.SetAttribute("wpName", wp.wpName);
                        e.SetAttribute("useStr", wp.useStr);
                        e.SetAttribute("worn", wp.worn.ToString());
                        e.SetAttribute("bullet", wp.bullet.ToString());
                        e.SetAttribute("battery", wp.battery.ToString("R", CultureInfo.InvariantCulture));
                    }
                    Mswitch ms = obj.GetComponent<Mswitch>();
                    if (ms != null)
                    {
                        e.SetAttribute("isOpen", ms.isOpen.ToString());
                        e.SetAttribute("passWord", ms.passWord.ToString());
                    }
                    // The search includes inactive descendants. The list is written only once
                    // isInsert is set, as the InsertWp's direct child names joined by commas, for
                    // example "wp1,wp3".
                    InsertWp iw = obj.GetComponentInChildren<InsertWp>(true);
                    if (iw != null && iw.isInsert)
                    {
                        List<string> items = new List<string>();
                        for (int k = 0; k < iw.transform.childCount; k++)
                        {
                            items.Add(iw.transform.GetChild(k).gameObject.name);
                        }
                        e.SetAttribute("insert", string.Join(",", items));
                    }
                    re.AppendChild(e);
                }
            }
            root.AppendChild(re);
        }
        xml.AppendChild(root);
        xml.Save(file_roomPath);

        // The subtitle writes its own file last.
        usb.SaveByXml();
    }

    private void LoadByXml()
    {
        //玩家
        PlayerInfo pi = player.GetComponent<PlayerInfo>();
        PlayerControl pc = player.GetComponent<PlayerControl>();
        // The root is the save element that SaveByXml wrote; every attribute read below must be
        // present, or its Parse call throws.
        XmlElement root = LoadRoot(file_playerPath);
        Eplayer ep = new Eplayer();
        ep.savePosition = InsertWp.V3Parse(root.GetAttribute("savePosition"));
        ep.saveScale = InsertWp.V3Parse(root.GetAttribute("saveScale"));
        ep.isFlip = bool.Parse(root.GetAttribute("isFlip"));
        ep.Hp = int.Parse(root.GetAttribute("Hp"));
        ep.hungry = int.Parse(root.GetAttribute("hungry"));
        ep.thirsty = int.Parse(root.GetAttribute("thirsty"));
        ep.ackNum = int.Parse(root.GetAttribute("ackNum"));
        ep.IsInjuried = bool.Parse(root.GetAttribute("IsInjuried"));
        ep.IsFlashlight = bool.Parse(root.GetAttribute("IsFlashlight"));
        ep.roomid_now = int.Parse(root.GetAttribute("roomid_now"));
        pi.hp = ep.Hp;
        pi.hungry = ep.hungry;
        pi.thirsty = ep.thirsty;
        pi.IsInjuried = ep.IsInjuried;
        pi.roomid_now = ep.roomid_now;
        player.transform.position = ep.savePosition;
        player.transform.localScale = ep.saveScale;
        pc.isFlip = ep.isFlip;
        // ackNum is left for SetWuQi, which stows the weapon of the old value first.
        pc.SetWuQi(ep.ackNum);
        if (ep.IsFlashlight)
        {
            // A saved False leaves the flashlight as it is rather than turning it off.
            pc.SetFlashlight(true);
        }

        //背包
        // Restored after the weapon, so that nothing SetWuQi stows is kept.
        root = LoadRoot(file_mwpPath);
        // Both lists are emptied first, so the save replaces the bag instead of adding to it;
        // items go back through AddWp, and keys go straight into mkeyList.
        mwp.mwpList.Clear();
        mwp.mkeyList.Clear();
        foreach (XmlElement e in root.GetElementsByTagName("wp"))
        {
            Ewuping wp = new Ewuping(e.GetAttribute("wps"), e.GetAttribute("name"), e.GetAttribute("use"));
            wp.Worn = int.Parse(e.GetAttribute("worn"));
            wp.Bullet = int.Parse(e.GetAttribute("bullet"));
            // Read in the invariant culture to match how battery was written.
            wp.Battery = float.Parse(e.GetAttribute("battery"), CultureInfo.InvariantCulture);
            mwp.AddWp(wp);
        }
        foreach (XmlElement e in root.GetElementsByTagName("key"))
        {
            mwp.mkeyList.Add(new Ekey(int.Parse(e.GetAttribute("passWord")), int.Parse(e.GetAttribute("keys")), e.GetAttribute("name")));
        }

        //房间
        root = LoadRoot(file_roomPath);
        foreach (XmlElement re in root.GetElementsByTagName("room"))
        {
            // Transform.Find also finds inactive children, so the hidden Room2 is found; the
            // room's active flag is restored before its children.
            Transform room = roomlist.transform.Find(re.GetAttribute("name"));
            room.gameObject.SetActive(bool.Parse(re.GetAttribute("active")));
            DontSaveGroup dsg = room.GetComponent<DontSaveGroup>();
            // Several children can share a name, such as wp1(Clone), so each saved one takes the
            // first child of its name that no saved one has taken yet.
            List<Transform> olds = new List<Transform>();
            for (int j = 0; j < room.childCount; j++)
            {
                olds.Add(room.GetChild(j));
            }
            // Each child node is an obj element as SaveByXml wrote it.
            foreach (XmlElement e in re.ChildNodes)
            {
                string n = e.GetAttribute("name");
                Transform t = olds.Find(o => o.gameObject.name == n);
                if (t == null)
                {
                    // One made in play, such as wpl4(Clone) or ci(Clone), is made again from its prefab.
                    Object prefab = Resources.Load("Wp/" + n.Replace("(Clone)", ""));
                    if (prefab != null)
                    {
                        GameObject obj = Instantiate(prefab, room) as GameObject;
                        obj.name = n;
                        t = obj.transform;
                    }
                }
                if (t != null)
                {
                    // Taking it out of olds lets the next saved entry with the same name match the
                    // next child of that name.
                    olds.Remove(t);
                    t.gameObject.SetActive(bool.Parse(e.GetAttribute("active")));
                    t.position = InsertWp.V3Parse(e.GetAttribute("position"));
                    t.localScale = InsertWp.V3Parse(e.GetAttribute("scale"));
                    Wuping wp = t.GetComponent<Wuping>();
                    if (wp != null)
                    {
                        // Wuping data is read only when the matched object has a Wuping.
                        wp.SetInfo(e.GetAttribute("wps"), e.GetAttribute("wpName"), e.GetAttribute("useStr"), int.Parse(e.GetAttribute("worn")),
                            int.Parse(e.GetAttribute("bullet")), float.Parse(e.GetAttribute("battery"), CultureInfo.InvariantCulture));
                    }
                    Mswitch ms = t.GetComponent<Mswitch>();
                    if (ms != null)
                    {
                        ms.isOpen = bool.Parse(e.GetAttribute("isOpen"));
                        ms.passWord = int.Parse(e.GetAttribute("passWord"));
                        // A password of 0 means unlocked, as in Mswitch.pdIsUnlock.
                        ms.canOpen = ms.passWord == 0;
                    }
                    InsertWp iw = t.gameObject.GetComponentInChildren<InsertWp>(true);
                    if (iw != null && e.HasAttribute("insert"))
                    {
                        // In a room not shown yet its Start has not placed the items: place them
                        // now, and keep its Start from placing them again.
                        if (!iw.isInsert)
                        {
                            iw.InsWp();
                            iw.enabled = false;
                        }
                        // Each kept child removes one matching name from the list, so duplicates
                        // count: with "wp1,wp1" saved and children wp1, wp1 and wp2, both wp1 stay
                        // and wp2 is destroyed. Destroy takes effect after the current frame's
                        // update, so childCount and GetChild stay stable through the loop.
                        List<string> items = new List<string>(e.GetAttribute("insert").Split(','));
                        for (int k = 0; k < iw.transform.childCount; k++)
                        {
                            if (!items.Remove(iw.transform.GetChild(k).gameObject.name))
                            {
                                Destroy(iw.transform.GetChild(k).gameObject);
                            }
                        }
                    }
                }
            }
            // Whatever savable child the save does not hold was taken or destroyed before saving.
            foreach (Transform t in olds)
            {
                if (dsg == null || dsg.PdCanSave(t.gameObject.name))
                {
                    Destroy(t.gameObject);
                }
            }
        }

        // Called last, after hp, hunger and thirst have been restored.
        uinfo.XsInfo();
    }

    //删除存档
    public void DeleteSaves()
    {
        // File.Delete does not throw for a missing file, so this runs whether or not a save
        // exists.
        File.Delete(file_playerPath);
        File.Delete(file_mwpPath);
        File.Delete(file_roomPath);
        usb.DeleteSaves();
    }

    private XmlElement LoadRoot(string path)
    {
        XmlDocument xml = new XmlDocument();
        // With no resolver, loading fetches no external DTD or entity that the file names.
        xml.XmlResolver = null;
        xml.Load(path);
        // This is the save element that each writer used as its root.
        return xml.DocumentElement;
    }

    /// <summary>
    /// "(x, y, z)" as InsertWp.V3Parse reads it, each float written so that it reads back exactly.
    /// </summary>
    private string V3Str(Vector3 v)
    {
        // For example, (1.5, -1, 0) becomes "(1.5, -1, 0)".
        CultureInfo c = CultureInfo.InvariantCulture;
        return "(" + v.x.ToString("R", c) + ", " + v.y.ToString("R", c) + ", " + v.z.ToString("R", c) + ")";
    }
}
