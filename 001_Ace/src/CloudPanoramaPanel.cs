/*
 * The close button reports the picture library's CloudPanorama value to the scene controller, then
 * closes this window and reopens the main UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudPanoramaPanel : UIBase
{
    public Button closeBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // A CloudPanorama of 5 is sent as "0_5_0".
            string result = string.Format("0_{0}_0",UIBaseManger.GetWindow<PictureLibraryPanel>().CloudPanorama);
            CSencesController.Instance.fnCheckCloudPanorama(result);
            Close();
            UIBaseManger.Instance.Open();
        });
    }

}
