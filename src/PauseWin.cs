/*
 * Pause menu during play: Continue hides the menu and returns the game to its ready state with a
 * three-second countdown shown, and Quit hides only this window, opens the result window and
 * switches to the looping result music.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class PauseWin : MonoBehaviour
{
    public Button BtnContinue;
    public Button BtnQuit;

    void Start()
    {
        BtnContinue.onClick.AddListener(delegate {
            Close();
            GameManager.I().mSTATE = GameManager.STATE._READY;
            // The countdown length and the visible resume counter are set together, so the number
            // shows as soon as the ready state starts.
            GameManager.I().readyTime = 3;
            UIManager.I().t_ResumeCountNum.gameObject.SetActive(true);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnQuit.onClick.AddListener(delegate {
            // Unlike Close, this leaves the parent container active while the result window opens.
            gameObject.SetActive(false);
            UIManager.I().g_ResultWin.SetActive(true);

            // The current background music is stopped before the result track starts looping.
            SoundManager.I().Stop(true);
            SoundManager.I().Play(SoundManager.Sound._BGM_gameResult, true);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
    }

    void Update()
    {

    }

    void Close()
    {
        this.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
