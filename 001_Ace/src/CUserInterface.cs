using Shell;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 原生端发给设计场景的命令, 以及对原生端的请求(定位、返回原生界面)。PC端的原生端在程序内(UnityToPC)。
/// </summary>
public class CUserInterface
{
    public static CUserInterface userInterface = new CUserInterface();

    /// <summary>
    /// "true"开始定位, "false"停止; 原生端以 GeteLocalPos(json) 返回结果。PC端没有定位。
    /// </summary>
    public static void StartLocation(string start)
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("StartLocation", start);
        }
    }

    /// <summary>
    /// 返回原生端的上一层界面; PC端为 UnityToPC.__BackToIosView: 回到首页场景
    /// </summary>
    public static void fnBackToIosView()
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("fnBackToIosView");
            return;
        }
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// 设计场景的通用命令, 例如 "DrawHouse" 开始画墙
    /// </summary>
    public void fnCommonFromIOS(string command)
    {
        // finished with the design-scene issue
    }
}
