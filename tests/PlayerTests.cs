/*
 * Checks the player's controls: moving, jumping and landing, attacking with bare hands, the knife
 * and the gun, and searching and picking up items, through the on-screen buttons. Press holds a
 * button and runs one step; it never releases, so tests call Host.Release before pressing another
 * direction. Targets are plain boxes put in Room1 and touched by the knife's hit area or a bullet,
 * so attacks are checked by wear, bullets and sounds rather than by an enemy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    /// <summary>
    /// Press leaves the button held; a later Host.Release is needed to stop the movement it starts.
    /// </summary>
    static void Press(string bt)
    {
        Host.Press(Find("Canvas/" + bt));
        Host.Run(1);
    }

    static void Attack()
    {
        Press("bt_attack");
        // An attack lasts 0.6 seconds, 30 steps, so after Attack the player is free to act again.
        Wait(0.6f);
    }

    static string Clip(string path)
    {
        return Get<AudioSource>(path).clip.name;
    }

    /// <summary>
    /// Touches the hitter with a new box and runs a step so the contact is registered before the
    /// attack that should hit it.
    /// </summary>
    static GameObject Target(GameObject hitter)
    {
        GameObject t = Place("box", null, typeof(BoxCollider2D));
        Host.Touch(hitter, t);
        Host.Run(1);
        return t;
    }

    // Touches the search area with the Room1 objects named, then searches for s seconds.
    static Transform Search(float s, params string[] found)
    {
        foreach (string f in found)
        {
            Host.Touch(Find("PlayerObj/search"), Find("RoomList/Room1/" + f));
        }
        Click("Canvas/bt_search");
        Wait(s);
        return Find("Canvas/sealist/content").transform;
    }

    static string Entry(Transform content, int i)
    {
        return content.GetChild(i).Find("name").GetComponent<Text>().text;
    }

    [Fact]
    public void Job08_Move()
    {
        Load("Room1Scene");
        // the first step on the floor sets the ground speed
        Host.Run(1);
        Press("bt_right");
        // Running right gives speed 6, sets isFlip and turns the sprite to localScale -1; left
        // gives -6 and scale 1.
        Assert.Equal(6f, Pc.rb.velocity.x, 3);
        Assert.True(Pc.isFlip);
        Assert.Equal(-1f, Player.transform.localScale.x);
        Assert.True(Pc.animator.GetBool("isRun"));
        Host.Release(Find("Canvas/bt_right"));
        Press("bt_left");
        Assert.Equal(-6f, Pc.rb.velocity.x, 3);
        Assert.False(Pc.isFlip);
        Assert.Equal(1f, Player.transform.localScale.x);
        Host.Release(Find("Canvas/bt_left"));
        Host.Run(1);
        Assert.Equal(0f, Pc.rb.velocity.x);
        Assert.False(Pc.animator.GetBool("isRun"));
    }

    [Fact]
    public void Move_BlockedWhileAttackingSearchingClimbing()
    {
        // Each state that should block walking is started on a freshly loaded scene, so one state
        // cannot carry over into the next check.
        Action[] starts = { () => Press("bt_attack"), () => Click("Canvas/bt_search"), () => Pc.OnLadder(0, 0, 4, false) };
        foreach (Action start in starts)
        {
            Load("Room1Scene");
            start();
            Press("bt_right");
            Host.Run(1);
            Assert.Equal(0f, Pc.rb.velocity.x);
        }
    }

    [Fact]
    public void Job09_JumpAndLand()
    {
        Load("Room1Scene");
        GameObject ground = Find("PlayerObj/ground");
        GameObject floor = GameObject.Find("floor");
        Press("bt_jump");
        Assert.Equal(8f, Pc.rb.velocity.y);
        Assert.True(Pc.isJumping && Pc.animator.GetBool("isJump"));
        // Leaving the floor and touching it again ends the jump and plays the landing sound,
        // clip6.
        Host.Leave(ground, floor);
        Host.Run(1);
        Host.Touch(ground, floor);
        Host.Run(2);
        Assert.False(Pc.isJumping || Pc.animator.GetBool("isJump"));
        Assert.Equal("clip6", Clip("PlayerObj"));
        Pc.rb.velocity = Vector2.zero;
        // With the ground sensor off the floor, the jump button does nothing, so there is no jump
        // in the air.
        Host.Leave(ground, floor);
        Press("bt_jump");
        Assert.False(Pc.isJumping);
        Assert.Equal(0f, Pc.rb.velocity.y);
    }

    [Fact]
    public void Job10_Attack()
    {
        Load("Room1Scene");
        Press("bt_attack");
        Assert.True(Pc.isAcking);
        Assert.True(Pc.animator.GetCurrentAnimatorStateInfo(0).IsName("player_dh_ack1"));
        Assert.Equal("clip4", Clip("PlayerObj"));
        Wait(0.6f);
        Assert.False(Pc.isAcking || Pc.animator.GetBool("isAck"));

        Pc.SetWuQi(1);
        // One knife hit on a box lowers wear from 100 to 95.
        Target(Find("PlayerObj/wq1/ack"));
        Attack();
        Assert.Equal(95, Get<Wuqi_dollar>("PlayerObj/wq1").worn);

        Pc.SetWuQi(2);
        Press("bt_attack");
        // After 0.3 seconds exactly one bullet exists, and 5 steps later it is 2 units further
        // left, 0.4 per step.
        Wait(0.3f);
        Bullet b = Assert.Single(Host.Active<Bullet>());
        float x = b.transform.position.x;
        Host.Run(5);
        Assert.Equal(x - 2, b.transform.position.x, 3);
        Assert.Equal(5, Get<Wuqi_gun>("PlayerObj/wq2").bullet);
        Assert.Equal("clip3", Clip("PlayerObj/wq2/msound"));
    }

    [Fact]
    public void Knife_WornOnlyByHits_BreaksAtZero()
    {
        Load("Room1Scene");
        Pc.SetWuQi(1);
        Wuqi_dollar knife = Get<Wuqi_dollar>("PlayerObj/wq1");
        Attack();
        Assert.Equal(100, knife.worn);
        // At wear 5 a single hit brings the knife to 0; it then breaks, leaving no weapon, no bag
        // entry and no equipment button.
        knife.worn = 5;
        Target(Find("PlayerObj/wq1/ack"));
        Attack();
        Assert.Equal(0, knife.worn);
        Assert.Equal(0, Pi.ackNum);
        Assert.False(knife.gameObject.activeSelf);
        Assert.Empty(Bag.mwpList);
        Assert.Null(Find("Canvas/group_zb/bt_dollar(Clone)"));
    }

    [Fact]
    public void Gun_BulletGoesOnHit_ClicksEmpty()
    {
        Load("Room1Scene");
        Pc.SetWuQi(2);
        Attack();
        // A bullet that touches a box is gone one step later.
        Target(Assert.Single(Host.Active<Bullet>()).gameObject);
        Host.Run(1);
        Assert.Empty(Host.Active<Bullet>());
        // With no bullets the attack fires nothing and plays the empty sound, clip2.
        Get<Wuqi_gun>("PlayerObj/wq2").bullet = 0;
        Attack();
        Assert.Empty(Host.Active<Bullet>());
        Assert.Equal("clip2", Clip("PlayerObj/wq2/msound"));
    }

    [Fact]
    public void Job11_SearchAndPickUp()
    {
        Load("Room1Scene");
        Get<Wuping>("RoomList/Room1/wp0").battery = 30;
        // After 1.2 seconds only the bread is listed and the key appears 0.6 seconds later, so
        // results are added one at a time as the search goes on.
        Transform content = Search(1.2f, "key", "wp0");
        Assert.True(Pc.isSearching);
        Assert.Equal(1, content.childCount);
        Assert.Equal("面包", Entry(content, 0));
        Wait(0.6f);
        Assert.Equal(2, content.childCount);
        Assert.Equal("铁钥匙", Entry(content, 1));
        // The first button is clicked twice because picking the bread removes its row and the
        // key's row moves up to index 0.
        Click(content.GetChild(0).Find("bt_sq").gameObject);
        Click(content.GetChild(0).Find("bt_sq").gameObject);
        Assert.Equal(0, content.childCount);
        Assert.Equal("0", Assert.Single(Bag.mwpList).Wps);
        // The battery value set on the room object is carried into the bag entry when it is picked
        // up.
        Assert.Equal(30, Bag.mwpList[0].Battery);
        Assert.Equal(1234, Assert.Single(Bag.mkeyList).PassWord);
        Assert.Null(Find("RoomList/Room1/wp0"));
        Assert.Null(Find("RoomList/Room1/key"));
        Click("Canvas/sealist/bt_close1");
        Assert.False(Pc.isSearching || Pc.animator.GetBool("isSearch"));
        Assert.False(Find("Canvas/sealist").activeSelf);
        Assert.False(Find("PlayerObj/search").activeSelf);
    }

    [Fact]
    public void Pickup_RefusedWhenBagFull()
    {
        Load("Room1Scene");
        // Twenty entries fill the bag, so the pickup must leave the bag, the search row and the
        // room object unchanged.
        for (int i = 0; i < 20; i++)
        {
            Bag.AddWp(new Ewuping("1", "木块", ""));
        }
        Transform content = Search(0.7f, "wp0");
        Click(content.GetChild(0).Find("bt_sq").gameObject);
        Assert.Equal(20, Bag.mwpList.Count);
        Assert.Equal(1, content.childCount);
        Assert.NotNull(Find("RoomList/Room1/wp0"));
    }
}
