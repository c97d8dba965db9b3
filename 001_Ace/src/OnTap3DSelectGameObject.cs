/*
 * Casts a ray up to 10000 units from the 3D camera through a screen point. It takes the first hit,
 * in the order RaycastAll returns them, whose collider has no Renderer or an enabled one. The hit
 * point is converted into CHouse3D's local space. With no such hit, the object is null and the
 * point is zero.
 */
using UnityEngine;

/// <summary>
/// 3D 点击取物体: 3D 相机在屏幕点下看到的第一个(画出来的)物体, 击中点为 3D 户型中的坐标(米).
/// </summary>
public class OnTap3DSelectGameObject
{
	public static void Get3DHitGameObject(Vector3 screenPos, out GameObject hitObject, out Vector3 hitPoint)
	{
		hitObject = null;
		hitPoint = Vector3.zero;
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(screenPos);
		foreach (RaycastHit hit in Physics.RaycastAll(ray, 10000f))
		{
			//藏起来的墙(RefulshWall)点不到
			Renderer r = hit.collider.GetComponent<Renderer>();
			if (r != null && !r.enabled)
			{
				continue;
			}
			hitObject = hit.collider.gameObject;
			hitPoint = CHouse3D.cHouse3D.transform.InverseTransformPoint(hit.point);
			return;
		}
	}
}
