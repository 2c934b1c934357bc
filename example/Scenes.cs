/*
 * The engine's scenes, built in code as the editor would hold them: only the objects and names that
 * the scripts look up or are wired to. Objects start in the order they are made here, so the
 * player comes before the Canvas and mmp comes last, after every object its save restores.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each scene name to the method that builds its objects.
    /// </summary>
    public static void Register()
    {
        Host.Scenes["AntiScene"] = AntiScene;
        Host.Scenes["MainScene"] = MainScene;
        Host.Scenes["Room1Scene"] = Room1Scene;
    }

    static void AntiScene()
    {
        // A bare object named AntiAddictionApi carries TestAntiAddiction; Uanti gets its two
        // buttons wired as fields.
        new GameObject("AntiAddictionApi").AddComponent<TestAntiAddiction>();
        Uanti ua = Add<Uanti>("anti", null);
        ua.bt_play = Bt("bt_play", ua.gameObject, "开始游戏");
        ua.bt_close = Bt("bt_close", ua.gameObject, "关闭");
    }

    static void MainScene()
    {
        StartGame sg = Add<StartGame>("start", null);
        GameObject p = sg.gameObject;
        sg.bt_play = Bt("bt_play", p, "新游戏");
        // bt_continue and text_loading start inactive, so GameObject.Find, and with it the
        // console's commands, can't see them until a script activates them.
        sg.bt_continue = Bt("bt_continue", p, "继续游戏", false);
        sg.bt_qq = Bt("bt_qq", p, "加入群聊");
        sg.bt_exit = Bt("bt_exit", p, "退出游戏");
        sg.text_loading = Tx("text_loading", p, false);
    }

    static void Room1Scene()
    {
        GameObject floor = Box("floor", null, false);
        // The floor's collider is solid and tagged entity, the tag that IsGround's trigger
        // handlers check, so the player's ground child counts it as ground.
        floor.tag = "entity";
        floor.transform.position = new Vector3(0, -1, 0);

        // The player, with the animator states that the scripts and their events rely on.
        GameObject player = Box("PlayerObj", null, false);
        player.tag = "Player";
        Rigidbody2D rb = player.AddComponent<Rigidbody2D>();
        rb.gravityScale = 2;
        Animator an = player.AddComponent<Animator>();
        an.AddState("player_dh_zc", 1f);
        // One attack state per pass: ackNum 0, 1 and 2 are paired with player_dh_ack1,
        // player_dh_ack2 and player_dh_ack3 through the isAck transition.
        for (int i = 1; i <= 3; i++)
        {
            an.AddState("player_dh_ack" + i, 0.5f, "StartAck", 0.5f);
            an.AddTransition("isAck", "ackNum", i - 1, "player_dh_ack" + i);
        }
        an.AddState("player_dh_die", 1f, "Restart", 1f);
        an.AddState("player_dh_pa_zc", 1f);
        PlayerInfo pi = player.AddComponent<PlayerInfo>();
        pi.hp = 100;
        pi.hungry = 100;
        pi.thirsty = 100;
        // roomid_now 1 matches Room1, the room left active under RoomList below.
        pi.roomid_now = 1;
        PlayerControl pc = player.AddComponent<PlayerControl>();
        pc.moveSpeed = 300;
        pc.jumpForce = 8;
        pc.searchTime = 0.5f;
        pc.rb = rb;
        pc.animator = an;
        pc.pm1 = new PhysicsMaterial2D();
        pc.pm2 = new PhysicsMaterial2D();
        player.AddComponent<AudioSource>();
        pc.msd = player.AddComponent<Msound>();

        // ground and search are trigger children. search gets its tag and its Msea while still
        // active and is then hidden, so the Msea exists but its object stays off until something
        // shows it.
        pc.ground = Box("ground", player, true);
        pc.ground.AddComponent<IsGround>();
        pc.search = Box("search", player, true);
        pc.search.tag = "search";
        Msea msea = pc.search.AddComponent<Msea>();
        pc.search.SetActive(false);
        pc.wq1 = Go("wq1", player, false);
        pc.wq1.AddComponent<Wuqi_dollar>().worn = 100;
        // The dollar weapon's ack child is a trigger Mack with harm 10, which hurts whatever
        // tagged behurt, or the player, enters it.
        Box("ack", pc.wq1, true).AddComponent<Mack>().harm = 10;
        pc.wq2 = Go("wq2", player, false);
        // The gun starts with six bullets, a hidden lamp, tx_gun particles and its own msound
        // child with Msound.
        Wuqi_gun gun = pc.wq2.AddComponent<Wuqi_gun>();
        gun.bullet = 6;
        gun.lamp = Go("lamp", pc.wq2, false);
        Add<ParticleSystem>("tx_gun", pc.wq2);
        Add<AudioSource>("msound", pc.wq2).gameObject.AddComponent<Msound>();
        pc.fl = Go("fl", player, false);
        Flashlight fl = pc.fl.AddComponent<Flashlight>();
        // lamp1 and lamp2 are active themselves but stay unseen while fl is off, and fl starts
        // inactive.
        fl.lamp1 = Go("lamp1", pc.fl);
        fl.lamp2 = Go("lamp2", pc.fl);
        fl.battery = 100;

        // Canvas and every UI group below are made after the player; group_operation is kept so it
        // can be handed to the switch in Room1.
        GameObject canvas = Go("Canvas", null);
        GameObject group_op = Go("group_operation", canvas);
        Add<Usubtitle>("subtitle", canvas);

        Upause up = Add<Upause>("pauseMain", canvas);
        // The pause panel and its four buttons start hidden, and bt_end is hidden even inside it;
        // bt_pause sits outside the panel, so it stays reachable.
        GameObject pause = Go("pause", up.gameObject, false);
        up.bt_home = Bt("bt_home", pause, "返回主页");
        up.bt_continue = Bt("bt_continue", pause, "继续游戏");
        up.bt_save = Bt("bt_save", pause, "保存并退出");
        up.bt_end = Bt("bt_end", pause, "删除存档", false);
        up.bt_pause = Bt("bt_pause", up.gameObject, "暂停");

        Ukey uk = Add<Ukey>("group_key", canvas);
        GameObject keylist = Go("keylist", uk.gameObject, false);
        uk.content = Go("content", keylist);
        uk.bt_close = Bt("bt_close", keylist, "关闭");
        // Three sprites, named key0, key1 and key2.
        uk.sprites = Assets<Sprite>("key", 3);

        Uinfo ui = Add<Uinfo>("group_info", canvas);
        ui.text_hp = Tx("text_hp", ui.gameObject);
        ui.text_hu = Tx("text_hu", ui.gameObject);
        // Uinfo's three texts start empty; GameSaveManager calls its XsInfo at the end of a load.
        ui.text_th = Tx("text_th", ui.gameObject);

        // The bag is child 0 of mwp; its button sits outside it and is wired as in the editor.
        pc.mwpobj = Go("mwp", canvas);
        // Mwp and Backpack share the mwp object, which is where GameSaveManager later finds Mwp
        // under Canvas.
        pc.mwpobj.AddComponent<Mwp>();
        Backpack bp = pc.mwpobj.AddComponent<Backpack>();
        GameObject bag = Go("bag", pc.mwpobj, false);
        bp.content = Go("content", bag);
        bp.text_num = Tx("text_num", bag);
        bp.text_name = Tx("text_name", bag);
        bp.text_about = Tx("text_about", bag);
        bp.bt_use = Bt("bt_use", bag, "使用");
        bp.bt_dis = Bt("bt_dis", bag, "丢弃");
        bp.bt_close = Bt("bt_close", bag, "关闭");
        bp.player = player;
        // Eleven sprites, wp0 to wp10.
        bp.sprites = Assets<Sprite>("wp", 11);
        // This button is wired by hand: a click shows the bag, then calls reWpList and
        // setDataByMwp, in that order.
        Bt("bt_bag", pc.mwpobj, "背包").GetComponent<Button>().onClick.AddListener(delegate
        {
            bag.SetActive(true);
            bp.reWpList();
            bp.setDataByMwp();
        });

        pc.group_zb = Go("group_zb", canvas);
        // The search list hangs on the Canvas but belongs to the player's Msea and starts hidden;
        // Msea.seaItems shows it, and closeOldItems hides it again.
        msea.sealist = Go("sealist", canvas, false);
        msea.content = Go("content", msea.sealist);
        pc.bt_close1 = Bt("bt_close1", msea.sealist, "关闭");
        pc.bt_left = Bt("bt_left", canvas, "左");
        pc.bt_right = Bt("bt_right", canvas, "右");
        pc.bt_jump = Bt("bt_jump", canvas, "跳跃");
        pc.bt_attack = Bt("bt_attack", canvas, "攻击");
        pc.bt_search = Bt("bt_search", canvas, "搜索");
        pc.bt_up = Bt("bt_up", canvas, "上", false);

        Umakegroup mg = Add<Umakegroup>("group_make", canvas);
        mg.bt_make = Bt("bt_make", mg.gameObject, "制造");
        // makelist starts hidden, and both makers sit inside it.
        mg.makelist = Go("makelist", mg.gameObject, false);
        mg.bt_close = Bt("bt_close", mg.makelist, "关闭");
        Umakeladder ml = Add<Umakeladder>("makeladder", mg.makelist);
        // The ladder texts start with fixed wording instead of the empty default.
        ml.text_m = Tx("text_m", ml.gameObject, true, "4级梯子");
        ml.text_n = Tx("text_n", ml.gameObject, true, "需求:木块×6");
        ml.bt_m = Bt("bt_m", ml.gameObject, "制造梯子");
        ml.bt_a = Bt("bt_a", ml.gameObject, "升级");
        ml.bt_l = Bt("bt_l", ml.gameObject, "降级");
        Umakemore mm = Add<Umakemore>("makemore", mg.makelist);
        mm.bt_m = Bt("bt_makemore", mm.gameObject, "制造药品");
        mm.wpname = "wp9";
        // needwps and neednum pair by index: one of item "0" and one of item "2" make wp9.
        mm.needwps = new string[] { "0", "2" };
        mm.neednum = new int[] { 1, 1 };

        // The restart group starts hidden, and PlayerInfo keeps it as ure.
        Urestart ur = Add<Urestart>("group_restart", canvas, false);
        ur.bt_home = Bt("bt_home", ur.gameObject, "返回主页");
        ur.bt_continue = Bt("bt_continue", ur.gameObject, "看广告复活");
        pi.ure = ur.gameObject;

        // Room1: a door locked by its switch, the switch's key and one item. Room2 starts hidden.
        GameObject roomList = Go("RoomList", null);
        // Only Room1 starts active; GameSaveManager saves and restores each room's active flag, so
        // a load can bring Room2 back shown.
        GameObject room1 = Go("Room1", roomList);
        Go("Room2", roomList, false);
        GameObject sw = Box("switch", room1, true);
        // These are world positions, which GameSaveManager also saves and restores as world
        // positions.
        sw.transform.position = new Vector3(3, 0, 0);
        Mswitch ms = sw.AddComponent<Mswitch>();
        ms.group_op = group_op;
        ms.namestr = "门";
        // The switch's password 1234 equals the key's; a password of 0 would mean unlocked.
        ms.passWord = 1234;
        Add<AudioSource>("msound", sw).gameObject.AddComponent<Msound>();
        GameObject door = Box("door", room1, true);
        door.transform.position = new Vector3(5, 0, 0);
        Door d = door.AddComponent<Door>();
        d.men1 = Go("men1", door);
        // men1 is shown and men2 hidden at the start; the door refers to the switch object and to
        // room id 2.
        d.men2 = Go("men2", door, false);
        d.mswitch = sw;
        d.roomid_in = 2;
        d.doorv3 = new Vector3(-6, 0, 0);
        // The key's collider is solid, unlike the trigger colliders of the switch and the door.
        GameObject key = Box("key", room1, false);
        key.transform.position = new Vector3(-2, 0, 0);
        Key k = key.AddComponent<Key>();
        k.keyName = "铁钥匙";
        k.passWord = 1234;
        // Loaded from Resources Wp/wp0 and renamed to drop the "(Clone)" suffix that Instantiate
        // adds, so a load matches it among Room1's children by the plain name wp0.
        GameObject wp = Object.Instantiate(Resources.Load<GameObject>("Wp/wp0"), room1.transform);
        wp.name = "wp0";
        wp.transform.position = new Vector3(-3, 0, 0);

        GameObject mmp = Go("mmp", null);
        // Seven clips, clip0 to clip6, which Msound plays by index.
        mmp.AddComponent<GameSoundManager>().clips = Assets<AudioClip>("clip", 7);
        mmp.AddComponent<GameSaveManager>();

        // The player stands on the floor.
        Host.Touch(pc.ground, floor);
    }

    /// <summary>
    /// The object is parented first and moved to its parent's origin, and its active flag is set
    /// last; components that callers add go on after that.
    /// </summary>
    static GameObject Go(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Works as Go does, then adds one component T to the new object and returns it.
    /// </summary>
    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    // A button with its label as child 0.
    static GameObject Bt(string name, GameObject parent, string label, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<Button>();
        // It is made on a new object with no children, so the label Text is child 0, which is
        // where Program.Show reads button labels.
        Add<Text>("Text", go).text = label;
        return go;
    }

    /// <summary>
    /// The Text sits on the object itself rather than on a child and is empty by default; Show
    /// skips empty texts.
    /// </summary>
    static GameObject Tx(string name, GameObject parent, bool active = true, string text = "")
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject Box(string name, GameObject parent, bool trigger)
    {
        // Always active; trigger decides whether the collider is a trigger or solid.
        GameObject go = Go(name, parent);
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    // Blank placeholder assets named name0, name1, ...
    static T[] Assets<T>(string name, int n) where T : Object, new()
    {
        // With n of 0 the result is an empty array.
        T[] a = new T[n];
        for (int i = 0; i < n; i++)
        {
            a[i] = new T { name = name + i };
        }
        return a;
    }
}
