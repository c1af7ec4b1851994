/*
 * Bridges the abstract ad client to the Android SDK through Unity's JNI wrappers. The constructor
 * fetches the current Unity activity and the SDK object. Init hands both to the SDK with a
 * Zena2dListener wrapping this object. The other calls forward each Product as its integer. SDK
 * events come back through the listener into the On* methods, which pass them to the callback
 * fields held by the base class, so those fields must be set before Init.
 */
using UnityEngine;

/// <summary>
/// AOS 클라이언트
/// </summary>
public class ClientAOS : Client, IZena2d
{
    /// <summary>
    /// AOS_Zena2d_SDK 의 UnityPlayer 클래스
    /// </summary>
    private AndroidJavaClass playerClass;

    /// <summary>
    /// AOS_Zena2d_SDK 의 메인 액티비티
    /// </summary>
    private AndroidJavaObject activity;

    /// <summary>
    /// AOS_Zena2d_SDK 객체
    /// </summary>
    private AndroidJavaObject zena2d;

    /// <summary>
    /// 초기화 완료 여부
    /// </summary>
    private bool              isInit;
    
    /// <summary>
    /// 생성자. 플러그인 참조
    /// </summary>
    public ClientAOS()
    {
        // UnityPlayer's static currentActivity gives the activity that Init passes to the SDK.
        playerClass   = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity      = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass zena2dClass  = new AndroidJavaClass("com.rhaon.aos_zena2d_sdk.Zena2d");
        // The SDK object comes from a static getInstance call; every later call goes through this
        // stored reference.
        zena2d                        = zena2dClass.CallStatic<AndroidJavaObject>("getInstance");
    }

    /// <summary>
    /// 플러그인 초기화
    /// </summary>
    public override void Init()
    {
        // 중복 초기화 방지
        if (isInit)
        {
            // Returning early keeps a second call from registering another listener with the SDK.
            return;
        }
        
        // The flag is set before the SDK call, so a failed init, even one reported as
        // OnInit(false), is never retried by calling Init again.
        isInit = true;
        
        // The listener holds this object as IZena2d, so SDK events land in the On* methods below.
        zena2d.Call("init", activity, new Zena2dListener(this));
    }

    /// <summary>
    /// 광고 준비 요청
    /// </summary>
    /// <param name="type">광고 타입</param>
    /// <param name="medID">광고 아이디</param>
    public override void ReadyAd(Product type, string medID)
    {
        // The Product goes over as its integer, for example Product.VIDEO as 2. The result is not
        // returned here; it comes back later through OnReady or OnError.
        zena2d.Call("readyAd", (int)type, medID);
    }
    
    /// <summary>
    /// 광고 준비 확인
    /// </summary>
    /// <param name="type">광고 타입</param>
    /// <returns>준비 완료 여부</returns>
    public override bool IsReadyAd(Product type)
    {
        // This is a synchronous query to the SDK, and GuideMain checks it before every CreateAd.
        return zena2d.Call<bool>("isReadyAd", (int)type);
    }

    /// <summary>
    /// 광고 요청
    /// </summary>
    /// <param name="type">광고 타입</param>
    public override void CreateAd(Product type)
    {
        // Nothing is returned; the outcome arrives through OnCreate or OnError.
        zena2d.Call("createAd", (int)type);
    }

    /// <summary>
    /// 배너 광고 제거
    /// </summary>
    public override void RemoveBanner()
    {
        // If the SDK object was not obtained, the call is skipped silently.
        if (zena2d == null)
        {
            return;
        }
        
        zena2d.Call("removeBanner");
    }

    /// <summary>
    /// 포인트 적립창 출력
    /// </summary>
    public override void CreatePointWindow()
    {
        if (zena2d == null)
        {
            return;
        }
        
        zena2d.Call("createPointWindow");
    }

    /// <summary>
    /// 서버 전환
    /// </summary>
    /// <param name="server">서버 타입</param>
    /// <param name="args">사용되지 않음</param>
    public override void SetServer(Server server, params object[] args)
    {
        if (zena2d == null)
        {
            return;
        }
        
        // Only the integer server value is sent and args is ignored, for example Server.TEST goes
        // as 3.
        zena2d.Call("setServer", (int)server);
    }
    
    /// <summary>
    /// 플러그인 초기화 완료
    /// </summary>
    /// <param name="isInit">초기화 성공 여부</param>
    public void OnInit(bool isInit)
    {
        // callbackInit must be assigned before Init, because it is invoked here without a null
        // check, as are the forwarders after OnSuccess.
        callbackInit(isInit);
    }
    
    /// <summary>
    /// 광고 성공 (보상형 비디오 전용)
    /// </summary>
    /// <param name="product">광고 타입</param>
    /// <param name="action">보상 타입</param>
    /// <param name="message">광고 성공 메시지</param>
    public void OnSuccess(int product, string action, string message)
    {
        // callbackSuccess is the one optional callback. GuideMain never assigns it, so success
        // events stop here.
        if (callbackSuccess == null)
        {
            return;
        }

        callbackSuccess(product, action, message);
    }

    /// <summary>
    /// 오류
    /// </summary>
    /// <param name="product">광고 타입</param>
    /// <param name="action">호출된 메소드</param>
    /// <param name="message">오류 메시지</param>
    public void OnError(int product, string action, string message)
    {
        callbackError(product, action, message);
    }

    /// <summary>
    /// 광고 준비 완료
    /// </summary>
    /// <param name="product">광고 타입</param>
    /// <param name="success">준비 성공 여부</param>
    /// <param name="message">준비 완료 메시지</param>
    public void OnReady(int product, bool success, string message)
    {
        callbackReady(product, success, message);
    }

    /// <summary>
    /// 광고 생성 완료
    /// </summary>
    /// <param name="product">광고 타입</param>
    /// <param name="success">생성 성공 여부</param>
    /// <param name="message">생성 완료 메시지</param>
    public void OnCreate(int product, bool success, string message)
    {
        callbackCreate(product, success, message);
    }

    /// <summary>
    /// 보상 전달
    /// </summary>
    /// <param name="product">광고 타입</param>
    /// <param name="reward">보상 타입</param>
    /// <param name="count">보상 갯수</param>
    public void OnReward(int product, string reward, int count)
    {
        callbackReward(product, reward, count);
    }

    /// <summary>
    /// 광고 닫힘
    /// </summary>
    /// <param name="product">광고 타입</param>
    /// <param name="medID">광고 아이디</param>
    public void OnClose(int product, string medID)
    {
        // medID is passed back so that a handler can request the same ad again, as
        // GuideMain.OnClose does.
        callbackClose(product, medID);
    }
}
