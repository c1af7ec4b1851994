using UnityEngine;

/// <summary>
/// 클라이언트 추상 클래스. 각 플랫폼 별로 상속하여 해당 플랫폼에 구현
/// </summary>
public abstract class Client
{
    /// <summary>
    /// 플러그인 초기화 완료 핸들러
    /// </summary>
    /// <param name="bool">초기화 완료 여부</param>
    internal System.Action<bool>                   callbackInit;

    /// <summary>
    /// 광고 성공 핸들러 (보상형 비디오 전용)
    /// </summary>
    /// <param name="int">광고 타입</param>
    /// <param name="string">보상 타입</param>
    /// <param name="string">광고 성공 메시지</param>
    internal System.Action<int, string, string>    callbackSuccess;

    /// <summary>
    /// 실패 핸들러
    /// </summary>
    /// <param name="int">광고 타입</param>
    /// <param name="string">호출 메소드</param>
    /// <param name="string">실패 메시지</param>
    internal System.Action<int, string, string>    callbackError;

    /// <summary>
    /// 광고 준비 완료 핸들러
    /// </summary>
    /// <param name="int">광고 타입</param>
    /// <param name="bool">준비 성공 여부</param>
    /// <param name="string">준비 완료 메시지</param>
    internal System.Action<int, bool, string>      callbackReady;

    /// <summary>
    /// 광고 생성 완료 핸들러
    /// </summary>
    /// <param name="int">광고 타입</param>
    /// <param name="bool">생성 성공 여부</param>
    /// <param name="string">생성 완료 메시지</param>
    internal System.Action<int, bool, string>      callbackCreate;

    /// <summary>
    /// 보상 전달 핸들러
    /// </summary>
    /// <param name="int">광고 타입</param>
    /// <param name="string">보상 타입</param>
    /// <param name="int">보상 갯수</param>
    internal System.Action<int, string, int>       callbackReward;

    /// <summary>
    /// 광고 닫힘 핸들러
    /// </summary>
    /// <param name="int">광고 타입</param>
    /// <param name="string">광고 아이디</param>
    internal System.Action<int, string>            callbackClose;

    // 플러그인 초기화
    public abstract void Init();

    // 광고 요청
    public abstract void ReadyAd(Product type, string medID);

    // 광고 준비 확인
    public abstract bool IsReadyAd(Product type);

    // 광고 출력
    public abstract void CreateAd(Product type);

    // 배너 광고 제거
    public abstract void RemoveBanner();

    // 포인트 적립창 출력
    public abstract void CreatePointWindow();

    // 서버 주소 변경
    public abstract void SetServer(Server server, params object[] args);
}
