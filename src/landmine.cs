/*
 * A mine that arms only after the GameObject in player has once moved more than 2.6 units away
 * from it. Once armed, a trigger entry asks every client, through the GameController's PhotonView,
 * to run explode with the mine's position and name.
 */
using UnityEngine;

public class landmine : MonoBehaviour
{
    bool mineSwitch;
    public GameObject player;
    public PhotonView gspv;
    public string name;
    public GameObject gamesys;
    public int teamID = 0;
    // Start is called before the first frame update
    void Start()
    {
        mineSwitch = false;

        gamesys = GameObject.FindWithTag("GameController");

        gspv = gamesys.GetComponent<PhotonView>();
    }

    // Update is called once per frame
    void Update()
    {
        // With player unset the mine never arms.
        if (player != null)
        {
            if (mineSwitch  == false)
            {
                float leng = Vector3.Distance(player.transform.position, gameObject.transform.position);
                // Example: player 3 units away arms it; 2.5 units does not, and arming is never
                // undone.
                if (leng > 2.6f)
                {
                    mineSwitch = true;
                }
            }
        }
    }

    // 衝突時の処理
    private void OnTriggerEnter(Collider col)
    {
        // Armed alone is not enough: the mine's teamID must differ from the local
        // variableManage.myTeamID.
        if (mineSwitch & teamID != variableManage.myTeamID)
        {
            Debug.Log(col.tag);

            //爆発させる
            gspv.RPC("explode", PhotonTargets.All, this.transform.position, name);
        }
    }

    public void destroyThisObj()
    {
        Destroy(gameObject);
    }
}
