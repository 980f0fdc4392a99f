using UnityEngine;

public class BlockManager : MonoBehaviour
{
    // Start is called before the first frame update
    public bool[,,] Block = new bool[7, 50, 7];
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stacks one block on column (x, z) at the lowest free height; if all 50 levels are filled,
    /// nothing changes.
    /// </summary>
    public void AddBlock(int x, int z)
    {
        for (int i = 0; i < 50; i++)
        {
            if (Block[x, i, z] == false)
            {
                Block[x, i, z] = true;
                return;
            }
        }
    }
}
