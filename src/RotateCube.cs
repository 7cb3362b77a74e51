/*
 * Spins its object about the vertical axis at 150 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateCube : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(0, -150 * Time.deltaTime, 0);
    }
}
