/*
 * Two buttons, found by child path, each send one command to the scene controller and then close
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombinePanel : UIBase
{
    Button completBtn;
    Button desBtn;

    public override void Init()
    {
        // Find returns null if the path is renamed, so GetComponent then throws.
        completBtn = transform.Find("bottom/completeBtn").GetComponent<Button>();
        completBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.fnAddGroupOK(string.Empty);
            Close();
        });

        desBtn = transform.Find("top/desBtn").GetComponent<Button>();
        desBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.fnOpenOrCloseAddGroup("1");
            Close();
        });
    }
}
