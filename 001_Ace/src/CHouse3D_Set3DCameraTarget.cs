/*
 * Aims the orbit camera straight down on a room outline. The bounding box of the non-deleted
 * points sets the target (its centre, at half room height) and the distance, so the box fits the
 * view with a 10% margin.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按户型的点设置 3D 相机(挂在 3D 相机上, 相机由 TBOrbit 绕目标转动): 目标为这些点的中心、半个房高(毫米)处, 相机在正上方向下看, 远到能看见整个范围.
/// </summary>
public class CHouse3D_Set3DCameraTarget : MonoBehaviour
{
	public void SetCameraTargetPosition(List<RoomPointDto> points, float roomHeight)
	{
		bool any = false;
		Vector2 min = Vector2.zero, max = Vector2.zero;
		foreach (RoomPointDto p in points)
		{
			if (p == null || p.DeleteStatus == 1)
			{
				continue;
			}
			Vector2 v = new Vector2((float)p.x, (float)p.y);
			min = any ? new Vector2(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y)) : v;
			max = any ? new Vector2(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y)) : v;
			any = true;
		}
		if (!any || CHouse3D.cHouse3D == null)
		{
			return;
		}
		Camera cam = GetComponent<Camera>();
		Vector2 size = (max - min) / ShareMethods.exceptNum;
		float halfView = Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2f);
		// Example: a 60° field of view gives a halfView of 0.577. A size of (10, 6) at aspect 1.6
		// gives max(3, 3.125) / 0.577 × 1.1 ≈ 5.96.
		float distance = Mathf.Max(size.y / 2f, size.x / 2f / cam.aspect) / halfView * 1.1f;
		float height = roomHeight / ShareMethods.furnitureScale / ShareMethods.exceptNum;
		TBOrbit orbit = GetComponent<TBOrbit>();
		orbit.target = CHouse3D.cHouse3D.transform.TransformPoint(CHouse3D.To3D((min + max) / 2f, height / 2f));
		orbit.distance = distance + height / 2f;
		orbit.yaw = 0f;
		orbit.pitch = 90f;
		orbit.Apply();
	}
}
