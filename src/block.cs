/*
 * A destructible block that breaks when hit by a "shot" collision or an "explosion" trigger; bombs
 * can also call breakBlock directly. Breaking hides the block and turns off its collider, spawns
 * ten local particles, and may ask every client through the GameController's PhotonView to spawn
 * an item. It then destroys itself on this client.
 */
using UnityEngine;

public class block : MonoBehaviour
{
    public GameObject block_particle;
    private Vector3 pos;
    private PhotonView gameSysPV;
    public string itemHealName;
    public string itemBombName;
    public string itemSpeedName;

    void Awake()
    {
        // The block is snapped to height 1.6, and pos is kept as the x/z base for the break
        // particles.
        pos = new Vector3(transform.position.x, 1.6f, transform.position.z); //ブロックから生み出すパーティクルの初期位置
        transform.position = pos;

        gameSysPV = GameObject.FindGameObjectWithTag("GameController") .GetComponent<PhotonView>();
    }

    void Update()
    {

    }

    // どうやら特定のオブジェクトにあたったときに、特定イベントを出来る機能のためだった
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "shot")
        { //ぶつかったオブジェクトのタグが"shot"だったら・・・
            breakBlock();
        }
    }

    void OnTriggerEnter(Collider col)
    { //爆発判定オブジェクトに当たったら
        if (col.tag == "explosion")
        {
            breakBlock();
        }
    }

    public void breakBlock()
    {
        GetComponent<BoxCollider>().enabled = false; //ブロック破壊判定をなくす
        GetComponent<Renderer>().enabled = false; //ブロックを消す


        for (int i = 0; i < 10; i++)
        { //ここでパーティクルを生み出す
            // Each particle keeps the block's x and z, and only its height is random, between -1
            // and 6.
            pos.y = UnityEngine.Random.RandomRange(-1.0f, 6.0f);
            GameObject explodingParticle = (GameObject)Instantiate(block_particle, pos, Quaternion.identity);
        }

        // The roll runs from 0 to 100: below 2 nothing drops, 2 to 5 drops a bomb item, 5 to 7
        // drops a speed item, and 7 or more drops nothing, so a roll of 4.1 sends itemBomb.
        float itemRandom = UnityEngine.Random.RandomRange(0.0f, 100.0f); //ここからお遊びでブロックからアイテムが出現するプログラムです
        Debug.Log("アイテム出現のランダム数値 : " + itemRandom);
        Vector3 itemPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        if (itemRandom < 2.0f)
        {
        }
        else if (itemRandom < 5.0f && itemRandom >= 2.0f)
        {
            // PhotonTargets.All runs itemBomb on every client, including this one, with the prefab
            // name, position and rotation.
            gameSysPV.RPC("itemBomb", PhotonTargets.All, itemBombName, itemPos, Quaternion.identity);
        }
        else if (itemRandom < 7.0f && itemRandom >= 5.0f)
        {
            gameSysPV.RPC("itemSpeed", PhotonTargets.All, itemSpeedName, itemPos, Quaternion.identity);
        }

        // Destroy removes only the local object, while DestroyblockRPC uses PhotonNetwork.Destroy
        // instead.
        Destroy(gameObject); //最後にこのブロックobjを破壊
    }

    [PunRPC]
    protected void DestroyblockRPC()
    {
        PhotonNetwork.Destroy(gameObject);
    }
}
