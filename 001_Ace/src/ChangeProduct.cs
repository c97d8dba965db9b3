using System.Collections;
using UnityEngine;

/// <summary>
/// 家具编辑: 镜像翻转、删除、旋转、改尺寸、微调、复制、3D 距离线. Signatures only (issue 12).
/// </summary>
public class ChangeProduct : MonoBehaviour
{
	public static ChangeProduct Instance;

	void Awake()
	{
		Instance = this;
	}

	public void MirrorOverturn(string flipStatus, GameObject obj, bool is3D, bool isGroup)
	{
	}

	public void DeleteFurniture(GameObject obj, bool isAddUndo, bool is3D)
	{
	}

	public void fnRotateProduct(GameObject obj, double angle, bool isAddUndo, bool is3D)
	{
	}

	public void Modification2DProductScale(Params par, GameObject obj, bool isAddUndo, bool is3D)
	{
	}

	public void FurnitureMirrorImage(string mirrorValue, GameObject obj, bool isAddUndo, bool is3D)
	{
	}

	public void FurnitureFineTuning(string changeType, GameObject obj, bool is3D)
	{
	}

	public IEnumerator FurnitureCopyTo(GameObject obj, bool is3D)
	{
		yield break;
	}

	public void Close3DMarginLine()
	{
	}
}
