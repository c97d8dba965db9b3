using UnityEngine;

/// <summary>
/// 3D 产品拖动. getXNT 取点中的物体所属的产品(门窗洞): 自己或上层带 FurnitureInfo3D 的物体, 都没有时为它自己.
/// </summary>
public class CHouse3D_Drag : MonoBehaviour
{
	public static GameObject getXNT(GameObject productObj)
	{
		for (Transform t = productObj.transform; t != null; t = t.parent)
		{
			if (t.GetComponent<FurnitureInfo3D>() != null)
			{
				return t.gameObject;
			}
		}
		return productObj;
	}
}
