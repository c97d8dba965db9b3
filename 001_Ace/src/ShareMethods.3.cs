using System.IO;
using UnityEngine;

/// <summary>
/// ShareMethods members the home scene calls; the rest of the class stands in ShareMethods.cs and
/// ShareMethods.2.cs.
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 当前方案
    /// </summary>
    public static HouseLayoutSolutionDto currentProgramData = new HouseLayoutSolutionDto();

    /// <summary>
    /// 当前是否3D视图
    /// </summary>
    public static bool is3D;

    /// <summary>
    /// 当前设备类型, 由运行平台决定
    /// </summary>
    public static MyDeviceType curDeviceType
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return MyDeviceType.Windows;
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor:
                    return MyDeviceType.MacOS;
                case RuntimePlatform.IPhonePlayer:
                    return SystemInfo.deviceModel.StartsWith("iPad") ? MyDeviceType.iPad : MyDeviceType.iPhone;
                case RuntimePlatform.Android:
                    return MyDeviceType.Android;
                default:
                    return MyDeviceType.None;
            }
        }
    }

    /// <summary>
    /// 下载文件的本地地址(file://): 数据目录下, 有产品ID时放在以其命名的文件夹中
    /// </summary>
    public static string ReturnChoosePath(string url, string productID)
    {
        return "file://" + Path.Combine(Application.persistentDataPath, productID, Path.GetFileName(url));
    }

    /// <summary>
    /// 创建文件, 写入字节
    /// </summary>
    /// <param name="path">文件位置</param>
    /// <param name="info">要写入的内容</param>
    /// <param name="length">写入的长度</param>
    public static void CreateAssetsFile(string path, byte[] info, int length)
    {
        string pathOnly = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(pathOnly) && !Directory.Exists(pathOnly))
        {
            Directory.CreateDirectory(pathOnly);
        }
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            stream.Write(info, 0, length);
        }
    }
}
