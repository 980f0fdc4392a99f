/*
 * Marks a landing spot for 7.8 seconds and then destroys itself.
 */
using UnityEngine;

public class Number : MonoBehaviour
{
    // Start is called before the first frame update
    private readonly Vector3 Gravity = new Vector3(0.0f, -3, 0.0f);
    GameObject UnderBlock;
    RaycastHit UnderBlockInfo;

    float elapsedTime = 0;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // When the block under it has been destroyed, it finds the next block below and drops by
        // 0.99, nearly one cell, to stay on top.
        if(UnderBlock == null)
        {
            Physics.Raycast(this.transform.position, Gravity, out UnderBlockInfo, 100, LayerMask.GetMask("Block"));
            UnderBlock = UnderBlockInfo.collider.gameObject;
            this.transform.position -= new Vector3(0, 0.99f, 0.0f);
        }

        elapsedTime += Time.deltaTime;

        if(elapsedTime >= 7.8f)
        {
            Destroy(gameObject);
        }
    }
    public void SetBlock(GameObject underblock)
    {
        UnderBlock = underblock;
    }
}
