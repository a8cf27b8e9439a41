/*
 * Drives a summoned unit that cycles through stop, move and rotate phases, fires through its
 * summoner's PhotonView every few seconds and explodes when its lifetime runs out or it touches
 * layer 9 or 13. Update advances a phase timer and a lifetime timer, and the phase index
 * randomaction chooses the next ActionPat. OnCollisionEnter can cut in with a back-off phase.
 * Start needs summoner to be assigned first, since the PhotonView used for every shot is read from
 * it.
 */
using UnityEngine;
public enum ActionPat
{ move,stop,rotate,back};
public class udongeskill : MonoBehaviour {
	public float actionTiming;
	ActionPat action;
	float shottiming = 3f;
	float currentaliveTime;
	public float aliveTiming=20f;
	Rigidbody rb;
	public float speed;
	float shottime;
	float movetime;
	Quaternion quafrom;
	Quaternion quato;
	public float quaspeed=4f;
	int randomaction=0;
	public GameObject summoner;
	public int teamID = 0;
	PhotonView pv;
	public string shotname;
	Vector3 backdir;
	public GameObject turretObj;
	public string kemuriname;

	// Use this for initialization
	void Start () {
		// Any speed set in the Inspector is replaced here, so speed is always 10 at runtime.
		speed = 10f;
		action = ActionPat.stop;
		rb = GetComponent<Rigidbody>();
		pv = summoner.GetComponent<PhotonView>();
	}

	// Update is called once per frame
	void Update () {
		movetime+=Time.deltaTime;
		currentaliveTime+=Time.deltaTime;   
		if( currentaliveTime>aliveTiming )
		{
			// Destroy only takes effect after this frame, so the effect spawns below can still
			// read this transform's position.
			Destroy(this.gameObject);
			GameObject kemuriPref=Instantiate(Resources.Load ("Effect/doronkemuri") as GameObject,this.transform.position,Quaternion.identity);
			GameObject explosionPref=Instantiate(Resources.Load ("Misc/explosion1") as GameObject,this.transform.position,Quaternion.identity);		
			explosionPref.GetComponent<explosion1>().teamID=teamID;
		}
		else
		{
			switch(action)
			{
				case ActionPat.stop:
					rb.angularVelocity=Vector3.zero;
					rb.velocity=Vector3.zero;
				break;
				
				case ActionPat.move:
					rb.angularVelocity=Vector3.zero;
					rb.velocity=transform.forward *speed;
				break;
				
				case ActionPat.rotate:
					rb.velocity=Vector3.zero;
					// movetime restarts at 0 when the rotate phase begins and actionTiming is 1,
					// so t runs from 0 to 1 over that second and the turn ends as the phase ends.
					transform.rotation=Quaternion.Slerp( quafrom, quato, movetime );
				break;
				
				case ActionPat.back:
					rb.angularVelocity=Vector3.zero;
					rb.velocity=backdir*speed*0.5f;
				break;
			}

		//y軸-0.2の高さに統一	
		transform.position=new Vector3(transform.position.x,-0.2f,transform.position.z);

		if( movetime>actionTiming )
		{
			// From the start value 0 the index steps 1, 2, 0, 1 and so on: move for 1.5 s, rotate
			// for 1 s, stop for 1 s.
			randomaction++;
			if(randomaction==3)
			{
				randomaction=0;
			}
			
			if( randomaction==0 )
			{
				actionTiming=1f;
				action=ActionPat.stop;
			}
			else if( randomaction==1 )
			{
				actionTiming=1.5f;
				action=ActionPat.move;
			}
			else if( randomaction==2 )
			{
				rb.velocity=Vector3.zero;
				actionTiming=1f;				
				action=ActionPat.rotate;
				quafrom=this.transform.rotation;
				quato=Quaternion.Euler(0f,Random.Range(-180f,180f),0f);
			}
			else if( randomaction==6 )
			{
				// Reached only after a block hit: OnCollisionEnter set 5, and the increment above
				// made it 6. The unit turns to a new heading, and the index becomes 2 so the next
				// step wraps to 0 (stop).
				randomaction=2;
				rb.velocity=Vector3.zero;
				actionTiming=1f;
				action=ActionPat.rotate;
				quafrom=this.transform.rotation;
				quato=Quaternion.Euler(0f,Random.Range(-180f,180f),0f);
			}
			movetime=0f;
		}
		
		shottime+=Time.deltaTime;
		if( shottime > shottiming )
		{
			// shottime only grows in this branch, so shots come every 3 s only while the unit is
			// alive.
			pv.RPC ("udongeskillshot",PhotonTargets.All, shotname,turretObj.transform.position,this.transform.rotation );
			shottime=0f;
		}	
		}
	}

	void OnCollisionEnter(Collision col) {
		if(col.gameObject.layer==9||col.gameObject.layer==13){
		GameObject kemuriPref=Instantiate(Resources.Load ("Effect/doronkemuri") as GameObject,this.transform.position,Quaternion.identity);
		GameObject explosionPref=Instantiate(Resources.Load ("Misc/explosion1") as GameObject,this.transform.position,Quaternion.identity);
		Debug.Log("爆発の"+this.transform.position);
		explosionPref.GetComponent<explosion1>().teamID=teamID;
		Destroy(this.gameObject);
		}
		else if( col.gameObject.tag=="block" )
		{
			rb.angularVelocity=Vector3.zero;
			backdir=this.transform.forward*-1;
			rb.velocity=Vector3.zero;
			// 5 is outside the normal cycle, so after the 1 s back-off the next increment in
			// Update gives 6 and a fresh random turn.
			randomaction=5;
			actionTiming=1f;
			movetime=0f;
			action=ActionPat.back;
		}

		
	}



}
