/*
 * Fetches each product's image once per product ID and caches it in ShareMethods.textureAssetDic.
 * WaitButtonImage starts the fetch, then checks every frame until the cache has the entry, and
 * then hands it to the caller. The loading list stops a second fetch while one is running. Update
 * closes the loading prompt once isNewAndProgram has been set and then cleared and ProductLoaded
 * has emptied TotalProduct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 资源下载: 产品的平面图/贴图(ButtonImageUrl)、材质包(shader)、临摹底图、用户自定义贴图; 下载完成后回调.
/// 产品图按产品ID记在 ShareMethods.textureAssetDic, 下载过的存在本机(ShareMethods.ReturnChoosePath), 以后从本机读;
/// 图不在本机又下载不到(或没有地址)时为空白的占位图. TotalProduct 为本次要下载的产品 gUID.
/// </summary>
public class DownloadManage : MonoBehaviour
{
	public static DownloadManage downloadManage;

	public List<string> TotalProduct = new List<string>();

	static Texture2D blank;

	/// <summary>
	/// 空白占位图(白色, 不透明)
	/// </summary>
	public static Texture2D BlankTexture
	{
		get
		{
			if (blank == null)
			{
				// Created on first use and then shared by every caller, so it must not be edited
				// in place.
				blank = new Texture2D(16, 16);
				Color[] white = new Color[16 * 16];
				for (int i = 0; i < white.Length; i++)
				{
					white[i] = Color.white;
				}
				blank.SetPixels(white);
				blank.Apply();
			}
			return blank;
		}
	}

	void Awake()
	{
		downloadManage = this;
	}

	//正在建 3D 房间(DownloadAndCreateAssect.isNewAndProgram)
	bool isBuilding3D;

	/// <summary>
	/// 3D 房间建好、它的产品都加载完(TotalProduct 空了)时关掉加载提示
	/// </summary>
	void Update()
	{
		// isBuilding3D latches while the plan is read, so the prompt closes only after a read has
		// actually happened.
		if (DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram)
		{
			isBuilding3D = true;
		}
		else if (isBuilding3D && TotalProduct.Count == 0)
		{
			isBuilding3D = false;
			CUserInterface.fnSetLoading("0");
		}
	}

	/// <summary>
	/// 一个产品(gUID, 门窗为产品ID)的模型加载完: 告诉壳还有几个在加载
	/// </summary>
	public void ProductLoaded(string guid)
	{
		// Remove gives false for an unknown or already removed gUID, so the shell is told the
		// count only when it actually drops.
		if (TotalProduct.Remove(guid))
		{
			CSencesController.Instance.fnreutrnDownLoadNum3D(TotalProduct.Count);
		}
	}

	/// <summary>
	/// 开始取产品的图(已有或正在取时不再取)
	/// </summary>
	public void downloadButtonImageUrl(string url, Products pro)
	{
		// Checks both the cache and the fetches still running, so one product ID is fetched at
		// most once.
		if (pro == null || ShareMethods.shareMethods.textureAssetDic.ContainsKey(pro.ID) || loading.Contains(pro.ID))
		{
			return;
		}
		loading.Add(pro.ID);
		StartCoroutine(LoadTexture(url, pro.ID, texture =>
		{
			loading.Remove(pro.ID);
			ShareMethods.shareMethods.textureAssetDic[pro.ID] = texture;
		}));
	}

	readonly List<string> loading = new List<string>();

	/// <summary>
	/// 等产品的图取到后回调
	/// </summary>
	public IEnumerator WaitButtonImage(Products pro, Action<Texture2D> callBack)
	{
		downloadButtonImageUrl(pro.ButtonImageUrl, pro);
		// LoadTexture always calls back, at worst with the blank image, so this loop ends once
		// that fetch completes.
		while (!ShareMethods.shareMethods.textureAssetDic.ContainsKey(pro.ID))
		{
			yield return null;
		}
		callBack(ShareMethods.shareMethods.textureAssetDic[pro.ID]);
	}

	/// <summary>
	/// 取一张图: 本机有(productID 的文件夹下)时读本机的, 否则下载并存到本机; 取不到时为空白图
	/// </summary>
	IEnumerator LoadTexture(string url, string productID, Action<Texture2D> callBack)
	{
		Texture2D texture = null;
		if (!string.IsNullOrEmpty(url))
		{
			string local = ShareMethods.ReturnChoosePath(url, productID);
			bool isLocal = File.Exists(local.Substring("file://".Length));
			WWW www = new WWW(isLocal ? local : url);
			yield return www;
			if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
			{
				texture = www.texture;
				if (!isLocal)
				{
					// Only images fetched from the network are written to disk; a local read is
					// never written back.
					ShareMethods.CreateAssetsFile(local.Substring("file://".Length), www.bytes, www.bytes.Length);
				}
			}
		}
		// A null or zero-width image becomes the shared blank, so callers always get a texture.
		callBack(texture != null && texture.width > 0 ? texture : BlankTexture);
	}

	/// <summary>
	/// 材质包(.unity3d)在这里读不了: 用默认材质回调
	/// </summary>
	public void downloadShaderAsset(string url, Action<Material, GameObject, string> callBack, GameObject obj, Products pro, int fileSize)
	{
		callBack(new Material(GlobalObject.defWallMat), obj, url);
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
			// On error, the message is logged and the callback is never called.
			yield break;
		}
		callBack(www.texture, obj, null, url);
	}

	/// <summary>
	/// 用户自定义贴图
	/// </summary>
	public void downloadCustomTestureAsset2(string url, Action<Texture2D, GameObject, Products, string> callBack, GameObject obj)
	{
		// "CustomImage" is the folder key for the local copy; these images do not go into
		// textureAssetDic.
		StartCoroutine(LoadTexture(url, "CustomImage", texture => callBack(texture, obj, null, url)));
	}
}
