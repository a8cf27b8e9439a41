using UnityEngine;

public class needleBall : MonoBehaviour
{

    public float shotPower;
    public float speed;
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Each axis is drawn from -1 to 1, so the ball may roll off in any direction.
        Vector3 shotVector = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized;

        rb.AddForce(shotPower * shotVector, ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 vel = gameObject.GetComponent<Rigidbody>().velocity.normalized;

        rb.AddForce(vel * speed, ForceMode.Acceleration);
    }

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "Player")
        {
            variableManage.currentHealth = 0;
        }
    }
}
