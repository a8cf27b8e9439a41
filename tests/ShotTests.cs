/*
 * Drives the shot, time-stop field, shield and udonge components through simulated time and
 * collider touches, then checks positions, velocities, outgoing network calls and which objects
 * remain. Every test that fires a shot first calls Online or Battle and then ShotPrefab, because
 * Fire loads "Shot/ball" by path. Hit passes both objects' colliders to UnityHost.Touch, so each
 * argument must carry a Collider. Tests read PhotonCloud.sent right after the step that should
 * have produced a call.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShotTests : Game
{
    // The shot prefab "Shot/ball" (speed 10, child spheres s1/s2) and its hit effect "Effect/hit".
    static void ShotPrefab()
    {
        var p = Prefab("Shot/ball", typeof(Rigidbody), typeof(SphereCollider), typeof(shotobjScr));
        p.tag = "shot";
        var s = p.GetComponent<shotobjScr>();
        s.speed = 10; s.shotcolparticlename = "Effect/hit";
        // The two child spheres are kept on the script so the tests can check that both are
        // deactivated once the shot is spent.
        s.sph1 = Child("s1", p.transform, typeof(SphereCollider)).GetComponent<SphereCollider>();
        s.sph2 = Child("s2", p.transform, typeof(SphereCollider)).GetComponent<SphereCollider>();
        Prefab("Effect/hit", typeof(shotcolparticle));
    }

    /// <summary>
    /// With no component types the child is an empty object, as Udonge uses for the turret.
    /// </summary>
    static GameObject Child(string name, Transform parent, params System.Type[] types)
    {
        var g = new GameObject(name, types);
        g.transform.SetParent(parent);
        return g;
    }

    /// <summary>
    /// The shot spawns at the origin with identity rotation, so the velocity checks below read
    /// along +z.
    /// </summary>
    static shotobjScr Fire(int team, int pid, int chara)
    {
        var s = Object.Instantiate((GameObject)Resources.Load("Shot/ball"), Vector3.zero, Quaternion.identity).GetComponent<shotobjScr>();
        s.teamID = team; s.pnPID = pid; s.charaID = chara;
        return s;
    }

    /// <summary>
    /// Both arguments must have a Collider, or GetComponent returns null for that side of the
    /// touch.
    /// </summary>
    static void Hit(Component a, GameObject b) => UnityHost.Touch(a.GetComponent<Collider>(), b.GetComponent<Collider>());

    /// <summary>
    /// With actiontime 0.5 and stoptime 1.5, the pause the tests expect lasts 1.5 − 0.5 = 1 second
    /// after entry.
    /// </summary>
    static GameObject Field(int team)
    {
        var f = Obj("field", Vector3.zero, typeof(SphereCollider), typeof(timestop));
        f.tag = "timestop";
        f.GetComponent<SphereCollider>().isTrigger = true;
        var t = f.GetComponent<timestop>();
        t.teamID = team; t.actiontime = 0.5f; t.stoptime = 1.5f;
        return f;
    }

    [Fact]
    public void Job24_shot_flies_hits_enemy_reports_damage_and_is_spent()
    {
        Online(); ShotPrefab();
        var me = Player(1, 1, new Vector3(0, 0, -20));
        var foe = Player(2, 2, new Vector3(0, 0, 6), 3);
        var s = Fire(1, 1, 1);
        Run(0.5f);
        // Single throws if firing produced no "OthersBuffered" call or more than one.
        Assert.Equal(new object[] { 1, "", 0, 1 }, PhotonCloud.sent.Single(r => r.target == "OthersBuffered").args);
        Assert.Equal(6f, s.transform.position.z, 0.3f);
        Hit(s, foe);
        // The hit must produce the most recent sent call, so nothing may be sent between Hit and
        // this read.
        var rpc = PhotonCloud.sent.Last();
        Assert.Equal((foe.GetComponent<PhotonView>().viewID, "damageProcess", "Others"), (rpc.viewID, rpc.method, rpc.target));
        Assert.Equal(new object[] { 2, 1, 3 }, rpc.args);
        Assert.False(s.sph1.gameObject.activeSelf || s.sph2.gameObject.activeSelf);
        Run(0.1f);
        // The hit effect's forward vector points straight down.
        Assert.Equal(-1f, Find("Effect/hit").transform.forward.y, 0.001f);
        Run(1);
        // Unity's overloaded == makes destroyed objects compare equal to null, so this confirms
        // that the shot and its effect are gone one second later.
        Assert.True(s == null && Count("Effect/hit") == 0);

        var view = me.GetComponent<PhotonView>();
        // The same damage call is replayed on the shooter's own view, and then with other
        // arguments, to check the receiving side.
        PhotonCloud.Receive(view, rpc.method, rpc.args);
        Assert.Equal(2, variableManage.currentHealth);
        PhotonCloud.Receive(view, rpc.method, 1, 2, 1);
        Assert.Equal((1, 2), (variableManage.currentHealth, variableManage.killerTeamNo));
    }

    [Fact]
    public void Job24_shot_freezes_in_other_teams_field_for_stoptime_minus_actiontime()
    {
        Online(); ShotPrefab();
        var field = Field(2);
        var own = Fire(2, 1, 0);
        var foe = Fire(1, 1, 0);
        Run(0.1f);
        // The field belongs to team 2, so only the team-1 shot freezes. It is hit at 0.1 s, is
        // still stopped at 1.0 s and moves again at 1.2 s, once the 1-second pause has ended.
        Hit(own, field); Hit(foe, field);
        Run(0.9f);
        Assert.Equal((10f, 0f), (own.GetComponent<Rigidbody>().velocity.z, foe.GetComponent<Rigidbody>().velocity.z));
        Run(0.2f);
        Assert.Equal(10f, foe.GetComponent<Rigidbody>().velocity.z);
    }

    // Mended slip: a same-team hit used to return before the shot was spent.
    [Fact]
    public void Job24_same_team_or_other_clients_hit_spends_shot_unreported()
    {
        Online(); ShotPrefab();
        var mate = Player(1, 2, Vector3.zero);
        var foe = Player(2, 3, Vector3.zero);
        var a = Fire(1, 1, 0);
        var b = Fire(1, 2, 0);
        Run(0.1f);
        // Shot a hits a teammate, and shot b, fired with pnPID 2, hits a foe. Both are still spent
        // and spawn an effect, but neither sends anything.
        Hit(a, mate); Hit(b, foe);
        Assert.Empty(PhotonCloud.sent);
        Assert.False(a.sph1.gameObject.activeSelf || a.sph2.gameObject.activeSelf || b.sph1.gameObject.activeSelf);
        Assert.Equal(2, Count("Effect/hit"));
        Run(1.1f);
        Assert.True(a == null && b == null);
    }

    // Mended slip: the pause used to last the whole stoptime.
    [Fact]
    public void Job24_shotScr_pauses_in_field_for_stoptime_minus_actiontime()
    {
        // No network setup is needed here, because the particle-system script only reacts to the
        // field.
        var field = Field(1);
        var ps = Obj("shot", Vector3.zero, typeof(ParticleSystem), typeof(shotScr)).GetComponent<ParticleSystem>();
        Run(0.1f);
        // Entered at 0.1 s, it is still paused at 1.0 s and playing at 1.2 s. It is destroyed by
        // 2.1 s.
        ps.EnterTrigger(2);
        Assert.True(ps.isPaused);
        Assert.Same(field.GetComponent<SphereCollider>(), ps.triggerColliders[1]);
        Run(0.9f);
        Assert.True(ps.isPaused);
        Run(0.2f);
        Assert.True(ps.isPlaying);
        Run(0.9f);
        Assert.True(ps == null);
    }

    [Fact]
    public void Job24_reimushield_glides_ahead_passes_chara1_shots_and_goes()
    {
        Online(); ShotPrefab();
        var g = Obj("shield", new Vector3(1, 0, 0), typeof(BoxCollider), typeof(reimushield));
        // A 90° yaw turns the shield's forward to +x. After one second it has moved from x 1 to
        // about x 4.
        g.transform.rotation = Quaternion.Euler(0, 90, 0);
        var r = g.GetComponent<reimushield>();
        r.boxcollider = g.GetComponent<BoxCollider>();
        r.boxcollider.isTrigger = true;
        r.actiontime = 2;
        Run(1);
        Assert.Equal(4f, g.transform.position.x, 0.05f);
        // A charaID 0 shot leaves the collider on. A charaID 1 shot switches it off for a step,
        // and it is back on within 0.1 s.
        Hit(Fire(1, 1, 0), g);
        UnityHost.Step();
        Assert.True(r.boxcollider.enabled);
        Hit(Fire(1, 1, 1), g);
        UnityHost.Step();
        Assert.False(r.boxcollider.enabled);
        Run(0.1f);
        Assert.True(r.boxcollider.enabled);
        // By 2.1 s, past actiontime 2, the shield has destroyed itself.
        Run(1);
        Assert.True(g == null);
    }

    static udongeskill Udonge(GameObject summoner, float life)
    {
        var u = Obj("udonge", Vector3.zero, typeof(Rigidbody), typeof(BoxCollider), typeof(udongeskill)).GetComponent<udongeskill>();
        // The udonge's teamID 2 is independent of the summoner's team, as the layer-9 test shows.
        u.summoner = summoner; u.shotname = "Shot/ball"; u.teamID = 2; u.aliveTiming = life;
        u.turretObj = Child("turret", u.transform);
        return u;
    }

    [Fact]
    public void Job25_udonge_fires_through_summoners_rpc_and_explodes_at_end_of_life()
    {
        Battle(); ShotPrefab();
        var me = Player(2, 1, new Vector3(0, 0, -50), 4);
        var u = Udonge(me, 3.5f);
        Run(3.1f);
        var rpc = PhotonCloud.sent.Last();
        // The shot call goes out on the summoner's PhotonView, not the udonge's, and is addressed
        // to "All".
        Assert.Equal((me.GetComponent<PhotonView>().viewID, "udongeskillshot", "All"), (rpc.viewID, rpc.method, rpc.target));
        var s = Find("Shot/ball").GetComponent<shotobjScr>();
        Assert.Equal((2, 1, 4), (s.teamID, s.pnPID, s.charaID));
        // The spawned shot flies along the udonge's forward at the prefab speed of 10.
        Assert.Equal(u.transform.forward * 10, s.GetComponent<Rigidbody>().velocity);
        // At 3.6 s, past aliveTiming 3.5, the udonge is gone, leaving one smoke effect and one
        // explosion that carries team 2.
        Run(0.5f);
        Assert.True(u == null);
        Assert.Equal((1, 1, 2), (Count("Effect/doronkemuri"), Count("Misc/explosion1"), Find("Misc/explosion1").GetComponent<explosion1>().teamID));
    }

    [Fact]
    public void Job25_udonge_moves_turns_backs_off_blocks_and_blows_up_on_layer9()
    {
        Battle();
        // Life 20 keeps the udonge alive for this whole test, so only the layer-9 wall ends it.
        var u = Udonge(Player(1, 1, new Vector3(0, 0, -50)), 20);
        var rb = u.GetComponent<Rigidbody>();
        var block = Obj("block", new Vector3(100, 0, 0), typeof(BoxCollider));
        block.tag = "block";
        var wall = Obj("wall", new Vector3(-100, 0, 0), typeof(BoxCollider));
        wall.layer = 9;
        Run(1);
        Assert.Equal(new Vector3(0, 0, 10), rb.velocity);
        Assert.Equal(-0.2f, u.transform.position.y);
        // Touching a "block"-tagged object reverses it to −5 on z. By 1.1 s later it has stopped
        // and turned away from +z.
        Hit(u, block);
        UnityHost.Step();
        Assert.Equal(new Vector3(0, 0, -5), rb.velocity);
        Run(1.1f);
        Assert.Equal(Vector3.zero, rb.velocity);
        Assert.NotEqual(Vector3.forward, u.transform.forward);
        Hit(u, wall);
        UnityHost.Step();
        Assert.True(u == null);
        // The summoner is on team 1, yet the explosion carries the udonge's own teamID of 2.
        Assert.Equal(2, Find("Misc/explosion1").GetComponent<explosion1>().teamID);
        Assert.Equal(1, Count("Effect/doronkemuri"));
    }
}
