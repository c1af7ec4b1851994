/*
 * Reads the wave table from the resource Json/DWaveInfo once, when an instance is constructed,
 * into a dictionary keyed by each row's "ID". Each row's fields are copied from the JSON keys of
 * the same names. The indexer hands rows out and returns null, after logging, for a key that is
 * not present.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class DWaveInfo
{
    public class data
    {
        public int level;
        public float playTime;
        public int basicMeteorCount;
        public int divisionMeteorCount;
        public int fastMeteorCount;
        public int hardMeteorCount;
        public float meteorMinSpeed;
        public float meteorMaxSpeed;
        public float meteorMinSize;
        public float meteorMaxSize;
        public int jumpPlayLevel;
        public int jumpPlayScorePoint;
    }

    /// <summary>
    /// The keys are the rows' ID values, not their positions in the JSON array.
    /// </summary>
    public Dictionary<int, data> mData;
    //<waveID, data>

    public DWaveInfo()
    {
        Load();
    }

    void Load()
    {
        TextAsset textData = Resources.Load("Json/DWaveInfo") as TextAsset;
        JSONNode Temp = JSON.Parse(textData.text);
        mData = new Dictionary<int, data>();
        for (int i = 0; i < Temp.Count; i++)
        {
            JSONClass NodeTemp = Temp[i] as JSONClass;
            data tdata = new data();
            int ID;
			
			ID = NodeTemp["ID"].AsInt;
            tdata.level = NodeTemp["level"].AsInt;
            tdata.playTime = NodeTemp["playTime"].AsFloat;
            tdata.basicMeteorCount = NodeTemp["basicMeteorCount"].AsInt;
            tdata.divisionMeteorCount = NodeTemp["divisionMeteorCount"].AsInt;
            tdata.fastMeteorCount = NodeTemp["fastMeteorCount"].AsInt;
            tdata.hardMeteorCount = NodeTemp["hardMeteorCount"].AsInt;
            tdata.meteorMinSpeed = NodeTemp["meteorMinSpeed"].AsFloat;
            tdata.meteorMaxSpeed = NodeTemp["meteorMaxSpeed"].AsFloat;
            tdata.meteorMinSize = NodeTemp["meteorMinSize"].AsFloat;
            tdata.meteorMaxSize = NodeTemp["meteorMaxSize"].AsFloat;
            tdata.jumpPlayLevel = NodeTemp["jumpPlayLevel"].AsInt;
            tdata.jumpPlayScorePoint = NodeTemp["jumpPlayScorePoint"].AsInt;
            // Add throws on a repeated ID, which ends the load inside the constructor.
            mData.Add(ID, tdata);
		}
	}

    public data this[int aKey]
    {
        get
        {
            try
            {
                // An unknown key throws here. The exception is caught and logged together with the
                // key, and the getter returns null, so callers must check for null.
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
