/*
 * Proxy for the SDK's Java listener interface. The SDK calls each lowercase method, and the proxy
 * passes its arguments unchanged to the matching On* method of the IZena2d given at construction.
 */
using UnityEngine;

public class Zena2dListener : AndroidJavaProxy
{
    private IZena2d iZena2d;

    public Zena2dListener(IZena2d iZena2d) : base("com.rhaon.aos_zena2d_sdk.listener.IListenerZena2d")
    {
        this.iZena2d = iZena2d;
    }

    /// <summary>
    /// Names and parameter lists must match the Java interface, because AndroidJavaProxy dispatches
    /// calls by method name.
    /// </summary>
    void onInit(bool isInit)
    {
        iZena2d.OnInit(isInit);
    }

    void onSuccess(int product, string action, string message)
    {
        iZena2d.OnSuccess(product, action, message);
    }

    void onError(int product, string action, string message)
    {
        iZena2d.OnError(product, action, message);
    }

    void onReady(int product, bool success, string message)
    {
        iZena2d.OnReady(product, success, message);
    }

    void onCreate(int product, bool success, string message)
    {
        iZena2d.OnCreate(product, success, message);
    }

    void onReward(int product, string reward, int count)
    {
        iZena2d.OnReward(product, reward, count);
    }

    void onClose(int product, string medID)
    {
        iZena2d.OnClose(product, medID);
    }
}
