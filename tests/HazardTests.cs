/*
 * Exercises Room1's hazard and machine scripts inside Room1Scene. Each test loads the scene,
 * builds objects with Place or Box and fills their public fields by hand. It then advances play
 * with Host.Run steps or Wait, and starts or ends contacts with Host.Touch and Host.Leave. Asserts
 * read hp, active flags, positions, light values, bag contents, subtitles and the direct children
 * of RoomList/Room1, where spawned clones are counted by name. Some helpers rely on a fixed build
 * order, because later code picks objects by child index: Trap's ack box must be child 0, and so
 * must the toilet's water.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class HazardTests : Play
{
    /// <summary>
    /// Exit is the line expected after SetExitText. Niu1 is the first of the three lines expected
    /// after SetNiuText, and Job31 also counts it.
    /// </summary>
    const string Exit = "出口怎么会在楼上呢！";
    const string Niu1 = "噢！这里有个红色的沙发……";

    /// <summary>
    /// Every object the tests touch or hit comes from here, with its collider set as a trigger.
    /// MakeSofa turns that back off for the solid sofa.
    /// </summary>
    static GameObject Box(string name, GameObject parent = null, params Type[] types)
    {
        GameObject go = Place(name, parent, types);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    /// <summary>
    /// A damageable part tagged "behurt". In Job24, worn 40 takes two hits of 20: the first swaps
    /// the bed's look and the second breaks it.
    /// </summary>
    static Mdes Des(GameObject parent, int worn)
    {
        Mdes md = Box("des", parent, typeof(Mdes)).GetComponent<Mdes>();
        md.tag = "behurt";
        md.worn = worn;
        return md;
    }

    /// <summary>
    /// Each call makes a new attacker with the given harm. Contact lasts exactly one Host.Run step
    /// before Leave, so repeated calls count as separate touches.
    /// </summary>
    static void Hit(GameObject target, int harm)
    {
        GameObject ack = Box("ack", null, typeof(Mack));
        ack.GetComponent<Mack>().harm = harm;
        Host.Touch(ack, target);
        Host.Run(1);
        Host.Leave(ack, target);
    }

    static Lamp Light(string name, GameObject parent)
    {
        // The Light2D sits on its own child so tests can switch li's object on and off; its
        // intensity and color are only fields to read back.
        Lamp l = Place(name, parent, typeof(Lamp)).GetComponent<Lamp>();
        l.li = Place("li", l.gameObject, typeof(Light2D)).GetComponent<Light2D>();
        return l;
    }

    /// <summary>
    /// Only direct children of Room1 with the exact name are counted. Spawned copies carry the
    /// "(Clone)" suffix, as in "wp1(Clone)".
    /// </summary>
    static int InRoom(string name)
    {
        Transform room = Find("RoomList/Room1").transform;
        int n = 0;
        for (int i = 0; i < room.childCount; i++)
        {
            n += room.GetChild(i).name == name ? 1 : 0;
        }
        return n;
    }

    static void Near(float expected, float actual)
    {
        // Tolerance is ±0.25: Near(20, 19.8f) passes and Near(20, 20.3f) fails.
        Assert.InRange(actual, expected - 0.25f, expected + 0.25f);
    }

    // The subtitle lines that appear during the given time, in order.
    static List<string> Lines(float seconds)
    {
        List<string> seen = new List<string>();
        GameObject last = null;
        // One Host.Run step is treated as 0.02 s, so Lines(25) samples 1250 steps. Math.Round
        // absorbs the float error of the division.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Transform t = Find("Canvas/subtitle").transform;
            // Only the newest subtitle child is read. A line is recorded when that child is a
            // different object from the last one recorded, so a text change on the same object is
            // not seen.
            GameObject sub = t.childCount == 0 ? null : t.GetChild(t.childCount - 1).gameObject;
            if (sub != null && sub != last)
            {
                seen.Add(sub.GetComponent<Text>().text);
                last = sub;
            }
            Host.Run(1);
        }
        return seen;
    }

    /// <summary>
    /// Get is called on every use, with no cached value, so after the second Load the next access
    /// goes through Get again.
    /// </summary>
    static Usubtitle Usb { get { return Get<Usubtitle>("Canvas/subtitle"); } }

    [Fact]
    public void Job23_Subtitles()
    {
        Load("Room1Scene");
        // The five intro lines need about 25 s. Each later Lines call covers only the lines of the
        // event just triggered.
        Assert.Equal(new[] { "嗯……这里是什么地方……", "……我记得我好像睡了一觉……醒来", "却发现身处这个陌生的房间！",
            "在我睡着时发生了什么……", "不过现在紧要的是离开这个地方！" }, Lines(25));
        Usb.SetHurtText();
        Assert.Equal(new[] { "啊！为什么我受伤会冒出绿色的球球……", "我怕不是在做梦吧？" }, Lines(9));
        Usb.SetNiuText();
        Assert.Equal(new[] { Niu1, "我喜欢红色，它能让我感到兴奋，", "就像牛儿一样。" }, Lines(12));
        Usb.SetExitText();
        Assert.Equal(new[] { Exit }, Lines(4));
        Usb.SetEndText();
        Assert.Equal(new[] { "呼~终于逃出来了！" }, Lines(4));
    }

    [Fact]
    public void Subtitle_StoryLinesOnceAcrossSave_DroppedWhileShowing()
    {
        Load("Room1Scene");
        Lines(25);
        Usb.SetText("甲乙丙");
        // The end line is requested while "甲乙丙" is still on screen, and only "甲乙丙" appears, so
        // that request is dropped.
        Usb.SetEndText();
        Assert.Equal(new[] { "甲乙丙" }, Lines(2));
        Usb.SetHurtText();
        Lines(9);
        // A second hurt request shows nothing, and after SaveByXml and a reload it still shows
        // nothing. Exit text is unaffected.
        Usb.SetHurtText();
        Assert.Empty(Lines(2));
        Usb.SaveByXml();
        Load("Room1Scene");
        Usb.SetHurtText();
        Assert.Empty(Lines(2));
        Usb.SetExitText();
        Assert.Equal(new[] { Exit }, Lines(1));
    }

    static Bed MakeBed(int worn)
    {
        Bed b = Place("bed", null, typeof(Bed)).GetComponent<Bed>();
        b.mt1 = Place("mt1", b.gameObject);
        b.mt2 = Place("mt2", b.gameObject);
        // mt1 and mt2 start as the intact and damaged looks: only mt1 is shown.
        b.mt2.SetActive(false);
        b.des = Des(b.gameObject, worn).gameObject;
        return b;
    }

    [Fact]
    public void Job24_Bed()
    {
        Load("Room1Scene");
        Bed b = MakeBed(40);
        Host.Run(1);
        Hit(b.des, 20);
        Assert.False(b.mt1.activeSelf);
        Assert.True(b.mt2.activeSelf);
        // The second hit of 20 uses up worn 40. After 20 steps the bed is gone and three wp1
        // clones lie in the room.
        Hit(b.des, 20);
        Host.Run(20);
        Assert.False(b.mt2.activeSelf || b.des.activeSelf);
        Assert.Equal(3, InRoom("wp1(Clone)"));
    }

    [Fact]
    public void BrokenBed_DropsNothing()
    {
        Load("Room1Scene");
        Bed broken = MakeBed(30);
        // Marking the part as already broken, without a hit, hides mt1 but drops nothing.
        broken.des.GetComponent<Mdes>().isDes = true;
        Host.Run(5);
        Assert.False(broken.mt1.activeSelf);
        Assert.Equal(0, InRoom("wp1(Clone)"));
    }

    [Fact]
    public void Job25_Bonfire()
    {
        Load("Room1Scene");
        GameObject fire = Box("bonfire", null, typeof(Rigidbody2D), typeof(Bonfire));
        Mdes chair = Des(null, 20);
        // The player and a chair with worn 20 both touch the fire in the same step. The chair
        // breaks, hp drops to 70 at once and a burning effect is parented to the player.
        Host.Touch(Player, fire);
        Host.Touch(chair.gameObject, fire);
        Host.Run(1);
        Assert.Equal(70, Pi.hp);
        Assert.True(chair.isDes);
        Assert.NotNull(Player.transform.Find("tx_onfire(Clone)"));
        // The first wait is 1.1 s, not 1, to clear the one-second tick. After that, each further
        // second in contact costs 10 hp, and after Leave hp stays at 50.
        Wait(1.1f);
        Assert.Equal(60, Pi.hp);
        Wait(1f);
        Assert.Equal(50, Pi.hp);
        Host.Leave(Player, fire);
        Wait(1.5f);
        Assert.Equal(50, Pi.hp);
    }

    [Fact]
    public void Job26_Spikes()
    {
        Load("Room1Scene");
        GameObject spin = Box("spin", null, typeof(Spin));
        spin.GetComponent<Spin>().hurt = 20;
        Host.Touch(Player, spin);
        Host.Run(1);
        // Spikes with hurt 20 take hp from 100 to 80 and set the injured flag with a bleeding
        // effect; 1.1 s later hp is at 70.
        Assert.Equal(80, Pi.hp);
        Assert.True(Pi.IsInjuried);
        Assert.NotNull(GameObject.Find("tx_bleed(Clone)"));
        Wait(1.1f);
        Assert.Equal(70, Pi.hp);
    }

    [Fact]
    public void Job27_ElectricFloor()
    {
        Load("Room1Scene");
        ControlSystem2 cs = Place("cs2", null, typeof(ControlSystem2)).GetComponent<ControlSystem2>();
        GameObject g = cs.gameObject;
        cs.tx1 = Place("tx1", g);
        cs.tx2 = Place("tx2", g);
        cs.d1 = Box("d1", g, typeof(Mset), typeof(Mesack));
        cs.d2 = Box("d2", g, typeof(Mset), typeof(Mesack));
        // d1 keeps an empty coname, while d2 reacts only to an object named "plug", as the box
        // touched to it later is named.
        cs.d2.GetComponent<Mset>().coname = "plug";
        cs.tu = Place("tu", g, typeof(SpringJoint2D), typeof(Rigidbody2D));
        cs.su = Light("su", g).gameObject;
        Host.Run(1);
        Bag.AddWp(new Ewuping("8", "旧电池", ""));
        Host.Touch(Player, cs.d1);
        Host.Run(1);
        Assert.Equal(90, Pi.hp);
        Wait(0.5f);
        // Standing on the live floor costs 10 hp after one step and 10 more after 0.5 s.
        // Afterwards the "8" item is gone and one "7" is in the bag.
        Assert.Equal(80, Pi.hp);
        Host.Leave(Player, cs.d1);
        Assert.Equal(1, Bag.HasWpNum("7"));
        Assert.Equal(0, Bag.HasWpNum("8"));

        // Plugging d2 turns both effects off, sets the spring distance to 5 and dims the lamp to
        // 0.3.
        Host.Touch(Box("plug"), cs.d2);
        Host.Run(2);
        Assert.False(cs.tx1.activeSelf || cs.tx2.activeSelf);
        Assert.Equal(5f, cs.tu.GetComponent<SpringJoint2D>().distance);
        Assert.Equal(0.3f, cs.su.GetComponent<Lamp>().li.intensity);
        Bag.AddWp(new Ewuping("8", "旧电池", ""));
        Host.Touch(Player, cs.d1);
        // With the plug in, a further 0.5 s on d1 leaves hp at 80 and the new "8" item untouched.
        Wait(0.5f);
        Host.Leave(Player, cs.d1);
        Assert.Equal(80, Pi.hp);
        Assert.Equal(1, Bag.HasWpNum("8"));
    }

    [Fact]
    public void Job28_Machine()
    {
        Load("Room1Scene");
        ControlSystem1 cs = Box("machine", null, typeof(Lamp), typeof(ControlSystem1)).GetComponent<ControlSystem1>();
        GameObject g = cs.gameObject;
        Lamp lamp = g.GetComponent<Lamp>();
        lamp.li = Place("li", g, typeof(Light2D)).GetComponent<Light2D>();
        cs.cr1 = Place("cr1", g);
        cs.cr2 = Place("cr2", g);
        cs.cswitch = Place("cswitch", g);
        cs.spin = Place("spin", g);
        cs.des = Des(g, 50).gameObject;
        Lamp lampR = Light("lamp_r", g);
        cs.lamp_r = lampR.gameObject;
        Host.Touch(Player, g);
        Host.Run(1);
        // The button label is read from the first child of the operation button.
        Assert.Equal("设置", OpButton().transform.GetChild(0).GetComponent<Text>().text);
        Click(OpButton());
        Wait(2);
        // eulerAngles.z is reported in 0..360, so the final 330 is the switch turned to −30°,
        // while the lamp's green falls from about 0.85 to almost 0.
        Near(20, cs.cswitch.transform.eulerAngles.z);
        Assert.InRange(lamp.li.color.g, 0.8f, 0.9f);
        Wait(11);
        Near(330, cs.cswitch.transform.eulerAngles.z);
        Assert.True(lamp.li.color.g < 0.01f);

        // A hit of 50 uses up worn 50. The spikes and switch go, both lamps flicker, the smoke
        // effect is added, and four wp1 clones and one ci clone drop into the room.
        Hit(cs.des, 50);
        Host.Run(20);
        Assert.False(cs.spin.activeSelf || cs.cswitch.activeSelf);
        Assert.True(lamp.isBuLing && lampR.isBuLing);
        Assert.Equal(0.5f, lampR.li.intensity);
        Assert.NotNull(g.transform.Find("tx_smoke(Clone)"));
        Assert.Equal(4, InRoom("wp1(Clone)"));
        Assert.Equal(1, InRoom("ci(Clone)"));
    }

    [Fact]
    public void Job29_Lift()
    {
        Load("Room1Scene");
        ControlSystem3 cs = Place("lift", null, typeof(ControlSystem3)).GetComponent<ControlSystem3>();
        cs.spin = Place("spin", cs.gameObject);
        cs.c1 = Place("c1", cs.gameObject);
        cs.c2 = Place("c2", cs.gameObject);
        cs.zd = Place("zd", cs.gameObject);
        // With time1 and time2 both 1, the spikes stay at y 0 at 0.8 s and are rising at 1.3 s.
        // They reach 6.6 at 1.9 s with zd hidden, then are back at 0 with zd shown at 3.3 s.
        cs.time1 = 1;
        cs.time2 = 1;
        Wait(0.8f);
        Assert.Equal(0f, cs.spin.transform.localPosition.y);
        Wait(0.5f);
        Assert.InRange(cs.spin.transform.localPosition.y, 1f, 6f);
        Wait(0.6f);
        Assert.Equal(6.6f, cs.spin.transform.localPosition.y);
        Assert.False(cs.zd.activeSelf);
        Wait(1.4f);
        Assert.Equal(0f, cs.spin.transform.localPosition.y);
        Assert.True(cs.zd.activeSelf);
    }

    [Fact]
    public void Job30_GatesAndBucket()
    {
        Load("Room1Scene");
        ControlSystem5 cs = Place("cs5", null, typeof(ControlSystem5)).GetComponent<ControlSystem5>();
        GameObject g = cs.gameObject;
        cs.qs1 = Place("qs1", g);
        cs.qs1.transform.position = new Vector3(2, 10, 0);
        cs.qs1.SetActive(false);
        cs.qs2 = Place("qs2", g);
        cs.qs2.SetActive(false);
        cs.co1 = Box("co1", g, typeof(Mset));
        cs.co1.GetComponent<Mset>().coname = "PlayerObj";
        cs.set1 = Place("set1", g, typeof(Mset));
        cs.set2 = Place("set2", g, typeof(Mset));
        cs.dset = Place("dset", g, typeof(Mset));
        cs.bucket = Place("bucket", g);
        cs.bset = Box("bset", g, typeof(Mset));
        cs.bset.GetComponent<Mset>().coname = "ball";
        Wait(0.5f);
        Assert.False(cs.qs1.activeSelf);
        // Moving the player to x 4 lets the gate fall to about y −8. The exact Assert.Equal a
        // second later shows it has stopped completely.
        Player.transform.position = new Vector3(4, 0, 0);
        Wait(2.2f);
        Assert.True(cs.qs2.activeSelf);
        float y = cs.qs1.transform.position.y;
        Near(-8, y);
        Wait(1);
        Assert.Equal(y, cs.qs1.transform.position.y);

        Host.Touch(Player, cs.co1);
        Host.Run(2);
        // The first two clicks, 0.5 s apart, leave the gate at y and the bucket near 0. The third
        // drops the gate by 4.5 and lifts the bucket to 6.65.
        Click(OpButton());
        Wait(0.5f);
        Click(OpButton());
        Wait(1);
        Near(y, cs.qs1.transform.position.y);
        Near(0, cs.bucket.transform.position.y);
        Click(OpButton());
        Wait(1);
        Near(y - 4.5f, cs.qs1.transform.position.y);
        Near(6.65f, cs.bucket.transform.position.y);
        // The ball raises the bucket to 9.31, and the next click restores the gate but leaves the
        // bucket where it is.
        Host.Touch(Box("ball"), cs.bset);
        Wait(3);
        Near(9.31f, cs.bucket.transform.position.y);
        Click(OpButton());
        Wait(1);
        Near(y, cs.qs1.transform.position.y);
        Near(9.31f, cs.bucket.transform.position.y);
    }

    static Niuniu Trap(GameObject sofa)
    {
        Niuniu nn = Place("niuniu", null, typeof(Rigidbody2D), typeof(Niuniu)).GetComponent<Niuniu>();
        nn.transform.position = new Vector3(10, 5, 0);
        // The ack box must be the bull's first child, because Job31 and BullTrap_PinsSofaForGood
        // fetch it with GetChild(0).
        Box("ack", nn.gameObject, typeof(Mack)).GetComponent<Mack>().harm = 10;
        nn.sofa = sofa;
        nn.co = Box("co", nn.gameObject, typeof(Mset));
        nn.co.GetComponent<Mset>().coname = "PlayerObj";
        nn.spin = Box("spin", nn.gameObject);
        nn.lamp = Place("lamp", nn.gameObject);
        sofa.transform.position = new Vector3(-12, 0, 0);
        // The player starts the trap through co, then clicks and waits 3 s, with the sofa placed
        // at x −12.
        Host.Touch(Player, nn.co);
        Host.Run(2);
        Click(OpButton());
        Wait(3);
        return nn;
    }

    static GameObject MakeSofa()
    {
        GameObject sofa = Box("sofa", null, typeof(Rigidbody2D), typeof(Sofa));
        // The sofa is the one box that blocks instead of acting as a trigger.
        sofa.GetComponent<BoxCollider2D>().isTrigger = false;
        return sofa;
    }

    [Fact]
    public void Job31_BullTrap()
    {
        Load("Room1Scene");
        GameObject sofa = MakeSofa();
        Host.Touch(Player, sofa);
        Host.Run(1);
        Host.Leave(Player, sofa);
        // Leaving and touching again puts the player in contact with the sofa when the trap
        // starts; the sofa line must then appear exactly once.
        Host.Touch(Player, sofa);
        Niuniu nn = Trap(sofa);
        Assert.False(nn.spin.GetComponent<BoxCollider2D>().enabled);
        Assert.False(nn.lamp.activeSelf);
        // Bringing the sofa to x −5 lights the lamp and sends the bull left at 18. A click stops
        // it, and another click plus 3 s lets its ack hit the player for 10 and push the sofa to
        // −14.
        sofa.transform.position = new Vector3(-5, 0, 0);
        Host.Run(2);
        Assert.True(nn.lamp.activeSelf);
        Assert.Equal(-18f, nn.GetComponent<Rigidbody2D>().velocity.x, 3);
        Click(OpButton());
        Host.Run(2);
        Assert.Equal(0f, nn.GetComponent<Rigidbody2D>().velocity.x);
        Click(OpButton());
        Wait(3);
        Host.Touch(nn.transform.GetChild(0).gameObject, Player);
        Host.Run(2);
        Assert.Equal(90, Pi.hp);
        Assert.Equal(-14f, sofa.transform.position.x);
        Assert.True(nn.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Single(Lines(30), s => s == Niu1);
    }

    [Fact]
    public void BullTrap_PinsSofaForGood()
    {
        Load("Room1Scene");
        GameObject sofa = MakeSofa();
        Niuniu nn = Trap(sofa);
        sofa.transform.position = new Vector3(-5, 0, 0);
        Host.Run(2);
        GameObject ack = nn.transform.GetChild(0).gameObject;
        // When the bull's ack hits the sofa, both bodies become Static, with the bull at x −2.5.
        // Moving the sofa afterwards hides the lamp and the ack rather than restarting the charge.
        Host.Touch(ack, sofa);
        Host.Run(2);
        Assert.Equal(RigidbodyType2D.Static, nn.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(RigidbodyType2D.Static, sofa.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(-2.5f, nn.transform.position.x, 3);
        sofa.transform.position = new Vector3(-3, 0, 0);
        Host.Run(2);
        Assert.False(nn.lamp.activeSelf || ack.activeSelf);
    }

    // An unlocked switch and a spawner door (one enemy a second while open); the player at the switch.
    static void BmDoor()
    {
        GameObject sw = Box("sw", null, typeof(Mswitch));
        sw.GetComponent<Mswitch>().group_op = Find("Canvas/group_operation");
        Place("msound", sw, typeof(AudioSource), typeof(Msound));
        Door d = Box("bmdoor", null, typeof(Door)).GetComponent<Door>();
        d.men1 = Place("men1", d.gameObject);
        d.men2 = Place("men2", d.gameObject);
        d.mswitch = sw;
        // roomid 1 matches Room1, where spawned men are looked for; addtime 1 gives the
        // one-a-second rate.
        d.roomid_in = 99;
        d.isAbm = true;
        AddBm ab = Place("addbm", d.gameObject, typeof(AddBm)).GetComponent<AddBm>();
        ab.roomid = 1;
        ab.addtime = 1;
        ab.flip = 1;
        Host.Touch(Player, sw);
        Host.Run(2);
    }

    static Transform Bm()
    {
        // The path is valid only while exactly one man named this way stands directly under Room1.
        return Find("RoomList/Room1/BlackManObj(Clone)").transform;
    }

    [Fact]
    public void Job32_BlackMen()
    {
        Load("Room1Scene");
        BmDoor();
        Click(OpButton());
        // After opening and 2.5 s, one man is in the room. His ack costs 10 hp, and one hit of 20
        // removes him.
        Wait(2.5f);
        Assert.Equal(1, InRoom("BlackManObj(Clone)"));
        Host.Touch(Bm().Find("ack").gameObject, Player);
        Host.Run(1);
        Assert.Equal(90, Pi.hp);
        Hit(Bm().Find("des").gameObject, 20);
        Assert.Equal(0, InRoom("BlackManObj(Clone)"));

        Surprise s = Box("surprise", null, typeof(Surprise)).GetComponent<Surprise>();
        s.bm1 = Place("bm1");
        s.bm2 = Place("bm2");
        s.bms = new[] { Place("bm3") };
        Array.ForEach(new[] { s.bm1, s.bm2, s.bms[0] }, o => o.SetActive(false));
        // Touching the surprise shows all three hidden men and hides the surprise itself.
        Host.Touch(Player, s.gameObject);
        Host.Run(1);
        Assert.True(s.bm1.activeSelf && s.bm2.activeSelf && s.bms[0].activeSelf);
        Assert.False(s.gameObject.activeSelf);
    }

    [Fact]
    public void AddBm_OnlyWhileOpen_OneAtATime()
    {
        Load("Room1Scene");
        BmDoor();
        // Before the switch is clicked, 2 s pass with no spawn. Once it is open, 3.1 s still give
        // only one man, since a new one waits until the first is gone.
        Wait(2);
        Assert.Equal(0, InRoom("BlackManObj(Clone)"));
        Click(OpButton());
        Wait(3.1f);
        Assert.Equal(1, InRoom("BlackManObj(Clone)"));
        // Closing first and then killing the man leaves the room empty 2 s later, so nothing
        // spawns while the door is closed.
        Click(OpButton());
        Hit(Bm().Find("des").gameObject, 20);
        Wait(2);
        Assert.Equal(0, InRoom("BlackManObj(Clone)"));
    }

    [Fact]
    public void Job33_Toilet()
    {
        Load("Room1Scene");
        Transform toilet = Place("toilet", null, typeof(Toilet)).transform;
        Place("water", toilet.gameObject);
        Wait(2.1f);
        // Child 0 is the water, so the two items spawned after 2.1 s sit at indices 1 and 2.
        // Another 2.1 s adds nothing while they remain.
        Assert.Equal(3, toilet.childCount);
        Assert.Equal("wp0(Clone)", toilet.GetChild(1).name);
        Assert.Equal("wp2(Clone)", toilet.GetChild(2).name);
        Wait(2.1f);
        Assert.Equal(3, toilet.childCount);
        toilet.GetChild(1).GetComponent<Wuping>().pickUpWp();
        toilet.GetChild(2).GetComponent<Wuping>().pickUpWp();
        Host.Run(1);
        // Picking up both items leaves only the water, and 2.1 s later both are back.
        Assert.Equal(1, toilet.childCount);
        Wait(2.1f);
        Assert.Equal(3, toilet.childCount);
    }

    [Fact]
    public void Job34_Ambience()
    {
        Load("Room1Scene");
        Lamp lamp = Light("lamp", null);
        lamp.SetBuLing(true, 0.2f, 0.5f);
        Hua hua = Place("hua", null, typeof(Hua)).GetComponent<Hua>();
        hua.transform.position = new Vector3(2, 0, 0);
        hua.y1 = Place("y1", hua.gameObject);
        hua.y2 = Place("y2", hua.gameObject);
        Msound ms = Place("speaker", null, typeof(AudioSource), typeof(Msound)).GetComponent<Msound>();
        ms.autoPlay = true;
        ms.autoTime = 1;
        ms.clipsIndex = 2;
        // Over 16 steps the flickering light goes off, and 25 steps later it is on again.
        Host.Run(16);
        Assert.False(lamp.li.gameObject.activeSelf);
        Host.Run(25);
        Assert.True(lamp.li.gameObject.activeSelf);
        Wait(0.3f);
        // After 0.3 s the two parts are offset by −0.08 and 0.06. With the player moved from the
        // start to x 4, they settle at −0.03 and 0.13.
        Assert.Equal(-0.08f, hua.y1.transform.localPosition.x);
        Assert.Equal(0.06f, hua.y2.transform.localPosition.x);
        Assert.Equal("clip2", ms.GetComponent<AudioSource>().clip.name);
        // PlaySound swaps the clip at once, in the same step, from clip2 to clip5.
        ms.PlaySound(5);
        Assert.Equal("clip5", ms.GetComponent<AudioSource>().clip.name);
        Player.transform.position = new Vector3(4, 0, 0);
        Wait(1);
        Assert.Equal(-0.03f, hua.y1.transform.localPosition.x);
        Assert.Equal(0.13f, hua.y2.transform.localPosition.x);
    }
}
