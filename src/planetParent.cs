/*
 * Each frame, every listed object is scaled by its depth, r = 1 - (z - baseZ) * rate, and spun
 * about y at turnSpeed degrees per second. With rate 0.7, an object 0.5 behind baseZ gets scale
 * 0.65, and one about 1.43 or more behind is hidden at scale zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class planetParent : MonoBehaviour
{
    public int num;
    public float z;

    public GameObject g_Base;
    public float baseZ;
    public List<GameObject> gList = new List<GameObject>();
    public float rate = 0.7f;
    public float turnSpeed = 100f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        for(int n=0; n<gList.Count; n++)
        {
            float r = 1 - (gList[n].transform.position.z - baseZ) * rate;
            if(r > 0)
            {
                gList[n].transform.localScale = Vector3.one * r;
                gList[n].transform.eulerAngles = new Vector3(0, gList[n].transform.eulerAngles.y + Time.deltaTime * turnSpeed, 0);
            }else
                gList[n].transform.localScale = Vector3.zero;
        }
    }

    void OnDrawGizmos()
    {
        
    }
}
