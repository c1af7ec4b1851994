/*
 * Always builds the Android client, whatever the platform.
 */
using UnityEngine;

public class Zena2dClient
{
    /// <summary>
    /// 플랫폼 별 클라이언트 반환
    /// </summary>
    /// <returns>클라이언트</returns>
    public static Client BuildClient()
    {
        return new ClientAOS();
    }
}
