using UnityEngine;

/// <summary>
/// 门窗编辑(场景中 "Initial" 物体上的组件): 镜像、删除、改尺寸与位置. Signatures only (issue 12).
/// </summary>
public class ChangeDoorWin : MonoBehaviour
{
	public void mirror_DoorAndWindow(string mirrorValue, string name, bool isUndo, bool is3D)
	{
	}

	public void delete_DoorAndWindow(string name, bool isAddUndo)
	{
	}

	public void sure_doorAndWindow(Params par, string name)
	{
	}
}
