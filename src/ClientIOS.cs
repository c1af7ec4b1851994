/*
 * This client behaves like the dummy: methods are empty and IsReadyAd returns false, so no event
 * ever reaches the callbacks.
 */
using UnityEngine;

public class ClientIOS : Client
{
    public override void Init()
    {
        
    }

    public override void ReadyAd(Product type, string medID)
    {
        
    }

    public override bool IsReadyAd(Product type)
    {
        return false;
    }

    public override void CreateAd(Product type)
    {
        
    }

    public override void RemoveBanner()
    {
        
    }

    public override void CreatePointWindow()
    {
        
    }

    public override void SetServer(Server server, params object[] args)
    {
        
    }
}
