/*
 * Reloads the game scene on R or goes to the title scene on T, checked each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameClear : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.R)) SceneManager.LoadScene("Game");
        if (Input.GetKey(KeyCode.T)) SceneManager.LoadScene("Title");
    }
}
