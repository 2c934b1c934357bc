/*
 * Drives item, stat and survival behaviour through the running scenes: each test loads Room1Scene,
 * changes state through PlayerInfo, the bag (Mwp) or the UI, then advances fixed steps and checks
 * stats, UI text, equipped weapons and objects spawned in Room1. Use is the common path for items:
 * it inserts an Ewuping at the front of the bag and presses the bag's use button, so the bag panel
 * and its selection are part of every item check. Waits are counted in 0.02-second steps, so
 * Wait(16) runs 800 steps. The tests run one at a time because the engine state they touch is
 * static.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ItemTests : Play
{
    const string Make = "Canvas/group_make/makelist";

    static string Tx(string path)
    {
        return Get<Text>(path).text;
    }

    /// <summary>
    /// Builds a bag entry that has only an id and the wear, bullet or battery value a test needs;
    /// the name and description stay empty because only the id decides what using it does.
    /// </summary>
    static Ewuping Wp(string wps, int worn = 0, int bullet = 0, float battery = 0)
    {
        return new Ewuping(wps, "", "") { Worn = worn, Bullet = bullet, Battery = battery };
    }

    // Puts the item first in the bag, opens the bag and uses it.
    static void Use(Ewuping wp)
    {
        Bag.mwpList.Insert(0, wp);
        Click("Canvas/mwp/bt_bag");
        Click("Canvas/mwp/bag/bt_use");
    }

    static void Add(string wps, int n)
    {
        for (int i = 0; i < n; i++)
        {
            Bag.AddWp(Wp(wps));
        }
    }

    static GameObject InRoom(string name)
    {
        return Find("RoomList/Room1/" + name);
    }

    [Fact]
    public void Job12_Climb()
    {
        Load("Room1Scene");
        // The ladder is placed as a child of Room1 so the room's lookups and the player's touch
        // both see it; the player is then snapped onto it.
        GameObject ladder = Object.Instantiate(Resources.Load<GameObject>("Wp/wpl4"), Find("RoomList/Room1").transform);
        ladder.transform.position = new Vector3(2, 0, 0);
        Host.Touch(Player, ladder);
        Host.Run(1);
        Click(OpButton());
        Rigidbody2D rb = Player.GetComponent<Rigidbody2D>();
        // The ladder sits at x 2 but the climb puts the player at 2.3, so the test expects an
        // offset from the ladder's position rather than the exact position.
        Assert.Equal(2.3f, Player.transform.position.x, 3);
        Assert.True(Pc.isPaing && rb.gravityScale == 0 && OpButton() == null);
        Assert.True(Pc.animator.GetCurrentAnimatorStateInfo(0).IsName("player_dh_pa_zc"));
        Host.Press(Find("Canvas/bt_up"));
        Host.Run(1);
        // Holding the up button while climbing gives a steady upward speed of 4.8 with gravity
        // off.
        Assert.Equal(4.8f, rb.velocity.y, 3);
        // Moving the player to y 4 reaches the top of the climb, where vertical speed must drop to
        // 0 even while up is still held.
        Player.transform.position = new Vector3(2.3f, 4, 0);
        Host.Run(1);
        Assert.Equal(0, rb.velocity.y);
        Host.Press(Find("Canvas/bt_jump"));
        Host.Run(1);
        // A jump from the ladder ends the climb, restores gravity 2 and gives the normal jump
        // speed of 8, and the up button is hidden once the climb is over.
        Assert.True(!Pc.isPaing && rb.gravityScale == 2 && rb.velocity.y == 8);
        Assert.False(Find("Canvas/bt_up").activeSelf);
    }

    [Fact]
    public void Job13_VitalStats()
    {
        Load("Room1Scene");
        // Sixteen seconds is 800 steps; both hunger and thirst are expected at 95, and the info
        // texts must match the values.
        Wait(16);
        Assert.Equal(95, Pi.hungry);
        Assert.Equal(95, Pi.thirsty);
        Assert.Equal("食物:95", Tx("Canvas/group_info/text_hu"));
        Assert.Equal("水分:95", Tx("Canvas/group_info/text_th"));
        Pi.AddHungry(-100);
        Pi.SetInjuried(true);
        int hp = Pi.hp;
        // Hunger at zero plus the injured flag must cost at least 2 hp within 8.5 seconds (425
        // steps), and both warning texts must be on screen at the same time.
        Wait(8.5f);
        Assert.True(Pi.hp <= hp - 2);
        Assert.Equal("生命:" + Pi.hp, Tx("Canvas/group_info/text_hp"));
        Assert.Equal(2, Host.Active<Text>().FindAll(t => t.text == "饥饿中…" || t.text == "受伤中…").Count);
        Pi.AddHungry(50);
        Pi.SetInjuried(false);
        hp = Pi.hp;
        // With hunger restored and the injury cleared, hp must rise again within 5.5 seconds and
        // every warning text ending in the same suffix must be gone.
        Wait(5.5f);
        Assert.True(Pi.hp > hp);
        Assert.DoesNotContain(Host.Active<Text>(), t => t.text.EndsWith("中…"));
    }

    [Fact]
    public void Job14_DeathAndRevive()
    {
        Load("Room1Scene");
        Pi.SetInjuried(true);
        Pi.AddHp(-100);
        Assert.True(Pc.animator.GetCurrentAnimatorStateInfo(0).IsName("player_dh_die"));
        // The restart panel appears 1.1 seconds (55 steps) after death, once the death animation
        // has had time to play, and the game is frozen with timeScale 0.
        Wait(1.1f);
        Assert.True(Find("Canvas/group_restart").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Click("Canvas/group_restart/bt_continue");
        // Continuing revives at 50 hp, clears the injury and unfreezes time; choosing home instead
        // must also restore timeScale 1 before the main scene runs.
        Assert.True(Pi.hp == 50 && !Pi.IsInjuried && Time.timeScale == 1);
        Assert.False(Find("Canvas/group_restart").activeSelf);
        Pi.AddHp(-100);
        Wait(1.1f);
        Click("Canvas/group_restart/bt_home");
        Assert.Equal("MainScene", Host.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Job15_Backpack()
    {
        Load("Room1Scene");
        Pi.thirsty = 40;
        Bag.AddWp(new Ewuping("0", "面包", "食物+30"));
        Bag.AddWp(new Ewuping("2", "矿泉水", "水分+50"));
        Click("Canvas/mwp/bt_bag");
        Transform content = Find("Canvas/mwp/bag/content").transform;
        Assert.Equal(2, content.childCount);
        // The count text shows the bag capacity of 20 and the 2 items in it.
        Assert.Equal("背包(20/2)", Tx("Canvas/mwp/bag/text_num"));
        Click(content.GetChild(1).gameObject);
        Assert.Equal("矿泉水", Tx("Canvas/mwp/bag/text_name"));
        Assert.Equal("使用：水分+50", Tx("Canvas/mwp/bag/text_about"));
        Click("Canvas/mwp/bag/bt_use");
        // Thirst 40 plus the water's 50 gives 90; the used entry leaves the bag and the selection
        // moves to the remaining bread.
        Assert.Equal(90, Pi.thirsty);
        Assert.Equal(1, content.childCount);
        Assert.Equal("面包", Tx("Canvas/mwp/bag/text_name"));
        Click("Canvas/mwp/bag/bt_dis");
        // Discarding drops the item into Room1 as a clone of its prefab named by the id, and an
        // empty bag shows the empty-name text.
        Assert.Equal("0", InRoom("wp0(Clone)").GetComponent<Wuping>().wps);
        Assert.Empty(Bag.mwpList);
        Assert.Equal("空", Tx("Canvas/mwp/bag/text_name"));
        Click("Canvas/mwp/bag/bt_close");
        Assert.False(Find("Canvas/mwp/bag").activeSelf);
    }

    [Fact]
    public void Job16_EquipmentPanels()
    {
        Load("Room1Scene");
        Use(Wp("6", worn: 40));
        GameObject bt = Find("Canvas/group_zb/bt_dollar(Clone)");
        Click(bt);
        Assert.Equal("耐久：40%", bt.transform.Find("main/text").GetComponent<Text>().text);
        Click(bt.transform.Find("main/bt_remove").gameObject);
        // Removing the knife puts it back in the bag with its wear of 40 kept, not reset.
        Assert.Equal(40, Assert.Single(Bag.mwpList, e => e.Wps == "6").Worn);
        // The destroyed button compares equal to null through Unity's object equality, which is
        // how the removal of the panel is checked.
        Assert.True(bt == null && !Pc.wq1.activeSelf);

        Use(Wp("10", battery: 50));
        bt = Find("Canvas/group_zb/bt_flashlight(Clone)");
        Click(bt);
        Text text = bt.transform.Find("main/text").GetComponent<Text>();
        Assert.Equal("电量:50.0", text.text);
        Click(bt.transform.Find("main/bt_switch").gameObject);
        Assert.True(Find("PlayerObj/fl/lamp1").activeSelf);
        Wait(5);
        // Five seconds with the lamp on drains the battery from 50.0 to 49.0.
        Assert.Equal("电量:49.0", text.text);
        Use(Wp("7"));
        // Using item 7 while the flashlight is worn spawns item 8 in the room, and after that the
        // flashlight goes back to the bag with a full battery.
        Assert.NotNull(InRoom("wp8(Clone)"));
        Click(bt.transform.Find("main/bt_remove").gameObject);
        Assert.Contains(Bag.mwpList, e => e.Wps == "10" && e.Battery > 99.9f);
        Assert.False(Pc.fl.activeSelf || Pi.IsFlashlight);
    }

    [Fact]
    public void Job17_Crafting()
    {
        Load("Room1Scene");
        Click("Canvas/group_make/bt_make");
        Assert.True(Find(Make).activeSelf);
        // The bag gets 27 blocks, exactly enough for ladder levels 1 to 3 together.
        Add("1", 27);
        int left = 27;
        // Level n needs n*3+3 blocks and the add button is pressed n-1 times to pick it: level 1
        // uses 6, level 2 uses 9 and level 3 uses 12, leaving 21, 12 and then 0, and the spawned
        // ladders are wpl4, wpl6 and wpl8.
        for (int level = 1; level <= 3; level++)
        {
            for (int i = 1; i < level; i++)
            {
                Click(Make + "/makeladder/bt_a");
            }
            Assert.Equal("需求:木块×" + (level * 3 + 3), Tx(Make + "/makeladder/text_n"));
            Click(Make + "/makeladder/bt_m");
            left -= level * 3 + 3;
            Assert.Equal(left, Bag.HasWpNum("1"));
            Assert.NotNull(InRoom("wpl" + (level * 2 + 2) + "(Clone)"));
        }
        Assert.Equal("4级梯子", Tx(Make + "/makeladder/text_m"));
        // The second recipe uses one item 0 and one item 2; with the blocks already spent, the bag
        // must be empty after it makes item 9.
        Add("0", 1);
        Add("2", 1);
        Click(Make + "/makemore/bt_makemore");
        Assert.NotNull(InRoom("wp9(Clone)"));
        Assert.Empty(Bag.mwpList);
        Click(Make + "/bt_close");
        Assert.False(Find(Make).activeSelf);
    }

    [Fact]
    public void UseEffectsPerId()
    {
        Load("Room1Scene");
        Pi.AddHungry(-50);
        Pi.AddThirsty(-60);
        Pi.AddHp(-70);
        Pi.SetInjuried(true);
        Use(Wp("0"));
        Use(Wp("2"));
        Use(Wp("5"));
        Use(Wp("9"));
        // Four uses fix hunger, thirst, hp and the injury together; the expected values follow
        // from the cuts made just above.
        Assert.True(Pi.hungry == 80 && Pi.thirsty == 90 && Pi.hp == 80 && !Pi.IsInjuried);
        Wuqi_gun gun = Pc.wq2.GetComponent<Wuqi_gun>();
        gun.bullet = 1;
        // Using item 4 without the gun equipped leaves the gun's count unchanged; after equipping
        // a gun that carries 2 bullets, item 4 brings the count to 6.
        Use(Wp("4"));
        Assert.Equal(1, gun.bullet);
        Use(Wp("3", bullet: 2));
        Use(Wp("4"));
        Assert.Equal(6, gun.bullet);
        Flashlight fl = Pc.fl.GetComponent<Flashlight>();
        fl.battery = 10;
        // Without a worn flashlight, item 7 neither charges the battery nor spawns item 8, yet the
        // bag still ends empty, so every use removes its entry.
        Use(Wp("7"));
        Assert.True(fl.battery == 10 && InRoom("wp8(Clone)") == null);
        Assert.Empty(Bag.mwpList);
    }

    [Fact]
    public void WeaponSwap_StowsOldWeapon()
    {
        Load("Room1Scene");
        Use(Wp("6", worn: 40));
        Use(Wp("3", bullet: 4));
        // Equipping the gun stows the knife in the bag with its wear of 40, shows only the gun's
        // equipment button and switches the active weapon.
        Assert.Equal(40, Assert.Single(Bag.mwpList).Worn);
        Assert.True(Pc.wq2.activeSelf && !Pc.wq1.activeSelf);
        Assert.Null(Find("Canvas/group_zb/bt_dollar(Clone)"));
        GameObject bt = Find("Canvas/group_zb/bt_gun(Clone)");
        Click(bt);
        Assert.Equal("纸弹：6/4", bt.transform.Find("main/text").GetComponent<Text>().text);
        Click(bt.transform.Find("main/bt_remove").gameObject);
        // The removed gun is added after the stowed knife and keeps its 4 bullets.
        Assert.Equal(4, Bag.mwpList[1].Bullet);
        Use(Wp("6"));
        Use(Wp("3"));
        Assert.Equal(1, Bag.HasWpNum("6"));

        // Reloading the scene and setting ackNum to 2 before its first step makes the player start
        // with the gun equipped and its button shown, while the new scene's bag is empty.
        SceneManager.LoadScene("Room1Scene");
        Pi.ackNum = 2;
        Host.Run(1);
        Assert.True(Pc.wq2.activeSelf);
        Assert.NotNull(Find("Canvas/group_zb/bt_gun(Clone)"));
        Assert.Empty(Bag.mwpList);
    }

    [Fact]
    public void Crafting_ShortUsesNothing()
    {
        Load("Room1Scene");
        Click("Canvas/group_make/bt_make");
        Add("1", 5);
        Add("2", 1);
        // Five blocks are one short of the 6 a level-1 ladder needs, and there is no item 0 for
        // the second recipe, so both presses must leave all 6 entries and spawn nothing.
        Click(Make + "/makeladder/bt_m");
        Click(Make + "/makemore/bt_makemore");
        Assert.Equal(6, Bag.mwpList.Count);
        Assert.Null(InRoom("wpl4(Clone)"));
        Assert.Null(InRoom("wp9(Clone)"));
    }

    [Fact]
    public void Stats_ClampedTo0And100()
    {
        Load("Room1Scene");
        // Every stat stays within 0 to 100: hp plus 20 stops at 100, hunger minus 150 stops at 0,
        // thirst falls to 0 and then stops at 100 after adding 300, and hp minus 150 stops at 0.
        Pi.AddHp(20);
        Pi.AddHungry(-150);
        Pi.AddThirsty(-150);
        Pi.AddThirsty(300);
        Assert.True(Pi.hp == 100 && Pi.hungry == 0 && Pi.thirsty == 100);
        Assert.Equal("食物:0", Tx("Canvas/group_info/text_hu"));
        Pi.AddHp(-150);
        Assert.Equal(0, Pi.hp);
    }
}
