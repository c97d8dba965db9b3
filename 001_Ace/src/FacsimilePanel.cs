/*
 * Uploads a floor-plan image and scans it. UploadImage reads the local file named in the JSON,
 * re-encodes it as JPG and uploads it. On success it scans the first returned server path, and
 * ScanHouseLaoutCallback passes the result JSON to the scene controller and shows endUI. The again
 * button rescans with an incremented index. Sure and clear end scanning with "1" or "2" and return
 * to wall drawing. Open resets the stored paths and sets the index to 1.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class FacsimilePanel : UIBase
{
    public GameObject endUI;
    public Button sureBtn;
    public Button agaginBtn;
    public Button clearBtn;
    private string path;
    private string scanPath;
    private int scaninIndex;
    public override void Init()
    {
        base.Init();
        sureBtn.onClick.AddListener(() =>
        {
            SetIndex("1");
        });
        agaginBtn.onClick.AddListener(() =>
        {
            // Checked before incrementing: index 7 passes and becomes 8, and the next click is
            // refused. Starting from 1, this allows seven rescans.
            if (scaninIndex > 7)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("扫描超过上限", 0);
                return;
            }
            scaninIndex++;
            ZFTools.OpenLoadingPanel("正在扫描");
            PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex, ScanHouseLaoutCallback);
        });
        clearBtn.onClick.AddListener(() =>
        {
            SetIndex("2");
        });
    }

    private void SetIndex(string index)
    {
        CSencesController.Instance.closeFacsimileScanningStatus(index);
        // Closes every window and reopens the main UI. The TopOpratePanel flag is then cleared
        // before a simulated click on the draw-wall button.
        UIBaseManger.Instance.CloseAll();
        UIBaseManger.Instance.Open();
        UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
        UIBaseManger.GetWindow<TopOpratePanel>().drawWallBtn.onClick.Invoke();
    }

    public override void Open(string str)
    {
        base.Open(str);
        endUI.SetActive(false);
        path = string.Empty;
        scanPath = string.Empty;
        scaninIndex = 1;
    }

    /// <summary>
    /// 上传图片
    /// </summary>
    /// <param name="json"></param>
    public void UploadImage(string json)
    {
        // Empty input is ignored and nothing is uploaded.
        if (string.IsNullOrEmpty(json)) return;
        
        path = json;
        FacsimileRealScaleEndReturnData data = LitJson.JsonMapper.ToObject<FacsimileRealScaleEndReturnData>(json);
        string fileExtension = Path.GetExtension(data.url);
        byte[] bytes = File.ReadAllBytes(data.url);
        // The texture starts at the reported size. ScaleTexture then brings the loaded image to
        // that width and height before JPG encoding.
        Texture2D source = new Texture2D((int) data.width, (int) data.height);
        source.LoadImage(bytes);
        Texture2D texture2D = ShareMethods.shareMethods.ScaleTexture(source, (int) data.width, (int) data.height);
        byte[] facileBys = texture2D.EncodeToJPG();
        ZFTools.OpenLoadingPanel("正在上传图片");

        PCController.pcController.personUploadFiles(facileBys, fileExtension,
                    (n, tempData) =>
                    {
                        ZFTools.CloseLoadingPanel();
                        if (n && tempData.IsOperationSuccess)
                        {
                            // If the upload succeeds but returns no results, only the loading
                            // panel is closed and no scan starts.
                            if (tempData.Result.Count>0)
                            {
                                scanPath = tempData.Result[0].ServerPathInfo;
                                ZFTools.OpenLoadingPanel("正在扫描");
                                PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex,
                                    ScanHouseLaoutCallback);
                            }
                            
                        }
                        else
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tempData.ErrorMessage, 0);
                            // On upload failure the error is shown and the main UI is reopened.
                            UIBaseManger.Instance.Open();
                        }
                    });
        
    }

    private void ScanHouseLaoutCallback(bool state,ScanCoreHouseLayoutDiagramReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (state&&data.IsOperationSuccess)
        {
            CSencesController.Instance.facsimileScanningEnd(data.Result.Json);
            endUI.SetActive(true);

        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            // endUI is shown on both success and failure, so the user can retry, accept or clear.
            endUI.SetActive(true);
        }
    }

    
}
