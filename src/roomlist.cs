/*
 * Fills a UI container with one prefab row per room that PhotonNetwork.GetRoomList returns. Each
 * row gets the room name, host name, stage label, player count and maximum players, and the row's
 * nodejoinroom component gets the room name and player count. Start, OnEnable and the
 * OnReceivedRoomListUpdate callback each delete every child of the container and rebuild the whole
 * list. refreshRoomList also shows the roominfo object only when there are no rooms, while Start's
 * copy of the loop never touches it. Unity runs OnEnable before Start, so on the first activation
 * the list is built twice in one frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class roomlist : MonoBehaviour
{
     /// <summary>
     /// Hidden at the start of every refreshRoomList call and shown again only when the room list
     /// is empty; it must be assigned, because refreshRoomList uses it unconditionally.
     /// </summary>
     public Text roominfo;

    [SerializeField]
    private RectTransform prefab = null;

    void Start()
    {
        foreach (Transform n in transform)
        {
            Debug.Log(n.gameObject.tag);
            Destroy(n.gameObject);
        }
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        for (var i = 0; i < rooms.Length; i++)
        {
            Debug.Log("RoomName:" + rooms[i].name);
            // Each room is expected to carry "userName", "userId" and "stage" custom properties; a
            // room without "userName", such as the DefaultRoom fallback, shows no host.
            Debug.Log("userName:" + rooms[i].customProperties["userName"]);
            Debug.Log("userId:" + rooms[i].customProperties["userId"]);

            RectTransform go = Instantiate(prefab);
            // Passing false keeps the prefab's local layout values instead of converting its world
            // position into the container's space.
            go.SetParent(transform, false);
            Text text = go.GetComponentInChildren<Text>();
            // GetComponentInChildren returns the first Text it finds, which may be one of the
            // named labels; in that case the assignments below overwrite this text.
            text.text = "node:" + i.ToString();


            Text room = go.transform.Find("RoomName").GetComponent<Text>();
            room.text = rooms[i].name;
            go.GetComponent<nodejoinroom>().roomname = rooms[i].name;

            Text host = go.transform.Find("HostName").GetComponent<Text>();
            host.text = Convert.ToString(rooms[i].customProperties["userName"]);

            int stage = Convert.ToInt32(rooms[i].customProperties["stage"]);
            Text st = go.transform.Find("stage").GetComponent<Text>();
            Debug.Log("ステージ");
            // A stage outside 0 to 3 falls into default and leaves the label with whatever text
            // the prefab holds; Convert.ToInt32 throws if the property can't be converted to an
            // integer.
            switch (stage)
            {
                case 0:
                    st.text = "チ standard";
                    break;
                case 1:
                    st.text = "チ Bomber";
                    break;
                case 2:
                    st.text = "個 small";
                    break;
                case 3:
                    st.text = "個 large";
                    break;
                default:
                    break;
            }



            Text num = go.transform.Find("Number").GetComponent<Text>();
            num.text = rooms[i].playerCount.ToString();
            go.GetComponent<nodejoinroom>().number = rooms[i].PlayerCount;

            Text max = go.transform.Find("MaxNumber").GetComponent<Text>();
            max.text = rooms[i].maxPlayers.ToString();
        }
    }
    void OnEnable()
    {
        foreach (Transform n in transform)
        {
            Debug.Log(n.gameObject.tag);
        }
        refreshRoomList();
    }
    /// <summary>
    /// Photon invokes this callback by name when the lobby room list changes; each call replaces
    /// every row.
    /// </summary>
    void OnReceivedRoomListUpdate()
    {
        refreshRoomList();
    }

    void refreshRoomList()
    {
        // child all Destroy
        foreach (Transform n in transform)
        {
            Debug.Log(n.gameObject.tag);
            // Destroy is deferred to the end of the frame, so the old rows still sit under the
            // container while the new ones are added.
            Destroy(n.gameObject);
        }
        roominfo.gameObject.SetActive(false);

        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        if (rooms.Length == 0)
        {
            Debug.Log("ルームが一つもありません");
            roominfo.gameObject.SetActive(true);
        }
        else
        {
            for (var i = 0; i < rooms.Length; i++)
            {
                Debug.Log("RoomName:" + rooms[i].name);
                Debug.Log("userName:" + rooms[i].customProperties["userName"]);
                Debug.Log("userId:" + rooms[i].customProperties["userId"]);
                Debug.Log("stage:" + rooms[i].customProperties["stage"]);

                RectTransform go = Instantiate(prefab);
                go.SetParent(transform, false);
                Text text = go.GetComponentInChildren<Text>();
                text.text = "node:" + i.ToString();


                Text room = go.transform.Find("RoomName").GetComponent<Text>();
                room.text = rooms[i].name;
                go.GetComponent<nodejoinroom>().roomname = rooms[i].name;


                Text host = go.transform.Find("HostName").GetComponent<Text>();
                host.text = Convert.ToString(rooms[i].customProperties["userName"]);

                Debug.Log(rooms[i].customProperties);

                int stage = Convert.ToInt32(rooms[i].customProperties["stage"]);
                Text st = go.transform.Find("stage").GetComponent<Text>();
                Debug.Log("ステージ");
                switch (stage)
                {
                    case 0:
                        st.text = "チ standard";
                        break;
                    case 1:
                        st.text = "チ Bomber";
                        break;
                    case 2:
                        st.text = "個 small";
                        break;
                    case 3:
                        st.text = "個 large";
                        break;
                    default:
                        break;
                }





                Text num = go.transform.Find("Number").GetComponent<Text>();
                num.text = rooms[i].playerCount.ToString();
                // The row's join component gets the player count too, as in Start.
                go.GetComponent<nodejoinroom>().number = rooms[i].PlayerCount;
                Debug.Log(rooms[i].playerCount);

                Text max = go.transform.Find("MaxNumber").GetComponent<Text>();
                max.text = rooms[i].maxPlayers.ToString();
            }
        }

    }
}
