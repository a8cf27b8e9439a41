/*
 * A pickup that removes itself after deleteTime seconds, or sooner when a collider whose tag is
 * neither shot nor udongeskill stays in its trigger. On that touch it spawns an effect from
 * Resources at its own position, chosen by its Item value, and destroys itself. Here the Item
 * value only picks the effect; nothing in this file applies a bomb or speed bonus.
 */
using UnityEngine;
using System.Collections;
public enum Item {
	none    = 0,
	bomb  	= 1,
	speed     = 2
}

public class itemScr : MonoBehaviour
{
    public Item item;
    //効果時間
    public float deleteTime;

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine runs up to its first yield inside StartCoroutine, so deleteTime is read
        // here once and later changes to it do not alter the wait.
        StartCoroutine(DeleteItem());

    }
    private IEnumerator DeleteItem()
    {
        // 指定時間待機する
        yield return new WaitForSeconds(deleteTime);
        // 削除する
        Destroy(this.gameObject);
    }

    public void destroyItem()
    {
        //オブジェクト破棄
        Destroy(gameObject);
    }


    /// <summary>
    /// Stay rather than Enter, so an object that already overlaps when the item appears still picks
    /// it up.
    /// </summary>
    private void OnTriggerStay(Collider col)
	{
	if(col.tag != "shot"){
        if (col.tag != "udongeskill")
        {
            Debug.Log("しょっとが当たった" + col.tag);
            
            // none uses healEffect while bomb and speed share itemGet; each branch destroys the
            // item after spawning its effect.
            if (this.item == Item.none)
            {
                Debug.Log("itemScrのところを通った");
                // エフェクト表示
                GameObject launch_obj = Instantiate(Resources.Load("Effect/healEffect"), this.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;

                //アイテムオブジェクト消す
                Destroy(this.gameObject);
            }else if (this.item == Item.bomb)
            {
                // エフェクト表示
                GameObject launch_obj = Instantiate(Resources.Load("Effect/itemGet"), this.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;

                //アイテムオブジェクト消す
                Destroy(this.gameObject);
            }
            else if (this.item == Item.speed)
            {
                // エフェクト表示
                GameObject launch_obj = Instantiate(Resources.Load("Effect/itemGet"), this.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;

                //アイテムオブジェクト消す
                Destroy(this.gameObject);
            }
        }
	}
    }
}
