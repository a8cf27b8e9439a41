/*
 * Checks the battle's breakable blocks, the block-building frame, bombs, explosions and landmines.
 * Each test builds a scene with the shared Game helpers, fires contacts with UnityHost.Touch,
 * advances with UnityHost.Step or Run, and then counts the clones left in the scene. The
 * constructor runs after Game's reset: it goes online with a GameController and registers the
 * particle, item and createblock prefabs that the scripts spawn. Blk, FlagBlock, Flag, Bomb1 and
 * Hit set up the pieces, while At, Ring and Count read results back by clone name. Destroyed
 * objects are expected to compare equal to null after the following Step, so most removal asserts
 * come after one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BlockTests : Game
{
    /// <summary>
    /// gc is kept so a test can hand the GameController to another client. part is the particle
    /// prefab given to every block that declares a block_particle field.
    /// </summary>
    readonly GameObject gc, part;

    public BlockTests()
    {
        gc = Battle();
        part = UnityHost.Prefab("particle", null, typeof(destroy_block));
        // Item prefabs are registered under the same paths that Blk writes into itemBombName and
        // itemSpeedName, so a broken block's drops appear as clones named after those paths.
        foreach (var (path, kind) in new[] { ("Item/bomb", Item.bomb), ("Item/speed", Item.speed) })
        {
            var i = Prefab(path, typeof(itemScr)).GetComponent<itemScr>();
            i.item = kind; i.deleteTime = 9;
        }
        var cb = Prefab("Misc/createblock", typeof(BoxCollider), typeof(MeshRenderer), typeof(createblock));
        // The prefab's collider starts off; Job17 expects createblock to switch it on only once
        // the block has finished rising.
        cb.GetComponent<BoxCollider>().enabled = false;
        cb.GetComponent<createblock>().block_particle = part;
    }

    /// <summary>
    /// Builds an object named and tagged tag, with a box collider, a renderer and script T. It then
    /// injects the particle prefab and the item paths into whichever of those fields T declares.
    /// GetField(string) finds public fields only, and a type lacking a field just skips it.
    /// </summary>
    GameObject Blk<T>(float x, float z, string tag = "block") where T : MonoBehaviour
    {
        var g = Obj(tag, new Vector3(x, 0, z), typeof(BoxCollider), typeof(MeshRenderer), typeof(T));
        g.tag = tag;
        foreach (var (f, v) in new (string, object)[] { ("block_particle", part), ("itemBombName", "Item/bomb"), ("itemSpeedName", "Item/speed") })
            if (typeof(T).GetField(f) != null) UnityHost.Inspect(g.GetComponent<T>(), f, v);
        return g;
    }

    GameObject FlagBlock(float x, float z)
    {
        var b = Blk<flagblock>(x, z, "flagblock");
        // The flag sits at the block's position as its child, so Job16 can check that breaking the
        // block clears the parent.
        var f = Flag(b.transform.position);
        f.transform.SetParent(b.transform);
        b.GetComponent<flagblock>().flagObj = f;
        return b;
    }

    /// <summary>
    /// A trigger sphere tagged flag, with its own PhotonView so that its viewID can travel in the
    /// destroyFlag RPC.
    /// </summary>
    static GameObject Flag(Vector3 pos)
    {
        var f = Obj("flag", pos, typeof(PhotonView), typeof(SphereCollider), typeof(flagscr1));
        f.tag = "flag";
        f.GetComponent<Collider>().isTrigger = true;
        return f;
    }

    // A shot (collision) or an explosion (trigger) touches g.
    static void Hit(GameObject g, string tag = "shot")
    {
        var s = Obj(tag, g.transform.position, typeof(SphereCollider));
        s.tag = tag;
        s.GetComponent<Collider>().isTrigger = tag == "explosion";
        UnityHost.Touch(s.GetComponent<Collider>(), g.GetComponent<Collider>());
    }

    static GameObject Bomb1(float x, float fuse, int team)
    {
        // Bombs sit at y 0 and z -2, so Job19's rings of explosionNo clones are centred on (x, 0,
        // -2), with the radius 3 set here.
        var b = Obj("bomb", new Vector3(x, 0, -2), typeof(SphereCollider), typeof(bomb1));
        var s = b.GetComponent<bomb1>();
        b.tag = "bomb"; s.radius = 3; s.bombExplosionTime = fuse; s.teamID = team;
        return b;
    }

    static GameObject Spawn(string path, Vector3 pos) => (GameObject)Object.Instantiate(Resources.Load(path), pos, Quaternion.identity);
    /// <summary>
    /// Matches clones only, unlike Count and Find in Game, which also match the bare name;
    /// registered prefabs and objects built with Obj never count here.
    /// </summary>
    static Vector3[] At(string name) => UnityHost.Scene().Where(g => g.name == name + "(Clone)").Select(g => g.transform.position).ToArray();
    /// <summary>
    /// Counts clones lying at distance r from c, within 1e-4. With c = (0, 1.6, 0) and r = 3, a
    /// clone at (0, 1.6, 3) gives 0 and counts, while one at (2, 1.6, 0) gives -1 and does not.
    /// </summary>
    static int Ring(string name, Vector3 c, float r) => At(name).Count(e => (e - c).magnitude - r is > -1e-4f and < 1e-4f);

    [Fact]
    public void Job14_block_breaks_on_a_shot_or_an_explosion_into_particles_and_maybe_an_item()
    {
        GameObject a = Blk<block>(3, 6), b = Blk<block>(-3, 0);
        Random.InitState(5691); // the first break drops a bomb item, the second a speed item
        Hit(a);
        Assert.False(a.GetComponent<BoxCollider>().enabled || a.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(10, At("particle").Count(p => p.x == 3 && p.z == 6 && p.y >= -1 && p.y <= 6));
        Assert.Equal(new Vector3(3, 1.6f, 6), Assert.Single(At("Item/bomb")));
        Hit(b, "explosion");
        Assert.Equal(new Vector3(-3, 1.6f, 0), Assert.Single(At("Item/speed")));
        UnityHost.Step();
        // The collider and renderer are off at once, but the broken blocks go only at this Step;
        // the 20 particles are the two breaks' ten each.
        Assert.True(a == null && b == null);
        Assert.Equal(20, Count("particle"));
    }

    [Fact]
    public void Job15_blockitem_breaks_with_particles_and_an_item_and_comes_back_after_reviveTime()
    {
        var b = Blk<blockitem>(3, 0, "blockitem");
        // With reviveTime 1, the block must still be hidden 0.9 s after the break, and back with
        // collider and renderer on by 1.1 s.
        b.GetComponent<blockitem>().reviveTime = 1;
        Random.InitState(25); // a bomb item, then a speed item
        Hit(b);
        Assert.False(b.GetComponent<BoxCollider>().enabled || b.GetComponent<MeshRenderer>().enabled);
        Assert.Equal((10, 1), (Count("particle"), Count("Item/bomb")));
        Run(0.9f);
        Assert.False(b.GetComponent<MeshRenderer>().enabled);
        Run(0.2f);
        Assert.True(b.GetComponent<BoxCollider>().enabled && b.GetComponent<MeshRenderer>().enabled);
        Hit(b, "explosion");
        // A revived block breaks again. The bomb count staying at 1 shows the first item is still
        // there and the second drop is a speed item.
        Assert.Equal((10, 1, 1), (Count("particle"), Count("Item/bomb"), Count("Item/speed")));
    }

    [Fact]
    public void Job15_blockitem_off_the_GameController_owner_only_hides()
    {
        // Owner 2 is not this client, so the hit must only hide the renderer and spawn no
        // particles or items.
        gc.GetComponent<PhotonView>().ownerId = 2;
        var b = Blk<blockitem>(3, 0, "blockitem");
        Hit(b);
        Assert.False(b.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0, Count("particle") + Count("Item/bomb") + Count("Item/speed"));
    }

    [Fact]
    public void Job16_broken_flagblock_frees_its_flag_and_the_local_player_takes_it()
    {
        var fb = FlagBlock(0, 6);
        var flag = fb.GetComponent<flagblock>().flagObj;
        var p = Player(1, 1, new Vector3(0, 0, 6));
        p.AddComponent<AudioSource>(); p.AddComponent<itemGet>();
        // Obj leaves components asleep; this Step wakes the block, the flag and the player before
        // the hit.
        UnityHost.Step();
        Hit(fb);
        // Breaking frees the flag: it outlives the block and loses its parent, and the block is
        // gone after this Step.
        UnityHost.Step();
        Assert.True(fb == null && flag != null && flag.transform.parent == null);
        Assert.Equal(10, Count("particle"));
        int id = flag.GetComponent<PhotonView>().viewID;
        // The player's collider touches first. After the Step, team 1 holds the flag and the flag
        // is gone, the getFlag effect shows 1.6 above its spot, and one destroyFlag RPC goes to
        // Others carrying the flag's viewID.
        UnityHost.Touch(p.GetComponent<Collider>(), flag.GetComponent<Collider>());
        UnityHost.Step();
        Assert.True(variableManage.team1getFlag && !variableManage.team2getFlag && flag == null);
        Assert.Equal(new Vector3(0, 1.6f, 6), Assert.Single(At("Effect/getFlag")));
        var rpc = Assert.Single(PhotonCloud.sent, r => r.method == "destroyFlag");
        Assert.Equal((id, "Others", (object)id), (rpc.viewID, rpc.target, rpc.args[0]));
        // Another client took flag2: its destroyFlag(id) arrives.
        var flag2 = Flag(Vector3.zero);
        UnityHost.Step();
        // A destroyFlag arriving from another client must remove flag2 with no second effect and
        // no second sent RPC, as the counts of 1 show.
        PhotonCloud.Receive(flag2.GetComponent<PhotonView>(), "destroyFlag", flag2.GetComponent<PhotonView>().viewID);
        UnityHost.Step();
        Assert.True(flag2 == null);
        Assert.Equal((1, 1), (Count("Effect/getFlag"), PhotonCloud.sent.Count(r => r.method == "destroyFlag")));
    }

    /// <summary>
    /// Builds a createblockflame that will raise the createblock prefab for player p and marks p as
    /// building. It then steps once so the frame wakes and places itself.
    /// </summary>
    createblockflame Frame(GameObject p)
    {
        var f = Obj("frame", Vector3.zero, typeof(createblockflame)).GetComponent<createblockflame>();
        f.player = p; f.blockname = "Misc/createblock";
        p.GetComponent<weaponManage>().createblockflag = true;
        UnityHost.Step();
        return f;
    }

    [Fact]
    public void Job17_frame_snaps_in_front_of_the_player_and_makeblock_raises_a_block_that_breaks()
    {
        var p = Player(1, 1, new Vector3(1, 1, -4));
        // Euler (0, 90, 0) turns the player to face +x. From (1, 1, -4) the frame must sit at (3,
        // 1.6, -3); after the move to (3, 1, 0) facing +z, it must sit at (3, 1.6, 3).
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
        var f = Frame(p);
        Assert.Equal(new Vector3(3, 1.6f, -3), f.transform.position);
        p.transform.position = new Vector3(3, 1, 0);
        p.transform.rotation = Quaternion.identity;
        UnityHost.Step();
        Assert.Equal(new Vector3(3, 1.6f, 3), f.transform.position);
        f.makeblock();
        // One second after makeblock the frame is gone, and the block, with charaNo 0, is at y
        // 0.8, half transparent and not yet solid. By 2.1 s it stands at y 1.6, opaque, with its
        // collider on.
        Run(1);
        var b = Find("Misc/createblock");
        Assert.True(f == null && b.GetComponent<createblock>().charaNo == 0);
        Assert.Equal(0.8, b.transform.position.y, 2);
        Assert.Equal(0.5, b.GetComponent<MeshRenderer>().material.color.a, 2);
        Assert.False(b.GetComponent<BoxCollider>().enabled);
        Run(1.1f);
        Assert.Equal(new Vector3(3, 1.6f, 3), b.transform.position);
        Assert.True(b.GetComponent<BoxCollider>().enabled && b.GetComponent<MeshRenderer>().material.color.a == 1);
        // The built block breaks like a plain block: it is gone after the Step and leaves ten
        // particles.
        Hit(b);
        UnityHost.Step();
        Assert.True(b == null);
        Assert.Equal(10, Count("particle"));
    }

    [Fact]
    public void Job17_F_cancels_the_frame_and_character_4_builds_in_1s()
    {
        var p = Player(1, 1, new Vector3(1, 1, 1));
        var f = Frame(p);
        // F must destroy the frame and clear the player's createblockflag.
        UnityHost.Press(KeyCode.F);
        UnityHost.Step();
        Assert.True(f == null && !p.GetComponent<weaponManage>().createblockflag);
        // As character 4 the same build must be finished and solid within 1.05 s, where character
        // 0 in Job17 was still rising after 1 s.
        variableManage.characterNo = 4;
        Frame(p).makeblock();
        Run(1.05f);
        var b = Find("Misc/createblock");
        Assert.True(b.GetComponent<BoxCollider>().enabled && b.transform.position.y == 1.6f);
    }

    [Fact]
    public void Job18_bomb_rays_break_a_struck_block_and_explode_misses_at_radius()
    {
        var bomb = Obj("bomb", new Vector3(0, 1.6f, 0), typeof(bomb)).GetComponent<bomb>();
        bomb.radius = 3; bomb.bombExplosionTime = 1;
        var b = Blk<block>(2, 0, "Untagged"); // untagged: only the ray may break it
        b.layer = 12;
        Obj("wall", new Vector3(0, 1.6f, 2), typeof(BoxCollider)).layer = 12; // no block: only the explosion goes there
        // With a fuse of 1, nothing has exploded by 0.95 s, and the explosions exist by 1.2 s.
        Run(0.95f);
        Assert.Empty(At("Misc/explosion"));
        Run(0.25f);
        var ex = At("Misc/explosion");
        // Nine explosions are expected: one where the struck block stood, at (2, 1.6, 0), one at
        // the wall's (0, 1.6, 2), and seven on the ring of radius 3. The struck block breaks into
        // ten particles and the bomb goes.
        Assert.Equal(9, ex.Length);
        Assert.Single(ex, e => e == new Vector3(2, 1.6f, 0));
        Assert.Single(ex, e => e == new Vector3(0, 1.6f, 2));
        Assert.Equal(7, Ring("Misc/explosion", new Vector3(0, 1.6f, 0), 3));
        Assert.True(b == null && bomb == null);
        Assert.Equal(10, Count("particle"));
    }

    [Fact]
    public void Job19_bomb1_goes_off_after_its_fuse_or_at_an_explosion_touch()
    {
        GameObject a = Bomb1(0, 1, 1), b = Bomb1(20, 100, 2);
        UnityHost.Step();
        // The explosion touch sets off b at once despite its 100 s fuse. Within 0.2 s b is gone
        // and nine explosionNo clones ring (20, 0, -2) at radius 3, while a waits for its own
        // fuse.
        Hit(b, "explosion");
        Run(0.2f);
        Assert.True(a != null && b == null);
        Assert.Equal(9, Ring("Misc/explosionNo", new Vector3(20, 0, -2), 3));
        Run(1);
        Assert.True(a == null);
        Assert.Equal(18, At("Misc/explosionNo").Length);
        // The 18 explosionNo clones are the two bombs' nine each. Each bomb also leaves one
        // Misc/explosion clone at its x carrying its team, b's first because it went off first.
        Assert.Equal(new[] { (20f, 2), (0f, 1) }, UnityHost.Scene().Where(g => g.name == "Misc/explosion(Clone)").Select(g => (g.transform.position.x, g.GetComponent<explosion>().teamID)));
    }

    [Fact]
    public void Job20_explosion_breaks_what_is_in_radius_kills_the_local_player_and_goes_after_2s()
    {
        // Around an explosion at the origin, blk at x 1, the flagblock at z 2 and the mine at z -2
        // must go. The blockitem at x -1 only loses its collider, and the block at x 9 is out of
        // reach.
        GameObject blk = Blk<block>(1, 0), far = Blk<block>(9, 0), bi = Blk<blockitem>(-1, 0, "blockitem"), fb = FlagBlock(0, 2);
        var mine = Obj("mine", new Vector3(0, 0, -2), typeof(SphereCollider), typeof(landmine));
        mine.tag = "landmine";
        Bomb1(2, 2, 0);
        // This local player at (-2, 0, 2) must drop to 0 health, with team 3 recorded as the
        // killer.
        Player(1, 1, new Vector3(-2, 0, 2));
        var e = Spawn("Misc/explosion", Vector3.zero);
        e.GetComponent<explosion>().teamID = 3;
        UnityHost.Step();
        Assert.True(blk == null && fb == null && mine == null && far != null);
        Assert.False(bi.GetComponent<BoxCollider>().enabled);
        Assert.Single(At("Misc/explosionNo"));
        Assert.Equal((0f, 3), (variableManage.currentHealth, variableManage.killerTeamNo));
        // The explosion's collider is removed by 0.5 s, and the object itself by 2 s.
        Run(0.5f);
        Assert.Null(e.GetComponent<SphereCollider>());
        Run(1.5f);
        Assert.True(e == null);
    }

    [Fact]
    public void Job20_explosion1_takes_1_health_from_the_local_player_unless_its_character_is_charaID()
    {
        Player(1, 1, new Vector3(1, 0, 0), 2);
        Player(2, 2, new Vector3(-1, 0, 0));
        Spawn("Misc/explosion1", Vector3.zero);
        // The first explosion1, with charaID left as spawned, must leave health at 2. The second,
        // with charaID 5 and team 2, takes exactly 1 and records team 2.
        UnityHost.Step();
        Assert.Equal(2f, variableManage.currentHealth);
        var e = Spawn("Misc/explosion1", Vector3.zero).GetComponent<explosion1>();
        e.charaID = 5; e.teamID = 2;
        UnityHost.Step();
        Assert.Equal((1f, 2), (variableManage.currentHealth, variableManage.killerTeamNo));
        Run(0.5f);
        Assert.Null(e.GetComponent<SphereCollider>());
        Run(1.5f);
        Assert.True(e == null);
    }

    [Fact]
    public void Job21_landmine_arms_past_2_6_and_a_touch_off_the_local_team_explodes_it()
    {
        var p = Player(1, 1, new Vector3(1, 0, 0));
        var other = Player(2, 2, new Vector3(0, 0, 9)).GetComponent<Collider>();
        // Each mine belongs to the local player p and gets the given team; isTrigger makes each
        // Touch a trigger contact.
        landmine Mine(int team, float z)
        {
            var m = Obj("mine", new Vector3(0, 0, z), typeof(SphereCollider), typeof(landmine)).GetComponent<landmine>();
            m.tag = "landmine"; m.player = p; m.teamID = team; m.name = "Misc/explosion";
            m.GetComponent<Collider>().isTrigger = true;
            return m;
        }
        landmine enemy = Mine(2, 0), own = Mine(1, 20);
        // At this Step p is 1 from the enemy mine, so the touch that follows must not explode it.
        UnityHost.Step();
        UnityHost.Touch(enemy.GetComponent<Collider>(), other);
        p.transform.position = new Vector3(6, 0, 0);
        // Moved to (6, 0, 0), p is 6 from the enemy mine, past 2.6, so a touch after this Step may
        // set it off. The own mine shares p's team 1 and still ignores a touch.
        UnityHost.Step();
        UnityHost.Touch(own.GetComponent<Collider>(), other);
        Assert.Empty(At("Misc/explosion"));
        UnityHost.Touch(enemy.GetComponent<Collider>(), other);
        // The explosion is spawned at the mine during the touch itself, while the mine goes only
        // at the next Step.
        Assert.Equal(Vector3.zero, Assert.Single(At("Misc/explosion")));
        UnityHost.Step();
        Assert.True(enemy == null && own != null);
    }
}
