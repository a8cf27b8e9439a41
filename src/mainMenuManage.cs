/*
 * Drives the Photon lobby menu. Start connects with autoJoinLobby; OnJoinedLobby shows the name
 * panel or the choice panel, and the button handlers swap which panel is active while keeping the
 * name in variableManage. CreateRoom joins or creates a room from a typed name, the dropdown
 * selection or DefaultRoom. On entry the master client takes team 1 and then hands newcomers
 * alternating teams through the allocateTeam RPC. Each frame the connection state and a title
 * derived from the active panel are shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class mainMenuManage : MonoBehaviour
{
    private ExitGames.Client.Photon.Hashtable myPlayerHash;
    private ExitGames.Client.Photon.Hashtable myRoomHash;
    PhotonView scenePV;
    public Text text;
    public Text titleText;

    public Dropdown roomList;

    public GameObject roomlist;

    public InputField roomName;

    public Dropdown stageDropDown;

    public GameObject createroomUI;

    public GameObject joinroomUI;

    public GameObject waitingroomUI;

    public GameObject choiseUI;

    public GameObject playerNameEnterUI;

    public InputField playerName;

    PhotonView PV;

    public AudioClip clickstartSE;

    public AudioClip clickSE;

    public AudioClip cancelSE;

    public AudioClip creatroomSE;

    public AudioClip otherPlayerInRoomSE;

    string[] roomProps = { "time" };
    public int myTeamID = 0;

    /// <summary>
    /// Last team the master handed out; while it is 0, OnPhotonPlayerConnected sends no team.
    /// </summary>
    int huriwakeID = 0;

    void Start()
    {
        Debug.Log(variableManage.timeRest);
        //ログの出力
        PhotonNetwork.logLevel = PhotonLogLevel.Full;
        //AutoJoinLobbyをtrueにすると　OnJoinedLobbyが呼ばれる
        PhotonNetwork.autoJoinLobby = true;
        // The string is the game version; Photon only matches clients that pass the same version.
        PhotonNetwork.ConnectUsingSettings("0.1");
        PV = GetComponent<PhotonView>();

    }
    private void TitleText()
    {
        string textString = "";
        // Panels are checked in this order, so if several are active the first wins; with none
        // active the loading text shows.
        if (choiseUI.active == true)
        {
            textString = "ロビー";
        }
        else if (joinroomUI.active == true)
        {
            textString = "ルーム選択";
        }
        else if (createroomUI.active == true)
        {
            textString = "ルーム作成";
        }
        else if (waitingroomUI.active == true)
        {
            textString = "待合室";
        }
        else
        {
            textString = "ロ ー ド 中 …";
        }
        titleText.text = textString;
    }
    //マスターサーバーに接続したとき
    private void OnConnectedToMaster()
    {
        Debug.Log("マスターサーバに接続");
    }
    /// <summary>
    /// ランダムで入ろうと思った時に入れなかったとき
    /// </summary>
    private void OnPhotonRandomJoinFailed()
    {
        myRoomHash = new ExitGames.Client.Photon.Hashtable();
        myRoomHash.Add("time", 0);
    }
    /// <summary>
    /// ロビーに接続したとき
    /// </summary>
    private void OnJoinedLobby()
    {
        Debug.Log("ロビーに入った");
        // playerName lives in variableManage, so a client that already entered a name skips the
        // name panel on a later lobby join.
        if (variableManage.playerName != null)
        {
            choiseUI.SetActive(true);
        }
        else
        {

            playerNameEnterUI.SetActive(true);
        }

    }

    /// <summary>
    /// 名前入力パネルのボタン  名前を覚えて選択パネルへ
    /// </summary>
    public void playerNameEnterButton()
    {
        //クリック音再生
        GetComponent<AudioSource>().PlayOneShot(clickSE);
        variableManage.playerName = playerName.text;
        playerNameEnterUI.SetActive(false);
        choiseUI.SetActive(true);
    }

    /// <summary>
    /// 部屋作成
    /// </summary>
    public void createroomButton()
    {
        //クリック音再生
        GetComponent<AudioSource>().PlayOneShot(clickSE);
        createroomUI.SetActive(true);
        choiseUI.SetActive(false);
    }

    public void joinroomButton()
    {
        //クリック音再生
        GetComponent<AudioSource>().PlayOneShot(clickSE);
        // The roomlist child is toggled separately from its panel; joinroomtochoice and
        // OnJoinedRoom turn it off again.
        joinroomUI.transform.Find("roomlist").gameObject.SetActive(true);

        choiseUI.SetActive(false);
        joinroomUI.SetActive(true);
        // Sets the Photon nickname here too, because joining from a list node does not pass
        // through CreateRoom.
        PhotonNetwork.playerName = variableManage.playerName;
    }

    public void joinroomtochoice()
    {
        //キャンセル音再生
        GetComponent<AudioSource>().PlayOneShot(cancelSE);
        joinroomUI.transform.Find("roomlist").gameObject.SetActive(false);
        joinroomUI.SetActive(false);

        
        choiseUI.SetActive(true);
    }

    /// <summary>
    /// 部屋を作成する
    /// </summary>
    public void CreateRoom()
    {
        // 部屋を作ったボタンが押されたとき、画面遷移と部屋を作る

        //クリック音再生
        GetComponent<AudioSource>().PlayOneShot(clickSE);
        createroomUI.SetActive(false);
        //ユーザ名と、ユーザIDをカスタムプロパティに登録
        string userName = variableManage.playerName;
        string userId = "user1";
        // False keeps objects a player instantiated in the room after that player leaves.
        PhotonNetwork.autoCleanUpPlayerObjects = false;
        PhotonNetwork.playerName = variableManage.playerName;
        myRoomHash = new ExitGames.Client.Photon.Hashtable();
        myRoomHash.Add("time", 0);
        myRoomHash.Add("stage", 0);
        // The same table becomes both this player's properties and the room's; of the lobby keys,
        // only userName and stage are filled in.
        ExitGames.Client.Photon.Hashtable roomCustomProps = new ExitGames.Client.Photon.Hashtable();
        roomCustomProps.Add("userName", userName);
        // The dropdown index; scrollcontroll turns 0, 1 and 2 into stage labels.
        roomCustomProps.Add("stage", stageDropDown.value);
        variableManage.stageNo = stageDropDown.value;
        PhotonNetwork.SetPlayerCustomProperties(roomCustomProps);
        RoomOptions ro = new RoomOptions();
        ro.customRoomProperties = roomCustomProps;
        ro.customRoomPropertiesForLobby = new string[] { "userName", "userId", "time", "stage" };
        ro.maxPlayers = 4;
        ro.isOpen = true;
        ro.isVisible = true;

        // The waiting room shows before the join result arrives; a failed join ends in
        // OnPhotonJoinRoomFailed.
        waitingroomUI.SetActive(true);

        //名前決まっているなら
        if (roomName.text != "")
        {
            // A typed name wins: that room is joined if it exists, else created with ro, so ro's
            // four-player limit and properties apply only when this client creates it.
            PhotonNetwork.JoinOrCreateRoom(roomName.text, ro, null);

        }
        //もし、ロビーに名前がないとき
        else if (roomList.options.Count != 0)
        {
            //名前決まっていないなら　ロビーから部屋を名前決め
            Debug.Log(roomList.options[roomList.value].text);
            // JoinRoom takes no options, so a name that no longer exists fails and leads to the
            // DefaultRoom fallback.
            PhotonNetwork.JoinRoom(roomList.options[roomList.value].text);

        }
        else
        {
            PhotonNetwork.JoinOrCreateRoom("DefaultRoom", ro, null);
        }
    }

    public void canceltochoice()
    {
        //キャンセル音再生
        GetComponent<AudioSource>().PlayOneShot(cancelSE);
        createroomUI.SetActive(false);
        choiseUI.SetActive(true);
    }

    /// <summary>
    /// オンライン上の新しいプレイヤーが部屋に入った場合呼ばれる  部屋にプレイヤーが入った時
    /// </summary>
    /// <param name="newPlayer">新しく入った人</param>
    private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        GetComponent<AudioSource>().PlayOneShot(otherPlayerInRoomSE);

        Debug.Log("人が入ってきた");
        // Only the master assigns teams. Example: it holds 1 after OnJoinedRoom, so the first
        // newcomer gets 2, the second 1, the third 2.
        if (PhotonNetwork.isMasterClient)
        {
            if (huriwakeID == 1)
            {
                huriwakeID = 2;
                // The RPC targets only the new player, so no other client's team changes.
                PV.RPC("allocateTeam", newPlayer, huriwakeID);
            }
            else if(huriwakeID == 2)
            {
                huriwakeID = 1;
                PV.RPC("allocateTeam", newPlayer, huriwakeID);
            }
        }
        

        
    }
    /// <summary>
    /// ロビーにいるユーザーが入れる部屋の一覧が更新されたとき読み込まれる
    /// </summary>
    public void OnReceivedRoomListUpdate()
    {
        Debug.Log("mainの方の部屋が更新された時のところ");
        // **** 物理空間上で存在する部屋の一覧を取得 ****
        RoomInfo[] rs = PhotonNetwork.GetRoomList();
        Debug.Log(rs.Length);
    }

    /// <summary>
    /// 部屋に入れた  入室
    /// 待機室に入る前   入室するときは待合室入るから大丈夫
    /// </summary>
    private void OnJoinedRoom()
    {
        // The room's creator, master once in, takes team 1 and starts the alternation that its
        // master-side handler continues; a joiner's team comes by allocateTeam.
        myTeamID = PhotonNetwork.isMasterClient ? 1 : 0;
        huriwakeID = myTeamID;
        joinroomUI.SetActive(false);
        joinroomUI.transform.Find("roomlist").gameObject.SetActive(false);
        waitingroomUI.SetActive(true);
        Debug.Log("入室");
    }
    /// <summary>
    /// 他のユーザーが部屋から出て行ったとき呼ばれる
    /// </summary>
    /// <param name="otherPlayer"></param>
    private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Debug.Log("ID:" + otherPlayer.ID + "left room");
    }

    /// <summary>
    /// 部屋の入室に失敗   部屋がいっぱいか、存在しないと呼ばれる
    /// </summary>
    private void OnPhotonJoinRoomFailed()
    {
        Debug.Log("入室に失敗");

        //もし失敗したら  部屋作っちゃう
        RoomOptions ro = new RoomOptions();
        // Unlike CreateRoom, no custom properties are set and up to ten players are allowed.
        ro.IsVisible = true;
        ro.MaxPlayers = 10;
        PhotonNetwork.JoinOrCreateRoom("DefaultRoom", ro, TypedLobby.Default);

    }


    /// <summary>
    /// ゲームから退場  待合室からロビーへ移動
    /// </summary>
    public void LogoutGame()
    {
        //クリック音再生
        GetComponent<AudioSource>().PlayOneShot(cancelSE);

        // ロビーに帰りたい
        PhotonNetwork.LeaveRoom();
    }
    /// <summary>
    /// 退室する
    /// </summary>
    private void OnLeftRoom()
    {
        Debug.Log("退室");
    }
    // Update is called once per frame
    void Update()
    {
        Debug.Log(stageDropDown.value);
        // Refreshed each frame so the label follows every Photon connection step.
        text.text = PhotonNetwork.connectionStateDetailed.ToString();
        TitleText();
    }


    /// <summary>
    /// Runs on the receiving client; a team already set is kept, so only the first assignment
    /// counts and the master's own 1 is not overwritten.
    /// </summary>
    [PunRPC]
    void allocateTeam(int teamID)
    {
        if (myTeamID == 0)
        {
            myTeamID = teamID;
        }
    }
}
