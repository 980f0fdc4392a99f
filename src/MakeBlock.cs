/*
 * Lays a floor of blocks, then every ten seconds drops a new layer with a few random holes. Each
 * dropped block is added to BlockManager's column and counted in Blockqty, and a sound plays once
 * per layer.
 */
using UnityEngine;

public class MakeBlock : MonoBehaviour
{
    public GameObject BlockPrefub;

    public BlockManager bm;
    public MoveBlock mb;

    float Falltime;

    int rnd1, rnd2, rnd3, rnd4, rnd5;

    int Drop;

    public AudioClip sound1;

    public int[,] Blockqty = new int[GameDefine.FieldWidth, GameDefine.FieldWidth];

    AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        for (int x = 0; x < GameDefine.FieldWidth; x++)
        {
            for (int z = 0; z < GameDefine.FieldWidth; z++)
            {
                Vector3 pos = new Vector3(x, 0, z);
                Instantiate(BlockPrefub, pos, Quaternion.identity);
            }
        }
        // Starting at 5 makes the first layer fall after 5 seconds instead of 10.
        Falltime = 5;
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        Falltime += Time.deltaTime;

        if(10 <= Falltime)
        {
            do
            {
                // A cell index from 0 to 24 maps to x*5+z, so 7 is x=1, z=2. Only the first three
                // indices must differ, so a layer has three to five holes.
                rnd1 = Random.Range(0, GameDefine.FieldWidth * GameDefine.FieldWidth);
                rnd2 = Random.Range(0, GameDefine.FieldWidth * GameDefine.FieldWidth);
                rnd3 = Random.Range(0, GameDefine.FieldWidth * GameDefine.FieldWidth);
                rnd4 = Random.Range(0, GameDefine.FieldWidth * GameDefine.FieldWidth);
                rnd5 = Random.Range(0, GameDefine.FieldWidth * GameDefine.FieldWidth);
            } while (rnd1 == rnd2 || rnd2 == rnd3|| rnd1 == rnd3);
            for (int x = 0; x < GameDefine.FieldWidth; x++)
            {
                for (int z = 0; z < GameDefine.FieldWidth; z++)
                {
                    if(x*GameDefine.FieldWidth + z != rnd1 && x * GameDefine.FieldWidth + z != rnd2
                        && x * GameDefine.FieldWidth + z != rnd3 && x * GameDefine.FieldWidth + z != rnd4 && x * GameDefine.FieldWidth + z != rnd5)
                    {
                        // The spawn height rises by one for each layer, so every layer starts
                        // above the one before it.
                        Vector3 pos = new Vector3(x, 15 + Drop, z);
                        Instantiate(BlockPrefub, pos, Quaternion.identity);
                        bm.AddBlock(x, z);
                        // Counts how many blocks have been dropped into each cell.
                        Blockqty[x,z]++;
                    }
                }
            }
            Drop++;
            Falltime = 0;
            audioSource.PlayOneShot(sound1);
        }
    }
}
