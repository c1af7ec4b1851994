/*
 * Loads Korean and English text for each string ID from Json/DStringTable and returns the text for
 * the language currently selected in DataManager.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class DStringTable
{
    public class data
    {
        public string kor;
        public string eng;
    }

    public Dictionary<string, data> dataDic;
    //<ID, data>

    public DStringTable()
    {
        Load();
    }

    void Load()
    {
        TextAsset textData = Resources.Load("Json/DStringTable") as TextAsset;
        JSONNode Temp = JSON.Parse(textData.text);
        dataDic = new Dictionary<string, data>();
        for (int i = 0; i < Temp.Count; i++)
        {
            JSONClass NodeTemp = Temp[i] as JSONClass;
            data tdata = new data();
			
			tdata.kor = (string)NodeTemp["kor"];
			tdata.eng = (string)NodeTemp["eng"];
			// The ID is read as a string key; a repeated ID makes Add throw and stops the load.
			dataDic.Add((string)NodeTemp["ID"], tdata);
		}
	}

    public string this[string aKey]
    {
        get
        {
            try
            {
                // The language is read on every lookup, so changing DataManager.mLANGUAGE takes
                // effect immediately. A missing key is logged and returns null.
                if (DataManager.I().mLANGUAGE == DataManager.LANGUAGE._KOR)
                {
                    return dataDic[aKey].kor;
                }
                else if (DataManager.I().mLANGUAGE == DataManager.LANGUAGE._ENG)
                {
                    return dataDic[aKey].eng;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e + " : key " + aKey);
            }
            return null;
        }
    }
}
