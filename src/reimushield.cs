/*
 * A shield that glides toward a point 3 units ahead of where it spawned and destroys itself after
 * actiontime seconds. When a shot whose charaID is 1 enters, it turns its box collider off for a
 * few frames so that shot passes through.
 */
using UnityEngine;

public class reimushield : MonoBehaviour
{
    Vector3 stopPos;

    public bool shotpass;
    public BoxCollider boxcollider;
    int shotpasstime;

    public float actiontime = 5f;

    void Start()
    {
        shotpass = false;
        shotpasstime = 0;
        stopPos = transform.forward * 3f + transform.position;
        Destroy(this.gameObject, actiontime);
    }

    void Update()
    {
        // Slerp with a factor of 6 times deltaTime moves a share of the remaining distance each
        // frame, so the shield slows as it nears stopPos.
        transform.position = Vector3.Slerp(transform.position, stopPos, 6f * Time.deltaTime);

        if(shotpass)
        {
            boxcollider.enabled = false;
            shotpasstime++;

            // Counted in frames rather than time: the collider is turned back on during the fifth
            // Update after the hit.
            if(shotpasstime > 4)
            {
                shotpasstime = 0;
                boxcollider.enabled = true;
                shotpass = false;
            }

        }
    }

    //物体に当たったら
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "shot")
        {
            if (col.gameObject.GetComponent<shotobjScr>().charaID == 1)
            {
                shotpass = true;
            }
        }
    }
}
