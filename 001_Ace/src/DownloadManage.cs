using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源下载: 产品缩略图、材质包(shader)、临摹底图、用户自定义贴图; 下载完成后回调.
/// TotalProduct 为本次要下载的产品 gUID. The other downloads carry their signatures only (12: products, finishes).
/// </summary>
public class DownloadManage : MonoBehaviour
{
	public static DownloadManage downloadManage;

	public List<string> TotalProduct = new List<string>();

	void Awake()
	{
		downloadManage = this;
	}

	public void downloadButtonImageUrl(string url, Products pro)
	{
	}

	public void downloadShaderAsset(string url, Action<Material, GameObject, string> callBack, GameObject obj, Products pro, int fileSize)
	{
	}

	/// <summary>
	/// 临摹底图: 本地路径或网址, 读到后回调(贴图, obj, null, url)
	/// </summary>
	public void downloadLinMoTestureAsset(string url, Action<Texture2D, GameObject, Products, string> callBack, GameObject obj)
	{
		StartCoroutine(DownloadLinMoTesture(url, callBack, obj));
	}

	IEnumerator DownloadLinMoTesture(string url, Action<Texture2D, GameObject, Products, string> callBack, GameObject obj)
	{
		WWW www = new WWW(url.Contains("://") ? url : "file://" + url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			ShareMethods.shareMethods.AddLogStrMessage("downloadLinMoTestureAsset " + url + " : " + www.error);
			yield break;
		}
		callBack(www.texture, obj, null, url);
	}

	public void downloadCustomTestureAsset2(string url, Action<Texture2D, GameObject, Products, string> callBack, GameObject obj)
	{
	}
}
