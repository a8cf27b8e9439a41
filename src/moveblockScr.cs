/*
 * A platform that swings along one world axis, chosen by movedir, on a sine of game time with
 * amplitude 4 around its start position. On the y axis it carries players by parenting them while
 * they are inside its trigger.
 */
using UnityEngine;

public enum movedir
{
    x = 0,
    y = 1,
    z = 2
}
public class moveblockScr : MonoBehaviour
{

    Vector3 initialPosition;
    public movedir movedir;
    // Start is called before the first frame update
    void Start()
    {
        initialPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(movedir == movedir.x)
        {
            // Example: at Time.time near 1.57, where sin is about 1, the block sits 4 units along
            // x from its start; the motion repeats every 2π seconds.
            this.transform.position = new Vector3(initialPosition.x + Mathf.Sin(Time.time) * 4f, initialPosition.y, initialPosition.z);
        }
        else if(movedir == movedir.y)
        {
            this.transform.position = new Vector3(initialPosition.x, initialPosition.y + Mathf.Sin(Time.time) * 4f, initialPosition.z);
        }
        else if(movedir == movedir.z)
        {
            this.transform.position = new Vector3(initialPosition.x, initialPosition.y, initialPosition.z + Mathf.Sin(Time.time) * 4f);
        }
    }
    private void OnTriggerEnter(Collider collider)
    {
        if(movedir == movedir.y)
        {
            // Only an unparented Player is taken, so one already under another parent keeps it.
            if (collider.gameObject.transform.parent == null
        && collider.gameObject.tag == "Player")
            {
                collider.gameObject.transform.parent = this.transform;
            }
        }
        
    }

    /// <summary>
    /// Exit clears a Player's parent on any axis, whoever set it.
    /// </summary>
    private void OnTriggerExit(Collider collider)
    {
        if(collider.gameObject.tag == "Player")
        {
            if (collider.gameObject.transform.parent != null)
            {
                collider.gameObject.transform.parent = null;
            }
        }
        
    }
}
