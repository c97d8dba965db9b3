using UnityEngine;

/// <summary>
/// 3D 撤销重做; isRecordHave3D 为是否有 3D 记录 (保存成功后清掉).
/// </summary>
public class CHous3D_UndoAndRedo : MonoBehaviour
{
	public static bool isRecordHave3D = false;
}
