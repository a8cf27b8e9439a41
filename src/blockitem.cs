/*
 * A block that breaks on a "shot" collision or an "explosion" trigger and comes back after
 * reviveTime seconds. Breaking hides the block and disables its collider. Particles and an item
 * drop happen only when the block was standing and the GameController's PhotonView belongs to this
 * client, so a single client rolls the drop and sends the item RPC to everyone. Update counts the
 * hidden time down and restores the block.
 */
using UnityEngine;

public class blockitem : MonoBehaviour
{
    public GameObject block_particle;
    private Vector3 pos;
    private PhotonView gameSysPV;
    public string itemHealName;
    public string itemBombName;
    public string itemSpeedName;
    /// <summary>
    /// The number of seconds the block stays hidden after it breaks.
    /// </summary>
    public float reviveTime = 10.0f;
    /// <summary>
    /// A value of 0 means the block is standing, and a positive value means it is hidden and
    /// counting down.
    /// </summary>
    float reviveTimeCurrent = 0.0f;

    void Awake()
    {
        gameSysPV = GameObject.FindGameObjectWithTag("GameController").GetComponent<PhotonView>();
    }

    void Update()
    {
        if (reviveTimeCurrent > 0.0f)
        {
            reviveTimeCurrent -= Time.deltaTime;
            if (reviveTimeCurrent < 0.0f)
            {
                GetComponent<BoxCollider>().enabled = true;
                GetComponent<Renderer>().enabled = true;

                // The value is reset to exactly 0 so that breakBlock's equality check passes on
                // the next break.
                reviveTimeCurrent = 0.0f;
            }
        }
    }

    // プレイヤーの銃に当たった時
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "shot")
        {
            breakBlock();
        }
    }

    // プレイヤーの爆弾に当たった時
    void OnTriggerEnter(Collider col)
    { 
        if (col.tag == "explosion")
        {
            breakBlock();
        }
    }

    public void breakBlock()
    {
        GetComponent<BoxCollider>().enabled = false; //ブロック破壊判定をなくす
        GetComponent<Renderer>().enabled = false; //ブロックを消す

        // A call while the block is hidden skips the effects, though the assignment at the end
        // still restarts the countdown.
        if (reviveTimeCurrent == 0.0f && gameSysPV.isMine)
        {
            // ブロック爆発パーティクルをスポーンさせる
            for (int i = 0; i < 10; i++)
            {
                // pos is reset on every pass, so each particle varies only in height.
                pos = transform.position;
                pos.y = UnityEngine.Random.RandomRange(-1.0f, 6.0f);
                GameObject explodingParticle = (GameObject)Instantiate(block_particle, pos, Quaternion.identity);
            }

            // The roll runs from 0 to 85: below 70, across both branches, a bomb item drops, and
            // from 70 to 85 a speed item drops; a roll of 72.5 gives itemSpeed.
            float itemRandom = UnityEngine.Random.RandomRange(0.0f, 85.0f); //ここからお遊びでブロックからアイテムが出現するプログラムです
            Debug.Log("アイテム出現のランダム数値 : " + itemRandom);
            Vector3 itemPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

            // 爆弾アイテム出現率
            if (itemRandom < 30.0f)
            {
                gameSysPV.RPC("itemBomb", PhotonTargets.All, itemBombName, itemPos, Quaternion.identity);
            }
            else if (itemRandom < 70.0f && itemRandom >= 30.0f)
            {
                gameSysPV.RPC("itemBomb", PhotonTargets.All, itemBombName, itemPos, Quaternion.identity);
            }

            // スピードアイテム出現率
            else if (itemRandom < 85.0f && itemRandom >= 70.0f)
            {
                gameSysPV.RPC("itemSpeed", PhotonTargets.All, itemSpeedName, itemPos, Quaternion.identity);
            }
        }

        // This is set after the check, so the first break sees 0, and only later calls while
        // hidden find it above zero.
        reviveTimeCurrent = reviveTime;
    }

    [PunRPC]
    protected void DestroyblockRPC()
    {
        PhotonNetwork.Destroy(gameObject);
    }
}
