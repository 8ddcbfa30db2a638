/*
 * Switches which UI panels are visible as the player moves between the entry screen, home, play,
 * pause, privacy and game-over screens. Starting a round goes through GameMgr.GameStart. Pausing
 * freezes all time-scaled motion by setting Time.timeScale to zero and restores it on the next
 * toggle.
 */
using UnityEngine;

public class CanvasMgr : UnitySingleton<CanvasMgr>
{
    public GameObject canvas_game;

    public GameObject canvas_gameover;

    public GameObject canvas_home;

    public GameObject canvas_privacy;

    public GameObject canvas_enter;

    public GameObject canvas_suspend;

    public int b = 2;

    private void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// On launch, the entry and home panels are both active, so the entry screen shows until Enter
    /// hides it.
    /// </summary>
    private void Start()
    {
        canvas_game.SetActive(value: false);
        canvas_gameover.SetActive(value: false);
        canvas_home.SetActive(value: true);
        canvas_privacy.SetActive(value: false);
        canvas_enter.SetActive(value: true);
        canvas_suspend.SetActive(value: false);
    }

    public void Enter()
    {
        canvas_enter.SetActive(value: false);
        canvas_home.SetActive(value: true);
    }

    public void GameStart()
    {
        canvas_home.SetActive(value: false);
        canvas_game.SetActive(value: true);
        // GameMgr resets the player, sticks, platforms and score, so the game panel appears with a
        // fresh round.
        UnitySingleton<GameMgr>.Instance.GameStart();
    }

    public void ToPrivacy()
    {
        canvas_privacy.SetActive(value: true);
    }

    public void ClosePrivacy()
    {
        canvas_privacy.SetActive(value: false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Suspend()
    {
        // This one method both pauses and resumes: the panel's new visibility decides the time
        // scale, so a visible panel means 0 and a hidden panel means 1.
        canvas_suspend.SetActive(value: !canvas_suspend.activeSelf);
        Time.timeScale = canvas_suspend.activeSelf ? 0f : 1f;
    }

    public void GameOver()
    {
        canvas_gameover.SetActive(value: true);
    }

    public void BackHome()
    {
        canvas_game.SetActive(value: false);
        canvas_gameover.SetActive(value: false);
        canvas_home.SetActive(value: true);
    }

    /// <summary>
    /// Restarts directly from the game-over screen, so the game panel stays open while GameMgr
    /// rebuilds the round.
    /// </summary>
    public void Again()
    {
        canvas_gameover.SetActive(value: false);
        UnitySingleton<GameMgr>.Instance.GameStart();
    }
}
