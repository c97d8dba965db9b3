/*
 * Asks whether to continue the AI room process. Close reports "0" and continue reports "1" to
 * fnAiRoomIsContinue, and continue then opens AiRoomCancelPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueAIRoomPanel :UIBase
{
    public Text text;
    public Button closeBtn;
    public Button continueBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnAiRoomIsContinue("0");
            Close();
        });
        continueBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnAiRoomIsContinue("1");
            Close();
            AiRoomCancelPanel.Instance.Open();
        });
    }


    public void SetContent(string str)
    {
        base.Open(JsonValue);
        text.text = str;
    }


  
}
