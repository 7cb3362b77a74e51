using UnityEngine;

public class RotateBlade : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Spins about local Z at 70 degrees per second regardless of frame rate.
        transform.Rotate(0, 0, 70 * Time.deltaTime);
    }
}
