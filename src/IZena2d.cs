/// <summary>
/// Receiving side of the SDK events. Zena2dListener forwards each Java callback to these methods,
/// and ClientAOS implements them by calling its callback fields.
/// </summary>
public interface IZena2d
{
    void OnInit(bool isInit);
    void OnSuccess(int product, string action, string message);
    void OnError(int product, string action, string message);
    void OnReady(int product, bool success, string message);
    void OnCreate(int product, bool success, string message);
    void OnReward(int product, string reward, int count);
    void OnClose(int product, string medID);
}
