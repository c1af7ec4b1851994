/*
 * A client that does nothing: every call is empty and IsReadyAd always reports false. Callers that
 * check readiness first therefore never create an ad, and no callback ever fires.
 */
using UnityEngine;

/// <summary>
/// 더미 클라이언트 (에디터용)
/// </summary>
public class ClientDummy : Client
{
    // 플러그인 초기화
    public override void Init()
    {
    }

    // 광고 요청
    public override void ReadyAd(Product type, string medID)
    {
    }
    
    // 광고 준비 확인
    public override bool IsReadyAd(Product type)
    {
        // A constant false keeps GuideMain's Create* buttons inert.
        return false;
    }

    // 광고 출력
    public override void CreateAd(Product type)
    {
    }

    // 배너 광고 제거
    public override void RemoveBanner()
    {
    }

    // 포인트 적립창 출력
    public override void CreatePointWindow()
    {
    }

    // 서버 주소 변경
    public override void SetServer(Server server, params object[] args)
    {
    }
}
