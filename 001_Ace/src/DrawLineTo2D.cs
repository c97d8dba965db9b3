using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tap selection and dragging of 2D objects (furniture, notes, groups) on the plan: the chosen object, the objects
/// tapped at one spot, and the accurate plan's comments (a label and its anchor, named by the comment's GUID), whose
/// drag ends here.
/// </summary>
public class DrawLineTo2D : MonoBehaviour
{
	public static DrawLineTo2D current;

	[HideInInspector]
	public GameObject currentDrawLine2DProductObj;
	public Vector2 lastTapPos;
	public List<GameObject> allTapGObjs = new List<GameObject>();
	public List<BiaoChi> preceptBiaoChiDto = new List<BiaoChi>();
	public bool isGroupAndShowDeleteBtn;

	void Awake() {
		current = this;
	}

	/// <summary>长按、双击或按下开始拖动物体: 记下位置</summary>
	public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType gestureType) {
		lastTapPos = fingerPos;
	}

	/// <summary>拖动结束(每次点击、双指拖动开始时也调): 精确户型的物体在拖动结束时交给引擎, 这里没有要收尾的</summary>
	public void OnDragMoveEnd(int fingerIndex, Vector2 fingerPos) {
	}

	/// <summary>选组合时点中的物体加入同一处点中的物体</summary>
	public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos) {
		lastTapPos = fingerPos;
		if (UICamera.lastHit.collider != null && !allTapGObjs.Contains(UICamera.lastHit.collider.gameObject)) {
			allTapGObjs.Add(UICamera.lastHit.collider.gameObject);
		}
	}

	public void clearAllTapGObj() {
		allTapGObjs.Clear();
	}

	/// <summary>
	/// 选中的2D物体; 拖动结束的备注(标签或锚点)把两者的位置交给引擎(MoveComment), 引擎不接受时按它重画
	/// </summary>
	public void setCurDrawLine2DObj(GameObject obj, Vector2 tapPos) {
		currentDrawLine2DProductObj = obj;
		lastTapPos = tapPos;
		if (obj == null || !(obj.CompareTag("BeiZhuLabelTag") || obj.CompareTag("BeiZhuAnchorTag"))) {
			return;
		}
		string guid = obj.name.Replace("_anchor", string.Empty);
		BrareNia.Attachment.Comment comment = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetComment(guid);
		GameObject label = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(guid);
		GameObject anchor = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(guid + "_anchor");
		if (comment == null || label == null || anchor == null) {
			return;
		}
		Vector3 l = label.transform.localPosition, a = anchor.transform.localPosition;
		AccurateDrawCreateGObj.current.drawingEnginee.MoveComment(comment, new Vector3(l.x, comment.ContentPosition.y, l.y), new Vector3(a.x, comment.AnchorPosition.y, a.y));
		AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);
	}

	/// <summary>物体和它的子物体的颜色(2D图、精灵、材质)</summary>
	public void setGroupObjsColor(GameObject obj, Color color) {
		if (obj == null) {
			return;
		}
		foreach (UIWidget widget in obj.GetComponentsInChildren<UIWidget>()) {
			widget.color = color;
		}
		foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>()) {
			if (renderer.material != null) renderer.material.color = color;
		}
	}

	/// <summary>家具到墙的尺寸标注随选中物体刷新(双击家具时): 家具的尺寸标注没有画出, 没有要刷新的(精确户型的尺寸线由 AccurateDrawCreateGObj 画)</summary>
	public void refreshWallSize(Vector2 pos) {
	}
}
