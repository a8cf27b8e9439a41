/*
 * Drives the main menu end to end. Program.Boot starts the menu, and Program.Act plays string
 * actions such as type, click, pick, enter, leave, rpc and wait, with PhotonCloud holding the
 * rooms and the sent RPCs. Named, Host and Guest replay the common paths: to the choice panel, to
 * a hosted room named arena, or into the listed room r1 as a guest. Menu, Waiting, Nodes, Texts
 * and Names read back the panels, the room rows and the waiting-room nodes. Tests that boot twice
 * call Fresh in between, because Game resets the static state only once per test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu's jobs, through the start's own mainMenu scene and its actions.</summary>
public class MenuTests : Game
{
    static mainMenuManage Menu => Find("mainMenuManage").GetComponent<mainMenuManage>();
    static waitingroom Waiting => Menu.waitingroomUI.GetComponent<waitingroom>();
    static void Do(params string[] actions) { foreach (var a in actions) Program.Act(a); }
    static void Named() { Program.Boot(); Do("type playerName taro", "click playerNameEnterButton"); }
    static void Host(int stage = 0) { Named(); Do("click createroomButton", "type roomName arena", "pick stageDropDown " + stage, "click CreateRoom"); }
    /// <summary>
    /// Looks only at t's active children and joins the text of each one's child of that name, so
    /// hidden rows drop out; an active child without that name throws, since Find gives null.
    /// </summary>
    static string Texts(Transform t, string child) => string.Join(",", t.Cast<Transform>().Where(r => r.gameObject.activeSelf).Select(r => r.Find(child).GetComponent<Text>().text));
    /// <summary>
    /// ListRoom's numbers are stage, player count and capacity, as Job05's rows show, so r1 is at
    /// stage 0 with two of four places taken.
    /// </summary>
    static void Guest() { PhotonCloud.ListRoom("r1", "hana", 0, 2, 4); Do("click joinroomButton", "click joinroomButton r1"); }
    /// <summary>
    /// Only waiting-room children tagged node count, so other children of the panel are left out.
    /// </summary>
    static GameObject[] Nodes => Menu.waitingroomUI.transform.Cast<Transform>().Where(c => c.tag == "node").Select(c => c.gameObject).ToArray();
    static string Names => string.Join(",", Nodes.Select(n => n.GetComponentInChildren<Text>().text));

    [Fact]
    public void Job01_GameInitial_asks_for_a_960x640_window_at_60Hz()
    {
        Program.Boot();
        Assert.Equal((960, 640, false, 60), (Screen.width, Screen.height, Screen.fullScreen, Screen.refreshRate));
    }

    [Fact]
    public void Job02_lobby_opens_the_name_panel_or_with_a_stored_name_the_choice_panel()
    {
        Program.Boot();
        Assert.True(Menu.playerNameEnterUI.activeSelf);
        Assert.Equal(("JoinedLobby", "ロ ー ド 中 …"), (Menu.text.text, Menu.titleText.text));
        // Fresh resets the statics so the second boot starts cold; a stored playerName then opens
        // the choice panel instead of the name panel.
        Fresh();
        variableManage.playerName = "taro";
        Program.Boot();
        Assert.True(Menu.choiseUI.activeSelf);
        Assert.False(Menu.playerNameEnterUI.activeSelf);
        Assert.Equal("ロビー", Menu.titleText.text);
    }

    [Fact]
    public void Job03_name_button_stores_the_name_and_opens_the_choice_panel()
    {
        Named();
        Assert.Equal("taro", variableManage.playerName);
        Assert.True(Menu.choiseUI.activeSelf);
        Assert.False(Menu.playerNameEnterUI.activeSelf);
        Assert.Contains(Menu.clickSE, Menu.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void Job04_create_room_makes_the_typed_room_and_opens_the_waiting_room()
    {
        Named();
        Do("click createroomButton");
        Assert.Equal("ルーム作成", Menu.titleText.text);
        // Cancel must lead back from the create panel to the choice panel before the real
        // creation.
        Do("click canceltochoice");
        Assert.True(Menu.choiseUI.activeSelf);
        Do("click createroomButton", "type roomName arena", "pick stageDropDown 2", "click CreateRoom");
        var r = PhotonNetwork.room;
        // The room keeps the typed name and 4 places, with the host's name and the picked stage as
        // custom properties; the host is player 1, on team 1.
        Assert.Equal(("arena", 4, "taro", 2), (r.name, (int)r.maxPlayers, r.customProperties["userName"], r.customProperties["stage"]));
        Assert.Equal((2, 1, 1), (variableManage.stageNo, Menu.myTeamID, PhotonNetwork.player.ID));
        Assert.Equal("待合室", Menu.titleText.text);
    }

    [Fact]
    public void Job04_without_a_name_create_joins_the_picked_list_entry_else_DefaultRoom()
    {
        Named();
        // With no room name typed, CreateRoom falls back to DefaultRoom. After the logout it joins
        // the roomList entry picked instead, here the only option, at value 0.
        Do("click createroomButton", "click CreateRoom");
        Assert.Equal("DefaultRoom", PhotonNetwork.room.name);
        Do("click LogoutGame");
        PhotonCloud.ListRoom("hanaroom", "hana", 0, 1, 4);
        Menu.roomList.options.Add(new Dropdown.OptionData("hanaroom"));
        Do("click createroomButton", "click CreateRoom");
        Assert.Equal("hanaroom", PhotonNetwork.room.name);
        // Here an allocateTeam RPC sets myTeamID to 2, whereas Job07's host keeps team 1.
        Do("rpc mainMenuManage allocateTeam 2");
        Assert.Equal(2, Menu.myTeamID);
    }

    [Fact]
    public void Job05_room_list_shows_a_row_per_room_and_rebuilds_on_updates()
    {
        Named();
        Do("click joinroomButton");
        Assert.Equal("ルーム選択", Menu.titleText.text);
        Assert.True(Menu.GetComponent<mainMenuManage>().joinroomUI.transform.Find("roominfo").gameObject.activeSelf);
        PhotonCloud.ListRoom("r1", "hana", 1, 2, 4);
        PhotonCloud.ListRoom("r2", "ken", 3, 1, 4);
        // The list must rebuild within 0.2 s of the room updates and hide the roominfo panel.
        Run(0.2f);
        var list = Menu.roomlist.transform;
        // Each column reads across the rows: r1 at stage 1 and r2 at stage 3 show their stage
        // labels, then player counts of 2 and 1, both out of 4.
        Assert.Equal("r1,r2|hana,ken|チ Bomber,個 large|2,1|4,4", string.Join("|", new[] { "RoomName", "HostName", "stage", "Number", "MaxNumber" }.Select(c => Texts(list, c))));
        Assert.False(Menu.joinroomUI.transform.Find("roominfo").gameObject.activeSelf);
        Do("click joinroomtochoice");
        Assert.False(Menu.roomlist.activeSelf);
        Assert.True(Menu.choiseUI.activeSelf);
    }

    [Fact]
    public void Job05_scrollcontroll_fills_rows_from_the_lobby_and_roomCreate_adds_more()
    {
        Named();
        PhotonCloud.ListRoom("r1", "hana", 2, 3, 4);
        var view = Obj("scroll", Vector3.zero);
        var scroll = view.AddComponent<scrollcontroll>();
        // The row prefab is injected by reflection, and stage 2 must show the literal ???? in
        // these rows.
        UnityHost.Inspect(scroll, "prefab", MainMenuScene.RoomRow());
        Run(0.1f);
        Assert.Equal("r1|hana|????|3", string.Join("|", new[] { "RoomName", "HostName", "stage", "Number" }.Select(c => Texts(view.transform, c))));
        // After roomCreate, two rows named extra follow the lobby's r1.
        scroll.roomCreate(2, "extra", 1, 4);
        Assert.Equal("r1,extra,extra", Texts(view.transform, "RoomName"));
    }

    [Fact]
    public void Job06_a_row_joins_its_room_and_hides()
    {
        Named();
        PhotonCloud.ListRoom("r1", "hana", 0, 1, 4);
        PhotonCloud.ListRoom("full", "ken", 0, 4, 4);
        Do("click joinroomButton");
        var rows = Menu.roomlist.transform.Cast<Transform>().ToArray();
        // The full room's row (4 of 4) hides its EnterButton, and clicking that button must throw
        // ArgumentException.
        Assert.False(rows[1].Find("EnterButton").gameObject.activeSelf);
        Assert.Throws<System.ArgumentException>(() => Do("click joinroomButton full"));
        Do("click joinroomButton r1");
        // Joining r1, which held one player, makes this client player 2, hides the row and opens
        // the waiting room.
        Assert.Equal(("r1", 2), (PhotonNetwork.room.name, PhotonNetwork.player.ID));
        Assert.False(rows[0].gameObject.activeSelf);
        Assert.True(Menu.waitingroomUI.activeSelf);
    }

    [Fact]
    public void Job06_joining_a_full_room_falls_back_to_DefaultRoom_for_ten()
    {
        Named();
        PhotonCloud.ListRoom("full", "ken", 0, 2, 2);
        Do("click joinroomButton", "click joinroomButton full");
        // Joining a room with both of its 2 places taken fails, and DefaultRoom with 10 places is
        // joined instead.
        Assert.Equal(("DefaultRoom", 10), (PhotonNetwork.room.name, (int)PhotonNetwork.room.maxPlayers));
        Do("enter jiro", "click LogoutGame", "click joinroomButton");
        // Back in the list, DefaultRoom's row shows an empty host name after ken's.
        Assert.Equal("ken,", Texts(Menu.roomlist.transform, "HostName")); // DefaultRoom has no userName
    }

    [Fact]
    public void Job07_master_sends_teams_2_1_2_to_arrivals_and_a_team_once_given_stays()
    {
        Host();
        // Arrivals 2, 3 and 4 get teams 2, 1 and 2 by targeted RPC; a fifth entry exceeds the 4
        // places and must throw.
        Do("enter jiro", "enter saburo", "enter shiro");
        Assert.Throws<System.InvalidOperationException>(() => Do("enter goro"));
        var sent = PhotonCloud.sent.Where(s => s.method == "allocateTeam").ToArray();
        Assert.Equal(new[] { "#2:2", "#3:1", "#4:2" }, sent.Select(s => s.target + ":" + s.args[0]));
        // A later allocateTeam must not change the host's team 1.
        Do("rpc mainMenuManage allocateTeam 2");
        Assert.Equal(1, Menu.myTeamID);
    }

    [Fact]
    public void Job08_waiting_room_draws_a_node_per_player_in_the_grid()
    {
        Host();
        Assert.Single(Nodes);
        Assert.False(Waiting.gamestartButtonObj.activeSelf);
        Do("enter jiro", "enter saburo");
        Assert.Equal("taro,jiro,saburo", Names);
        // Nodes fill a two-column grid, at x 240 then 720 and at y 428 then 212, so the third
        // player starts the second row.
        Assert.Equal(new[] { new Vector3(240, 428, 0), new Vector3(720, 428, 0), new Vector3(240, 212, 0) }, Nodes.Select(n => n.transform.position));
        Assert.All(Nodes, n => Assert.Equal(Color.white, n.GetComponent<Image>().color));
        // The start button is hidden while the host is alone and shown with three players, and a
        // join sound plays.
        Assert.True(Waiting.gamestartButtonObj.activeSelf);
        Assert.Contains(Waiting.joinroomSE, Waiting.GetComponent<AudioSource>().played);
        Do("leave 2");
        Assert.Equal("taro,saburo", Names);
        Fresh(); Named(); Guest();
        // As a guest, nodes appear only when the third teamwakeRPC arrives, matching the room's
        // three players including this client; the other member shows as hana's friend 1.
        Do("rpc waitingroomUI teamwakeRPC 0 1 0 0", "rpc waitingroomUI teamwakeRPC 1 2 0 0");
        Assert.Empty(Nodes);
        Do("rpc waitingroomUI teamwakeRPC 2 3 0 0");
        Assert.Equal("hana,hana's friend 1,taro", Names);
    }

    [Fact]
    public void Job09_leaving_returns_to_the_choice_panel_and_a_host_leaving_shows_the_message()
    {
        Host();
        Do("click leftButton");
        Assert.Null(PhotonNetwork.room);
        Assert.True(Menu.choiseUI.activeSelf);
        Guest();
        Do("rpc waitingroomUI teamwakeRPC 0 1 0 0", "rpc waitingroomUI teamwakeRPC 1 2 0 0", "rpc waitingroomUI teamwakeRPC 2 3 0 0", "leave 2");
        Assert.Equal("hana,", Names);
        Do("leave 1");
        // When the host, player 1, leaves, the guest sees the host-left message in place of the
        // leave button, and leaveRoom takes it back to the choice panel.
        Assert.True(Waiting.hostleaveMessage.activeSelf);
        Assert.False(Waiting.leftButtonObj.activeSelf);
        Do("click leaveRoom");
        Assert.Null(PhotonNetwork.room);
        Assert.True(Menu.choiseUI.activeSelf);
    }

    [Fact]
    public void Job10_game_start_deals_teams_and_characters_then_loads_the_battle()
    {
        Host(1);
        Do("enter jiro", "leave 2", "click gamestart");
        // With jiro gone the host is alone, so gamestart must leave the room open.
        Assert.True(PhotonNetwork.room.open);
        Do("enter jiro", "click gamestart");
        // With two players the start closes and hides the room; the gamestart button can then no
        // longer be clicked, and no one else may enter.
        Assert.False(PhotonNetwork.room.open || PhotonNetwork.room.visible);
        Assert.Throws<System.ArgumentException>(() => Do("click gamestart"));
        Assert.Throws<System.InvalidOperationException>(() => Do("enter saburo"));
        Assert.Equal(2, PhotonNetwork.room.playerCount);
        Assert.True(Waiting.gamestartText.activeSelf);
        var deal = PhotonCloud.sent.Where(s => s.method == "teamwakeRPC2").Select(s => s.args).ToArray();
        // In teamwakeRPC2, the third argument is the team (1 and 2 here) and the fourth is a
        // character, distinct for each player. The host takes its own team and character from the
        // first deal.
        Assert.Equal(new object[] { 1, 2 }, deal.Select(a => a[2]));
        Assert.Equal(2, deal.Select(a => a[3]).Distinct().Count());
        Assert.All(deal, a => Assert.Equal(1, a[4]));
        Assert.Equal((1, (int)deal[0][3]), (variableManage.myTeamID, variableManage.characterNo));
        // Three seconds after the deal, the battle scene must be active.
        Do("wait 3");
        Assert.Equal("battle", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job10_four_players_split_two_against_two_below_stage_2_and_play_alone_above()
    {
        foreach (var stage in new[] { 0, 2 })
        {
            Fresh();
            Host(stage);
            Do("enter jiro", "enter saburo", "enter shiro", "click gamestart");
            var deal = PhotonCloud.sent.Where(s => s.method == "teamwakeRPC2").Select(s => s.args).ToArray();
            var teams = deal.Select(a => (int)a[2]).ToArray();
            // Below stage 2, four players split into teams 1 and 2, two apiece, in any order. At
            // stage 2 each plays alone, as teams 1 to 4 in deal order.
            if (stage == 0) Assert.Equal(new[] { 1, 1, 2, 2 }, teams.OrderBy(t => t));
            else Assert.Equal(new[] { 1, 2, 3, 4 }, teams);
            // At either stage, characters 1 to 4 are dealt once each.
            Assert.Equal(new[] { 1, 2, 3, 4 }, deal.Select(a => (int)a[3]).OrderBy(c => c));
        }
    }
}
