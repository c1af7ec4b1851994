/*
 * Reads the ability table from the Resources asset Json/DAbilityInfo once, at construction, into a
 * dictionary keyed by ID. The two indexers look entries up by integer ID or by TYPE and return
 * null when an entry is missing.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class DAbilityInfo
{
    public enum TYPE
    {
        /// <summary>
        /// TYPE keys are cast to int for lookup, so _MissDefense finds ID 1 and _AutoFever finds ID
        /// 10.
        /// </summary>
        _None = 0,
        _MissDefense,
        _SuperTouch,
        _SuperFever,
        _ComboDefense,
        _BonusCombo,
        _Rebirth,
        _FeverBonus,
        _ActionReaction,
        _ComboHeart,
        _AutoFever,
        _End
    }
    public class data
    {
        public string name;
        public string description;
        public float parameter1;
        public float parameter2;
    }

    public Dictionary<int, data> mData;

    public DAbilityInfo()
    {
        Load();
    }

    void Load()
    {
        // A missing or non-text asset makes textData null, so reading .text throws. A repeated ID
        // makes Dictionary.Add throw and stops the load.
        TextAsset textData = Resources.Load("Json/DAbilityInfo") as TextAsset;
        JSONNode Temp = JSON.Parse(textData.text);
        mData = new Dictionary<int, data>();
        for (int i = 0; i < Temp.Count; i++)
        {
            JSONClass NodeTemp = Temp[i] as JSONClass;
            data tdata = new data();
            int ID;
			
			ID = NodeTemp["ID"].AsInt;
			tdata.name = (string)NodeTemp["name"];
			tdata.description = (string)NodeTemp["description"];
			tdata.parameter1 = NodeTemp["parameter1"].AsFloat;
			tdata.parameter2 = NodeTemp["parameter2"].AsFloat;
			mData.Add(ID, tdata);
		}
	}

	public data this[int aKey]{
		get{
			// A missing key is logged and returns null, so callers must check for null.
			try{
				return mData[aKey];
			}catch(System.Exception e){
				Debug.Log(e + " : key " + aKey);
			}
			return null;
		}
	}

    public data this[TYPE aKey]
    {
        get
        {
            try
            {
                return mData[(int)aKey];
            }
            catch (System.Exception e)
            {
                Debug.Log(e + " : key " + aKey);
            }
            return null;
        }
    }
}
