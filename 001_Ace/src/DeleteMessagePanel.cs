/*
 * Delete confirmation whose action is chosen by the value passed to OpenSetContent. "2dWall" and
 * "2dRoom" send 2D delete method types as JSON, and "zuhe" confirms splitting a group.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class DeleteMessagePanel : UIBase
{
    public Button closeBtn;
    public Button delBtn;
    public Text text;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        delBtn.onClick.AddListener(() =>
        {
            // Any other value sends nothing, and the panel just closes.
            switch (JsonValue)
            {
                case "2dWall":
                    Combine2DMethod("delete_WallAndPoint");
                    break;
                case "2dRoom":
                    Combine2DMethod("delete_Room");
                    break;
                case "zuhe"://组合
                    CSencesController.Instance.ConfirmSplitGroupToU3d(); 
                    break;
            }
            Close();
        });
    }

    public void OpenSetContent(string str,string value)
    {
        // The value must be stored before opening, because the delete handler switches on it.
        JsonValue = value;
        Open(JsonValue);
        text.text = str;

    }

    private void Combine2DMethod(string str)
    {
        ChangeType ctype = new ChangeType();
        ctype.methodType = str;
        string json = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModify2DWall(json);
    }
}
