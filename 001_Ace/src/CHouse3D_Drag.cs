using UnityEngine;

/// <summary>
/// 3D 产品拖动. getXNT 取产品上带 FurnitureInfo3D 的物体; here the product object itself (issue 12).
/// </summary>
public class CHouse3D_Drag : MonoBehaviour
{
	public static GameObject getXNT(GameObject productObj)
	{
		return productObj;
	}
}
