/*
 * Request and response shapes for the reminder and about-us services. Each response type inherits
 * defaultAddData and wraps its payload in Result. Reminders come as a record count plus titled
 * links, and the introduction comes as named folders of file URLs.
 */
using System.Collections.Generic;

#region 活动提醒

public class GetReminderRequestData
{
    public int CustomerID { get; set; }
    /// <summary>
    /// 只要需要弹窗的提醒
    /// </summary>
    public bool IsOnlyPopup { get; set; }
    public bool IsAllArchivedIDsRequired { get; set; }
    public int PageSize { get; set; }
}

public class GetReminderReponseResultData : defaultAddData
{
    public GetReminderResultData Result { get; set; }
}

public class GetReminderResultData
{
    public int RecordCount { get; set; }
    public List<RemindersData> Reminders { get; set; }
}

public class RemindersData
{
    public string Title { get; set; }
    public string Url { get; set; }
}

#endregion

#region 关于我们

public class GetIntroductionReponseData : defaultAddData
{
    public GetIntroductionResultData Result { get; set; }
}

public class GetIntroductionResultData
{
    public List<GetIntroductionFolders> Folders { get; set; }
}

public class GetIntroductionFolders
{
    public string Name { get; set; }
    public List<GetIntroductionFiles> Files { get; set; }
}

public class GetIntroductionFiles
{
    public string Url { get; set; }
}

#endregion
