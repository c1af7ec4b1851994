/*
 * Quit confirmation panel: Yes plays the click sound and exits the application, while No and the
 * close button both hide the panel and its parent container.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameQuit : MonoBehaviour
{
    public Button BtnYes;
    public Button BtnNo;
    public Button BtnCloseX;

    // Start is called before the first frame update
    static UnityAction pp;
    void Start()
    {
        BtnYes.onClick.AddListener(delegate ()
        {
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
            Application.Quit();
        });

        BtnNo.onClick.AddListener(delegate ()
        {
            transform.parent.gameObject.SetActive(false);
            gameObject.SetActive(false);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });

        BtnCloseX.onClick.AddListener(delegate ()
        {
            transform.parent.gameObject.SetActive(false);
            gameObject.SetActive(false);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnable()
    {
        // Enabling the panel also turns on its parent container, so activating this object alone
        // is enough to show the dialog.
        transform.parent.gameObject.SetActive(true);
    }
}
