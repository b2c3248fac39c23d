/*
 * Pulls the attached Rigidbody toward a spline each physics step. The pull follows an
 * inverse-square law scaled by gravityConstant and the body's mass.
 */
using UnityEngine;

public class SplineAnimatorGravity : MonoBehaviour
{

    public Spline spline;

    public int iterations = 5;
    public float gravityConstant = 9.81f;

    private void FixedUpdate()
    {
        if (GetComponent<Rigidbody>() == null || spline == null)
        {
            return;
        }
        Vector3 connection;
        connection = spline.GetShortestConnection(gameObject.GetComponent<Rigidbody>().position, iterations);
        // The vector times |c|^-3 has length 1/|c|^2. At distance 2 with mass 1 the force is 9.81
        // / 4, about 2.45.
        gameObject.GetComponent<Rigidbody>().AddForce(connection * (Mathf.Pow(connection.magnitude, -3) * gravityConstant * GetComponent<Rigidbody>().mass));
    }
}
