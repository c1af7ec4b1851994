/*
 * Shows a yes/no dialog inside a parent panel and puts the parent back to the visibility it had
 * before the dialog opened. Birth records whether the parent was active, turns both on and stores
 * the Yes callback. Start wires the buttons so that each one closes the dialog and plays a UI
 * sound, but only Yes clears the callback and then runs it, once. Birth does nothing while the
 * dialog is already showing, so a second request cannot replace the callback that is waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class YesNoWin : MonoBehaviour
{
    public Text text_content;
    public Button BtnYes;
    public Button BtnNo;
    public Button BtnCloseX;

    UnityAction actionYes;
    /// <summary>
    /// The parent's active state as captured by Birth; Close restores it, so a parent that was
    /// hidden stays hidden after the dialog goes away.
    /// </summary>
    bool parentOn;
    // Start is called before the first frame update
    void Start()
    {
        BtnYes.onClick.AddListener(() =>
            {
                // Closes before running the callback, so the callback runs with the dialog already
                // hidden.
                Close();
                if (actionYes != null)
                {
                    UnityAction action = actionYes;
                    actionYes = null;
                    action();
                }


                SoundManager.I().Play(SoundManager.Sound._ui_basic);
            });
        if (BtnNo)
        {
            BtnNo.onClick.AddListener(() =>
            {
                Close();


                SoundManager.I().Play(SoundManager.Sound._ui_basic);
            });
        }
        if (BtnCloseX)
        {
            BtnCloseX.onClick.AddListener(() =>
            {
                Close();


                SoundManager.I().Play(SoundManager.Sound._ui_basic);
            });
        }
    }

    public void Close()
    {
        transform.parent.gameObject.SetActive(parentOn);
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Birth(string content, UnityAction _actionYes = null)
    {
        if (!gameObject.activeSelf)
        {
            // A null content keeps the text left over from the last dialog.
            if(content != null)
                text_content.text = content;
            actionYes = _actionYes;
            parentOn = transform.parent.gameObject.activeSelf;
            transform.parent.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same as the other overload but never touches the text.
    /// </summary>
    public void Birth(UnityAction _actionYes)
    {
        if (!gameObject.activeSelf)
        {
            actionYes = _actionYes;
            parentOn = transform.parent.gameObject.activeSelf;
            transform.parent.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
