/*
 * Moves this object at a constant speed along one direction. Start converts the chosen MoveType
 * into a direction vector and a Space once. Update then translates the object every frame by that
 * vector times speed and frame time. Because the choice is made only in Start, changing
 * thisMoveType, direction or thisSpace later has no effect.
 */
using UnityEngine;

public class MoveTool : MonoBehaviour
{

    public enum MoveType
    {
        /// <summary>
        /// This is the only option that reads the inspector's direction and thisSpace; all the
        /// others use fixed unit vectors.
        /// </summary>
        NoSelected,
        Self_Forward,
        Self_Back,
        Self_Right,
        Self_Left,
        Self_Up,
        Self_Down,

        World_Forward,
        World_Back,
        World_Right,
        World_Left,
        World_Up,
        World_Down,
    };

    public MoveType thisMoveType;
    /// <summary>
    /// It is not normalized, so a length of 2 doubles the actual speed.
    /// </summary>
    public Vector3 direction;
    public Space thisSpace;

    /// <summary>
    /// This is in units per second along a unit direction.
    /// </summary>
    public float speed=2.5f;


    Vector3 theDirection;
    Space theSpace;

    // Use this for initialization
    void Start()
    {
        switch (thisMoveType)
        {
            case MoveType.NoSelected:
                {
                    theSpace = thisSpace;
                    theDirection = direction;
                }
                break;
            case MoveType.Self_Forward://前
                {
                    theSpace = Space.Self;
                    theDirection = Vector3.forward;
                }
                break;
            case MoveType.Self_Back://后
                {
                    theSpace = Space.Self;
                    theDirection = Vector3.back;
                }
                break;
            case MoveType.Self_Right://右
                {
                    theSpace = Space.Self;
                    theDirection = Vector3.right;
                }
                break;
            case MoveType.Self_Left://左
                {
                    theSpace = Space.Self;
                    theDirection = Vector3.left;
                }
                break;
            case MoveType.Self_Up://上
                {
                    theSpace = Space.Self;
                    theDirection = Vector3.up;
                }
                break;
            case MoveType.Self_Down://下
                {
                    theSpace = Space.Self;
                    theDirection = Vector3.down;
                }
                break;
            case MoveType.World_Forward:
                {
                    theSpace = Space.World;
                    theDirection = Vector3.forward;
                }
                break;
            case MoveType.World_Back:
                {
                    theSpace = Space.World;
                    theDirection = Vector3.back;
                }
                break;
            case MoveType.World_Right:
                {
                    theSpace = Space.World;
                    theDirection = Vector3.right;
                }
                break;
            case MoveType.World_Left:
                {
                    theSpace = Space.World;
                    theDirection = Vector3.left;
                }
                break;
            case MoveType.World_Up:
                {
                    theSpace = Space.World;
                    theDirection = Vector3.up;
                }
                break;
            case MoveType.World_Down:
                {
                    theSpace = Space.World;
                    theDirection = Vector3.down;
                }
                break;
            // This case is reached only by a value outside the enum, which leaves theDirection at
            // zero, so the object does not move.
            default:
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // In Space.Self the motion follows the object's own rotated axes, and in Space.World it
        // follows the global axes. At a speed of 2.5 with a 0.02 s frame, each step is 0.05 units.
        this.transform.Translate(theDirection * speed * Time.deltaTime, theSpace);
    }
}
