using UnityEngine;

/// <summary>
/// 天花分区绘制; isDrawCeilingState 为正在画天花. Signatures only (issue 12).
/// </summary>
public class DrawCeilingPartition : MonoBehaviour
{
	public static DrawCeilingPartition current;

	public bool isDrawCeilingState = false;

	void Awake()
	{
		current = this;
	}

	public void RefreshCeilingPartitionMesh(CeilingPartitionDto ceilingPartition)
	{
	}

	public void setCeilingOpenDrawState(bool isOpen)
	{
	}
}
