/*
 * Turns and tilts the camera with the arrow keys and raises or lowers it with the player. When a
 * key press is accepted, Move sets one animation flag. On later frames it rotates a little at a
 * time, adds the angle to sum, and once the target is passed it rotates back the overshoot. Turns
 * go 90 degrees about y and change direction, while tilts go 45 degrees about x and flip UpCamera.
 * Player reads GetDirection to map its keys and GetInterval to wait while an animation runs.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    /// <summary>
    /// Player adds these values as quarter-turn counts, so their order matters: a right turn
    /// subtracts one and a left turn adds one, both wrapping between North and West.
    /// </summary>
    public enum Direction
    {
        North = 0,
        East = 1,
        South = 2,
        West = 3
    }
    
    Direction direction;
    // Start is called before the first frame update
    void Start()
    {
        direction = Direction.North;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts seconds since the last animation began. A new one needs at least 0.6, which is
        // longer than the half second each animation takes.
        Interval += Time.deltaTime;
        Move();
    }
    public Player player;
    float Interval = 0;
    bool DoRightturn = false;
    bool DoLeftturn = false;
    bool DoUp = false;
    bool DoDown = false;
    /// <summary>
    /// Holds the angle turned so far by the running animation; all four animations share it and
    /// reset it to 0 when they finish.
    /// </summary>
    float sum = 0;
    bool UpCamera = false;

    void Move()
    {
        if (Input.GetKey(KeyCode.RightArrow) && 0.6 <= Interval && player.GetInterval()
            && !DoRightturn && !DoLeftturn && !DoUp && !DoDown && !UpCamera)
        {
            DoRightturn = true;
            Interval = 0;
        }

        if (DoRightturn)
        {
            // Turns at 180 degrees per second. For example, at 0.02 s per frame this adds -3.6; if
            // sum reaches -91.8, the correction below rotates back 1.8 so the turn ends at exactly
            // -90.
            sum += -90 * Time.deltaTime * 2;

            transform.Rotate(new Vector3(0, -90 * Time.deltaTime * 2, 0));
            if (sum <= -90)
            {
                transform.Rotate(new Vector3(0, -(sum + 90), 0));
                sum = 0;
                DoRightturn = false;
                if (direction == Direction.North)
                {
                    direction = Direction.West;
                }
                else
                {
                    direction--;
                }
            }
        }

        if (Input.GetKey(KeyCode.LeftArrow) && 0.6 <= Interval && player.GetInterval()
            && !DoRightturn && !DoLeftturn && !DoUp && !DoDown && !UpCamera)
        {
            DoLeftturn = true;
            Interval = 0;
        }

        if (DoLeftturn)
        {
            sum += 90 * Time.deltaTime * 2;

            transform.Rotate(new Vector3(0, 90 * Time.deltaTime * 2, 0));

            if (90 <= sum)
            {
                transform.Rotate(new Vector3(0, -(sum - 90), 0));
                sum = 0;
                DoLeftturn = false;
                if (direction == Direction.West)
                {
                    direction = Direction.North;
                }
                else
                {
                    direction++;
                }
            }
        }

        // Up is only accepted while the camera is not tilted and Down only while it is, so the two
        // alternate.
        if (Input.GetKey(KeyCode.UpArrow) && 0.6 <= Interval && player.GetInterval()
            && !DoRightturn && !DoLeftturn && !UpCamera)
        {
            DoUp = true;
            Interval = 0;
        }

        if (DoUp)
        {
            sum += -45 * Time.deltaTime * 2;

            transform.Rotate(new Vector3(-45 * Time.deltaTime * 2, 0, 0));
            if (sum <= -45)
            {
                transform.Rotate(new Vector3(-(sum + 45), 0, 0));
                sum = 0;
                DoUp = false;
                UpCamera = true;
            }
        }

        if (Input.GetKey(KeyCode.DownArrow) && 0.6 <= Interval && player.GetInterval()
            && !DoRightturn && !DoLeftturn && UpCamera)
        {
            DoDown = true;
            Interval = 0;
        }

        if (DoDown)
        {
            sum += 45 * Time.deltaTime * 2;

            transform.Rotate(new Vector3(45 * Time.deltaTime * 2, 0, 0));
            if (45 <= sum)
            {
                transform.Rotate(new Vector3(-(sum - 45), 0, 0));
                sum = 0;
                DoDown = false;
                UpCamera = false;
            }
        }
    }
    public void UpDown(float Difference)
    {
        // Difference is the player's change in height, so the camera keeps its vertical offset
        // from the player.
        transform.position += new Vector3(0, Difference, 0);
    }

    public Direction GetDirection()
    {
        return direction;
    }

    public bool GetInterval()
    {
        if(DoRightturn || DoLeftturn || DoUp || DoDown) { return false;}
        return true;
    }
}
