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
