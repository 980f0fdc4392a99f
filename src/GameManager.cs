using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Update calls one handler per state, but only ChengeGameOver changes the state.
    /// </summary>
    enum GameState
    {
        Title,
        Game,
        GameOver,
        GameClear
    }

    private GameState gs;

    // Start is called before the first frame update
    void Start()
    {
        gs = GameState.Title;
    }

    // Update is called once per frame
    void Update()
    {
        if(gs == GameState.Title)
        {
            TitleUpdata();
        }
        else if (gs == GameState.Game)
        {
            GameUpdata();
        }
        else if (gs == GameState.GameOver)
        {
            GameOverUpdata();
        }
        else if (gs == GameState.GameClear)
        {
            GameClearUpdata();
        }
    }

    /// <summary>
    /// Switches to GameOver, which runs GameOverUpdata from the next frame.
    /// </summary>
    public void ChengeGameOver()
    {
        gs = GameState.GameOver;
    }

    void TitleUpdata()
    {
        
    }

    void GameUpdata()
    {
        
    }

    void GameOverUpdata()
    {
        
    }

    void GameClearUpdata()
    {
        
    }
}
