using System.Collections.Generic;

/// <summary>
/// 弹窗活动: the popup reminders shown on the first open of the home panel.
/// </summary>
public class ShowActivityPanel : UIView
{
    public void InitTexture(List<string> urls, List<string> titles)
    {
    }
}
