/*
 * Loads images into UI Image components and caches downloads on local storage so that later
 * requests read from disk. DownLoadTexture checks the cache first. With no product ID the cache is
 * a ClientMenu folder under persistent data; otherwise the path comes from
 * ShareMethods.ReturnChoosePath. It then either builds a sprite from the cached file or starts the
 * LoadTexture coroutine, which downloads the image, writes the bytes to that same place and
 * updates the image. The singleton is created on first access as a new GameObject that is kept
 * across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class DownLoadUIManger : MonoBehaviour
{
    public delegate void LoadCallBack(Texture2D texture);

    public LoadCallBack loadCallBack;

    const string exterion = "/ClientMenu";

    private static DownLoadUIManger instance;

    List<string> wiatLoading = new List<string>();
    List<string> loading = new List<string>();



    public string ClientMenuPath
    {
        get
        {
            return Application.persistentDataPath + "/App" + exterion;
        }
    }

    /// <summary>
    /// The folder is created on demand every time this is read, so callers can write to the
    /// returned path at once; the trailing slash lets a file name be appended directly.
    /// </summary>
    string ClientMenuCreatePath
    {
        get
        {
            if (!Directory.Exists(ClientMenuPath))
            {
                Directory.CreateDirectory(ClientMenuPath);
            }
            return ClientMenuPath + "/";
        }
    }

    /// <summary>
    /// Created lazily, so there is no scene object to set up; the first access from anywhere builds
    /// it.
    /// </summary>
    public static DownLoadUIManger Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("DownLoadUIManger");
                instance = go.AddComponent<DownLoadUIManger>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    /// <summary>
    /// 设置image的下载贴图
    /// </summary>
    /// <param name="url"></param>
    /// <param name="image"></param>
    /// <param name="productID">若传入productID，则保存到productID文件夹中，否则保存到ClientMenu文件夹中</param>
    public void DownLoadTexture(string url, Image image, string productID = "")
    {

        // Unless ZFTools.IsCurrentScene(1) is true, the call returns at once with no load or
        // download.
        if (!ZFTools.IsCurrentScene(1))
        {
            return;
        }

        // Null or empty URLs and URLs shorter than five characters are ignored.
        if (string.IsNullOrEmpty(url) || url.Length < 5)
        {
            return;
        }

        List<string> list = new List<string>();
        list.Add(url);

        if (string.IsNullOrEmpty(productID))
        {
            string path = ClientMenuCreatePath;

            // Only the file-name part of the URL is used as the cache key, so two URLs that end in
            // the same file name share one cached file.
            string fileName = Path.GetFileName(url);
            FileInfo fInfo = new FileInfo(path + fileName);

            if (fInfo.Exists)
            {
                image.sprite = DisplaySprite(path + fileName);
            }
            else
            {
                StartCoroutine(LoadTexture(url, productID, image));
            }
        }
        else
        {
            bool flag = isContain(url, productID);
            if (flag)
            {
                string localUrl = this.localUrl(url, productID);
                localUrl = localUrl.Replace("file://", string.Empty);
                image.sprite = DisplaySprite(localUrl);
                // Product images are pinned to the anchor point at a fixed 145x144 size, both here
                // and after a download.
                image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(145, 144);
            }
            else
            {
                StartCoroutine(LoadTexture(url, productID, image));
            }
        }
    }

    Sprite DisplaySprite(string url)
    {
        Sprite sprite = null;
        Texture2D texture2D = ReadTexture(url);
        if (texture2D != null)
        {
            sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return sprite;
    }

    /// <summary>
    /// Returns null for a missing file. Otherwise it reads all bytes, and LoadImage decodes them,
    /// resizing the 2x2 placeholder texture to the image's real size.
    /// </summary>
    Texture2D ReadTexture(string url)
    {
        if (!File.Exists(url))
        {
            return null;
        }

        //创建文件读取流
        FileStream fileStream = new FileStream(url, FileMode.Open);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区
        byte[] bytes = new byte[fileStream.Length];
        //读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //释放文件读取流
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        //创建Texture
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(bytes);
        texture.Apply();
        return texture;
    }

    void SaveImage(Texture2D texture, string url)
    {
        //将图片信息编码为字节信息
        byte[] bytes = texture.EncodeToPNG();

        //写入
        File.WriteAllBytes(url, bytes);
    }

    IEnumerator LoadTexture(string url, string productID, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a network error nothing is saved and the image is left unchanged.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            //保存到本地文件夹
            if (string.IsNullOrEmpty(productID))//没有产品ID，保存到ClientMenu文件夹中
            {
                string fileName = Path.GetFileName(url);//保存路径+文件名
                string s = ClientMenuCreatePath + fileName;
                File.WriteAllBytes(s, www.bytes);


                Texture2D texture = www.texture;
                // The sprite is replaced only when the image already has one; an image with no
                // sprite stays without one after the download.
                if (image != null && image.sprite != null)
                {
                    image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            else
            {
                string ul = ShareMethods.ReturnChoosePath(url, productID);
                FileInfo fInfo = new FileInfo(ul.Replace("file://", string.Empty));

                ShareMethods.CreateAssetsFile(ul.Replace("file://", string.Empty), www.bytes, www.bytes.Length);

                Texture2D texture = www.texture;
                if (image != null && image.sprite != null)
                {
                    image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                    image.GetComponent<RectTransform>().sizeDelta = new Vector2(145, 144);
                }
            }
        }
    }

    public string localUrl(string url, string productID)
    {
        return ShareMethods.ReturnChoosePath(url, productID);
    }

    /// <summary>
    /// True when the file for this URL and product ID already exists locally.
    /// </summary>
    bool isContain(string url, string id)
    {
        string ul = localUrl(url, id);
        ul = ul.Replace("file://", string.Empty);

        FileInfo fInfo = new FileInfo(ul);

        return fInfo.Exists;
    }
}
