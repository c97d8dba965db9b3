/*
 * Left menu of the design view: its buttons open panels fetched from UIBaseManger, and LoadScene
 * returns to the home scene once any save in progress has finished.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 设计的左侧菜单: 打开其中一个面板(智能房间按钮: AIRoomPanel, 产品库按钮: ProductListPanel); 离开设计时回到方案选择(首页场景)。
/// </summary>
public class LeftMenuManger : UIBase
{
    public Button aiRoomBtn;
    public Button productBtn;

    public override void Init()
    {
        aiRoomBtn.onClick.AddListener(() => OpenSinglePanel<AIRoomPanel>());
        productBtn.onClick.AddListener(() => OpenSinglePanel<ProductListPanel>());
    }

    /// <summary>
    /// 打开菜单中的一个面板并返回它
    /// </summary>
    public T OpenSinglePanel<T>() where T : UIBase
    {
        T panel = UIBaseManger.GetWindow<T>();
        // The panel is opened with an empty string and returned, so callers can keep configuring
        // it.
        panel.Open(string.Empty);
        return panel;
    }

    /// <summary>
    /// 选择方案: 正在保存时等保存结束, 然后回到首页场景
    /// </summary>
    public void LoadScene()
    {
        // AfterSave runs as a coroutine on DrawRoomScript's component and calls the callback that
        // loads the scene whose build index is Scenes.PersonHomeScene cast to int.
        DrawRoomScript.drawRoomScript.StartCoroutine(CUserInterface.userInterface.AfterSave(() =>
        {
            SceneManager.LoadScene((int)Scenes.PersonHomeScene);
        }));
    }
}
