/*
 * Loads per-ID planet rows (names, two ability IDs, a gold cost and an ad count) from
 * Json/DPlanetInfo at construction, and looks them up by integer ID, returning null on a miss.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class DPlanetInfo
{
    public class data
    {
        public string name;
        public string codeName;
        public int ability1ID;
        public int ability2ID;
        public int needGold;
        public int needAdCount;
    }

    public Dictionary<int, data> mData;
    //<CharacterID, data>

    public DPlanetInfo()
    {
        Load();
    }

    void Load()
    {
        TextAsset textData = Resources.Load("Json/DPlanetInfo") as TextAsset;
        JSONNode Temp = JSON.Parse(textData.text);
        mData = new Dictionary<int, data>();
        for (int i = 0; i < Temp.Count; i++)
        {
            JSONClass NodeTemp = Temp[i] as JSONClass;
            data tdata = new data();
            int ID;
			
			// IDs must be unique, because Dictionary.Add throws on a repeated key and aborts the
			// rest of the load.
			ID = NodeTemp["ID"].AsInt;
			tdata.name = (string)NodeTemp["name"];
			tdata.codeName = (string)NodeTemp["codeName"];
            tdata.ability1ID = NodeTemp["ability1ID"].AsInt;
            tdata.ability2ID = NodeTemp["ability2ID"].AsInt;
            tdata.needGold = NodeTemp["needGold"].AsInt;
            tdata.needAdCount = NodeTemp["needAdCount"].AsInt;
            mData.Add(ID, tdata);
		}
	}

    public data this[int aKey]
    {
        get
        {
            try
            {
                // An unknown ID is logged and returns null.
                return mData[aKey];
            }
            catch (System.Exception e)
            {
                Debug.Log(e + " : key " + aKey);
            }
            return null;
        }
    }
}
