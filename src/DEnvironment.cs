/*
 * Loads string-keyed float settings from Json/DEnvironment at construction and returns them by
 * key.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class DEnvironment
{
    public Dictionary<string, float> mData;
    //<string, data>

    public DEnvironment()
    {
        Load();
    }

    void Load()
    {
        TextAsset textData = Resources.Load("Json/DEnvironment") as TextAsset;
        JSONNode Temp = JSON.Parse(textData.text);
        mData = new Dictionary<string, float>();
        for (int i = 0; i < Temp.Count; i++)
        {
            JSONClass NodeTemp = Temp[i] as JSONClass;
            string ID;
            float data;
			
			ID = (string)NodeTemp["ID"];
			data = NodeTemp["value"].AsFloat;
			mData.Add(ID, data);
		}
	}

	public float this[string aKey]{
		get{
			try{
				// A missing key is logged and returns -1, which callers cannot tell apart from a
				// stored value of -1.
				return mData[aKey];
			}catch(System.Exception e){
				Debug.Log(e + " : key " + aKey);
			}
			return -1;
		}
	}
}
