/*
 * Each physics step, pushes against the rigidbody's velocity with a force that grows with speed,
 * the drag coefficient and the frontal area, plus a fixed 15.
 */
using UnityEngine;

public class CarAerodynamics : MonoBehaviour
{
    private Rigidbody rb;
    public float coeficient = 0.3f;
    public float frontalArea = 2f;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        float speed = rb.velocity.magnitude;
        float drag = speed * coeficient * frontalArea * 1.10f * 1.29f; 

        rb.AddForce(-rb.velocity * (drag + 15));
        Debug.Log(speed);
    }
}
