/*
 * Sends the mobile house-layout search requests by passing each call's parameters to
 * PCController.Request. Request adds the device ID and hands the parsed reply to the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 移动端与服务器的交互(户型搜索), 请求方式同 PCController
/// </summary>
public class MobileController : MonoBehaviour
{
    public static MobileController Instance;

    void Awake()
    {
        // The static Instance always points at the component whose Awake ran last.
        Instance = this;
    }

    /// <param name="location">"省-市"</param>
    public void personalSolutionJson(string location, string communityName, int pageIndex, int pageSize, Action<bool, SolutionJsonsReponseResultData> callBack)
    {
        PCController.Request("personalSolutionJson", new { Location = location, CommunityName = communityName, PageIndex = pageIndex, PageSize = pageSize }, callBack);
    }

    /// <summary>
    /// 城市内名称包含 communityName 的小区
    /// </summary>
    public void personalCommunityNames(string location, string communityName, Action<bool, GetCommunityReponseResultData> callBack)
    {
        PCController.Request("personalCommunityNames", new { Location = location, CommunityName = communityName }, callBack);
    }
}
