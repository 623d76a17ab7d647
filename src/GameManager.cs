/*
 * Holds the game state and drives the window flow. A tap anywhere makes the player jump, and named
 * UI buttons switch the visible window, start the run, restart the stage or quit. ShowWindow hides
 * every window in the windows list, shows one by index, and starts intro or ending music for index
 * 0 or 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public EasyTouch easyTouch;
    public enum GameState { WatingToPlay, Playing, GameOver }
    /// <summary>
    /// Values are indexes into windows, usable through ShowWindow(Windows).
    /// </summary>
    public enum Windows { GameOver = 2, EndStage = 3 }
    public GameState gamestate;
    public GameObject windowStart, windowInGame, windowGameOver, windowWin;
    public List<GameObject> windows = new List<GameObject>();
    public bool restarted;

    public void Awake()
    {
        Instance = this;
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }

    public void Start()
    {
        gamestate = GameState.WatingToPlay;
        PlayerAnimator.Instance.WaitingToRun();
    }

    void On_SimpleTap(Gesture gesture)
    {
        PlayerAnimator.Instance.Jump();
    }

    public void ButtonAction(GameObject go)
    {
        // Buttons are told apart only by exact GameObject name; a name matching none of the
        // strings does nothing beyond the log.
        string button = go.name;
        Debug.Log(button);

        if (button == "Button - Start")
        {
            ShowWindow(1);
            PlayerAnimator.Instance.StartRun();
        }
        if (button == "Button - Restart")
        {
            ShowWindow(0);
            StageManager.Instance.Restart();
        }
        if (button == "Button - Win")
        {
            ShowWindow(4);
            StageManager.Instance.Restart();
        }
        else if (button == "Button - Win")
        {
            ShowWindow(4);
            StageManager.Instance.Restart();
        }
        if (button == "Button - Exit")
        {
            Application.Quit();
        }
    }

    public void ShowWindow(Windows window)
    {
        ShowWindow((int)window);
    }

    public void ShowWindow(int window)
    {
        foreach (GameObject g in windows)
        {
            g.SetActive(false);
        }

        // Throws if the index lies beyond the list, so windows must hold at least five entries for
        // the index 4 used above.
        windows[window].SetActive(true);
        if(window==0) AudioManager.Instance.StartMusic(AudioManager.Instance.intro);
        if(window==4)AudioManager.Instance.StartMusic(AudioManager.Instance.ending);
    }
}
