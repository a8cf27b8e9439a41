/*
 * Drives a conveyor-belt floor tile: it faces the chosen direction when it starts or is
 * re-enabled, scrolls its texture every frame, and pushes rigidbodies that enter its trigger along
 * its forward axis. The global variableManage.stageNo picks what gets pushed: before stage 2 only
 * the player, from stage 2 on any collider except two tags.
 */
using UnityEngine;

public enum Direction{
	up,east,south,west,characterCenter
}

public class beltfloor : MonoBehaviour {

	public Direction direction;
    public float m_uvSpeed = 3.0f;
    public float moveSpeed=3;
    public float scale=1;

	void ScrollUV() // テクスチャ変更
        {
            // Renderer.material returns this renderer's own material instance, so only this belt's
            // texture scrolls.
            Material material = GetComponent<Renderer>().material;
            Vector2 uv = material.mainTextureOffset;
            uv += Vector2.up * m_uvSpeed * Time.deltaTime;
 
            material.mainTextureOffset = uv;
        }


	void Start () {
		startdirection();
	}

    void OnEnable () {
        startdirection();
    }

    /// <summary>
    /// characterCenter matches no branch, so the rotation set in the scene stays as it is.
    /// </summary>
    void startdirection () {
            if (direction == Direction.up){
			transform.rotation = Quaternion.Euler(0,0,0);
		} else

		if (direction == Direction.east) {
			transform.rotation = Quaternion.Euler(0,90,0);
		} else

		if (direction == Direction.south) {
			transform.rotation = Quaternion.Euler(0,180,0);
		} else

		if (direction == Direction.west) {
			transform.rotation = Quaternion.Euler(0,-90,0);
		} 
    }

	// Update is called once per frame
	void Update () {
            ScrollUV();
	}

	void OnTriggerEnter (Collider col){
        if(variableManage.stageNo < 2){
            if(col.tag == "Player") {
                // Each trigger entry applies one push along the belt's facing; facing east with
                // moveSpeed 3 gives an impulse of (3,0,0).
                Vector3 dis03 = transform.forward * moveSpeed;
                col.GetComponent<Rigidbody>().AddForce(dis03, ForceMode.Impulse);
            }
        }else if(variableManage.stageNo >= 2){
           // These two tags are left alone, so such colliders are not pushed.
           if(col.tag == "itemsearcharia" || col.tag == "groundcheck" ){
           }else{
                Vector3 dis03 = transform.forward*moveSpeed;
                col.gameObject.GetComponent<Rigidbody>().AddForce(dis03,ForceMode.Impulse);
            }
        }
	}
}
