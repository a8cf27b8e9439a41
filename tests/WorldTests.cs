/*
 * Exercises HUD, camera, name-tag, item, floor, scene-return and lifetime components by setting
 * the static variableManage fields, building objects through the Game helpers, advancing time and
 * asserting on transforms, colours, audio, health and which objects survive. The components under
 * test read variableManage fields such as myTeamID, stageNo and currentHealth, so each test sets
 * the ones it needs before its first Run. Touches pass a trigger collider built with Box together
 * with the target's collider, and an optional third argument selects "Stay" or "Exit" instead of
 * the default.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Game
{
    /// <summary>
    /// Builds an object carrying only component V and returns that component.
    /// </summary>
    static V Add<V>(string name, Vector3 pos) where V : Component => Obj(name, pos, typeof(V)).GetComponent<V>();
    static Vector3 V3(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// Returns the new collider so it can be passed straight to UnityHost.Touch.
    /// </summary>
    static Collider Box(GameObject g, bool trigger = false) { var c = g.AddComponent<BoxCollider>(); c.isTrigger = trigger; return c; }
    /// <summary>
    /// Goes online and passes PhotonNetwork.player.ID as the player's second argument.
    /// </summary>
    static GameObject Me(Vector3 pos) { Online(); return Player(1, PhotonNetwork.player.ID, pos); }

    [Fact]
    public void Job11_hud_frame_icon_banner_blink_heart()
    {
        variableManage.myTeamID = 2; variableManage.characterNo = 3; variableManage.stageNo = 2;
        var waku = Obj("waku", Vector3.zero, typeof(Image), typeof(charawaku), typeof(blueWakuScr));
        // The icons start inactive, so the assertion shows which one the frame script switched on.
        var icons = new[] { "reimu", "udonge", "sakuya", "nitori" }.Select(n =>
        {
            var g = new GameObject(n); g.SetActive(false); g.transform.SetParent(waku.transform); return g.AddComponent<Image>();
        }).ToArray();
        var cw = waku.GetComponent<charawaku>();
        cw.reimu = icons[0]; cw.udonge = icons[1]; cw.sakuya = icons[2]; cw.nitori = icons[3];
        var banner = Add<gamestarttext>("banner", V3(-35, 5, 0));
        var blink = Obj("blink", Vector3.zero, typeof(Text), typeof(clicktostarttenmetu));
        blink.GetComponent<clicktostarttenmetu>().tenmetuSwitch = true;
        var text = blink.GetComponent<Text>();
        var heart = Add<heartRot>("heart", Vector3.zero);
        Run(10 / 60f);
        // For team 2 the frame turns (1, 0.18, 0). With characterNo 3, only the icon at index 2
        // ends up active.
        Assert.Equal(new Color(1.0f, 0.18f, 0.0f, 1.0f), waku.GetComponent<Image>().color);
        Assert.Equal(new[] { false, false, true, false }, icons.Select(i => i.gameObject.activeSelf));
        Assert.Equal(V3(-56, 28, 0), waku.transform.localPosition);
        // The banner starts at x −35 and has reached x 0 after a sixth of a second.
        Assert.Equal(V3(0, 5, 0), banner.transform.position);
        Assert.False(text.enabled);
        // The blinking text is off at 10/60 s and back on at 15/60 s. By then the heart has turned
        // 24 degrees.
        Run(5 / 60f);
        Assert.True(text.enabled);
        Assert.Equal(Quaternion.Euler(0, 0, 2 * 12), heart.transform.rotation);
        // The banner still exists at 3.95 s and is gone at 4.05 s.
        Run(3.7f);
        Assert.NotNull(Find("banner"));
        Run(0.1f);
        Assert.Null(Find("banner"));
    }

    [Fact]
    public void Job12_camera_follows_camPos_then_watches_dead_player()
    {
        var p = Obj("player", V3(0, 1, 0));
        // camPos sits 3 above and 6 behind the player, so after the player moves to x 10 the
        // camera lands at (10, 4, −6).
        var camPos = Obj("camPos", V3(0, 4, -6)); camPos.transform.SetParent(p.transform);
        camPos.transform.rotation = Quaternion.Euler(20, 0, 0);
        var cam = Add<cameraScr>("cam", Vector3.zero);
        cam.parent = p; cam.camPos = camPos;
        Run(0.1f);
        p.transform.position = V3(10, 1, 0);
        Run(0.1f);
        Assert.Same(p.transform, cam.transform.parent);
        Assert.Equal(V3(10, 4, -6), cam.transform.position);
        Assert.Equal(Quaternion.Euler(20, 0, 0), cam.transform.rotation);
        // Zero health detaches the camera. It keeps its position and turns toward the player at
        // (10, 1, 5), a direction of (0, −3, 11).
        variableManage.currentHealth = 0;
        Run(0.1f);
        p.transform.position = V3(10, 1, 5);
        Run(0.1f);
        Assert.Null(cam.transform.parent);
        Assert.Equal(V3(10, 4, -6), cam.transform.position);
        Assert.Equal(V3(0, -3, 11).normalized, cam.transform.forward);
    }

    [Fact]
    public void Job13_name_tags_face_camera_in_team_colour()
    {
        variableManage.myTeamID = 1; variableManage.stageNo = 2;
        var cam = Obj("cam", Vector3.zero, typeof(Camera)); cam.tag = "MainCamera";
        // Each tag copies this camera rotation exactly.
        cam.transform.rotation = Quaternion.Euler(30, 45, 0);
        var tags = new[] { (1, "Ann"), (2, "Bob") }.Select(t =>
        {
            var p = Player(t.Item1, 5, Vector3.zero, 0, t.Item2);
            var tag = Add<rotateCamera>("tag", Vector3.zero); tag.transform.SetParent(p.transform);
            tag.nameText = Add<Text>("name", Vector3.zero);
            return tag;
        }).ToArray();
        var lift = Add<moveblockScr>("lift", Vector3.zero);
        lift.movedir = movedir.y;
        // The lift trigger touches Bob's player collider before the first frame.
        UnityHost.Touch(Box(lift.gameObject, true), tags[1].GetComponentInParent<Collider>());
        Run(0.1f);
        Assert.Equal(Quaternion.Euler(30, 45, 0), tags[0].transform.rotation);
        Assert.Equal(new[] { "Ann", "Bob" }, tags.Select(t => t.nameText.text));
        // A same-team name shows cyan, and the other team's shows (1, 46/255, 0).
        Assert.Equal(new Color(0f, 1f, 1f, 1f), tags[0].nameText.color);
        Assert.Equal(new Color(1, 46f / 255f, 0, 1), tags[1].nameText.color);
        Assert.True(tags[1].gameObject.activeSelf);
        // At stageNo 2 both tags stay active. After switching to 0, only Bob's tag is hidden.
        variableManage.stageNo = 0;
        Run(0.1f);
        Assert.True(tags[0].gameObject.activeSelf);
        Assert.False(tags[1].gameObject.activeSelf);
    }

    static itemScr NewItem(Item kind, float deleteTime = 30)
    {
        // The prefab is created only on first use and reused afterwards. The default deleteTime of
        // 30 keeps the item alive for a whole test.
        var pf = (GameObject)Resources.Load("Misc/item") ?? Prefab("Misc/item", typeof(itemScr), typeof(SphereCollider));
        pf.tag = "item";
        var it = Object.Instantiate(pf).GetComponent<itemScr>();
        it.item = kind; it.deleteTime = deleteTime;
        return it;
    }

    [Fact]
    public void Job22_local_player_takes_heal_bomb_speed()
    {
        Battle();
        var p = Me(Vector3.zero);
        var search = Obj("itemsearch", Vector3.zero, typeof(AudioSource), typeof(itemGet));
        search.transform.SetParent(p.transform);
        var get = search.GetComponent<itemGet>();
        get.itemget = new AudioClip(); get.healget = new AudioClip();
        variableManage.currentHealth = 1;
        p.GetComponent<weaponManage>().bombNum = 0;
        Run(0.1f);
        // The item order fixes the sound order: none heals and plays healget, while bomb and speed
        // play itemget.
        var items = new[] { NewItem(Item.none), NewItem(Item.bomb), NewItem(Item.speed) };
        var trigger = Box(search, true);
        foreach (var it in items) UnityHost.Touch(trigger, it.GetComponent<Collider>());
        Run(0.1f);
        // Health rises from 1 to 2, bombs from 0 to 3 and speed to 12. Every picked-up item is
        // destroyed.
        Assert.Equal(2, variableManage.currentHealth);
        Assert.Equal(3, p.GetComponent<weaponManage>().bombNum);
        Assert.Equal(12, p.GetComponent<characterMove>().speed);
        Assert.Equal(new[] { get.healget, get.itemget, get.itemget }, search.GetComponent<AudioSource>().played);
        Assert.Equal(1, Count("Effect/healEffect"));
        Assert.Equal(2, Count("Effect/itemGet"));
        Assert.All(items, i => Assert.True(i == null));
    }

    [Fact]
    public void Job22_itemScr_times_out_and_ignores_shots()
    {
        Battle();
        var fast = NewItem(Item.bomb, 1);
        var slow = NewItem(Item.none);
        Run(0.1f);
        // Stay touches from objects tagged "shot" or "udongeskill" leave the item in place. Only
        // "Player" removes it and spawns the single heal effect.
        foreach (var t in new[] { "shot", "udongeskill", "Player" })
        {
            var g = Obj(t, Vector3.zero); g.tag = t;
            UnityHost.Touch(Box(g, true), slow.GetComponent<Collider>(), "Stay");
            Run(0.1f);
            Assert.Equal(t == "Player", slow == null);
        }
        Assert.Equal(1, Count("Effect/healEffect"));
        // fast, with deleteTime 1, survives to 0.4 s and is gone by 1.2 s.
        Assert.NotNull(fast);
        Run(0.8f);
        Assert.True(fast == null);
    }

    [Fact]
    public void Job23_floors_belt_damage_lift_needle_groundcheck()
    {
        var me = Me(V3(0, 1, 0));
        var body = me.GetComponent<Rigidbody>();
        var belt = Add<beltfloor>("belt", Vector3.zero);
        belt.direction = Direction.east; belt.gameObject.AddComponent<MeshRenderer>();
        var dmg = Add<damagefloor>("dmg", V3(5, 0, 0));
        var lift = Add<moveblockScr>("lift", V3(0, 0, 9));
        lift.movedir = movedir.y;
        var ball = Add<needleBall>("ball", V3(20, 0, 0));
        ball.gameObject.AddComponent<Rigidbody>(); ball.shotPower = 5;
        Box(Obj("ground", V3(30, 0, 0))).tag = "ground";
        var gc = Obj("gc", V3(30, 3, 0), typeof(AudioSource), typeof(GroundCheck), typeof(Rigidbody));
        Run(0.5f);
        // The belt texture has scrolled 1.5 on y after 0.5 s. A belt facing east then sets the
        // player's velocity to (3, 0, 0).
        Assert.Equal(1.5f, belt.GetComponent<Renderer>().material.mainTextureOffset.y, 3);
        UnityHost.Touch(Box(belt.gameObject, true), me.GetComponent<Collider>());
        Assert.Equal(V3(3, 0, 0), body.velocity);
        // The damage floor has dropped to y −0.6, and the needle ball is rolling at speed 5.
        Assert.Equal(-0.6f, dmg.transform.position.y);
        Assert.Equal(5, ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
        // Entering the lift's trigger parents the player to the lift, whose height follows
        // sin(time) × 4. Exiting the trigger clears the parent again.
        UnityHost.Touch(Box(lift.gameObject, true), me.GetComponent<Collider>());
        Run(0.5f);
        Assert.Same(lift.transform, me.transform.parent);
        Assert.Equal(Mathf.Sin(Time.time) * 4, lift.transform.position.y, 4);
        UnityHost.Touch(lift.GetComponent<Collider>(), me.GetComponent<Collider>(), "Exit");
        Assert.Null(me.transform.parent);
        var g = gc.GetComponent<GroundCheck>();
        // The checker starts 3 units above the ground and reports not grounded.
        Assert.False(g.gndChk);
        // Lowered to 0.9 while moving, it reports grounded and plays audio twice. Once its
        // velocity is zero, the audio stops.
        gc.transform.position = V3(30, 0.9f, 0);
        gc.GetComponent<Rigidbody>().velocity = V3(1, 0, 0);
        UnityHost.Run(0.2f, 0.02f);
        Assert.True(g.gndChk);
        Assert.True(gc.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(2, gc.GetComponent<AudioSource>().played.Count);
        gc.GetComponent<Rigidbody>().velocity = Vector3.zero;
        UnityHost.Run(0.1f, 0.02f);
        Assert.False(gc.GetComponent<AudioSource>().isPlaying);
        // The needle ball hits with a solid collider and the damage floor with a trigger. Each one
        // drops health to 0, the second time from 2.
        UnityHost.Touch(Box(ball.gameObject), me.GetComponent<Collider>());
        Assert.Equal(0, variableManage.currentHealth);
        variableManage.currentHealth = 2;
        UnityHost.Touch(Box(dmg.gameObject, true), me.GetComponent<Collider>());
        Assert.Equal(0, variableManage.currentHealth);
    }

    [Fact]
    public void Job23_needleBall_rolls_any_way()
    {
        var balls = Enumerable.Range(0, 6).Select(i =>
        {
            var b = Add<needleBall>("ball", Vector3.zero); b.gameObject.AddComponent<Rigidbody>(); b.shotPower = 5;
            return b.GetComponent<Rigidbody>();
        }).ToArray();
        Run(0.02f);
        // All six balls roll faster than 4 after 0.02 s. At least one heads toward positive x or
        // z, so the direction is not fixed.
        Assert.All(balls, b => Assert.True(b.velocity.magnitude > 4));
        Assert.Contains(balls, b => b.velocity.x > 0 || b.velocity.z > 0);
    }

    [Fact]
    public void Job26_returnTitle_disconnects_and_menu_connects_again()
    {
        // Registers a builder for "mainMenu" so the scene load has content to show.
        UnityHost.scenes["mainMenu"] = MainMenuScene.Build;
        Online();
        var rt = Add<returnTitle>("returnTitle", Vector3.zero);
        Run(0.1f);
        // Input stays locked while the return screen is up. Pressing Return unlocks it, leaves the
        // room, loads "mainMenu" and destroys this object.
        Assert.True(variableManage.controlLock);
        UnityHost.Press(KeyCode.Return);
        UnityHost.Step();
        Assert.False(variableManage.controlLock);
        Assert.Null(PhotonNetwork.room);
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Assert.True(rt == null);
        // Within 0.2 s the menu is back in the lobby and shows the name-entry UI.
        Run(0.2f);
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.connectionStateDetailed);
        Assert.NotNull(Find("playerNameEnterUI"));
    }

    [Fact]
    public void Job27_lifetimes()
    {
        Add<destroy_block>("block", Vector3.zero).destroyTime = 3;
        Add<destroyonly>("once", Vector3.zero);
        var parent = Obj("parent", V3(5, 0, 0));
        var smoke = Add<smokePos0Scr>("smoke", V3(9, 9, 9));
        smoke.transform.SetParent(parent.transform);
        Run(1.9f);
        parent.transform.position = V3(7, 1, 0);
        Run(0.2f);
        // The smoke ignores its own start at (9, 9, 9) and takes its parent's position.
        Assert.Equal(V3(7, 1, 0), smoke.transform.position);
        // At 2.1 s the destroyonly object is gone, while the block with destroyTime 3 lasts until
        // past 3 s.
        Assert.Null(Find("once"));
        Assert.NotNull(Find("block"));
        Run(1);
        Assert.Null(Find("block"));
        // The smoke still exists at 9.9 s and is gone by 10.1 s.
        Run(6.8f);
        Assert.NotNull(Find("smoke"));
        Run(0.2f);
        Assert.Null(Find("smoke"));
    }
}
