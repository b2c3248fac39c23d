using UnityEngine;

public class Test : MonoBehaviour
{
    void Start()
    {
        // Pushes the rigidbody forward once on start with a fixed force of 2000.
        GetComponent<Rigidbody>().AddForce(transform.forward * 2000);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
