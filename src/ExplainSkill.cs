/*
 * Shows a popup with an ability's localized name, description and icon, filled by one of two Init
 * overloads and hidden again by the close button. Both overloads look the ability up by ID in the
 * ability table, resolve its name and description keys through the string table, and use the same
 * ID to index the skill icon array.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ExplainSkill : MonoBehaviour
{
    public Text t_Title;
    public Text t_Explain;
    public Image t_Icon;

    public Button BtnCloseX;

    // Start is called before the first frame update
    void Start()
    {
        // Closing hides this popup. If the shared shadow panel is showing, only that panel is
        // hidden; otherwise the parent container is hidden as well.
        BtnCloseX.onClick.AddListener(delegate ()
        {
            gameObject.SetActive(false);
            SoundManager.I().Play(SoundManager.Sound._ui_basic);
            if (UIManager.I().g_ShadowPanel.activeSelf)
            {
                UIManager.I().g_ShadowPanel.SetActive(false);
            }
            else
                transform.parent.gameObject.SetActive(false);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init(int planetIndex, int order)
    {
        gameObject.SetActive(true);
        transform.parent.gameObject.SetActive(true);
        DPlanetInfo.data planetData = DataManager.I().mDPlanetInfo[planetIndex];
        // Order 0 selects the planet's first ability, and any other value selects its second.
        if (order == 0)
        {
            t_Title.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[planetData.ability1ID].name];
            t_Explain.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[planetData.ability1ID].description];

            t_Icon.sprite = UIManager.I().s_skillIcon[planetData.ability1ID];
        }
        else
        {
            t_Title.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[planetData.ability2ID].name];
            t_Explain.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[planetData.ability2ID].description];

            t_Icon.sprite = UIManager.I().s_skillIcon[planetData.ability2ID];
        }
    }

    public void Init(int skillIndex)
    {
        // Unlike the planet overload, this activates only the popup itself and not its parent.
        gameObject.SetActive(true);
        t_Title.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[skillIndex].name];
        t_Explain.text = DataManager.I().mDStringTable[DataManager.I().mDAbilityInfo[skillIndex].description];

        t_Icon.sprite = UIManager.I().s_skillIcon[skillIndex];
    }
}
