using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class DComboPointInfo
{
    public class data
    {
        public int combo;
        public int point;
        public int pointWhenFeverMode;
    }

    public Dictionary<int, data> mData;
    //<comboID, data>

    public DComboPointInfo()
    {
        Load();
    }

    void Load()
    {
        TextAsset textData = Resources.Load("Json/DComboPointInfo") as TextAsset;
        JSONNode Temp = JSON.Parse(textData.text);
        mData = new Dictionary<int, data>();
        for (int i = 0; i < Temp.Count; i++)
        {
            JSONClass NodeTemp = Temp[i] as JSONClass;
            data tdata = new data();
            int combo;
			
			// The combo count is both the dictionary key and a field of the row, so a combo listed
			// twice makes Add throw.
			combo = NodeTemp["combo"].AsInt;
			tdata.combo = combo;
			tdata.point = NodeTemp["point"].AsInt;
			tdata.pointWhenFeverMode = NodeTemp["pointWhenFeverMode"].AsInt;
			mData.Add(combo, tdata);
		}
	}

	public data this[int aKey]{
		get{
			try{
				// An unknown combo count is logged and returns null.
				return mData[aKey];
			}catch(System.Exception e){
				Debug.Log(e + " : key " + aKey);
			}
			return null;
		}
	}
}
