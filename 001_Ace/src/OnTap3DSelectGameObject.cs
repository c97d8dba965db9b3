using UnityEngine;

/// <summary>
/// 3D 点击取物体: 屏幕点下的物体与击中点. Signature only (issue 12): nothing is hit.
/// </summary>
public class OnTap3DSelectGameObject
{
	public static void Get3DHitGameObject(Vector3 screenPos, out GameObject hitObject, out Vector3 hitPoint)
	{
		hitObject = null;
		hitPoint = Vector3.zero;
	}
}
