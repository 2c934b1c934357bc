/*
 * Checks the menus and the save files: the age gate, a new game, continuing, saving and exiting,
 * pausing and ending the game, using the four files kept in the per-test save folder set by the
 * base class. WriteSaves and File.Exists set up and check those files directly, and Out captures
 * what a click writes to the console. Continue tests go through a full round trip: play in Room1,
 * SaveAndExit back to the main scene, then the continue button and a 1.2-second load, after which
 * positions, stats, bag, switches and room objects must match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Index 0 is the player save; whether the continue button appears depends only on that file,
    /// as the tests with WriteSaves(1) show.
    /// </summary>
    static readonly string[] saves = { "playerSave.txt", "mwpSave.txt", "roomSave.txt", "usbSave.txt" };

    static string Save(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    /// <summary>
    /// Writes dummy content to every save from the index given to the last one, so from 0 fills all
    /// four and from 1 leaves out the player save.
    /// </summary>
    static void WriteSaves(int from)
    {
        for (int i = from; i < 4; i++)
        {
            File.WriteAllText(Save(saves[i]), "x");
        }
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs and puts the old writer back in
    /// finally, so output is restored even when the action throws an assertion failure.
    /// </summary>
    static string Out(Action a)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try
        {
            a();
        }
        finally
        {
            Console.SetOut(old);
        }
        return w.ToString();
    }

    static void SaveAndExit()
    {
        Click("Canvas/pauseMain/bt_pause");
        Click("Canvas/pauseMain/pause/bt_save");
    }

    static void Continue()
    {
        // Loading the saved game takes 1.2 seconds, 60 steps, before Room1Scene and the restored
        // state can be checked.
        Click("start/bt_continue");
        Wait(1.2f);
    }

    [Fact]
    public void Job01_AgeGate()
    {
        // The age check stays in force: the stand-in never passes it, and neither does a test.
        Load("AntiScene");
        GameObject play = Find("anti/bt_play");
        Host.Run(5);
        Assert.False(play.activeSelf);
        play.GetComponent<Button>().onClick.Invoke();
        Host.Run(1);
        Assert.Equal("AntiScene", Host.Scene);
        Click("anti/bt_close");
        Assert.Equal("MainScene", Host.Scene);
    }

    [Fact]
    public void Job02_NewGame()
    {
        // With all four saves present, starting a new game must delete each of them.
        WriteSaves(0);
        Load("MainScene");
        Text t = Get<Text>("start/text_loading");
        Click("start/bt_play");
        Assert.True(t.gameObject.activeSelf);
        Assert.All(saves, s => Assert.False(File.Exists(Save(s))));
        List<int> shown = new List<int>();
        for (int i = 0; i < 100 && Host.Scene == "MainScene"; i++)
        {
            Assert.StartsWith("Loading...", t.text);
            // The label reads "Loading..." followed by a percent, so the 10 characters after it
            // hold the number: "Loading...42%" gives 42 once the percent sign is trimmed.
            shown.Add(int.Parse(t.text.Substring(10).TrimEnd('%')));
            Host.Run(1);
        }
        // Progress must start at 0, show at least one step between 1 and 89, never go back and end
        // at 100 just before the room scene loads, all within 100 steps.
        Assert.Equal(0, shown[0]);
        Assert.Equal(100, shown[shown.Count - 1]);
        Assert.Contains(shown, n => n > 0 && n < 90);
        for (int i = 1; i < shown.Count; i++)
        {
            Assert.True(shown[i] >= shown[i - 1]);
        }
        Assert.Equal("Room1Scene", Host.Scene);
    }

    [Fact]
    public void NewGame_KeepsSavesWithoutPlayerSave()
    {
        WriteSaves(1);
        Load("MainScene");
        Assert.False(Find("start/bt_continue").activeSelf);
        Click("start/bt_play");
        // Without the player save, a new game deletes only that file and keeps the other three.
        Assert.All(saves, s => Assert.Equal(s != saves[0], File.Exists(Save(s))));
    }

    [Fact]
    public void Job03_Continue()
    {
        Load("MainScene");
        Assert.False(Find("start/bt_continue").activeSelf);
        Load("Room1Scene");
        Player.transform.position = new Vector3(4.5f, 1, 0);
        SaveAndExit();
        Assert.True(Find("start/bt_continue").activeSelf);
        // On a device whose decimal separator is a comma.
        CultureInfo was = CultureInfo.CurrentCulture;
        // The restored position must still be 4.5 after saving under the invariant culture and
        // loading under a comma-decimal culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Continue();
        }
        finally
        {
            // The culture is restored in finally because the test runner runs the next test on the
            // same static state.
            CultureInfo.CurrentCulture = was;
        }
        Assert.Equal("Room1Scene", Host.Scene);
        Assert.Equal(new Vector3(4.5f, 1, 0), Player.transform.position);
    }

    [Fact]
    public void Save_RestoredByContinue()
    {
        Load("Room1Scene");
        Player.transform.position = new Vector3(2, 3, 0);
        Player.transform.localScale = new Vector3(-1, 1, 1);
        // Every value changed here is set to something other than its start value, so the checks
        // after Continue can tell a restored value from a fresh one.
        Pi.hp = 77;
        Pi.hungry = 40;
        Ewuping knife = new Ewuping("6", "水果刀", "");
        knife.Worn = 35;
        Bag.AddWp(knife);
        Bag.mkeyList.Add(new Ekey(99, 1, "铜钥匙"));
        Mswitch ms = Get<Mswitch>("RoomList/Room1/switch");
        ms.passWord = 0;
        ms.isOpen = true;
        Find("RoomList/Room1/key").transform.position = new Vector3(7, 0, 0);
        // The run of one step after the pickup lets the picked object be removed before the save,
        // so the room save has to record wp0 as gone.
        Assert.True(Get<Wuping>("RoomList/Room1/wp0").pickUpWp());
        Host.Run(1);
        SaveAndExit();
        Continue();
        Assert.Equal(new Vector3(2, 3, 0), Player.transform.position);
        Assert.Equal(-1f, Player.transform.localScale.x);
        Assert.Equal(77, Pi.hp);
        Assert.Equal(40, Pi.hungry);
        // The bag keeps its order across the save: the knife added first, then the bread that was
        // picked up.
        Assert.Equal(new[] { "6", "0" }, Bag.mwpList.ConvertAll(w => w.Wps));
        Assert.Equal(35, Bag.mwpList[0].Worn);
        Assert.Equal("铜钥匙", Assert.Single(Bag.mkeyList).KeyName);
        ms = Get<Mswitch>("RoomList/Room1/switch");
        Assert.True(ms.isOpen && ms.canOpen);
        Assert.Equal(7f, Find("RoomList/Room1/key").transform.position.x);
        Assert.Null(Find("RoomList/Room1/wp0"));
    }

    [Fact]
    public void Continue_RemakesLadder_CupboardKeepsWhatWasLeft()
    {
        // A cupboard made before mmp, as the scene's other objects are.
        Action room1 = Host.Scenes["Room1Scene"];
        // Wraps the scene builder so the cupboard exists before the room is built, then moves it
        // under Room1 once the room exists; the original builder still runs in between.
        Host.Scenes["Room1Scene"] = delegate
        {
            GameObject gz = new GameObject("guizi");
            InsertWp ins = new GameObject("wplist").AddComponent<InsertWp>();
            ins.transform.SetParent(gz.transform);
            ins.wpsList = new List<string> { "0", "2" };
            ins.isGuizi = true;
            room1();
            gz.transform.SetParent(GameObject.Find("Room1").transform);
        };
        Load("Room1Scene");
        for (int i = 0; i < 6; i++)
        {
            Bag.AddWp(new Ewuping("1", "木块", ""));
        }
        Host.Run(1);
        // One step of walking right flips the player, so the ladder made next faces that way and
        // its localScale of -1 must survive the save.
        Host.Press(Find("Canvas/bt_right"));
        Host.Run(1);
        Host.Release(Find("Canvas/bt_right"));
        Click("Canvas/group_make/bt_make");
        Click("Canvas/group_make/makelist/makeladder/bt_m");
        Vector3 at = Find("RoomList/Room1/wpl4(Clone)").transform.position;
        Assert.True(Get<Wuping>("RoomList/Room1/guizi/wplist/wp0(Clone)").pickUpWp());
        Host.Run(1);
        SaveAndExit();
        Continue();
        Assert.Equal(at, Find("RoomList/Room1/wpl4(Clone)").transform.position);
        Assert.Equal(-1f, Find("RoomList/Room1/wpl4(Clone)").transform.localScale.x);
        // All six blocks went into the level-1 ladder, so the restored bag holds only the bread
        // taken from the cupboard.
        Assert.Equal(0, Bag.HasWpNum("1"));
        Assert.Equal(new[] { "0" }, Bag.mwpList.ConvertAll(w => w.Wps));
        Transform items = Find("RoomList/Room1/guizi/wplist").transform;
        // The cupboard comes back with only the item that was left in it; the picked bread is not
        // put back.
        Assert.Equal(1, items.childCount);
        Assert.Equal("wp2(Clone)", items.GetChild(0).name);
    }

    [Fact]
    public void Job04_GroupPageAndQuit()
    {
        Load("MainScene");
        // In the main menu the group button prints an open command for a web address and exit asks
        // the host to quit.
        Assert.StartsWith("open https://", Out(() => Click("start/bt_qq")));
        Click("start/bt_exit");
        Assert.True(Host.QuitRequested);
        Host.QuitRequested = false;
        Click("start/bt_play");
        // After play is clicked the loading screen is up, and the same buttons print nothing and
        // ask for no quit.
        Assert.Equal("", Out(() => Click("start/bt_qq")));
        Click("start/bt_exit");
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void Job05_Pause()
    {
        Load("Room1Scene");
        GameObject pause = Find("Canvas/pauseMain/pause");
        Click("Canvas/pauseMain/bt_pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.activeSelf);
        // The save button's label says that saving and exiting also shows an ad, which SaveAndExit
        // relies on.
        Assert.Equal("保存并退出并看广告", Get<Text>("Canvas/pauseMain/pause/bt_save/Text").text);
        Click("Canvas/pauseMain/pause/bt_continue");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.activeSelf);
        Click("Canvas/pauseMain/bt_pause");
        Click("Canvas/pauseMain/pause/bt_home");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainScene", Host.Scene);
    }

    [Fact]
    public void Job06_SaveAndExit()
    {
        Load("Room1Scene");
        Pi.hp = 66;
        Bag.AddWp(new Ewuping("1", "木块", ""));
        // Saving prints the ad message, returns to the main scene with time running and writes the
        // player's hp, the bag, the room and the start flag into the four save files.
        Assert.Contains("ad shown", Out(SaveAndExit));
        Assert.Equal("MainScene", Host.Scene);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Hp=\"66\"", File.ReadAllText(Save(saves[0])));
        Assert.Contains("wps=\"1\"", File.ReadAllText(Save(saves[1])));
        Assert.Contains("name=\"Room1\"", File.ReadAllText(Save(saves[2])));
        Assert.Contains("<isStart>True</isStart>", File.ReadAllText(Save(saves[3])));
    }

    [Fact]
    public void Job07_EndAndDeleteSave()
    {
        Load("Room1Scene");
        // the start lines end first: a line asked for while one shows is dropped
        Wait(22);
        // Room66 is added inactive under RoomList so that entering the door must switch it on.
        Place("Room66", Find("RoomList")).SetActive(false);
        GameObject sw = Place("sw66", null, typeof(BoxCollider2D), typeof(Mswitch));
        Place("msound", sw, typeof(AudioSource), typeof(Msound));
        // The door's switch is set open directly, so standing at the door offers to go in at once.
        sw.GetComponent<Mswitch>().isOpen = true;
        GameObject door = Place("door66", null, typeof(BoxCollider2D), typeof(Door));
        door.GetComponent<BoxCollider2D>().isTrigger = true;
        Door d = door.GetComponent<Door>();
        d.men1 = Place("men1", door);
        d.men2 = Place("men2", door);
        d.mswitch = sw;
        d.roomid_in = 66;
        Host.Touch(Player, door);
        Host.Run(2);
        Click(OpButton());
        // Reaching room 66 shows the escape line as the first subtitle and enables the end button
        // in the pause menu.
        Assert.True(Find("RoomList/Room66").activeSelf);
        Assert.Equal("呼~终于逃出来了！", Find("Canvas/subtitle").transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(Find("Canvas/pauseMain/pause/bt_end").activeSelf);
        // The saves are written just before ending so the test sees that the end button deletes
        // each of them.
        WriteSaves(0);
        Click("Canvas/pauseMain/bt_pause");
        Click("Canvas/pauseMain/pause/bt_end");
        Assert.All(saves, s => Assert.False(File.Exists(Save(s))));
        Assert.Equal("MainScene", Host.Scene);
        Assert.Equal(1f, Time.timeScale);
    }
}
