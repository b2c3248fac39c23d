/*
 * Bobs the object up and down in a sine wave around the position it had at Start. yOffset sets the
 * height of the swing, and speed sets how fast the angle advances in radians per second.
 */
using UnityEngine;

public class YAnimator : MonoBehaviour
{

    public float passedTime = 0f;
    public float yOffset = 0f;
    public float speed;

    private Vector3 normalPosition;
    void Start()
    {
        // Captured once, so later moves by other code are overwritten each frame by this base
        // position plus the offset.
        normalPosition = transform.position;
    }

    void Update()
    {
        passedTime += Time.deltaTime * speed;

        // When passedTime is π/2 the object sits yOffset above its base, and at 3π/2 it sits
        // yOffset below.
        transform.position = normalPosition + (Vector3.up * yOffset * Mathf.Sin(passedTime));
    }
}
