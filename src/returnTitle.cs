/*
 * While this object is enabled it holds the control lock; Return or the button releases it,
 * disconnects from Photon and loads the mainMenu scene.
 */
using UnityEngine;

public class returnTitle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    void OnEnable()
    {
        variableManage.controlLock = true;
    }
    void Update()
    {
        Debug.Log(Input.GetKeyDown(KeyCode.Return));
        Debug.Log(variableManage.controlLock);
        if(Input.GetKeyDown(KeyCode.Return))
        {
            returnTitleButton();
        }
    }

    public void returnTitleButton()
    {
        // Cleared before the scene load, since variableManage keeps the value across scenes.
        variableManage.controlLock = false;
        PhotonNetwork.Disconnect();
        UnityEngine.SceneManagement.SceneManager.LoadScene("mainMenu");
        Debug.Log(variableManage.controlLock);
    }
}
