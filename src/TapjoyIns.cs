/*
 * Sends one-time tutorial funnel events to Tapjoy. Instance returns an existing component or
 * creates a new one that persists across scenes. TrackNewUserFunnelEvent waits until Tapjoy is
 * connected. It then sends the step only if that step's PlayerPrefs flag is unset, and sets the
 * flag afterward, so each step is reported once per device. The connect success and failure
 * handlers, attached only while the component is enabled, just log.
 */
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

public class TapjoyIns : MonoBehaviour
{
    private static TapjoyIns _instance;
    public static TapjoyIns Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(TapjoyIns)) as TapjoyIns;

                if (!_instance)
                {
                    var go = new GameObject();
                    go.name = "TapjoyIns";
                    _instance = go.AddComponent(typeof(TapjoyIns)) as TapjoyIns;
                    // Only a newly created instance survives scene loads; one found in the scene
                    // is not marked.
                    DontDestroyOnLoad(_instance);
                }
            }
            return _instance;
        }
    }


    void OnEnable()
    {
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;
    }

    void OnDisable()
    {
        Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleConnectFailure;
    }

    public void Init()
    {
    }



    public void HandleConnectSuccess()
    {
        Debug.Log("C#: Handle Connect Success");
    }

    public void HandleConnectFailure()
    {
        Debug.Log("C#: Handle Connect Failure");
    }


    public void TrackNewUserFunnelEvent(string type)
    {
        if (Tapjoy.IsConnected == false)
        {
            // The coroutine calls this method again once connected, so the flag is checked only
            // then. Several waits for the same step still send it once, because the first one to
            // run sets the flag.
            StartCoroutine(TrackNewUserFunnelEventE(type));
            return;
        }

        int pCount = PlayerPrefs.GetInt("Tutorial Funnel"+type, 0);
        if (pCount == 0)
        {
            print("Tutorial Funnel" + type);
            Tapjoy.TrackEvent("Tutorial Funnel", type);
            PlayerPrefs.SetInt("Tutorial Funnel" + type, 1);
            PlayerPrefs.Save();
            print("Tutorial Funnel End" + type);
        }
        
    }

    IEnumerator TrackNewUserFunnelEventE(string type)
    {
        while (Tapjoy.IsConnected == false)
        {
            // Checks once per frame.
            yield return 0;
        }
        TrackNewUserFunnelEvent(type);
    }
    void OnDestroy() //for preventing p gob duplication
    {
        // Only the current instance clears the reference, so destroying a duplicate does not drop
        // it.
        if (_instance == this) _instance = null;
    }
}
