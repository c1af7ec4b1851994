/// <summary>
/// 서버 타입
/// </summary>
public enum Server
{
    /// <summary>
    /// CHANGE is -1; the other members go to setServer as 1 to 3.
    /// </summary>
    CHANGE      = -1,
    STAGE       = 1,
    PRODUCT     = 2,
    TEST        = 3,
}
