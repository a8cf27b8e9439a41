using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-ins keep static state: one test at a time, each from a clean state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test, and the scene-building helpers the tests share.</summary>
public abstract class Game : IDisposable
{
    protected Game() => Fresh();

    protected static void Fresh()
    {
        Console.SetError(TextWriter.Null);
        UnityHost.Reset();
        PhotonCloud.Reset();
        UnityEngine.Random.InitState(7);
        variableManage.stageNo = variableManage.myTeamID = variableManage.characterNo = variableManage.killerTeamNo = 0;
        variableManage.currentHealth = 2;
        variableManage.team1getFlag = variableManage.team2getFlag = variableManage.controlLock = false;
        variableManage.flag = null;
        variableManage.playerName = null;
    }

    // No script may have thrown along the way.
    public void Dispose() => Assert.Empty(UnityHost.errors);

    protected static void Run(float seconds) => UnityHost.Run(seconds);

    /// <summary>A scene object placed before its components wake, as a scene holds it.</summary>
    protected static GameObject Obj(string name, Vector3 pos, params Type[] types)
    {
        var g = new GameObject(name);
        g.transform.position = pos;
        foreach (var t in types) g.AddComponent(t);
        return g;
    }

    protected static GameObject Prefab(string path, params Type[] types) => UnityHost.Prefab(path, path, types);

    protected static int Count(string name) => UnityHost.Scene().Count(g => g.name == name || g.name == name + "(Clone)");
    protected static GameObject Find(string name) => UnityHost.Scene().FirstOrDefault(g => g.name == name || g.name == name + "(Clone)");

    /// <summary>Online as the master client of a room, as the battle is played.</summary>
    protected static void Online()
    {
        PhotonNetwork.ConnectUsingSettings("0.1");
        Run(0.1f);
        PhotonNetwork.JoinOrCreateRoom("battle", new RoomOptions { maxPlayers = 4 }, null);
        Run(0.1f);
    }

    /// <summary>The battle's GameController, with the effects and explosions it loads by path.</summary>
    protected static GameObject Battle()
    {
        Online();
        foreach (var e in new[] { "Effect/healEffect", "Effect/itemGet", "Effect/getFlag", "Effect/doronkemuri" }) Prefab(e);
        Prefab("Misc/explosion", typeof(explosion), typeof(SphereCollider)).GetComponent<explosion>().atarihantei = true;
        Prefab("Misc/explosionNo", typeof(explosion), typeof(SphereCollider));
        Prefab("Misc/explosion1", typeof(explosion1), typeof(SphereCollider)).GetComponent<explosion1>().atarihantei = true;
        foreach (var e in new[] { "Misc/explosion", "Misc/explosionNo", "Misc/explosion1" }) ((GameObject)Resources.Load(e)).tag = "explosion";
        var gc = Obj("GameController", Vector3.zero, typeof(PhotonView), typeof(gameSystem));
        gc.tag = "GameController";
        return gc;
    }

    /// <summary>A player: the local one when owner is this client's ID, whose status comes from
    /// variableManage as the waiting room leaves it; else another client's copy, whose status comes
    /// by its owner's RPC.</summary>
    protected static GameObject Player(int team, int owner, Vector3 pos, int chara = 0, string name = null)
    {
        var p = Obj("player", pos, typeof(PhotonView), typeof(BoxCollider), typeof(Rigidbody), typeof(weaponManage), typeof(characterMove), typeof(characterStatus));
        p.tag = "Player";
        var view = p.GetComponent<PhotonView>();
        view.ownerId = owner;
        if (view.isMine) { variableManage.myTeamID = team; variableManage.characterNo = chara; }
        else PhotonCloud.Receive(view, "statusRPC", team, name, chara, owner);
        return p;
    }
}
