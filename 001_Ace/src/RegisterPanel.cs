using UnityEngine.UI;

/// <summary>
/// 注册页面, opened from the home panel's register button; its close button goes back home.
/// </summary>
public class RegisterPanel : UIView
{
    public Button closeBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        });
    }
}
