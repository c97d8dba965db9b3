/*
 * Confirmation popup: delete asks the scene controller to delete the loading box and closes; close
 * only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeleteLoadingBoxPanel : UIBase
{
    public Button delBtn;
    public Button closeBtn;
    public override void Init()
    {
        IsPopup = true;
        delBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.DeleteLoadingBoxToU3d();
            Close();
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}
