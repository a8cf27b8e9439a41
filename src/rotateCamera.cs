/*
 * A name label that faces the main camera each frame and shows the parent characterStatus's
 * playerName, colored by team. On stages below 2 it hides itself once it knows its team and that
 * team differs from the local player's.
 */
using UnityEngine;
using UnityEngine.UI;
public class rotateCamera : MonoBehaviour
{
    public Camera mainCamera;

    public Text nameText;
    int teamID;
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // teamID stays 0 until the parent's characterStatus reports a team, so the lookup is
        // retried each frame.
        if (teamID == 0)
        {
            teamID = GetComponentInParent<characterStatus>().myTeamID;
        }else{
            if(variableManage.stageNo < 2)
            {
                if(variableManage.myTeamID != teamID)
                {
                    gameObject.SetActive(false);
                }
            }
            else if (variableManage.stageNo >= 2)
            {

            }
        }
        transform.rotation = mainCamera.transform.rotation;
        nameText.text = GetComponentInParent<characterStatus>().playerName;
        // Teams 1 to 4 get cyan, red-orange, yellow and green; any other ID keeps the current
        // color.
        if(teamID == 1)
        {
            nameText.color = new Color(0f, 1f, 1f, 1f);
        } else if(teamID == 2)
        {
            nameText.color = new Color(255f / 255f, 46f / 255f, 0f / 255f, 1);
        }else if(teamID == 3)
        {
            nameText.color = new Color(255f / 255f, 255f / 255f, 81f / 255f, 1);
        }else if(teamID == 4)
        {
            nameText.color = new Color(31f/255f, 255f/255f, 0f/255f, 1);
        }
    }
    private void Disable()
    {
        gameObject.SetActive(false);
    }
}
