using System;
using System.Collections;
using UnityEngine;
using BrareNia;
using BrareNia.Attachment;

/// <summary>
/// The accurate-draw scene object (ProviderVersion 2): it holds the BrareNia drawing engine and builds the 2D/3D
/// objects of its rooms, walls, doors, windows and marks. The engine is live (save and load pass through it);
/// building the objects from it waits for issue 10.
/// </summary>
public class AccurateDrawCreateGObj : MonoBehaviour
{
	public static AccurateDrawCreateGObj current;

	public DrawingEnginee drawingEnginee;
	public GameObject accurateDraw2DParent;
	public GameObject LeftSanJiaoPrefab;
	public GameObject RightSanJiaoPrefab;
	/// <summary>当前拖动的2D物体</summary>
	[HideInInspector]
	public GameObject cur2DDragObj;
	public RoomFloorMark curfloorMark;
	public DoubleFaceAttachment curDoubleFaceAttachment;
	public GaiaRoom curGaiaRoom;
	/// <summary>当前3D显示的房间GUID</summary>
	public string cur3DDisplayRoom;
	public bool isSetWallPos;
	public bool isCreateEnterDoor;
	public int my3DDoorLength;
	public int my3DDoorWidth;
	public int my3DDoorHeight;
	public int my3DwinPingkaiChuangLength;
	public int my3DwinPingkaiChuangWidth;
	public int my3DwinPingkaiChuangHeight;

	void Awake() {
		current = this;
		drawingEnginee = DrawingEnginee.CreateInstance(WriteLog, WriteLog, null);
	}

	static void WriteLog(string message) {
		ShareMethods.shareMethods.AddLogStrMessage(message);
	}

	/// <summary>从保存的户型数据唤醒绘图引擎</summary>
	public void weakupDrawingEnginee(string gaiaHouseSolutionDataString) {
		drawingEnginee = DrawingEnginee.Wakeup(gaiaHouseSolutionDataString, WriteLog, WriteLog, null);
	}

	// ---- issue 10 (accurate drawing): signatures only ----

	public void ChangeGaiaGUID(string guid, string newGUID) { }

	public void ClearAllAndRenderRoom(bool isRender3D) { }

	public void RenderAllRoom() { }

	public void RemoveHasRender3D(string guid) { }

	public void deleteGaiaRoom() { }

	public IEnumerator accurateDrawRoomUndoAction(bool isGaiaUndo) { yield break; }

	public IEnumerator accurateDrawRoomRedoAction(bool isGaiaRedo) { yield break; }

	public void create2DDoubleFaceAttachments(DoubleFaceAttachment attachment, GaiaWall wall) { }

	public void create3DDoubleFaceAttachment(DoubleFaceAttachment attachment) { }

	public void create3DDoubleFaceAttachment(RoomWallDoorDto door, RoomWallWindowDto window, RoomWallHoleDto hole) { }

	public void Create3DWall(GaiaWall wall) { }

	public void Create3DCeilAndFloor(GaiaRoom room, bool isDiBan) { }

	public void createFloorMark3DGobjByRoom(GaiaRoom room) { }

	public void createWallMark3DGobjByRoom(GaiaRoom room, bool isShow) { }

	public void createDoubleFaceAttachment3DGobjByRoom(GaiaRoom room) { }

	public void clearCurMarkData() { }

	public void my2DfloorMarkWallDisplay() { }

	public void SetDoorMarkingLineDisplay() { }
}
