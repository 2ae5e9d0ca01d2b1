/*
 * Moves a platform back and forth along one axis between its start position and a point
 * moveDistance away in startDirection. Each frame PlatformDirection first checks whether an end
 * has been reached and reverses dir, then PlatformMovement steps the position by movespeed per
 * second. The comingBack flag records which leg is in progress, so each end flips the direction
 * only once. A player touching the platform is parented to it so it rides along, and a selected
 * platform draws its far end in the editor.
 */
using UnityEngine;

public class MovingPlatformBehaviour : MonoBehaviour
{
    public enum Direction {Left, Right, Up, Down}

    [Tooltip("The direction the platform will start to move in")]
    public Direction startDirection;

    [Tooltip("Distance platform travels until it switchesto the opposite direction")]

    public float moveDistance = 10f;

    [Tooltip("Speed of the moving platform")]
    public float movespeed = 3f;

    /// <summary>
    /// Captured once in Start and never updated, so it stays the fixed home end of the path.
    /// </summary>
    private Vector2 oriPos;

    private Vector2 dir;

    private bool comingBack = false;


    // Start is called before the first frame update
    void Start()
    {
       oriPos = transform.position; 

       switch (startDirection)
       {
        case Direction.Left: 
            dir = Vector2.left;
            break;
        case Direction.Right: 
            dir = Vector2.right;
            break;
        case Direction.Up: 
            dir = Vector2.up;
            break;
        case Direction.Down: 
            dir = Vector2.down;
            break;
       }
    }

    // Update is called once per frame
    void Update()
    {
        PlatformDirection();
        PlatformMovement();

    }

    private void PlatformMovement()
    {
        Vector2 pos = transform.position;

        // Speed is in units per second: at movespeed 3 and a 0.02 second frame the platform moves
        // 0.06 units.
        pos += dir * movespeed * Time.deltaTime;

        transform.position = pos;

    }

    private void PlatformDirection()
    {
        switch (startDirection)
        {
            case Direction.Left: 
                // Example, Left with oriPos.x 0 and moveDistance 10: the platform heads left until
                // x is at or below -10, turns right, and turns left again once x is back at or
                // above 0. Each end can be overshot by up to one frame's step.
                if (transform.position.x <= oriPos.x - moveDistance && comingBack == false)
                {
                    comingBack = true;
                    dir = Vector2.right;
                }
                else if(transform.position.x >= oriPos.x && comingBack == true)
                {
                    comingBack = false;
                    dir = Vector2.left;
                }
                break;

            case Direction.Right: 
                if (transform.position.x >= oriPos.x + moveDistance && comingBack == false)
                {
                    comingBack = true;
                    dir = Vector2.left;
                }
                else if(transform.position.x <= oriPos.x && comingBack == true)
                {
                    comingBack = false;
                    dir = Vector2.right;
                }
                break;

            case Direction.Up: 
                if (transform.position.y >= oriPos.y + moveDistance && comingBack == false)
                {
                    comingBack = true;
                    dir = Vector2.down;
                }
                else if(transform.position.y <= oriPos.y && comingBack == true)
                {
                    comingBack = false;
                    dir = Vector2.up;
                }
                break;

            case Direction.Down: 
                if (transform.position.y <= oriPos.y - moveDistance && comingBack == false)
                {
                    comingBack = true;
                    dir = Vector2.up;
                }
                else if(transform.position.y >= oriPos.y && comingBack == true)
                {
                    comingBack = false;
                    dir = Vector2.down;
                }
                break;
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        
        
        if (collision.transform.tag == "Player")
            {
                // Parenting makes the player inherit the platform's movement while in contact; on
                // exit the player returns to the scene root.
                collision.transform.parent = transform;
            }
    }

    void OnCollisionExit2D(Collision2D collision) {
        
        if (collision.transform.tag == "Player")
            {
                collision.transform.parent = null;
            }

    }

    /// <summary>
    /// Display the platform distance in the editor
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Vector3 sphereTarget;
        
        // The current position is used only when both coordinates differ from oriPos, which is the
        // zero vector before Start has run; if either coordinate matches, oriPos is used.
        if(oriPos.x != transform.position.x && oriPos.y != transform.position.y)
            sphereTarget = transform.position;
        else 
            sphereTarget = oriPos;

        switch (startDirection)
        {
            case Direction.Left:
                sphereTarget.x -= moveDistance; 
                break;
            case Direction.Right:
                sphereTarget.x += moveDistance; 
                break;
            case Direction.Up:
                sphereTarget.y += moveDistance; 
                break;
            case Direction.Down:
                sphereTarget.y -= moveDistance; 
                break;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(sphereTarget, 0.5f);
        Gizmos.DrawLine(transform.position, sphereTarget);
    }
    }
