using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state and does nothing in Start or Update.
/// </summary>
public class joinroom : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
