/*
 * Response shapes for the login, verification-code and version-check calls, all inheriting
 * IsOperationSuccess and ErrorMessage from defaultData. Classes that have a payload carry it in a
 * Result property, while the empty subclasses only give each call its own type. Every member is a
 * public get/set auto-property.
 */
using System.Collections.Generic;

#region 公共返回数据

/// <summary>
/// 所有接口返回数据的公共部分
/// </summary>
public class defaultData
{
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
}

public class defaultAddData : defaultData
{
}

#endregion

#region 验证码与登录

public class DeviceSendPhoneVerifyCodeReposneData : defaultAddData
{
}

public class PersonVerifyCodeResponseData : defaultAddData
{
}

public class SendPhoneReponseResultData : defaultAddData
{
}

/// <summary>
/// 手机快捷登录、设备自动登录返回数据
/// </summary>
public class MutilDeviceLoginReponseData : defaultAddData
{
    public MutilDeviceLoginReponseResultData Result { get; set; }
}

public class MutilDeviceLoginReponseResultData
{
    public int ID { get; set; }
    public string ImageUrl { get; set; }
    /// <summary>
    /// 1民用 0办公
    /// </summary>
    public int RangeType { get; set; }
    /// <summary>
    /// 是否可以切换民用/办公
    /// </summary>
    public bool IsCanRange { get; set; }
}

public class DeviceAutoLoginResponseData : defaultAddData
{
    public DeviceAutoLoginResponseResultData Result { get; set; }
}

public class DeviceAutoLoginResponseResultData
{
    public int ID { get; set; }
    public int RangeType { get; set; }
    public bool IsCanRange { get; set; }
}

public class PersonalLoginResponseData : defaultAddData
{
    /// <summary>
    /// Personal login and license binding reuse the auto-login result type, so they carry ID,
    /// RangeType and IsCanRange but no ImageUrl.
    /// </summary>
    public DeviceAutoLoginResponseResultData Result { get; set; }
}

public class BindLicenseReponseReultData : defaultAddData
{
    public DeviceAutoLoginResponseResultData Result { get; set; }
}

public class DeviceLogoffResponseData : defaultAddData
{
}

#endregion

#region 版本检测

public class CheckVersionReposneData : defaultAddData
{
    public CheckVersionResultData Result { get; set; }
}

public class CheckVersionResultData
{
    public bool HasFound { get; set; }
    public LatestAppVersionInfoData LatestAppVersionInfo { get; set; }
}

public class LatestAppVersionInfoData
{
    public string Version { get; set; }
    public string DownloadUrl { get; set; }
    public bool IsFocedUpgrade { get; set; }
}

#endregion
