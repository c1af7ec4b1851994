/*
 * Sample screen that drives the ad client from UI buttons. Start builds the client, assigns every
 * callback except callbackSuccess, and then calls Init. The Ready* buttons request each ad type
 * with its registered id. The Create* buttons show an ad only when IsReadyAd confirms it is
 * loaded. Each callback logs its arguments and replaces the on-screen text. OnClose requests the
 * same ad again so that the next one is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideMain : MonoBehaviour
{
    /// <summary>
    /// 클라이언트
    /// </summary>
    Client client;

    /// <summary>
    /// 광고 아이디 (사전에 제로나투에서 등록 필요)
    /// </summary>
    readonly string   ZENA2D_BANNER_ID          = "YOUR_BANNER_AD_ID";
    readonly string   ZENA2D_INTERSTITIAL_ID    = "YOUR_INTERSTITIAL_AD_ID";
    readonly string   ZENA2D_VIDEO_ID           = "YOUR_VIDEO_AD_ID";
    
    // 결과 UI
    public Text       text;

    // 시작
    private void Start()
    {
        // 클라이언트 생성
        client = Zena2dClient.BuildClient();

        // 콜백 등록
        client.callbackInit     = OnInit;
        // These are assigned before Init because ClientAOS invokes them without null checks.
        client.callbackError    = OnError;
        client.callbackReady    = OnReady;
        client.callbackCreate   = OnCreate;
        client.callbackReward   = OnReward;
        client.callbackClose    = OnClose;

        // 초기화
        client.Init();
    }

    // 배너 준비 
    public void ReadyBanner()
    {
        // This only requests the ad; OnReady later reports whether it loaded.
        client.ReadyAd(Product.BANNER, ZENA2D_BANNER_ID);
    }

    // 전면형 광고 준비 
    public void ReadyInterstitial()
    {
        client.ReadyAd(Product.INTERSTITIAL, ZENA2D_INTERSTITIAL_ID);
    }

    // 보상형 비디오 준비
    public void ReadyVideo()
    {
        client.ReadyAd(Product.VIDEO, ZENA2D_VIDEO_ID);
    }

    // 배너 생성
    public void CreateBanner()
    {
        // Before ReadyBanner has loaded an ad this does nothing, and nothing is reported.
        if (client.IsReadyAd(Product.BANNER))
        {
            client.CreateAd(Product.BANNER);
        }
    }

    // 전면형 광고 생성
    public void CreateInterstitial()
    {
        if (client.IsReadyAd(Product.INTERSTITIAL))
        {
            client.CreateAd(Product.INTERSTITIAL);
        }
    }

    // 보상형 광고 생성
    public void CreateVideo()
    {
        if (client.IsReadyAd(Product.VIDEO))
        {
            client.CreateAd(Product.VIDEO);
        }
    }

    // 포인트 출력
    public void CreatePoint()
    {
        // There is no readiness check; the point window is opened directly.
        client.CreatePointWindow();
    }

    // 배너 제거
    public void RemoveBanner()
    {
        client.RemoveBanner();
    }


    #region 콜백
    // 초기화 완료됨
    public void OnInit(bool isInit)
    {
        Debug.Log("OnInit : " + isInit);
        // text must be set in the inspector, or the first callback throws.
        text.text = "OnInit : " + isInit;
    }

    // 오류 발생
    public void OnError(int product, string action, string message)
    {
        Debug.Log("OnError : " + product + " : " + action + " : " + message);
        text.text = "OnError : " + product + " : " + action + " : " + message;
    }

    // 준비 완료
    public void OnReady(int product, bool success, string message)
    {
        Debug.Log("OnReady : " + product + " : " + success + " : " + message);
        text.text = "OnReady : " + product + " : " + success + " : " + message;
    }

    // 생성 완료
    public void OnCreate(int product, bool success, string message)
    {
        Debug.Log("OnCreate : " + product + " : " + success + " : " + message);
        text.text = "OnCreate : " + product + " : " + success + " : " + message;
    }

    // 보상 전달
    public void OnReward(int product, string reward, int count)
    {
        Debug.Log("OnReward : " + product + " : " + reward + " : " + count);
        text.text = "OnReward : " + product + " : " + reward + " : " + count;
    }

    // 광고창 닫힘
    public void OnClose(int product, string medID)
    {
        Debug.Log("OnClose : " + product + " : " + medID);
        text.text = "OnClose : " + product + " : " + medID;
        
        // The cast back is valid because Product values match the integers the SDK reports. For
        // example, closing the video (2) requests Product.VIDEO again with the same id.
        client.ReadyAd((Product)product, medID);
    }
    #endregion
}
