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
        // Integer Range excludes 1, so each axis is -1 or 0. The push goes along -x, along -z,
        // diagonally, or nowhere when both are 0.
        Vector3 shotVector = new Vector3(Random.Range(-1, 1), 0, Random.Range(-1, 1)).normalized;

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
