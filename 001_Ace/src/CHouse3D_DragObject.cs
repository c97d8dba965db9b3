using System.Collections;
using UnityEngine;

/// <summary>
/// 3D 拖放物体: 墙面/地面的用户自定义贴图. isSolution 在读取方案摆放门窗与产品时为 true.
/// Signatures only (issue 12).
/// </summary>
public class CHouse3D_DragObject : MonoBehaviour
{
	public static CHouse3D_DragObject current;
	public static bool isSolution = false;

	void Awake()
	{
		current = this;
	}

	public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage customImage, bool isLoad)
	{
		yield break;
	}

	public GameObject returnWallChildObj(string wallGUID, string wallMeshName)
	{
		return null;
	}

	public void DownLoadCustomTextureCallBack(Texture2D texture, GameObject obj, Products pro, string downloadURL)
	{
	}
}
