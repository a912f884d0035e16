/*
 * Spins its transform about the Z axis at speed degrees per second. The angle is negative when
 * direction is true and positive otherwise, and scaling by deltaTime keeps the rate independent of
 * frame rate.
 */
using UnityEngine;

public class RotateItem : MonoBehaviour
{
    public float speed;
    public bool direction;
    // Update is called once per frame
    void Update()
    {
        if (direction)
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * - speed));
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * speed));
        }
    }
}
