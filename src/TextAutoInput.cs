/*
 * Fills the attached Text at Start from the string table using stringID. The text stays unchanged
 * when the manager, the Text or the key is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAutoInput : MonoBehaviour
{
    public string stringID;
    // Start is called before the first frame update
    void Start()
    {
        Text t = GetComponent<Text>();

        if (DataManager.I() != null && t != null)
        {
            if (DataManager.I().mDStringTable.dataDic.ContainsKey(stringID))
            {
                t.text = DataManager.I().mDStringTable[stringID];
            }
        }
    }
}
