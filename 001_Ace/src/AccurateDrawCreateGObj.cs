/*
 * Turns the drawing engine's result into scene objects and keeps the plan's own data in step with
 * it. RenderAllRoom first syncs points, walls and rooms into ShareMethods.currentProgramData by
 * GUID, then draws walls, floors, points, openings, marks and comments in 2D, tracking each object
 * in rendered2D. ClearAllAndRenderRoom destroys that list, redraws, binds the selections again by
 * name or GUID, and in the 3D view removes 3D objects the engine no longer has and rebuilds the
 * shown rooms. The 3D parts convert plan centimetres to metres and put every box under one parent
 * below the 3D house. Undo and redo go through the engine and are followed by a full redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using BrareNia;
using BrareNia.Attachment;

/// <summary>
/// The accurate-draw scene object (ProviderVersion 2): it holds the BrareNia drawing engine and builds the 2D/3D
/// objects of its rooms, walls, doors, windows and marks. The plan's own lists (points, walls, rooms and their
/// default doors, windows and openings) follow the engine by GUID, so saving, the 3D view and the products read them.
/// 2D: walls under GlobalObject.lines, points under GlobalObject.points, floors (房间GUID_myFloor) under
/// GlobalObject.flools, openings, marks and comments under accurateDraw2DParent, each named by its engine GUID at plan
/// coordinates (engine x, z). 3D (a unit a metre): walls, floors, ceilings, openings ("GUID_3D") and marks.
/// </summary>
public class AccurateDrawCreateGObj : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; RoomsOrAll and other classes reach the instance through it.
	/// </summary>
	public static AccurateDrawCreateGObj current;

	/// <summary>
	/// Made in Awake, replaced by weakupDrawingEnginee when a saved plan is loaded.
	/// </summary>
	public DrawingEnginee drawingEnginee;
	public GameObject accurateDraw2DParent;
	public GameObject LeftSanJiaoPrefab;
	public GameObject RightSanJiaoPrefab;
	/// <summary>当前拖动的2D物体</summary>
	[HideInInspector]
	public GameObject cur2DDragObj;
	/// <summary>
	/// The selections below are fetched again by GUID after each redraw, because the engine can
	/// replace its objects.
	/// </summary>
	public RoomFloorMark curfloorMark;
	public DoubleFaceAttachment curDoubleFaceAttachment;
	public GaiaRoom curGaiaRoom;
	/// <summary>当前3D显示的房间GUID</summary>
	public string cur3DDisplayRoom;
	public bool isSetWallPos;
	public bool isCreateEnterDoor;
	// 默认门、平开窗的3D尺寸(厘米)
	public int my3DDoorLength = 90;
	public int my3DDoorWidth = 24;
	public int my3DDoorHeight = 210;
	public int my3DwinPingkaiChuangLength = 150;
	public int my3DwinPingkaiChuangWidth = 24;
	public int my3DwinPingkaiChuangHeight = 150;

	// 画出的2D物体, 重画前全部清掉
	readonly List<GameObject> rendered2D = new List<GameObject>();
	GameObject parent3D;

	void Awake() {
		current = this;
		// The engine's log output goes to the shared log, and it reports undo and redo changes to
		// RedoUndoChanged.
		drawingEnginee = DrawingEnginee.CreateInstance(WriteLog, WriteLog, RedoUndoChanged);
	}

	static void WriteLog(string message) {
		ShareMethods.shareMethods.AddLogStrMessage(message);
	}

	/// <summary>引擎的撤销/重做栈变了: 方案有了修改, 撤销、重做按钮的状态交给原生端</summary>
	static void RedoUndoChanged(IReDoUndoStatus status) {
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
		UndoRedoDisplayStatusData data = new UndoRedoDisplayStatusData();
		data.canUndo = status.CanUnDo;
		data.canRedo = status.CanReDo;
		CSencesController.Instance.fnUndoOrRedoDisplayStatus(JsonMapper.ToJson(data));
	}

	/// <summary>从保存的户型数据唤醒绘图引擎</summary>
	public void weakupDrawingEnginee(string gaiaHouseSolutionDataString) {
		// Rebuilds the engine from saved data with the same callbacks as Awake.
		drawingEnginee = DrawingEnginee.Wakeup(gaiaHouseSolutionDataString, WriteLog, WriteLog, RedoUndoChanged);
	}

	/// <summary>
	/// 方案换GUID(另存为、打开时修复)时引擎数据里同一个GUID随之换掉: 方案载入时在唤醒引擎之前换, 所以换的是方案带的引擎数据
	/// </summary>
	public void ChangeGaiaGUID(string guid, string newGUID) {
		HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
		// No plan, no engine data or no GUID to replace: nothing changes.
		if (data == null || string.IsNullOrEmpty(data.GaiaHouseSolutionDataString) || string.IsNullOrEmpty(guid)) {
			return;
		}
		// Works on the stored string; a failed result leaves the data as it was.
		BrareNia.ActionResults.ReplaceGUIDActionResult result = DrawingEnginee.ReplaceGUID(data.GaiaHouseSolutionDataString, guid, newGUID);
		if (result.IsSuccess) {
			data.GaiaHouseSolutionDataString = result.NewDataContextXmlString;
		}
	}

	/// <summary>清掉画出的2D户型, 按引擎重画(选中的地标、门窗洞的尺寸线也是); 在3D中时当前显示的房间也重建</summary>
	public void ClearAllAndRenderRoom(bool isRender3D) {
		DrawRoomScript script = DrawRoomScript.drawRoomScript;
		// Names are remembered only for objects this class drew, since those are the ones about to
		// be destroyed.
		string tapped = script.ontapGObj != null && rendered2D.Contains(script.ontapGObj) ? script.ontapGObj.name : null;
		string chosenWall = script.currentChooseWall != null && rendered2D.Contains(script.currentChooseWall) ? script.currentChooseWall.name : null;
		foreach (GameObject obj in rendered2D) {
			if (obj != null) {
				// Destroy would wait until the end of the frame, leaving objects with the same
				// names beside the new ones during the redraw.
				DestroyImmediate(obj);
			}
		}
		rendered2D.Clear();
		RenderAllRoom();
		// 点中的物体换成重画出的同名物体
		if (tapped != null) {
			// Binds to the redrawn object with the same name, or null if it was not redrawn.
			script.ontapGObj = rendered2D.FirstOrDefault(o => o.name == tapped);
		}
		if (chosenWall != null) {
			script.currentChooseWall = rendered2D.FirstOrDefault(o => o.name == chosenWall);
		}
		// 引擎的编辑被拒时它换回编辑前的整套对象: 选中的对象按GUID重取
		DataContext data = drawingEnginee.Result.DataContext;
		curGaiaRoom = curGaiaRoom == null ? null : data.GetRoom(curGaiaRoom.GUID);
		curfloorMark = curfloorMark == null ? null : data.GetRoomFloorMark(curfloorMark.GUID);
		curDoubleFaceAttachment = curDoubleFaceAttachment == null ? null : data.GetDoubleFaceAttachment(curDoubleFaceAttachment.GUID);
		my2DfloorMarkWallDisplay();
		SetDoorMarkingLineDisplay();
		// The 3D part runs only when asked for and while the 3D view is shown.
		if (isRender3D && ShareMethods.is3D) {
			// 3D中选中的门窗洞(3D门窗面板作用于它)换成重建的同名物体
			string chosen3D = DrawWallSizeInfo.current.currentXNT != null ? DrawWallSizeInfo.current.currentXNT.name : null;
			// 引擎里已没有的墙(门窗洞删掉后合回的墙段)和门窗洞: 3D物体也去掉
			foreach (GameObject wall in CHouse3D.all3DWallParent.Where(w => w != null && data.GetWall(w.name) == null).ToList()) {
				CHouse3D.all3DWallParent.Remove(wall);
				DestroyImmediate(wall);
			}
			// Only boxes with a positive myType, which create3DDoubleFaceAttachment sets to 1, 2
			// or 3, are checked against the engine's openings.
			foreach (FurnitureInfo3D box in Parent3D.GetComponentsInChildren<FurnitureInfo3D>().Where(i => i.myType > 0 && data.GetDoubleFaceAttachment(i.myProGUID) == null).ToList()) {
				DestroyImmediate(box.gameObject);
			}
			foreach (GaiaRoom room in drawingEnginee.Result.Rooms) {
				if (string.IsNullOrEmpty(cur3DDisplayRoom) || cur3DDisplayRoom == room.GUID) {
					Build3DRoom(room);
				}
			}
			// A destroyed object compares equal to null, so the selection is found again by name
			// only when it was lost.
			if (chosen3D != null && DrawWallSizeInfo.current.currentXNT == null) {
				DrawWallSizeInfo.current.currentXNT = GameObject.Find(chosen3D);
			}
		}
	}

	/// <summary>按引擎画出整个2D户型; 方案的点、墙、房间以及默认门窗洞的数据随引擎更新</summary>
	public void RenderAllRoom() {
		// The plan's lists are synced first; the drawing below and the 3D walls read them by GUID.
		SyncProgramData();
		DataContext data = drawingEnginee.Result.DataContext;
		foreach (GaiaRoom room in data.GetRooms()) {
			// Orientation decides on which side of each wall line its thickness is drawn.
			bool antiClockwise = IsAntiClockwise(room);
			foreach (GaiaWall wall in room.GetWalls()) {
				Create2DWall(wall, antiClockwise);
			}
			// Open rooms get walls but no floor.
			if (room.IsClosed) {
				Create2DFloor(room);
			}
		}
		foreach (GaiaPoint point in data.GetPoints()) {
			// The z values keep each kind at its own depth: floors 0, walls -1, points -2,
			// openings -3, marks -4, comments -5 and dimension lines -7.
			Track(NewObject(point.GUID, GlobalObject.points, "Untagged", point.ToVector2(), -2f, 0f));
		}
		foreach (DoubleFaceAttachment attachment in data.GetDoubleFaceAttachments()) {
			// An opening is drawn on its face wall, or on its back wall when it has none.
			create2DDoubleFaceAttachments(attachment, attachment.faceWall ?? attachment.backWall);
		}
		foreach (RoomFloorMark mark in data.GetRoomFloorMarks()) {
			Create2DMark(mark.GUID, "2DFloorMarkTag", mark.PositionToV2(), mark.Specification, 0f);
		}
		foreach (WallMark mark in data.GetWallMarks()) {
			// 墙梁的宽是它横跨房间的长度: 平面上只画贴着墙的一条
			Specification3 spec = mark.WallMarkType == WallMarkType.WallBeam ? new Specification3 { Length = mark.Specification.Length } : mark.Specification;
			// Wall marks turn with their wall; floor marks and beams stay unrotated.
			Create2DMark(mark.GUID, "2DWallMarkTag", new Vector2(mark.Position.x, mark.Position.z), spec,
				Angle(mark.Wall.StartingPoint.ToVector2(), mark.Wall.EndingPoint.ToVector2()));
		}
		foreach (Beam beam in data.GetBeams()) {
			Create2DMark(beam.GUID, "2DBeamTag", new Vector2(beam.Position.x, beam.Position.z), beam.Specification, 0f);
		}
		foreach (Comment comment in data.GetComments()) {
			GameObject label = Track(NewObject(comment.GUID, accurateDraw2DParent, "BeiZhuLabelTag", new Vector2(comment.ContentPosition.x, comment.ContentPosition.z), -5f, 0f));
			// A comment is two objects, the text at its content position and an anchor named
			// GUID_anchor, each with its own collider.
			label.AddComponent<UILabel>().text = comment.Content;
			label.AddComponent<BoxCollider>().size = new Vector3(60, 30, 1);
			GameObject anchor = Track(NewObject(comment.GUID + "_anchor", accurateDraw2DParent, "BeiZhuAnchorTag", new Vector2(comment.AnchorPosition.x, comment.AnchorPosition.z), -5f, 0f));
			anchor.AddComponent<BoxCollider>().size = new Vector3(16, 16, 1);
		}
	}

	/// <summary>方案的点、墙、房间跟随引擎: 同GUID的更新, 新的加入, 引擎里已没有的标为删除</summary>
	void SyncProgramData() {
		HouseLayoutSolutionDto program = ShareMethods.currentProgramData;
		DataContext data = drawingEnginee.Result.DataContext;
		// One set of live GUIDs for points, walls and rooms, used for the delete pass at the end.
		HashSet<string> live = new HashSet<string>();
		foreach (GaiaPoint point in data.GetPoints()) {
			live.Add(point.GUID);
			RoomPointDto dto = ShareMethods.GetPointDataByGUID(point.GUID);
			if (dto == null) {
				dto = new RoomPointDto();
				dto.gUID = point.GUID;
				program.PointList.Add(dto);
			}
			// The engine's X and Z become the plan's x and y.
			dto.x = point.X;
			dto.y = point.Z;
			dto.DeleteStatus = 0;
		}
		foreach (GaiaWall wall in data.GetWalls()) {
			live.Add(wall.GUID);
			RoomWallDto dto = ShareMethods.GetWallDataByGUID(wall.GUID);
			if (dto == null) {
				dto = new RoomWallDto();
				dto.gUID = wall.GUID;
				// New walls take the default thickness; existing walls keep theirs.
				dto.thickness = ShareMethods.lineWidth;
				program.WallList.Add(dto);
			}
			dto.BeginPointGUID = wall.StartingPointGUID;
			dto.EndPointGUID = wall.EndingPoint.GUID;
			dto.RoomDtoGuid = wall.Room == null ? null : wall.Room.GUID;
			dto.DeleteStatus = 0;
			// Syncs the wall's opening data from the engine as well.
			AccurateDrawShareMathods.current.CreateRoomWallDoorWinHoleByGaiaData(wall);
		}
		foreach (GaiaRoom room in data.GetRooms()) {
			live.Add(room.GUID);
			RoomDto dto = ShareMethods.GetRoomDtoDataByGUID(room.GUID);
			if (dto == null) {
				dto = new RoomDto();
				dto.gUID = room.GUID;
				dto.name = GaiaRoom.GetRoomName(room.RoomType);
				// Rooms without a positive engine type get the type code "700".
				dto.romeTypeCode = room.RoomType > 0 ? room.RoomType.ToString() : "700";
				dto.ceilingTextureColor = "1_1_1";
				program.RoomList.Add(dto);
			}
			// The engine's height is used when set; otherwise houseHeight*1000 rounded up, e.g.
			// 2.8 gives 2800.
			dto.RoomHeight = room.RoomHeight > 0 ? room.RoomHeight : Mathf.CeilToInt((float)program.houseHeight * 1000f);
			dto.WallGUIDList = room.GetWalls().Select(w => w.GUID).ToList();
			dto.PointGUIDList = room.GetPoints().Select(p => p.GUID).ToList();
			dto.DeleteStatus = 0;
		}
		// Entries the engine no longer has are marked deleted, never removed; a GUID that comes
		// back is revived by the DeleteStatus = 0 above.
		foreach (RoomPointDto dto in program.PointList) {
			if (dto != null && !live.Contains(dto.gUID)) dto.DeleteStatus = 1;
		}
		foreach (RoomWallDto dto in program.WallList) {
			if (dto != null && !live.Contains(dto.gUID)) dto.DeleteStatus = 1;
		}
		foreach (RoomDto dto in program.RoomList) {
			if (dto != null && !live.Contains(dto.gUID)) dto.DeleteStatus = 1;
		}
	}

	GameObject Track(GameObject obj) {
		rendered2D.Add(obj);
		return obj;
	}

	/// <summary>
	/// Placed in the parent's local space with a rotation about z only.
	/// </summary>
	static GameObject NewObject(string name, GameObject parent, string tag, Vector2 position, float z, float angle) {
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent.transform, false);
		obj.transform.localPosition = new Vector3(position.x, position.y, z);
		obj.transform.localEulerAngles = new Vector3(0, 0, angle);
		obj.tag = tag;
		return obj;
	}

	/// <summary>线段a→b的角度(度), 平面上逆时针</summary>
	public static float Angle(Vector2 a, Vector2 b) {
		// Degrees in (-180,180]; (0,0)→(0,10) gives 90.
		return Mathf.Atan2(b.y - a.y, b.x - a.x) * (180f / Mathf.PI);
	}

	/// <summary>房间的点是否逆时针排列(墙线是房间内侧, 墙厚在外侧)</summary>
	public static bool IsAntiClockwise(GaiaRoom room) {
		List<GaiaPoint> points = room.GetPoints();
		float area = 0f;
		// Shoelace sum, twice the signed area. Example: the square (0,0),(1,0),(1,1),(0,1) sums to
		// 2 > 0, so it is anticlockwise.
		for (int i = 0; i < points.Count; i++) {
			Vector2 a = points[i].ToVector2(), b = points[(i + 1) % points.Count].ToVector2();
			area += a.x * b.y - b.x * a.y;
		}
		// 未闭合的房间按第一面墙(入户门所在)外侧的闭合标记点定方向
		if (!room.IsClosed && room.ClosingPoints.Count > 0 && points.Count >= 2) {
			Vector2 a = points[0].ToVector2(), b = points[1].ToVector2(), flag = new Vector2(room.ClosingPoints[0].x, room.ClosingPoints[0].z);
			// Cross product of the first wall with the flag; a negative result puts the flag on
			// the right. Example: a=(0,0), b=(1,0), flag=(0.5,-1) gives -1, so true.
			return (b.x - a.x) * (flag.y - a.y) - (b.y - a.y) * (flag.x - a.x) < 0;
		}
		return area > 0;
	}

	void Create2DWall(GaiaWall wall, bool antiClockwise) {
		Vector2 s = wall.StartingPoint.ToVector2(), e = wall.EndingPoint.ToVector2();
		float length = Vector2.Distance(s, e);
		float thickness = ShareMethods.lineWidth;
		// Centred on the wall and turned to its angle, so local x runs along the wall.
		GameObject obj = Track(NewObject(wall.GUID, GlobalObject.lines, "Wall", (s + e) / 2f, -1f, Angle(s, e)));
		// 墙线是房间内侧, 墙厚画在房间外: 逆时针的房间外侧在墙的右边
		float outside = antiClockwise ? -thickness / 2f : thickness / 2f;
		// A band of one thickness, from outside-t/2 to outside+t/2 in local y. Example: t=24 on an
		// anticlockwise room gives y in [-24,0], on the right of the wall.
		Vector3[] vertices = {
			new Vector3(-length / 2f, outside - thickness / 2f, 0), new Vector3(length / 2f, outside - thickness / 2f, 0),
			new Vector3(length / 2f, outside + thickness / 2f, 0), new Vector3(-length / 2f, outside + thickness / 2f, 0) };
		// Two triangles cover the band.
		obj.AddComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(vertices, new Vector2[4], new[] { 0, 2, 1, 0, 3, 2 });
		obj.AddComponent<MeshRenderer>();
		obj.AddComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
		BoxCollider collider = obj.AddComponent<BoxCollider>();
		// The collider covers the same offset band, not the wall line.
		collider.center = new Vector3(0, outside, 0);
		collider.size = new Vector3(length, thickness, 1);
	}

	void Create2DFloor(GaiaRoom room) {
		List<Vector2> outline = room.GetPoints().Select(p => p.ToVector2()).ToList();
		// Lookups split the name on '_' to get the room GUID; positioned at zero because the
		// outline is in plan coordinates.
		GameObject floor = Track(NewObject(room.GUID + "_myFloor", GlobalObject.flools, "Floor", Vector2.zero, 0f, 0f));
		floor.AddComponent<MeshRenderer>();
		// 面积标签: 保存时读它算房间面积
		new GameObject("AreaLabel", typeof(UILabel)).transform.SetParent(floor.transform, false);
		ShareMethods.RefreshFloor(floor, outline, false);
		floor.AddComponent<MeshCollider>();
	}

	void Create2DMark(string guid, string tag, Vector2 position, Specification3 spec, float angle) {
		GameObject obj = Track(NewObject(guid, accurateDraw2DParent, tag, position, -4f, angle));
		// 小的标注也留一个手指点得中的大小
		obj.AddComponent<BoxCollider>().size = new Vector3(Mathf.Max(spec.Length, 30), Mathf.Max(spec.Width, 30), 1);
	}

	/// <summary>门窗洞的2D物体: 在它所在墙上的位置(距墙起点的偏移是它的中心), 沿墙放置</summary>
	public void create2DDoubleFaceAttachments(DoubleFaceAttachment attachment, GaiaWall wall) {
		if (attachment == null) {
			return;
		}
		if (wall == null) {
			wall = attachment.faceWall ?? attachment.backWall;
		}
		if (wall == null) {
			return;
		}
		// The old object for the same opening is removed from the list and destroyed, so a single
		// opening can be redrawn without a full redraw.
		GameObject old = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(attachment.GUID);
		if (old != null) {
			rendered2D.Remove(old);
			DestroyImmediate(old);
		}
		// Each side of the wall has its own offset; the one for the side given by wall is used.
		int offset = wall.GUID == attachment.AttachedWallFaceGUID ? attachment.OffsetOfFaceWallLineStartingPoint : attachment.OffsetOfBackWallLineStartingPoint;
		Vector2 s = wall.StartingPoint.ToVector2(), e = wall.EndingPoint.ToVector2();
		// MoveTowards stops at the wall's end if the offset is longer.
		GameObject obj = Track(NewObject(attachment.GUID, accurateDraw2DParent, AttachmentTag(attachment.Type), Vector2.MoveTowards(s, e, offset), -3f, Angle(s, e)));
		// Collider twice the wall thickness, so the opening is easy to tap across the wall.
		obj.AddComponent<BoxCollider>().size = new Vector3(attachment.Specification.Length, ShareMethods.lineWidth * 2f, 1);
		obj.AddComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment = attachment;
	}

	public static string AttachmentTag(AttachmentType type) {
		// Any type not listed gets the window tag.
		switch (type) {
			case AttachmentType.Door:
				return "2DDefaultDoorTag";
			case AttachmentType.LBayWindow:
				return "2DDefaultWinLTag";
			case AttachmentType.Pass:
			case AttachmentType.DoorWay:
				return "2DDefaultYaKouTag";
			default:
				return "2DDefaultWinTag";
		}
	}

	/// <summary>3D中要重建的元素: 引擎里同GUID的元素标为未渲染</summary>
	public void RemoveHasRender3D(string guid) {
		DataContext data = drawingEnginee.Result.DataContext;
		// The first kind that has this GUID is marked; an unknown GUID changes nothing.
		DrawingElement element = (DrawingElement)data.GetWall(guid) ?? (DrawingElement)data.GetRoom(guid) ?? (DrawingElement)data.GetDoubleFaceAttachment(guid)
			?? (DrawingElement)data.GetRoomFloorMark(guid) ?? (DrawingElement)data.GetWallMark(guid) ?? data.GetBeam(guid);
		if (element != null) {
			element.HasRender = false;
		}
	}

	/// <summary>删除选中的房间(长按地面或原生端的删除房间)</summary>
	public void deleteGaiaRoom() {
		// curGaiaRoom must be set; the room is fetched from the current engine data by its GUID.
		GaiaRoom room = drawingEnginee.Result.DataContext.GetRoom(curGaiaRoom.GUID);
		BrareNia.ActionResults.CommonActionResult result = drawingEnginee.DeleteRoom(room);
		// The selection is cleared whether or not the delete succeeded, and the 2D and 3D views
		// are redrawn either way.
		curGaiaRoom = null;
		if (!result.IsSuccess) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage, 0);
		}
		ShareMethods.currentClickRoomGUID = string.Empty;
		ClearAllAndRenderRoom(true);
	}

	/// <summary>撤销一步引擎的编辑; isGaiaUndo 为真时由2D撤销记录(自由绘制的步骤)发起</summary>
	public IEnumerator accurateDrawRoomUndoAction(bool isGaiaUndo) {
		// The engine is cast to its undo and redo status to read CanUnDo.
		if (((IReDoUndoStatus)drawingEnginee).CanUnDo) {
			drawingEnginee.Undo();
		} else if (!isGaiaUndo && FreeDrawRoom.current.haveFirstPoint) {
			// 只点了第一个点: 撤销它
			FreeDrawRoom.current.haveFirstPoint = false;
			Destroy(FreeDrawRoom.current.firstPointGObj);
		}
		AfterUndoOrRedo();
		// The busy flag is released one frame later, so another undo or redo cannot start in the
		// same frame.
		yield return null;
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
	}

	public IEnumerator accurateDrawRoomRedoAction(bool isGaiaRedo) {
		if (((IReDoUndoStatus)drawingEnginee).CanReDo) {
			drawingEnginee.Redo();
		}
		AfterUndoOrRedo();
		yield return null;
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
	}

	/// <summary>撤销/重做之后: 重画, 画房间的状态跟着当前房间(未闭合就接着画)</summary>
	void AfterUndoOrRedo() {
		ClearAllAndRenderRoom(true);
		// CurrentRoom is read only when the engine has rooms.
		GaiaRoom room = drawingEnginee.Result.Rooms.Count > 0 ? drawingEnginee.Result.CurrentRoom : null;
		FreeDrawRoom.current.haveSecondPoint = room != null;
		if (room != null) {
			FreeDrawRoom.current.haveFirstPoint = true;
			Destroy(FreeDrawRoom.current.firstPointGObj);
			// Drawing carries on while the current room is still open.
			DrawRoomScript.drawRoomScript.isDrawRoom = !room.IsClosed;
		}
	}

	// ---- 3D ----

	GameObject Parent3D {
		get {
			// Made on first use, and made again if it was destroyed.
			if (parent3D == null) {
				parent3D = new GameObject("AccurateDraw3D");
				// 在3D户型之下: 3D相机和点击看的是它
				parent3D.transform.SetParent(CHouse3D.cHouse3D.transform, false);
			}
			return parent3D;
		}
	}

	static Vector3 To3D(Vector2 plan, float y) {
		// Plan centimetres to metres; plan y becomes world z.
		return new Vector3(plan.x / 100f, y, plan.y / 100f);
	}

	/// <summary>以中心、沿墙方向(平面)、尺寸(米)放一个长方体</summary>
	GameObject Box(string name, string tag, Vector3 center, Vector2 direction, Vector3 size) {
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(Parent3D.transform, false);
		obj.transform.localPosition = center;
		// The angle is negated because plan y maps to world z: direction (0,1) gives -90°, which
		// turns local x to world +z.
		obj.transform.localEulerAngles = new Vector3(0, -Mathf.Atan2(direction.y, direction.x) * (180f / Mathf.PI), 0);
		obj.tag = tag;
		Vector3 h = size / 2f;
		Vector3[] v = new Vector3[8];
		for (int i = 0; i < 8; i++) {
			// Bit 0 of i picks the x side, bit 1 the y side and bit 2 the z side of the corner.
			v[i] = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
		}
		// Twelve triangles, two for each face of the box.
		obj.AddComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(v, new Vector2[8],
			new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 });
		obj.AddComponent<MeshRenderer>();
		obj.AddComponent<BoxCollider>().size = size;
		return obj;
	}

	void Build3DRoom(GaiaRoom room) {
		// Walls first, then floor and ceiling, openings, floor marks and beams, and wall marks.
		foreach (GaiaWall wall in room.GetWalls()) {
			Create3DWall(wall);
		}
		Create3DCeilAndFloor(room, true);
		createDoubleFaceAttachment3DGobjByRoom(room);
		createFloorMark3DGobjByRoom(room);
		createWallMark3DGobjByRoom(room, true);
	}

	/// <summary>
	/// 3D墙: 墙线(房间内侧)向外一个墙厚, 同手画户型的3D墙(CHouse3D.Create3DWall: 两侧墙面 WallMesh_A/B, 门窗洞处开洞), 3D中双击墙面同样打开它的面板
	/// </summary>
	public void Create3DWall(GaiaWall wall) {
		// Needs the plan's wall entry, which SyncProgramData makes; without it nothing is built.
		RoomWallDto dto = wall == null ? null : ShareMethods.GetWallDataByGUID(wall.GUID);
		if (dto == null) {
			return;
		}
		Vector2 s = wall.StartingPoint.ToVector2(), e = wall.EndingPoint.ToVector2();
		Vector2 direction = (e - s).normalized;
		// 逆时针的房间外侧在墙的右边, 房间内侧的墙面(墙线)就是左侧的 A 面
		bool insideIsA = IsAntiClockwise(wall.Room);
		// Offset of one wall thickness toward the outside of the room.
		Vector2 outside = (insideIsA ? new Vector2(direction.y, -direction.x) : new Vector2(-direction.y, direction.x)) * ShareMethods.lineWidth;
		List<Vector2> inside = new List<Vector2> { s, e }, outer = new List<Vector2> { s + outside, e + outside };
		// Outline s, e, e+outside, s+outside; the inside face line goes first when it is the A
		// face.
		CHouse3D.cHouse3D.Create3DWall(dto, new List<Vector2> { s, e, e + outside, s + outside }, insideIsA ? inside : outer, insideIsA ? outer : inside, true);
		wall.HasRender = true;
	}

	/// <summary>房间的3D地面和天花, 同手画户型的(CHouse3D.Create3DCeilAndFloor: 以房间GUID命名, isDiBan: 木地板, 否则地砖)</summary>
	public void Create3DCeilAndFloor(GaiaRoom room, bool isDiBan) {
		// Open rooms get no floor or ceiling and keep HasRender unset.
		if (room != null && room.IsClosed) {
			CHouse3D.cHouse3D.Create3DCeilAndFloor(ShareMethods.GetRoomDtoDataByGUID(room.GUID), isDiBan);
			room.HasRender = true;
		}
	}

	/// <summary>默认门窗洞的3D物体("GUID_3D"), 在墙上它的位置, 离地高度起</summary>
	public void create3DDoubleFaceAttachment(DoubleFaceAttachment attachment) {
		GaiaWall wall = attachment == null ? null : attachment.faceWall ?? attachment.backWall;
		if (wall == null) {
			return;
		}
		// Any earlier box for this opening is removed before it is built again.
		DestroyImmediate(GameObject.Find(attachment.GUID + "_3D"));
		int offset = wall.GUID == attachment.AttachedWallFaceGUID ? attachment.OffsetOfFaceWallLineStartingPoint : attachment.OffsetOfBackWallLineStartingPoint;
		Vector2 s = wall.StartingPoint.ToVector2(), e = wall.EndingPoint.ToVector2();
		Specification3 spec = attachment.Specification;
		// A missing height from the ground counts as 0; cm to m.
		float bottom = (attachment.HeightFromGround ?? 0) / 100f;
		// Doors and openings with the YaKou 2D tag keep their own 3D tags; every other type
		// becomes a window.
		string tag = attachment.Type == AttachmentType.Door ? "3DDefaultDoorTag" : AttachmentTag(attachment.Type) == "2DDefaultYaKouTag" ? "3DDefaultYaKouTag" : "3DDefaultWinTag";
		// 墙线是房间内侧, 墙向外一个墙厚(同 Create3DWall): 门窗洞在墙厚中间
		Vector2 direction = (e - s).normalized;
		Vector2 outside = IsAntiClockwise(wall.Room) ? new Vector2(direction.y, -direction.x) : new Vector2(-direction.y, direction.x);
		// Centre height is bottom plus half the height (e.g. 0 + 210/200 = 1.05 m); the box sits
		// half a wall thickness outward, in the middle of the wall, and is at least one wall
		// thick.
		GameObject box = Box(attachment.GUID + "_3D", tag, To3D(Vector2.MoveTowards(s, e, offset) + outside * (ShareMethods.lineWidth / 2f), bottom + spec.Height / 200f), e - s,
			new Vector3(spec.Length / 100f, spec.Height / 100f, Mathf.Max(spec.Width, ShareMethods.lineWidth) / 100f));
		// 同手画户型的门窗洞(1 门, 2 窗, 3 垭口, 数据是墙上跟随引擎的默认门窗洞): 3D中双击打开门窗面板
		FurnitureInfo3D info = box.AddComponent<FurnitureInfo3D>();
		info.myProGUID = attachment.GUID;
		// 1 door, 2 window, 3 any other opening.
		info.myType = tag == "3DDefaultDoorTag" ? 1 : tag == "3DDefaultWinTag" ? 2 : 3;
		attachment.HasRender = true;
	}

	public void create3DDoubleFaceAttachment(RoomWallDoorDto door, RoomWallWindowDto window, RoomWallHoleDto hole) {
		// The GUID of the first argument that is not null is used.
		string guid = door != null ? door.gUID : window != null ? window.gUID : hole != null ? hole.gUID : null;
		DoubleFaceAttachment attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(guid);
		if (attachment != null) {
			create3DDoubleFaceAttachment(attachment);
			return;
		}
		// 不用引擎画的户型(户型图)的默认门窗洞: 按它自己的数据建到它的3D墙下, 墙上开洞
		DownloadAndCreateAssect assect = DownloadAndCreateAssect.downloadAndCreateAssect;
		// With no engine opening, the box is built by the asset loader from the plan's own door,
		// window or hole data.
		StartCoroutine(hole != null ? assect.CreateHoleLoadingBoxIn3D(hole, null) : assect.CreateDoorWinBoxIn3D(door, window, null));
	}

	static IEnumerable<GaiaRoom> RoomsOrAll(GaiaRoom room) {
		// Uses the static current, so it works only after Awake has set it.
		return room != null ? new[] { room } : (IEnumerable<GaiaRoom>)current.drawingEnginee.Result.Rooms;
	}

	/// <summary>房间(为空时所有房间)墙上的默认门窗洞建到3D</summary>
	public void createDoubleFaceAttachment3DGobjByRoom(GaiaRoom room) {
		foreach (GaiaRoom item in RoomsOrAll(room)) {
			foreach (GaiaWall wall in item.GetWalls()) {
				foreach (DoubleFaceAttachment attachment in wall.GetDoubleFaceAttachments()) {
					// 已有的重建: 改过的尺寸、位置跟着引擎
					create3DDoubleFaceAttachment(attachment);
				}
			}
		}
	}

	GameObject Mark3D(string name, string guid, Vector3 position, Vector2 direction, Specification3 spec) {
		// Replaces any box of the same name; the box is lifted by half its height, and each size
		// is at least 1 cm.
		DestroyImmediate(GameObject.Find(name));
		GameObject obj = Box(name, "Furniture", new Vector3(position.x / 100f, position.y / 100f + Mathf.Max(spec.Height, 1) / 200f, position.z / 100f), direction,
			new Vector3(Mathf.Max(spec.Length, 1) / 100f, Mathf.Max(spec.Height, 1) / 100f, Mathf.Max(spec.Width, 1) / 100f));
		obj.AddComponent<FurnitureInfo3D>().myProGUID = guid;
		return obj;
	}

	/// <summary>房间(为空时所有房间)的地标和梁建到3D</summary>
	public void createFloorMark3DGobjByRoom(GaiaRoom room) {
		foreach (GaiaRoom item in RoomsOrAll(room)) {
			foreach (RoomFloorMark mark in item.GetFloorMarks()) {
				// Floor marks and beams are not rotated.
				Mark3D(mark.GUID + "_3DFloorMark", mark.GUID, mark.Position, new Vector2(1, 0), mark.Specification);
			}
			foreach (Beam beam in item.GetBeams()) {
				Mark3D(beam.GUID + "_3DBeam", beam.GUID, beam.Position, new Vector2(1, 0), beam.Specification);
			}
		}
	}

	/// <summary>房间(为空时所有房间)墙上的标注(柱子、烟道、墙梁等)建到3D("GUID_3DWallMark")</summary>
	public void createWallMark3DGobjByRoom(GaiaRoom room, bool isShow) {
		foreach (GaiaRoom item in RoomsOrAll(room)) {
			foreach (WallMark mark in item.getCurRoomAllWallMark()) {
				GameObject obj = Mark3D(mark.GUID + "_3DWallMark", mark.GUID, mark.Position, mark.Wall.EndingPoint.ToVector2() - mark.Wall.StartingPoint.ToVector2(), mark.Specification);
				// isShow lets wall marks be built hidden.
				obj.SetActive(isShow);
			}
		}
	}

	/// <summary>离开2D时清掉选中的标注、门窗和拖动</summary>
	public void clearCurMarkData() {
		curfloorMark = null;
		curDoubleFaceAttachment = null;
		cur2DDragObj = null;
		LeftSanJiaoPrefab.SetActive(false);
		RightSanJiaoPrefab.SetActive(false);
	}

	// 选中的地标、门窗洞的尺寸线, 选中或重画时重建
	readonly List<GameObject> floorMarkLines = new List<GameObject>();
	readonly List<GameObject> doorMarkingLines = new List<GameObject>();

	/// <summary>尺寸线: 从 a 到 b, 标签是长度(毫米)</summary>
	GameObject MarkingLine(List<GameObject> lines, string name, Vector2 a, Vector2 b) {
		GameObject line = NewObject(name, accurateDraw2DParent, "MarkingLine", (a + b) / 2f, -7f, Angle(a, b));
		// Plan cm times 10, rounded, labelled in mm; 123.45 gives 1235.
		line.AddComponent<UILabel>().text = ((int)System.Math.Round(Vector2.Distance(a, b) * 10f)).ToString();
		lines.Add(line);
		return line;
	}

	static void ClearLines(List<GameObject> lines) {
		foreach (GameObject line in lines) {
			if (line != null) DestroyImmediate(line);
		}
		lines.Clear();
	}

	/// <summary>选中地标的四边到房间墙的尺寸线(引擎量出); 没有选中的地标时(进入3D前清掉了选中)清掉</summary>
	public void my2DfloorMarkWallDisplay() {
		ClearLines(floorMarkLines);
		RoomFloorMark mark = curfloorMark == null ? null : drawingEnginee.Result.DataContext.GetRoomFloorMark(curfloorMark.GUID);
		if (mark == null || mark.Room == null) {
			return;
		}
		// Probe points at the middles of the mark's four sides: Length along x, Width along z.
		Vector3 c = mark.Position;
		float x = mark.Specification.Length / 2f, z = mark.Specification.Width / 2f;
		List<BoxPoint> box = new List<BoxPoint> {
			new BoxPoint { PositionType = DirectionType.Up, Point = c + new Vector3(0, 0, z) }, new BoxPoint { PositionType = DirectionType.Donw, Point = c - new Vector3(0, 0, z) },
			new BoxPoint { PositionType = DirectionType.Left, Point = c - new Vector3(x, 0, 0) }, new BoxPoint { PositionType = DirectionType.Right, Point = c + new Vector3(x, 0, 0) } };
		// 只是量距离, 不经引擎的编辑(那会多一步撤销)
		foreach (BoxPointToLine d in new PointRelatedWallsManager(mark.Room, box).GetPointWallDistances()) {
			// Named GUID_direction, one for each side that gets a distance.
			MarkingLine(floorMarkLines, mark.GUID + "_" + d.PositionType, new Vector2(d.BoxPoint.x, d.BoxPoint.z), new Vector2(d.LinePoint.x, d.LinePoint.z));
		}
	}

	/// <summary>选中门窗洞的标注线: 沿它的墙, 它两端到同一直线上前后两段墙的另一端; 没有选中的门窗洞时清掉</summary>
	public void SetDoorMarkingLineDisplay() {
		ClearLines(doorMarkingLines);
		DoubleFaceAttachment attachment = curDoubleFaceAttachment == null ? null : drawingEnginee.Result.DataContext.GetDoubleFaceAttachment(curDoubleFaceAttachment.GUID);
		GaiaWall wall = attachment == null ? null : attachment.faceWall ?? attachment.backWall;
		if (wall == null) {
			return;
		}
		Vector2 direction = (wall.EndingPoint.ToVector2() - wall.StartingPoint.ToVector2()).normalized;
		// The walls before and after the opening's wall.
		GaiaWall[] sides = { wall.GetLastWall(), wall.GetNextWall() };
		for (int i = 0; i < 2; i++) {
			// A missing neighbour gives zeros, and no line is drawn for it.
			Vector2 a = sides[i] == null ? Vector2.zero : sides[i].StartingPoint.ToVector2(), b = sides[i] == null ? Vector2.zero : sides[i].EndingPoint.ToVector2();
			// 转角处的墙不在同一直线上, 不标
			if (sides[i] != null && sides[i] != wall && Vector2.Dot((b - a).normalized, direction) > 0.999f) {
				// The line spans the whole neighbouring wall, from its start to its end.
				MarkingLine(doorMarkingLines, attachment.GUID + (i == 0 ? "_left" : "_right"), a, b);
			}
		}
	}
}
