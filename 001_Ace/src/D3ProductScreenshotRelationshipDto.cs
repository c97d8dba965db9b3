using UnityEngine;

/// <summary>
/// One rendered image or panorama. Type 0 is an image and 1 is a panorama. statusUpload is 1 once
/// the image has been uploaded.
/// </summary>
public class D3ProductScreenshotRelationshipDto
{
    public D3ProductScreenshotRelationshipDto()
    {

    }
    /// <summary>
    /// 高清图片GUID
    /// </summary>
    public string gUID { get; set; }
    /// <summary>
    /// 服务器返回ID
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// 下载URL
    /// </summary>
    public string downLoadUrl { get; set; }

    /// <summary>
    /// 小图URL
    /// </summary>
    public string SmallImageUrl { get; set; }

    /// <summary>
    /// 下载全景
    /// </summary>
    public string downLoadAllUrl { get; set; }

    /// <summary>
    /// 1代表上传，，0代表没有上传
    /// </summary>
    public int statusUpload { get; set; }
    /// <summary>
    /// 房型GUID
    /// </summary>
    public string houseGUID { get; set; }
    /// <summary>
    /// 房间GUID
    /// </summary>
    public string  RoomGUID { get; set; }
    /// <summary>
    /// 是否是封面图
    /// </summary>
    public bool isMainPhoto { get; set; }
    /// <summary>
    /// 类型 0：图片，1：全景
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 云渲染ID
    /// </summary>
    public int CloudRenderID { get; set; }

    /// <summary>
    /// 云渲染进度
    /// </summary>
    public int CloudRenderProgress { get; set; }

    /// <summary>
    /// 云渲染图片质量
    /// </summary>
    public int CloudRenderImageSize { get; set; }
}
