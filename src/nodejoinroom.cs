using UnityEngine;
using UnityEngine.UI;

public class nodejoinroom : MonoBehaviour
{
    public string roomname = "";
    public bool closeButton = false;
    public int number = 0;

    public AudioClip clickSE;

        
 /// <summary>
 /// Hides its own EnterButton before joining, so it can't be pressed twice.
 /// </summary>
 public void joinroomButton()
    {
        //入室しちゃったから押す意味なさそう
        gameObject.transform.Find("EnterButton").gameObject.SetActive(false);
        //入室したから押すことなく

        //クリック音再生
        GetComponent<AudioSource>().PlayOneShot(clickSE);
        Debug.Log("入室するボタンを押した");
        PhotonNetwork.JoinRoom(roomname);
    }




    /// <summary>
    /// The whole node hides once this client is in a room.
    /// </summary>
    private void OnJoinedRoom()
    {
        gameObject.transform.gameObject.SetActive(false);

    }
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // A node whose number is 4 keeps its EnterButton hidden every frame.
        if (number == 4)
        {
            gameObject.transform.Find("EnterButton").gameObject.SetActive(false);
        }
    }
}
