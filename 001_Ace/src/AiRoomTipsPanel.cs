/*
 * A closable tip panel for smart placement: Init wires the close button and SetContent opens the
 * panel before setting its text.
 */
using UnityEngine.UI;

/// <summary>
/// 智能摆放的提示
/// </summary>
public class AiRoomTipsPanel : UIBase
{
    public Button closeBtn;
    public Text text;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public void SetContent(string content)
    {
        Open(string.Empty);
        text.text = content;
    }
}
