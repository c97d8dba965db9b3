using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按户型的点设置 3D 相机的目标位置(房高以毫米计). Signature only (issue 12: 3D view).
/// </summary>
public class CHouse3D_Set3DCameraTarget : MonoBehaviour
{
	public void SetCameraTargetPosition(List<RoomPointDto> points, float roomHeight)
	{
	}
}
