/*
 * Drives a networked bullet that flies along its forward axis and can be frozen by another team's
 * "timestop" trigger. On any collision it hides its two sphere objects, spawns a hit effect loaded
 * by resource name and destroys itself about a second later. Damage is sent as a Photon RPC only
 * from the client whose player ID matches pnPID. OnTriggerEnter stores the velocity and timing
 * that Update later uses to restore motion.
 */
using UnityEngine;

public class shotobjScr : MonoBehaviour   {

    // Use this for initialization
    public SphereCollider sph1;
    public SphereCollider sph2;
    public GameObject particle;
    public float speed;
    public float maxSpd;
    Rigidbody rb;
    public string shotcolparticlename;

    /// <summary>
    /// Holds the velocity while the shot is frozen; a zero vector means no freeze is active, and
    /// OnTriggerEnter checks for exactly that.
    /// </summary>
    Vector3 tempVelocity;//停
    float timestopactivetime;
    float spherecollidertime=0f;
    float stoptime;
    public float pow = 1;

    public int teamID = 0;//0がIonium,1がAntinium
    /// <summary>
    /// Photon player ID of the shooter, compared with the local player's ID before damage is sent.
    /// </summary>
    public int pnPID = 0;
    public int charaID = 0;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (charaID == 1)
        {
            // Character 1 shots fly 20% faster: a speed of 10 becomes 12.
            speed = speed * 1.2f;
        }
        rb.velocity = transform.forward * speed;
        tempVelocity = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        spherecollidertime += Time.deltaTime;
        //設定を済ませておかないと被弾判定が初期位置の原点に存在する
        if (spherecollidertime > 0.015f)
        {
            GetComponent<SphereCollider>().enabled = true;
        }
        if (timestopactivetime > 0)//停止がかかったとき
        {

            // Counting starts at the stopper's actiontime, so the shot stays still for stoptime
            // minus actiontime; with actiontime 1 and stoptime 4 it is held for about 3 seconds.
            timestopactivetime += Time.deltaTime;
            if (timestopactivetime < stoptime)//停止をかけた時間を超えていないとき
            {
                
                return;
            }
            //stop
            timestopactivetime = 0;
            stoptime = 0;
            rb.velocity = tempVelocity;
            tempVelocity = Vector3.zero;
        }
    }
    //停
    void OnTriggerEnter(Collider col)
    {        
        if (col.tag == "timestop")
        {
            if (col.gameObject.GetComponent<timestop>().teamID != teamID)
            {

                if (tempVelocity.magnitude == 0)//二重の停止防止．
                {
                    tempVelocity = rb.velocity;
                    rb.velocity = new Vector3(0, 0, 0);
                    timestopactivetime = col.GetComponent<timestop>().actiontime;
                    stoptime = col.GetComponent<timestop>().stoptime;
                }
            }
        }
    }
    void OnCollisionEnter(Collision col)
    {
        Debug.Log("ショットのコリジョンエンター");

        if (col.gameObject.tag == "enemy" || col.gameObject.tag == "Player")
        {
            Debug.Log(PhotonNetwork.player.ID);
            Debug.Log(pnPID);
            // Only the shooter's client sends the damage RPC, so one hit is reported once rather
            // than by every client. Same-team hits are ignored for damage but still destroy the shot below.
            if (PhotonNetwork.player.ID == pnPID && col.gameObject.GetComponent<characterStatus>().myTeamID != teamID)
            {
                Debug.Log("撃った人のところがヒットさせた");
                // PhotonTargets.Others means the shooter's own client does not run damageProcess;
                // the RPC carries the hit object's photonNID, the shooter's teamID and the hit
                // object's characterNo.
                col.gameObject.GetComponent<PhotonView>().RPC("damageProcess", PhotonTargets.Others, col.gameObject.GetComponent<characterStatus>().photonNID,teamID, col.gameObject.GetComponent<characterStatus>().characterNo);
                Debug.Log(col.gameObject.GetComponent<characterStatus>().photonNID);
                Debug.Log(col.gameObject.GetComponent<characterStatus>().characterNo);
            }
        }
        if(col != null)
        { 
            sph1.gameObject.SetActive(false);
            sph2.gameObject.SetActive(false);
            Destroy(this.gameObject, 1f+0.001f);

            GameObject effect = Instantiate(Resources.Load(shotcolparticlename), this.transform.position, this.transform.rotation) as GameObject;
        }



    }
}
