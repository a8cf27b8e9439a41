/*
 * Fills the object it sits on with one prefab node per room in Photon's room list, after
 * destroying the existing children. Each node shows the room name, host, stage label and player
 * counts, and its nodejoinroom receives the room name to join. refreshRoomList runs at Start and
 * whenever it is called from outside; the room list callback here only logs. roomCreate adds nodes
 * filled from given values instead of from Photon's list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class scrollcontroll : MonoBehaviour
{
    [SerializeField] private RectTransform prefab = null;

    // Start is called before the first frame update
    void Start()
    {
        refreshRoomList();
    }

    void OnReceivedRoomListUpdate()
    {
        Debug.Log("roomlistの更新場所");

    }

    public void refreshRoomList()
    {

        //子GameObjectを全て破棄
        foreach (Transform child in transform)
        {
            // Destroy takes effect at frame end, so the loop over children is not disturbed and
            // old nodes are gone by the next frame.
            GameObject.Destroy(child.gameObject);
        }

        // The list reflects the last update the lobby sent, so it shows no rooms until the client
        // has received one.
        RoomInfo[] rs = PhotonNetwork.GetRoomList();
       for (int i = 0; i < rs.Length; i++)
        {
            // 部屋名ずつ取得
            Debug.Log("RoomName:" + rs[i].name);
            // 「部屋名」のカスタムプロパティを取得
            Debug.Log("userName:" + rs[i].customProperties["userName"]);
            Debug.Log("userId:" + rs[i].customProperties["userId"]);

            Debug.Log("koko");
            RectTransform item = Instantiate(prefab);

            // Passing false keeps the prefab's local layout instead of its world position, as UI
            // children need.
            item.SetParent(transform, false);

            Text nodetext = item.GetComponentInChildren<Text>();
            // GetComponentInChildren returns the first Text found, which then gets this numbered
            // label.
            nodetext.text = "node:" + i.ToString();

            //部屋の名前をnodeに伝える
            Text roomname = item.transform.Find("RoomName").GetComponent<Text>();
            roomname.text = rs[i].name;

            // This name is what the node's join button passes to PhotonNetwork.JoinRoom.
            item.GetComponent<nodejoinroom>().roomname = rs[i].name;

            Text hostname = item.transform.Find("HostName").GetComponent<Text>();
            // Expects the userName property that CreateRoom puts into the lobby listing; a room
            // without it, such as the DefaultRoom fallback, shows no host.
            hostname.text = Convert.ToString(rs[i].customProperties["userName"]);

            // A missing stage key gives null, which Convert.ToInt32 turns into 0, so such a room
            // shows Standard; a number above 2 leaves the prefab's text unchanged.
            int stageNo = System.Convert.ToInt32(rs[i].customProperties["stage"]);
            Text stagename = item.transform.Find("stage").GetComponent<Text>();

            Debug.Log("ステージ");
            switch (stageNo)
            {
                case 0:
                    stagename.text = "Standard";
                    break;
                case 1:
                    stagename.text = "Bomber";
                    break;
                case 2:
                    stagename.text = "????";
                    break;
            }

            Text number = item.transform.Find("Number").GetComponent<Text>();
            // Counts come from the room info, so the node shows how full the room was at the last
            // list update.
            number.text = rs[i].playerCount.ToString();

            Text maxnumber = item.transform.Find("MaxNumber").GetComponent<Text>();
            maxnumber.text = rs[i].maxPlayers.ToString();
        }
    }

    /// <summary>
    /// Adds roomlist copies of one node, all showing the same name and counts. It does not clear
    /// existing children or set nodejoinroom's roomname, host or stage.
    /// </summary>
    public void roomCreate(int roomlist, string roomname, int number, int maxnumber)
    {

        for (int i = 0; i < roomlist; i++)
        {
            // スクロールビュー直下のUIオブジェクトを追加して格納
            RectTransform item = Instantiate(prefab);

            item.SetParent(transform, false);

            Text nodetext = item.GetComponentInChildren<Text>();
            nodetext.text = "item:" + i.ToString();

            Debug.Log("roomcreate");

            Text nodeIdText = item.transform.Find("RoomName").GetComponent<Text>();
            nodeIdText.text = roomname;

            Text howmanyNumber = item.transform.Find("Number").GetComponent<Text>();
            howmanyNumber.text = number.ToString();


            Text howmaxNumber = item.transform.Find("MaxNumber").GetComponent<Text>();
            howmaxNumber.text = maxnumber.ToString();
        }
    }


}
