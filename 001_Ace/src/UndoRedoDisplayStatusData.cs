using UnityEngine;

/// <summary>
/// Tells the UI whether the undo and redo buttons should be enabled.
/// </summary>
public class UndoRedoDisplayStatusData
{
	public UndoRedoDisplayStatusData() {
    }
    /// <summary>
    /// 判断是否撤销
    /// </summary>
    public bool canUndo { get; set; }
    /// <summary>
    /// 判断是否复原
    /// </summary>
    public bool canRedo { get; set; }
}
