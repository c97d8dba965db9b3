/*
 * Asks whether to save before the current design is cleared. Close resets the new-build and exit
 * flags. The other two buttons clear the design, sending QuitUnity instead of ClearView when
 * exiting, and may reload the scene through LeftMenuManger.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新建提示
/// </summary>
public class NewBuildPanel : UIBase
{
    public Button closeBtn;
    public Button dontSaveBtn;
    public Button saveBtn;
    public Text text;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            PCController.isNewBuildBtnClick = false;
            PCController.backExitDesign = false;
            UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
            Close();
        });
        dontSaveBtn.onClick.AddListener(() =>
        {
            string str = "ClearView";
            PCController.saveStatus = 0;
            if (PCController.backExitDesign)
            {
                str = "QuitUnity";
            }
            CUserInterface.userInterface.fnClearCurrentProgramData(str);
            Close();
            
            // The scene reloads here only when exiting and fascimlie is false.
            if (PCController.backExitDesign && !UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
            {
                UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
            }
            UIBaseManger.GetWindow<StartRenderPanel>().CloseRender();
        });
      
        saveBtn.onClick.AddListener(() =>
        {
            string str = "ClearView";
            // Here fascimlie decides the clear command, but the reload below depends on
            // backExitDesign alone.
            if (PCController.backExitDesign && !UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
            {
                str = "QuitUnity";
            }
            PCController.saveStatus = 0;
            // The save request goes out before the clear request.
            CUserInterface.userInterface.fnModifySaveDataBase("0");
            CUserInterface.userInterface.fnClearCurrentProgramData(str);
            if (PCController.backExitDesign)
            {
                UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
            }
            Close();
            UIBaseManger.GetWindow<StartRenderPanel>().CloseRender();
        });
    }

    /// <summary>
    /// Opens the panel and shows the given prompt text.
    /// </summary>
    public void SetContent(string content)
    {
        Open(string.Empty);
        text.text = content;
    }
}
