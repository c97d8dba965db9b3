using UnityEngine;

/// <summary>
/// 从产品栏拖产品进场景. Signature only (issue 12).
/// </summary>
public class DragProductToU3D : MonoBehaviour
{
	public static DragProductToU3D dragProductToU3D;

	void Awake()
	{
		dragProductToU3D = this;
	}

	public void moveDrag(Vector3 mousePosition, bool isEnd)
	{
	}
}
