/// <summary>
/// 验证码类型
/// </summary>
public enum SendCodeType
{
    YZAPP_DesignerLogin,
    ZXB_SendPhoneCode
}

/// <summary>
/// 应用类型
/// </summary>
public enum AppIDType
{
    YZAapp,
    ZXB
}

/// <summary>
/// 场景类型, 值为场景的build index
/// </summary>
public enum SceneType
{
    OWNERDESIGN = 1
}

/// <summary>
/// 分页加载状态
/// </summary>
public enum LoadStatus
{
    None,
    Waiting,
    BeginLoading,
    Loading,
    Finished
}

/// <summary>
/// 设备类型
/// </summary>
public enum MyDeviceType
{
    None,
    Windows,
    MacOS,
    iPad,
    iPhone,
    Android
}
