/*
 * Shows a picture full size and, on Windows player or editor, saves it through SelectPicturePanel.
 * ViewFullimage shows a given texture at once. ViewFullImage shows the mask and downloads a larger
 * version, which replaces both the shown image and the texture to save.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LoadSolutionImagePanel : UIView
{
    public Button clostBtn;
    public Button downLoadBtn;
    public RawImage image;
    public GameObject mask;
    private Texture2D loadTexture;

    public override void Init()
    {
        clostBtn.onClick.AddListener(delegate()
        {
            Close();
        });
        downLoadBtn.onClick.AddListener(delegate ()
        {
            // Other platforms only get a tip, and nothing is saved.
            if(Application.platform==RuntimePlatform.WindowsPlayer||Application.platform==RuntimePlatform.WindowsEditor)
            {
                SelectPicturePanel.Instance.SaveProject(loadTexture);
            }else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("改功能暂时不能使用", 5f);                
            }
        });
        mask.SetActive(false);
    }

    public void ViewFullimage(Texture2D smallTexture)
    {
        image.texture=smallTexture;
        loadTexture=smallTexture;
    }

    public void ViewFullImage(string bigUrl, Texture2D smallTexture)
    {
        mask.SetActive(true);
        // Unity cannot run coroutines on an inactive object, so the download starts only while the
        // panel is active.
        if (!string.IsNullOrEmpty(bigUrl) && this.gameObject.activeSelf)
        {
            StartCoroutine(GetRenderImage(bigUrl));
        }
    }
    #region 自定义方法
    IEnumerator GetRenderImage(string str)
    {
        WWW www = new WWW(str);
        yield return www;
        // On a failed download the previous texture stays and the mask remains shown.
        if(string.IsNullOrEmpty(www.error)&&www.isDone)
        {
            Texture2D texrure=www.texture;
            image.texture=texrure;
            loadTexture=texrure;
            mask.SetActive(false);
        }
    }
    public override void Open()
    {
        base.Open();
    }
    #endregion
    /// <summary>
    /// Clears the saved texture so the download button cannot save a picture from an earlier view.
    /// </summary>
    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        loadTexture=null;
        image.texture=null;
        mask.SetActive(false);
    }

}
