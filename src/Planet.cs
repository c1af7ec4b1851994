using System.Collections.Generic;
using UnityEngine;

public class Planet : MonoBehaviour
{
    public List<GameObject> mList;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
