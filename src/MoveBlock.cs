/*
 * Drops a block at a fixed speed and stops it at its first contact. When created, it places a
 * Number marker on top of the block beneath it.
 */
using UnityEngine;

public class MoveBlock : MonoBehaviour
{
    private readonly Vector3 Gravity = new Vector3(0.0f, -3, 0.0f);
    private readonly Vector3 Stop = new Vector3(0.0f, 0.0f, 0.0f);
    Rigidbody rb;
    float Goaly;

    public bool fallend = false;

    float UnderBlockPosy = -1;
    RaycastHit UnderBlockInfo;

    public GameObject Number;
    GameObject NumberObject;
    Number num;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = Gravity;

        RenderNextBlock();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter(Collision collision)
    {
        fallend = true;
        rb.isKinematic = true;
        rb.velocity = Stop;
        // On landing, the first child's tag is cleared.
        this.transform.GetChild(0).tag = "Untagged";
    }

    void RenderNextBlock()
    {
        // Looks up to 100 units down on the Block layer. The marker goes 0.5 above the centre of
        // the block found, at this block's x and z, and is told which block it rests on.
        Physics.Raycast(this.transform.position, Gravity, out UnderBlockInfo, 100, LayerMask.GetMask("Block"));
        UnderBlockPosy = UnderBlockInfo.collider.gameObject.transform.position.y;

        Vector3 pos = UnderBlockInfo.transform.position;
        pos.x = this.transform.position.x;
        pos.y += 0.5f;
        pos.z = this.transform.position.z;

        NumberObject = Instantiate(Number, pos, Quaternion.identity);
        NumberObject.GetComponent<Number>().SetBlock(UnderBlockInfo.collider.gameObject);
    }
}
