using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AddSkill : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
