using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tap selection and dragging of 2D objects (furniture, notes, groups) on the plan. Signatures only, waiting for
/// issue 10.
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

	public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType gestureType) { }

	public void OnDragMoveEnd(int fingerIndex, Vector2 fingerPos) { }

	public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos) { }

	public void clearAllTapGObj() { }

	public void setCurDrawLine2DObj(GameObject obj, Vector2 tapPos) { }

	public void setGroupObjsColor(GameObject obj, Color color) { }

	public void refreshWallSize(Vector2 pos) { }
}
