/*
 * Client and designer data exchanged with the server. ClientData serves both as the create request
 * and, through ClientsResponseData, as a list item. The response types derive from defaultAddData,
 * which provides the IsOperationSuccess and ErrorMessage the panels check.
 */
using System.Collections.Generic;

#region 客户(业主)

/// <summary>
/// 新建客户的数据
/// </summary>
public class ClientData
{
    /// <summary>
    /// Set as a new lower-case GUID on creation; the details panel uses it to request the client's
    /// solutions.
    /// </summary>
    public string GUID { get; set; }
    public string Name { get; set; }
    public string Category { get; set; }
    public string HouseName { get; set; }
    public string HouseAddress { get; set; }
    /// <summary>
    /// Whole square metres; the details panel shows the value with a "㎡" suffix.
    /// </summary>
    public int HouseAreaSquareMeter { get; set; }
    public string HouseType { get; set; }
    public string WeiXin { get; set; }
    public string PhoneNumber { get; set; }
    /// <summary>
    /// Filled from ZFTools.GetNowTime on creation, the same as CreatedOn.
    /// </summary>
    public string ReminderTime { get; set; }
    public string CreatedOn { get; set; }
    public string ContactName { get; set; }
}

/// <summary>
/// 客户列表中的一条客户数据, 与新建时保存的一样
/// </summary>
public class ClientsResponseData : ClientData
{
}

public class GetCustomerClientsData : defaultAddData
{
    /// <summary>
    /// Holds a count together with the list of client items.
    /// </summary>
    public GetCustomerClientsResultData Result { get; set; }
}

public class GetCustomerClientsResultData
{
    public int RecordCount { get; set; }
    public List<ClientsResponseData> Items { get; set; }
}

public class CreateCustomResponseData : defaultAddData
{
}

#endregion

#region 设计师资料

public class GetCustomerInfoReponseData : defaultAddData
{
    /// <summary>
    /// Returned as a list even though it describes a designer.
    /// </summary>
    public List<GetCustomerInfoData> Result { get; set; }
}

public class GetCustomerInfoData
{
    public int CustomerID { get; set; }
    public string ImageUrl { get; set; }
    public string YZAppInvitationCode { get; set; }
    public string MemberShipExpiredOn { get; set; }
    public string NickName { get; set; }
    public string MobilePhoneNumber { get; set; }
    public string LicenseCode { get; set; }
    public string CompanyName { get; set; }
    public string City { get; set; }
    public string PersonalCompanyLogoUrl { get; set; }
}

public class UpdateCustomerInfoRequestData
{
    /// <summary>
    /// Names the designer whose profile is being updated.
    /// </summary>
    public int CustomerID { get; set; }
    public string Nickname { get; set; }
    public string PersonalCompanyName { get; set; }
    /// <summary>
    /// 上传的头像文件名(不含扩展名)
    /// </summary>
    public string PersonalHeadImageKey { get; set; }
    /// <summary>
    /// 上传的公司LOGO文件名(不含扩展名)
    /// </summary>
    public string PersonalCompanyLogoKey { get; set; }
}

#endregion
