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
            TitleUpdate();
        }
        else if (gs == GameState.Game)
        {
            GameUpdate();
        }
        else if (gs == GameState.GameOver)
        {
            GameOverUpdate();
        }
        else if (gs == GameState.GameClear)
        {
            GameClearUpdate();
        }
    }

    /// <summary>
    /// Switches to GameOver, which runs GameOverUpdate from the next frame.
    /// </summary>
    public void ChengeGameOver()
    {
        gs = GameState.GameOver;
    }

    void TitleUpdate()
    {
        
    }

    void GameUpdate()
    {
        
    }

    void GameOverUpdate()
    {
        
    }

    void GameClearUpdate()
    {
        
    }
}
