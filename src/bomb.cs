using UnityEngine;

public class bomb : MonoBehaviour {
	RaycastHit[] hits;
	int i;
	public float power = 2.0f;
	public float radius = 4.0f;
	float bombTime = 0.0f;	//このオブジェクトが出現してから経過した時間が入る
	public float bombExplosionTime = 2.0f;	//何秒後に爆発をして欲しいかを入力
	
	// Use this for initialization
	void Start () {
		//初期化
		i = 0;
		bombTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		float rad = 0.0f;

		int layerMask = LayerMask.NameToLayer("ground");
		// The mask holds the ground layer bit plus bit 12. With ground on layer 8 it would be 256
		// + 4096 = 4352.
		int layerMask2 = 1 << layerMask | 1 << 12; //groundレイヤーとレイヤー12を検索
		
		//爆発時間の計算
		bombTime += Time.deltaTime;
		if (bombTime >= bombExplosionTime) {
			// After the fuse, one ray is cast per frame. i 0–3 point at about 44, 127, 216 and 305
			// degrees, and 4–7 point at about 0, 89, 178 and 266 degrees.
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
			RaycastHit hit;
			Vector3 direction = new Vector3(Mathf.Cos(rad), 0.0f, Mathf.Sin(rad));
			Ray ray = new Ray(transform.position, direction);
			bool hitFlag = Physics.Raycast(ray, out hit, radius, layerMask2);
			Debug.DrawRay(transform.position, direction*radius, Color.red, 1.0f);
			
			// A hit places the explosion on the struck object and breaks it if it is a block. A miss
			// places it at the ray's end, radius out.
			if(hitFlag == true) {
			GameObject explosion = Instantiate(Resources.Load("Misc/explosion"), hit.transform.position, Quaternion.identity) as GameObject;
			if(hit.transform.GetComponent<block>() != null) {
				hit.transform.GetComponent<block>().breakBlock();
			}
			}else {
			GameObject explosion = Instantiate(Resources.Load("Misc/explosion"),transform.position+direction*radius, Quaternion.identity) as GameObject;
			}
			// At i == 8 no case matches, so rad stays 0 and a ninth ray fires along +X before the
			// bomb is removed.
			if(i==8){//爆破のエフェクトが完全に発動し終えた合図判定　爆破エフェクトが出現し終えた時点で、爆弾自体を破壊する。
				Destroy(transform.gameObject);}
			i++;

		}
	}
}
