using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按户型的点设置 3D 相机(挂在 3D 相机上): 相机在这些点的中心正上方向下看, 高到能看见整个范围和房高(毫米).
/// </summary>
public class CHouse3D_Set3DCameraTarget : MonoBehaviour
{
	//相机看向的点(世界坐标)
	public Vector3 target;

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
		float distance = Mathf.Max(size.y / 2f, size.x / 2f / cam.aspect) / halfView * 1.1f;
		target = CHouse3D.cHouse3D.transform.TransformPoint(CHouse3D.To3D((min + max) / 2f, 0f));
		transform.position = target + Vector3.up * (distance + roomHeight / ShareMethods.furnitureScale / ShareMethods.exceptNum);
		transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}
}
