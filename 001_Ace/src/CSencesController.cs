using Shell;
using UnityEngine;

/// <summary>
/// 通知原生端的消息: 手机/平板端发给原生端(iOS); PC端的原生端在程序内, 每条消息落到 UnityToPC 对应的处理。
/// </summary>
public class CSencesController
{
    public static CSencesController Instance = new CSencesController();

    /// <summary>
    /// 提示信息; PC端为 UnityToPC._newAlertCommonToast
    /// </summary>
    public void fnNewAlertCommonToast3DToIOS(string message, int type)
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("fnNewAlertCommonToast3DToIOS", message, type.ToString());
            return;
        }
        // UnityToPC (design scene) doesn't compile yet: the message shows as its _newAlertCommonToast shows it
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(message, 1.5f);
    }

    /// <summary>
    /// 选定的户型信息(DesignHouseLayoutInfoData JSON)交给设计; PC端为 UnityToPC._DesignHouseLayoutInfoToPC
    /// </summary>
    public void uiSelectDesignHouseLayoutInfo(string json)
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("uiSelectDesignHouseLayoutInfo", json);
            return;
        }
        PCController.pcController.BeginDesignByDesignHouseLayoutInfoData(json);
    }
}
