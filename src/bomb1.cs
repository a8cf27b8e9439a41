/*
 * A timed bomb that waits bombExplosionTime seconds and then, each frame, spawns a visual
 * explosion at radius along one compass-like direction. On the first of these frames it also
 * spawns a damaging explosion at the centre that carries teamID. It destroys itself on the frame
 * the counter reaches 8. An explosion touching its trigger, or a call to hitExplosion, sets it off
 * on the next Update.
 */
using UnityEngine;

public class bomb1 : MonoBehaviour {

	RaycastHit[] hits;
	int i;
	public float power = 2.0f;
	public float radius = 4.0f;
	float bombTime = 0.0f;	//このオブジェクトが出現してから経過した時間が入る
	public float bombExplosionTime = 2.0f;	//何秒後に爆発をして欲しいかを入力

	public int teamID = 0; // チームIDを入れる

	// Use this for initialization
	void Start () {
		//初期化
		i = 0;
		bombTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		float rad = 0.0f;

		Debug.Log (teamID);

		//爆発時間の計算
		bombTime += Time.deltaTime;
		if (bombTime >= bombExplosionTime) {
			// Frames 0 to 3 use angles near the diagonals and frames 4 to 7 use angles near the
			// axes (0, about π/2, π and 3π/2 radians). The value 8 matches no case, so rad stays
			// 0.
			switch(i)
			{
			case 0:
				rad = 0.775f;
				break;
			case 1:
				rad = 2.225f;
				break;
			case 2:
				rad = 3.775f;
				break;
			case 3:
				rad = 5.325f;
				break;
			case 4:
				rad = 0.0f;
				break;
			case 5:
				rad = 1.55f;
				break;
			case 6:
				rad = 3.1f;
				break;
			case 7:
				rad = 4.65f;
				break;
			}

			//円で検索する時の処理
			Vector3 direction = new Vector3(Mathf.Cos(rad), 0.0f, Mathf.Sin(rad));
			Debug.DrawRay(transform.position, direction*radius, Color.red, 1.0f);
			
			GameObject explosion = Instantiate(Resources.Load("Misc/explosionNo"), transform.position + direction*radius, Quaternion.identity) as GameObject;
			
			if(i == 0){ //0番目の爆破はプレイヤーの足元から発生させるので中心位置から出す
				GameObject explosionParent = Instantiate(Resources.Load("Misc/explosion"), transform.position, Quaternion.identity) as GameObject;
				// Only the centre explosion gets the team ID, and the ring blasts come from the
				// explosionNo prefab.
				explosionParent.GetComponent<explosion>().teamID = teamID;
			}
			
			if(i==8){//爆破のエフェクトが完全に発動し終えた合図判定　爆破エフェクトが出現し終えた時点で、爆弾自体を破壊する。
				// Destroy takes effect after this frame, so i++ below still runs.
				Destroy(transform.gameObject);
			}
			i++;
			
		}
	}

	public void hitExplosion () {
		// Setting the timer to the threshold starts the blasts on the next Update; it does not
		// reset i once they have begun.
		bombTime = bombExplosionTime;
		Debug.Log ("爆発ヒット");
	}

	void OnTriggerEnter (Collider col){ //爆発判定オブジェクトに当たったら
		if (col.tag == "explosion") {
			bombTime = bombExplosionTime;
		}
	}
}
