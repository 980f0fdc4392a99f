/*
 * Moves the player one cell at a time relative to the camera's facing, keeps it standing on
 * whatever is below, and lets it stamp and clear the blocks under it. Each frame, Update passes
 * height changes to CameraMove and loads GameClear at height 20. Move handles Q and E, then WASD
 * steps, then snaps the player to the ground. Triggers lift the player one cell or undo the last
 * step, and touching an Enemy loads GameOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public CameraMove cm;

    private readonly Vector3 Gravity = new Vector3(0.0f, -3, 0.0f);

    float Interval = 0;
    Vector3 BeforePosition = new Vector3(0, 0, 0);

    float Beforey;

    Rigidbody rb;

    CameraMove.Direction direction;

    bool move = false;

    public GameObject StampObject;

    /// <summary>
    /// Holds up to four stamped blocks and their markers; the same slot in each array belongs
    /// together.
    /// </summary>
    GameObject[] AllStamp = new GameObject[4];
    GameObject[] AllBlock = new GameObject[4];

    public AudioClip sound1;
    public AudioClip sound2;

    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        Beforey = transform.position.y;
        for(int i = 0; i < 4; i++)
        {
            AllStamp[i] = null;
            AllBlock[i] = null;
        }
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        Interval += Time.deltaTime;

        // Only the change in height is passed, so the camera keeps its own offset.
        if(Beforey != transform.position.y) 
        {
            cm.UpDown(transform.position.y - Beforey);
            Beforey = transform.position.y;
        }

        Move();
        if (this.transform.position.y >= 20)
        {
            SceneManager.LoadScene("GameClear");
        }
    }

    /// <summary>
    /// The first trigger after a step climbs one cell. A second trigger before the next step puts
    /// the player back at BeforePosition, which undoes the step.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        this.transform.position += new Vector3(0, 1, 0);
        if (!move) { move = true; }
        else this.transform.position = BeforePosition;

        if(collider.tag == "Enemy")
        {
            SceneManager.LoadScene("GameOver");
        }
    }

    void Move()
    {
        // Holding Q fills at most one free slot per frame with the block under the player. It
        // stops when that is the floor or a block that is already stamped.
        if (Input.GetKey(KeyCode.Q))
        {
            

            for(int i = 0; i < 4; i++)
            {
                if(AllBlock[i] == null)
                {
                    bool end = false;
                    Physics.Raycast(new Ray(this.transform.position + new Vector3(0, 0.1f, 0), Gravity), out RaycastHit ground);

                    AllBlock[i] = ground.collider.gameObject;
                    if (AllBlock[i].tag=="Floor") {
                        end = true;
                        AllBlock[i] = null;
                    }

                    for(int j = i-1; j > -1; j--)
                    {
                        if(AllBlock[j] == AllBlock[i])
                        {
                            end = true;
                            AllBlock[i] = null;
                            break;
                        }
                    }
                    if (end) break;

                    // The stamp sits 0.48 below the player's centre, just on top of the block.
                    AllStamp[i] = Instantiate(StampObject, this.transform.position - new Vector3(0, 0.48f, 0), Quaternion.identity);
                    break;
                }
            }
        }

        else if (Input.GetKey(KeyCode.E))
        {
            // E destroys every stamped block and marker, empties the slots, and then drops the
            // player onto whatever is now below.
            for (int i = 0; i < 4; i++)
            {
                Destroy(AllBlock[i]);
                Destroy(AllStamp[i]);
                AllStamp[i] = null;
                AllBlock[i] = null;
            }
            audioSource.PlayOneShot(sound2);

            Physics.Raycast(new Ray(this.transform.position + new Vector3(0, 0.1f, 0), Gravity), out RaycastHit ground);
            transform.position += new Vector3(0, ground.point.y - this.transform.position.y + 0.5f, 0);
        }
        
        
        if (this.cm.GetInterval() == true && Interval >= 0.3f)
        {
            int n = 0;
            // Key offsets are added to the camera's quarter-turn count, so W always means forward
            // from the view. For example, with the camera facing East (1), S gives 3, which is
            // West and moves the player toward +x.
            n += (int)cm.GetDirection();
            if (Input.GetKey(KeyCode.W))
            {
                n += 0;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                n++;
            }
            else if (Input.GetKey(KeyCode.S))
            {
                n += 2;
            }
            else if (Input.GetKey(KeyCode.A))
            {
                n += 3;
            }
            else
            {
                return;
            }

            move = false;

            n %= 4;
            Interval = 0;

            BeforePosition = this.transform.position;
            direction = (CameraMove.Direction)n;

            if (direction == CameraMove.Direction.North)
            {
                this.transform.position += new Vector3(0, 0, -1);
            }
            else if (direction == CameraMove.Direction.East)
            {
                this.transform.position += new Vector3(-1, 0, 0);
            }
            else if (direction == CameraMove.Direction.South)
            {
                this.transform.position += new Vector3(0, 0, 1);
            }
            else if (direction == CameraMove.Direction.West)
            {
                this.transform.position += new Vector3(1, 0, 0);
            }
            // Keeps x and z between 0 and 4, the five cells of the field. A step changes only one
            // axis, so one clamp is enough.
            if(this.transform.position.x > 4.5)
            {
                
                this.transform.position = new Vector3(4, this.transform.position.y, this.transform.position.z);
            }
            else if(this.transform.position.x < -0.5)
            {
                
                this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
            }
            else if(this.transform.position.z > 4.5)
            {

                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 4);
            }
            else if (this.transform.position.z < -0.5)
            {

                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
            }
        }

    
        
        // The ray starts 0.1 above the feet so it hits the block underfoot, then y is set to that
        // surface plus 0.5.
        Physics.Raycast(new Ray(this.transform.position + new Vector3(0, 0.1f, 0), Gravity), out RaycastHit hit);
        transform.position += new Vector3(0, hit.point.y - this.transform.position.y + 0.5f, 0);
    }

    public bool GetInterval()
    {
        // CameraMove checks this, so a turn cannot start within 0.3 s of a step.
        if (Interval >= 0.3f) return true;
        else return false;    
    }
}
