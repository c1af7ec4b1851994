/// <summary>
/// 광고 타입
/// </summary>
public enum Product
{
    /// <summary>
    /// These values travel to the SDK as integers and are cast back in OnClose.
    /// </summary>
    BANNER          = 0,
    INTERSTITIAL    = 1,
    VIDEO           = 2,
    POINT           = 3
}
