/*
 * A lazily created singleton that wraps Windows Forms file dialogs. OpenDiaogBack stores a
 * callback and shows an open dialog for JPG or PNG files, then loads the chosen file into a new
 * Texture2D. SaveProject copies a given texture into an ARGB32 texture and writes it as PNG bytes.
 * SavePdf builds a default file name from the client name and a timestamp and passes the chosen
 * path to GeneratingPdf. When a save dialog is confirmed, the user sees a short tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Windows.Forms;

public class SelectPicturePanel
{
    static SelectPicturePanel _instance;

    public static SelectPicturePanel Instance
    {
        get
        {
            if (_instance == null) { _instance = new SelectPicturePanel(); }
            return _instance;
        }
    }



    /// <summary>
    /// Set on each OpenDiaogBack call, replacing any earlier callback. OK passes the texture, the
    /// file path and true; cancel passes a null texture, an empty path and false.
    /// </summary>
    private   Action<Texture2D, string, bool>CallBack;


    public void OpenDiaogBack(Action<Texture2D,string,bool> callback)
    {
        CallBack = callback;
        OpenDialog();
    }


    void OpenDialog()
    {
        string path = string.Empty;
        Texture2D tex = null;
        OpenFileDialog op = new OpenFileDialog();
        op.Title = "请选择图标";
        op.InitialDirectory = "c:\\";
        op.Filter = "选择图片(JPG;PNG)|*.jpg;*.png";
        if (op.ShowDialog() == DialogResult.OK)
        {       
            //防止电脑用户名中文
            FileStream fs = new FileStream(op.FileName, FileMode.Open);
            byte[] b = new byte[fs.Length];
            fs.Read(b, 0, b.Length);
            // LoadImage replaces the 2x2 size with the decoded image's width and height.
            tex = new Texture2D(2, 2);
            var isload = tex.LoadImage(b);
            tex.Apply();
            var bytes = tex.EncodeToPNG();
            path = op.FileName;
            fs.Close();
            if (CallBack != null)
            {
                CallBack(tex,path,true);
            }
        }
        else
        {
            if(CallBack!=null)
            {
                CallBack(tex, path, false);
            }
         
        }

    }

    public void SaveProject(Texture2D loadTexture)
    {
        SaveFileDialog op = new SaveFileDialog();
        op.InitialDirectory = "c:\\";
        // The default file name is the current time in yyMMddHHmmss form, so it is always twelve
        // digits.
        op.FileName = System.DateTime.Now.ToString("yyMMddHHmmss");
        op.Filter = "png 图片|*.png|jpg 图片|*.jpg";
       DialogResult dr = op.ShowDialog();
        if (dr == DialogResult.OK)
        {
            var path = op.FileName;
            //创建新的 Texture
            var newTex = new Texture2D(loadTexture.width, loadTexture.height, TextureFormat.ARGB32, false);
            //赋值原图的颜色
            newTex.SetPixels(0, 0, loadTexture.width, loadTexture.height, loadTexture.GetPixels());
            newTex.Apply();//不要漏掉这句，表示把上面的改变应用。
            byte[] bytes = newTex.EncodeToPNG();
            if (bytes != null)
                File.WriteAllBytes(path, bytes);

            // DestroyImmediate frees only the temporary copy; the caller's loadTexture is left as
            // it was.
            UnityEngine.Object.DestroyImmediate(newTex);


            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存图片成功",1.5f);
        }
    }




    //save pdf
    public void SavePdf(ExportData data) {
        string name = string.Empty;
        string strTime = System.DateTime.Now.ToString("yyMMddHHmmss");

        // In the OWNERDESIGN scene the name is client-time-suffix. In any other scene, the current
        // program name goes between the client name and the time.
        if (ZFTools.IsCurrentScene((int)SceneType.OWNERDESIGN))
        {
            name = string.Format("{0}-{1}-{2}", data.clientName, strTime,"方案");
        }
        else {

            name = string.Format("{0}-{1}-{2}-{3}", data.clientName,ShareMethods.currentProgramData.name,strTime, "方案");
        }

        SaveFileDialog op = new SaveFileDialog();
        op.InitialDirectory = "c:\\";
        op.FileName = name;
        op.DefaultExt = ".pdf";
        op.Filter = "Text documents (.pdf)|*.pdf";

        //打开对话窗口
        DialogResult dr = op.ShowDialog();
        if (dr == DialogResult.OK)
        {
            var path = op.FileName;
            // The PDF is produced only after the user confirms a path; cancelling the dialog skips
            // both the export and the tip.
            GeneratingPdf.Instance.Open(data,path);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存pdf成功", 1.5f);
        }
    }
}
