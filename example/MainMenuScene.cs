/*
 * Builds the mainMenu scene in code. Build makes an inactive Canvas and puts the mainMenuManage
 * object and five panels under it. It wires each text, input, dropdown, clip and panel into the
 * fields of mainMenuManage, roomlist and waitingroom, then turns the Canvas on. Make and Label
 * create each object under its parent, and Add attaches a component by type. RoomRow and
 * MemberNode build the two prefabs that roomlist and waitingroom receive through Inspect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The mainMenu scene, built as the editor would hold it: its objects, names, tags, components and
/// the inspector's references, with the art left blank.
/// </summary>
public static class MainMenuScene
{
    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    /// <summary>
    /// The object is set active or inactive before it is parented. SetParent with false keeps its
    /// local position, rotation and scale. Each type in types is then added as a component, in the
    /// order given.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true, params Type[] types)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        g.transform.SetParent(parent, false);
        foreach (var t in types) g.AddComponent(t);
        return g;
    }

    /// <summary>
    /// A button here is only a Text on an object named after a method. Program's click checks that
    /// an active object with that name is shown. It then calls the public parameterless method of
    /// that name on the first enabled behaviour, in scene order, that has one. Renaming a button
    /// object therefore breaks its click.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Add<Text>(Make(name, parent, active));
        t.text = text;
        return t;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    public static void Build()
    {
        // The canvas stays off while it is put together, as a loaded scene wakes all at once.
        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        var ui = canvas.transform;

        var menuObj = Make("mainMenuManage", ui, true, typeof(PhotonView), typeof(AudioSource));
        var menu = Add<mainMenuManage>(menuObj);
        menu.titleText = Label("titleText", ui);
        menu.text = Label("stateText", ui);
        menu.clickstartSE = Clip("clickstartSE"); menu.clickSE = Clip("clickSE"); menu.cancelSE = Clip("cancelSE");
        menu.creatroomSE = Clip("creatroomSE"); menu.otherPlayerInRoomSE = Clip("otherPlayerInRoomSE");

        // Every panel starts inactive. UnityHost.Scene lists only running objects, so Program's
        // actions and its screen cannot reach a panel's controls until a script activates that
        // panel.
        menu.playerNameEnterUI = Make("playerNameEnterUI", ui, false);
        menu.playerName = Add<InputField>(Make("playerName", menu.playerNameEnterUI.transform));
        Label("playerNameEnterButton", menu.playerNameEnterUI.transform, "OK");

        menu.choiseUI = Make("choiseUI", ui, false);
        Label("createroomButton", menu.choiseUI.transform, "部屋を作る");
        Label("joinroomButton", menu.choiseUI.transform, "部屋に入る");

        menu.createroomUI = Make("createroomUI", ui, false);
        menu.roomName = Add<InputField>(Make("roomName", menu.createroomUI.transform));
        menu.stageDropDown = Add<Dropdown>(Make("stageDropDown", menu.createroomUI.transform));
        // A Dropdown's value is an index into these options, so pick stageDropDown 2 selects the
        // third entry.
        foreach (var s in new[] { "チ standard", "チ Bomber", "個 small", "個 large" }) menu.stageDropDown.options.Add(new Dropdown.OptionData(s));
        menu.roomList = Add<Dropdown>(Make("roomList", menu.createroomUI.transform));
        Label("CreateRoom", menu.createroomUI.transform, "作成");
        Label("canceltochoice", menu.createroomUI.transform, "戻る");

        menu.joinroomUI = Make("joinroomUI", ui, false);
        menu.roomlist = Make("roomlist", menu.joinroomUI.transform, false);
        var rooms = Add<roomlist>(menu.roomlist);
        rooms.roominfo = Label("roominfo", menu.joinroomUI.transform, "ルームがありません");
        // Inspect sets roomlist's field named prefab by reflection, private or not, to the row
        // prefab's RectTransform.
        UnityHost.Inspect(rooms, "prefab", RoomRow());
        Label("joinroomtochoice", menu.joinroomUI.transform, "戻る");

        // This panel has its own PhotonView. An RPC to a view runs [PunRPC] methods only on
        // behaviours of that same object, which is where waitingroom is added.
        menu.waitingroomUI = Make("waitingroomUI", ui, false, typeof(PhotonView), typeof(AudioSource));
        var room = Add<waitingroom>(menu.waitingroomUI);
        var w = menu.waitingroomUI.transform;
        room.joinedMembersText = Label("joinedMembersText", w);
        room.leftButtonObj = Label("leftButton", w, "退室").gameObject;
        Label("LogoutGame", w, "ロビーへ");
        room.gamestartButtonObj = Label("gamestart", w, "ゲームスタート", false).gameObject;
        room.hostleaveMessage = Label("hostleaveMessage", w, "ホストが退室しました").gameObject;
        Label("leaveRoom", room.hostleaveMessage.transform, "OK");
        room.gamestartText = Label("gamestartText", w, "GAME START", false).gameObject;
        room.joinroomSE = Clip("joinroomSE"); room.cancelSE = Clip("cancelSE"); room.gamestartSE = Clip("gamestartSE");
        UnityHost.Inspect(room, "prefab", MemberNode());

        canvas.SetActive(true);
    }

    // One row of the room list: the room's name, host, stage, count and maximum, and its Enter button.
    public static RectTransform RoomRow()
    {
        var row = UnityHost.Prefab("node", null, typeof(RectTransform), typeof(AudioSource));
        Add<nodejoinroom>(row).clickSE = Clip("clickSE");
        foreach (var n in new[] { "RoomName", "HostName", "stage", "Number", "MaxNumber" }) Label(n, row.transform);
        // A click followed by a room name picks the object that has an active EnterButton child
        // and that shows the name itself or through a child. The method is then called on an
        // enabled behaviour of that object, which in a row is nodejoinroom.
        Label("EnterButton", row.transform, "入室");
        return (RectTransform)row.transform;
    }

    // One member of the waiting room: its team colour, its name and the four portraits.
    static RectTransform MemberNode()
    {
        var node = UnityHost.Prefab("member", null, typeof(RectTransform), typeof(Image));
        node.tag = "node";
        var scr = Add<waitingroomNodeScr>(node);
        Label("name", node.transform);
        Image Portrait(string n) => Add<Image>(Make(n, node.transform, false));
        scr.reimu = Portrait("reimu"); scr.udonge = Portrait("udonge"); scr.sakuya = Portrait("sakuya"); scr.nitori = Portrait("nitori");
        return (RectTransform)node.transform;
    }
}
