/*
 * Loads the game scene while S is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.S)) SceneManager.LoadScene("Game");
    }
}
