/*
 * Names a new design. Confirm stores the typed name in PCController.curHouseLayoutName, closes the
 * panel and loads the current layout JSON through fnLoadProgectList. Close returns to the personal
 * home scene instead. Instance is set only in Init, so it stays null until Init runs.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 开始新设计时给方案命名: 确定后设计场景新建这个方案(属于当前选中的客户); 关闭则回到首页。
/// </summary>
public class SaveSolutionPanel : UIBase
{
    public static SaveSolutionPanel Instance;

    public InputField nameInput;
    public Button sureBtn;
    public Button closeBtn;

    public override void Init()
    {
        Instance = this;
        sureBtn.onClick.AddListener(() =>
        {
            PCController.curHouseLayoutName = nameInput.text;
            Close();
            CUserInterface.userInterface.fnLoadProgectList(PCController.curHouseLayoutJson);
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            SceneManager.LoadScene((int)Scenes.PersonHomeScene);
        });
    }

    public void Open()
    {
        Open(string.Empty);
        nameInput.text = string.Empty;
    }
}
