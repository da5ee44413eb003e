/*
 * Spins this object about one of its local axes at a fixed number of degrees per second. The axis
 * enum is turned into a vector once in Start.
 */
using UnityEngine;

public class RotateTool : MonoBehaviour
{
    public enum Axis
    {
        AxisX,
        AxisY,
        AxisZ,

    };

    public Axis RotateAxis=Axis.AxisY;
    [Header("一秒转多少角度")]
    public float angle = 360;

    /// <summary>
    /// Start always overwrites this for the three enum values, so the default only matters for a
    /// value outside the enum.
    /// </summary>
    Vector3 axis = Vector3.up;
    

    // Start is called before the first frame update
    void Start()
    {
        switch (RotateAxis)
        {
            case Axis.AxisX:
                {
                    axis = Vector3.right;
                }
                break;
            case Axis.AxisY:
                {
                    axis = Vector3.up;
                }
                break;
            case Axis.AxisZ:
                {
                    axis = Vector3.forward;
                }
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by frame time keeps the rate frame-independent: 360 at 60 fps turns 6 degrees
        // per frame, one full turn each second.
        this.transform.Rotate(axis, angle * Time.deltaTime, Space.Self);
    }
}
