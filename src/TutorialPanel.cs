/*
 * Runs a two-step tutorial that pauses play by setting the game state to tutorial. Step 1 places a
 * mask over a given meteor and ends once that meteor is deactivated. Step 2 ends once fever mode
 * begins. Each finished step is saved as 1 under "tuto1" or "tuto2" in PlayerPrefs, and those
 * values are read back into `tuto1` and `tuto2` once.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {
    public GameObject g_Step1Panel;
    public GameObject g_MaskArea;
    public GameObject g_Step2Panel;
    public GameObject g_TutoLine;

    public bool tuto1;
    public bool tuto2;
    public GameObject meteor;
    public Camera mainCam;
    public Canvas UICanvas;
    bool b_init;
	// Use this for initialization
	void Start () {
        Init();
        g_TutoLine.SetActive(false);
	}

    void Init()
    {
        // `b_init` makes the PlayerPrefs read happen only once. The start methods also call this,
        // because they can run before `Start` while the panel is still inactive.
        if ( !b_init ) 
        {
            b_init = true;
            tuto1 = PlayerPrefs.GetInt("tuto1") == 1 ? true : false;
            tuto2 = PlayerPrefs.GetInt("tuto2") == 1 ? true : false;
        }
        
    }
	
	// Update is called once per frame
	void Update () {
        // The mask is checked first, so step 2 is polled only while the mask is inactive.
        if ( g_MaskArea.activeInHierarchy ) 
        {
            //메테오 존재 X
            if ( !meteor.activeSelf ) 
            {
                Tuto1End();
            }
        }
        else if ( g_Step2Panel.activeInHierarchy )
		{
			if ( GameManager.I().b_Fever)
			{
				Tuto2End();
			}
        }
	}

    public void Tuto1End()
    {
        g_Step1Panel.SetActive(false);
        GameManager.I().mSTATE = GameManager.STATE._PLAY;
        PlayerPrefs.SetInt("tuto1", 1);
        this.gameObject.SetActive(false);
        tuto1 = true;
    }
    public void Tuto2End()
    {
        g_Step2Panel.SetActive(false);
        GameManager.I().mSTATE = GameManager.STATE._PLAY;
        PlayerPrefs.SetInt("tuto2", 1);
        this.gameObject.SetActive(false);
        tuto2 = true;
    }
    public void Tuto1Start(GameObject _meteor)
    {
        Init();
        meteor = _meteor;
        // The flag is set as soon as the step starts, not only when it ends.
        tuto1 = true;
        this.gameObject.SetActive(true);
        g_Step1Panel.SetActive(true);
        g_MaskArea.SetActive(true);
        GameManager.I().mSTATE = GameManager.STATE._TUTO;

        g_MaskArea.GetComponent<RectTransform>().anchoredPosition = CamToCanvas(_meteor.transform.position);
    }
    public void Tuto2Start()
    {
        Init();
        tuto2 = true;
        this.gameObject.SetActive(true);
        g_Step2Panel.SetActive(true);
        GameManager.I().mSTATE = GameManager.STATE._TUTO;
    }
    /// <summary>
    /// Turns a world position into canvas units measured from the canvas centre. With a canvas
    /// width of 1080 and a viewport x of 0.75, x = 810 − 540 = 270.
    /// </summary>
    public Vector2 CamToCanvas(Vector3 camPos)
    {
        RectTransform con = UICanvas.GetComponent<RectTransform>();
        
        Vector2 ViewportPosition = mainCam.WorldToViewportPoint(camPos);
        Vector2 canvasPos = new Vector2(ViewportPosition.x * con.sizeDelta.x - (con.sizeDelta.x * 0.5f), ViewportPosition.y * con.sizeDelta.y - (con.sizeDelta.y * 0.5f));
        return canvasPos;
    }
}
