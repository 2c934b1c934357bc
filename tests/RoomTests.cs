/*
 * Checks switches, locks and keys, doors, teleporters and cupboards in Room1, some from the scene
 * itself and some built by Place with their needed components. Interaction goes through the
 * operation group: standing in a trigger for two steps adds a button there, and its Text label
 * shows the offered action. KeyItem runs the full lock flow up to the key list, and Said checks
 * the subtitle lines shown on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests : Play
{
    static GameObject Room(string name)
    {
        return Find("RoomList/Room1/" + name);
    }

    static string Label(GameObject bt)
    {
        return bt.transform.Find("Text").GetComponent<Text>().text;
    }

    /// <summary>
    /// Looks only at active Text components, so a line counts as said only while it is on screen.
    /// </summary>
    static bool Said(string s)
    {
        return Host.Active<Text>().Exists(t => t.text == s);
    }

    static void Stand(GameObject go)
    {
        Host.Touch(Player, go);
        // Two steps after the touch are given so the trigger's enter handling has run and the
        // operation button exists.
        Host.Run(2);
    }

    // An unlocked switch in Room1, with its sound child.
    static Mswitch Switch()
    {
        GameObject go = Place("sw", null, typeof(BoxCollider2D), typeof(Mswitch));
        // The collider must be a trigger for standing at the switch to offer its button.
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        Place("msound", go, typeof(AudioSource), typeof(Msound));
        Mswitch ms = go.GetComponent<Mswitch>();
        ms.group_op = Find("Canvas/group_operation");
        ms.namestr = "灯";
        // One step runs the new switch's setup before a test stands at it.
        Host.Run(1);
        return ms;
    }

    // The scene's locked switch with one key in the bag, its key list opened: the key's entry.
    static Transform KeyItem(int passWord)
    {
        Load("Room1Scene");
        // The 23-second wait lets the scene's opening lines finish, so later lines such as the
        // lock messages can be seen.
        Wait(23);
        Bag.mkeyList.Add(new Ekey(passWord, 0, "铁钥匙"));
        Stand(Room("switch"));
        Assert.Equal("解锁门?", Label(OpButton()));
        Click(OpButton());
        Assert.True(Find("Canvas/group_key/keylist").activeSelf);
        return Find("Canvas/group_key/keylist/content").transform.GetChild(0);
    }

    static void Enter()
    {
        // The extra step before clicking lets the door's button update after the previous move.
        Host.Run(1);
        Click("Canvas/group_operation/bt_more(Clone)");
    }

    [Fact]
    public void Job18_Switch()
    {
        Load("Room1Scene");
        Mswitch ms = Switch();
        Stand(ms.gameObject);
        GameObject bt = OpButton();
        Assert.Equal("打开灯", Label(bt));
        Click(bt);
        Assert.True(ms.isOpen);
        Assert.Equal("关闭灯", Label(bt));
        Assert.Equal("clip0", ms.transform.GetChild(0).GetComponent<AudioSource>().clip.name);
        Click(bt);
        Assert.False(ms.isOpen);
        Assert.Equal("打开灯", Label(bt));
        Host.Leave(Player, ms.gameObject);
        Host.Run(1);
        // Leaving the switch removes its button and clears isTrigger.
        Assert.True(OpButton() == null && !ms.isTrigger);
    }

    [Fact]
    public void Job19_LockAndKey()
    {
        Transform item = KeyItem(1234);
        Assert.Equal("铁钥匙", item.Find("name").GetComponent<Text>().text);
        // The right key is used up, unlocks the switch, closes the key list, shows the unlock line
        // and changes the button to open the door.
        Click(item.Find("bt_use").gameObject);
        Assert.Empty(Bag.mkeyList);
        Assert.True(Room("switch").GetComponent<Mswitch>().canOpen);
        Assert.False(Find("Canvas/group_key/keylist").activeSelf);
        Assert.True(Said("解开锁了！"));
        Assert.Equal("打开门", Label(OpButton()));
    }

    [Fact]
    public void Job20_Door()
    {
        Load("Room1Scene");
        // Unlock is called with the password of the key found in Room1, so the switch can be
        // opened without the key flow.
        Room("switch").GetComponent<Mswitch>().Unlock(1234);
        Stand(Room("switch"));
        Click(OpButton());
        Assert.True(!Room("door/men1").activeSelf && Room("door/men2").activeSelf);
        Stand(Room("door"));
        GameObject bt = Find("Canvas/group_operation/bt_more(Clone)");
        Assert.True(bt.activeSelf);
        Assert.Equal("进入", Label(bt));
        Click(bt);
        Assert.False(Find("RoomList/Room1").activeSelf);
        Assert.True(Find("RoomList/Room2").activeSelf);
        Assert.Equal(2, Pi.roomid_now);
        // Entering the door hides Room1, shows Room2, sets the room id to 2 and places the player
        // at x -6.
        Assert.Equal(-6, Player.transform.position.x);
    }

    [Fact]
    public void Job21_Teleporter()
    {
        Load("Room1Scene");
        GameObject go = Place("send", null, typeof(BoxCollider2D), typeof(Door_Send));
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        Door_Send ds = go.GetComponent<Door_Send>();
        ds.roomid_in = 99;
        ds.doorv3 = new Vector3(8, 1, 0);
        // The player, a plain box and an item are all sent, so the teleporter moves any touching
        // body, not only the player.
        GameObject[] sent = { Player, Place("cube", null, typeof(BoxCollider2D)), Room("wp0") };
        Host.Run(1);
        foreach (GameObject o in sent)
        {
            Host.Touch(go, o);
        }
        Host.Run(1);
        Assert.All(sent, o => Assert.Equal(new Vector3(8, 1, 0), o.transform.position));
        Assert.NotNull(GameObject.Find("tx_send(Clone)"));
        ds.roomid_in = 2;
        ds.doorv3 = new Vector3(1, 0, 0);
        // The player is made to leave before touching again, so a new enter event runs with the
        // new room id.
        Host.Leave(go, Player);
        Host.Touch(go, Player);
        Host.Run(1);
        Assert.True(!Find("RoomList/Room1").activeSelf && Find("RoomList/Room2").activeSelf);
        Assert.Equal(2, Pi.roomid_now);
        Assert.Equal(1, Player.transform.position.x);
    }

    [Fact]
    public void Job22_Cupboard()
    {
        Load("Room1Scene");
        Mswitch ms = Switch();
        GuiZi gz = Place("guizi", null, typeof(GuiZi)).GetComponent<GuiZi>();
        gz.mswitch = ms.gameObject;
        gz.men1 = Place("men1", gz.gameObject);
        gz.men2 = Place("men2", gz.gameObject);
        // The open door starts hidden so the test can see the switch turn it on.
        gz.men2.SetActive(false);
        gz.wplist = Place("wplist", gz.gameObject, typeof(InsertWp));
        InsertWp ins = gz.wplist.GetComponent<InsertWp>();
        ins.wpsList = new List<string> { "0", "2" };
        ins.isGuizi = true;
        // One step lets InsertWp fill the cupboard, creating wp0 and wp2 from the ids in order.
        Host.Run(1);
        Transform items = gz.wplist.transform;
        Assert.True(ins.isInsert);
        Assert.Equal("wp2(Clone)", items.GetChild(1).name);
        // The first item sits 0.8 below the list and its body is static, so the items stay put
        // inside the cupboard.
        Assert.Equal(new Vector3(0, -0.8f, 0), items.GetChild(0).localPosition);
        Assert.Equal(RigidbodyType2D.Static, items.GetChild(0).GetComponent<Rigidbody2D>().bodyType);
        Stand(ms.gameObject);
        Assert.True(!gz.wplist.activeSelf && gz.men1.activeSelf);
        Click(OpButton());
        Assert.True(gz.wplist.activeSelf && gz.men2.activeSelf && !gz.men1.activeSelf);
    }

    [Fact]
    public void WrongKey_Refused()
    {
        // A key with password 99 does not fit: it stays in the bag, the switch stays locked, the
        // key list stays open and the refusal line is shown.
        Click(KeyItem(99).Find("bt_use").gameObject);
        Assert.Single(Bag.mkeyList);
        Assert.False(Room("switch").GetComponent<Mswitch>().canOpen);
        Assert.True(Find("Canvas/group_key/keylist").activeSelf);
        Assert.True(Said("不行，这把钥匙打不开！"));
    }

    [Fact]
    public void Door_EnterHiddenWhileClosed()
    {
        Load("Room1Scene");
        Room("switch").GetComponent<Mswitch>().Unlock(1234);
        Stand(Room("switch"));
        Stand(Room("door"));
        GameObject bt = Find("Canvas/group_operation/bt_more(Clone)");
        GameObject sw = Find("Canvas/group_operation/bt_switch(Clone)");
        // While the door is shut its enter button exists but is hidden, and it follows each switch
        // click.
        Assert.False(bt.activeSelf);
        Click(sw);
        Assert.True(bt.activeSelf);
        Click(sw);
        Assert.False(bt.activeSelf);
        Assert.True(Room("door/men1").activeSelf && !Room("door/men2").activeSelf);
    }

    [Fact]
    public void Door_PassesThroughOrShowsExitLine()
    {
        Load("Room1Scene");
        // The wait is needed because this test checks a said line at the end.
        Wait(23);
        Door door = Room("door").GetComponent<Door>();
        door.mswitch.GetComponent<Mswitch>().isOpen = true;
        door.roomid_in = 99;
        Stand(door.gameObject);
        // With room 99 as the target the player is moved across the door instead: from the start
        // position to 1.5, and from x 6 to 4.5.
        Enter();
        Assert.Equal(1.5f, Player.transform.position.x);
        Player.transform.position = new Vector3(6, 0, 0);
        Enter();
        Assert.Equal(4.5f, Player.transform.position.x);
        door.roomid_in = 6;
        // Room6 is added inactive so that entering it sets the room id to 6 and shows the line
        // about the exit.
        Place("Room6", Find("RoomList")).SetActive(false);
        Enter();
        Assert.Equal(6, Pi.roomid_now);
        Assert.True(Said("出口怎么会在楼上呢！"));
    }
}
