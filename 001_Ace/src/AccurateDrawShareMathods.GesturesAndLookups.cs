/*
 * Turns touch gestures in accurate-draw mode into engine calls and selection state: screen points
 * become plan coordinates through ScreenToPlan, taps pick objects or draw a room, drags move the
 * object picked at drag start, and double taps either ask to delete a room or act as a plain tap.
 * The selection lives on AccurateDrawCreateGObj.current and in selectedGUID, and ClearChoice
 * resets both before a new choice is made. ShowSizeHandles stores the wall lines that
 * accurateDrawOnDragUpdate later slides the handles along, and the length helpers at the end read
 * the handles back against those same lines. Every engine edit is followed by
 * ClearAllAndRenderRoom, whether the engine accepted it or not.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BrareNia;
using BrareNia.Attachment;
using BrareNia.ActionResults;

/// <summary>
/// The rest of AccurateDrawShareMathods: its scene instance, the accurate-draw gestures (drawing a room by taps,
/// choosing and dragging doors, windows, their size handles, marks and comments) and the look-ups into the drawing
/// engine. The engine's room and objects are always taken anew from its current result: an edit it refuses puts back
/// a copy of the whole plan, so objects kept from before that no longer belong to it.
/// </summary>
public partial class AccurateDrawShareMathods
{
	/// <summary>正在输入边长</summary>
	public bool isForceSetwalllength;
	/// <summary>
	/// Set by OnTap3D: true only when the last 3D tap hit an object named "&lt;GUID&gt;_3D" whose
	/// GUID the engine still resolves to a double-face attachment.
	/// </summary>
	public bool showEditDoorWinHole3D;
	/// <summary>
	/// Set by OnTap3D when the last 3D tap hit an object whose name ends with "_3DWallMark"; both
	/// flags are reset before every 3D raycast.
	/// </summary>
	public bool showEditWallMark3D;
	/// <summary>选中的门窗洞、标注、梁或备注的GUID(原生端的修改、删除作用于它)</summary>
	public string selectedGUID;

	/// <summary>点在首点或建议闭合点这个距离(平面单位)内算点中它</summary>
	const float CloseDistance = 20f;
	/// <summary>
	/// Plan offset from the press point to the dragged object, kept for the whole drag so the
	/// object does not jump under the finger: an object at (100, 50) pressed at (90, 45) keeps the
	/// offset (10, 5).
	/// </summary>
	Vector2 dragOffset;

	void Awake() {
		current = this;
	}

	static DrawingEnginee Engine {
		get { return AccurateDrawCreateGObj.current.drawingEnginee; }
	}

	/// <summary>屏幕点在户型平面上的坐标</summary>
	public static Vector2 ScreenToPlan(Vector2 screen) {
		// The camera point is taken into the local space of GlobalObject.points, the parent of the
		// 2D wall points, so the result compares directly with point positions; the local z is
		// dropped.
		Vector3 local = GlobalObject.points.transform.InverseTransformPoint(GlobalObject.camera2D.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)));
		return new Vector2(local.x, local.y);
	}

	static bool IsAttachment(GameObject obj) {
		return obj.CompareTag("2DDefaultDoorTag") || obj.CompareTag("2DDefaultWinTag") || obj.CompareTag("2DDefaultYaKouTag") || obj.CompareTag("2DDefaultWinLTag");
	}

	/// <summary>
	/// The tap handlers read the last UICamera hit instead of casting their own ray; a hit without
	/// a collider counts as nothing.
	/// </summary>
	static GameObject LastHit {
		get { return UICamera.lastHit.collider == null ? null : UICamera.lastHit.collider.gameObject; }
	}

	/// <summary>拖动开始: 手指按下处的门窗洞、尺寸手柄、地标或备注成为拖动的物体</summary>
	public void accurateDrawOnDragBegin(DragGesture gesture) {
		RaycastHit pressed;
		// The ray starts from the press position, not from the current finger, so the object
		// picked is the one first touched.
		GameObject hit = Physics.Raycast(GlobalObject.camera2D.ScreenPointToRay(gesture.StartPosition), out pressed) ? pressed.collider.gameObject : null;
		AccurateDrawCreateGObj draw = AccurateDrawCreateGObj.current;
		// While a room is being drawn, taps place points, so no drag starts.
		if (hit == null || DrawRoomScript.drawRoomScript.isDrawRoom) {
			return;
		}
		// 拖动结束按当前地标区分地标的拖动: 拖别的物体时没有当前地标
		draw.curfloorMark = null;
		// Dragging an attachment hides both size handles, since they still mark its old ends.
		if (IsAttachment(hit)) {
			draw.curDoubleFaceAttachment = GetDoubleFaceAttachmentByGUID(hit.name);
			draw.LeftSanJiaoPrefab.SetActive(false);
			draw.RightSanJiaoPrefab.SetActive(false);
		} else if (hit.CompareTag("2DFloorMarkTag")) {
			draw.curfloorMark = GetRoomFloorMarkByGUID(hit.name);
			DrawRoomScript.drawRoomScript.ontapGObj = hit;
		} else if (hit.CompareTag("BeiZhuAnchorTag") || hit.CompareTag("BeiZhuLabelTag")) {
			DrawRoomScript.drawRoomScript.ontapGObj = hit;
		} else if (!hit.CompareTag("MoveAccurate")) {
			// MoveAccurate marks the size handles; any other object is not dragged, though
			// curfloorMark has already been cleared above.
			return;
		}
		draw.cur2DDragObj = hit;
		DrawRoomScript.drawRoomScript.isDragFurniture = true;
		// Object position minus press position, both in plan space; accurateDrawOnDragUpdate adds
		// it back to every finger position.
		dragOffset = (Vector2)hit.transform.localPosition - ScreenToPlan(gesture.StartPosition);
	}

	/// <summary>拖动的物体跟着手指; 门窗的尺寸手柄只沿它所在的墙线移动</summary>
	public void accurateDrawOnDragUpdate(DragGesture gesture) {
		GameObject obj = AccurateDrawCreateGObj.current.cur2DDragObj;
		if (obj == null) {
			return;
		}
		Vector2 p = ScreenToPlan(gesture.Position) + dragOffset;
		if (obj.CompareTag("MoveAccurate")) {
			// A handle named "left" slides on leftHandleLine and any other handle on
			// rightHandleLine; for a straight opening both hold the same wall line.
			Vector2[] line = obj.name == "left" ? leftHandleLine : rightHandleLine;
			// The finger point is replaced by GetVerticalIntersectionPoints on the stored line,
			// which keeps the handle on that wall line whichever way the finger moves.
			p = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(p, line[0], line[1]);
		}
		obj.transform.localPosition = new Vector3(p.x, p.y, obj.transform.localPosition.z);
	}

	/// <summary>画房间: 前两点以入户门开始房间, 之后每点加一面墙, 点在首点或建议闭合点上闭合房间; 引擎拒绝的点不改变什么</summary>
	public void OnTapDrawRoomPoint(TapGesture gesture) {
		Vector2 p = ScreenToPlan(gesture.Position);
		if (Engine.Result.Rooms.Count == 0) {
			// 撤销或删除了房间之后没有第一点的标记: 从第一点重新开始
			bool isFirst = !FreeDrawRoom.current.haveFirstPoint || FreeDrawRoom.current.firstPointGObj == null;
			// Plan y goes into z here, the same x/z layout that the suggestion points use below.
			FreeDrawRoom.current.createFiretOrSecondPoint(new Vector3(p.x, 0, p.y), isFirst, true);
			return;
		}
		GaiaRoom room = Engine.Result.CurrentRoom;
		if (room == null || room.IsClosed) {
			// 房间已闭合, 没有要接着画的
			DrawRoomScript.drawRoomScript.EndDrawRoom();
			return;
		}
		GaiaPoint last = room.GetLastPoint();
		Vector3 from = last.ToVector3();
		Vector3 to = new Vector3(p.x, 0, p.y);
		CommonActionResult result;
		// Closing needs at least three points and a tap within CloseDistance of the first one:
		// with the first point at (0, 0), a tap at (12, 9) is 15 away and closes the room.
		bool close = room.GetPoints().Count > 2 && Vector2.Distance(p, room.FirstProint.ToVector2()) < CloseDistance;
		if (close) {
			// 最后一面墙从末点直接回到首点
			to = from;
		} else {
			List<Vector3> suggestions = Engine.GetSuggestionClosingPoints(room).SuggestionClosingPoints ?? new List<Vector3>();
			// The loop does not stop at a match, so when several suggestions lie within
			// CloseDistance the last one in the list is used.
			foreach (Vector3 suggestion in suggestions) {
				if (Vector2.Distance(p, new Vector2(suggestion.x, suggestion.z)) < CloseDistance) {
					close = true;
					to = suggestion;
				}
			}
		}
		// The cast gives both branches one result type, so a single failure check serves both.
		result = close ? Engine.CloseRoom(room, last, to) : (CommonActionResult)Engine.AddPointToRoom(room, last, to);
		// A refused point stores no undo step; rendering again from the engine's result shows the
		// drawing as it was before the tap.
		if (!result.IsSuccess) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage, 0);
			AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);
			return;
		}
		// The undo step is stored only after the engine accepted the point, with both ends of the
		// new wall.
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(close ? UndoOrRedoType.FreeDrawBiHe : UndoOrRedoType.FreeDrawAddPoint, from, to, null);
		AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);
		if (close) {
			DrawRoomScript.drawRoomScript.EndDrawRoom();
		}
	}

	/// <summary>点击(不在画房间、不在地面上): 选中门窗洞(显示尺寸手柄)、墙(给出墙长)、地标、墙上标注、梁或备注, 点空处取消选中</summary>
	public void accurateDrawOnTapAction() {
		GameObject hit = LastHit;
		AccurateDrawCreateGObj draw = AccurateDrawCreateGObj.current;
		// Every tap first clears the previous choice, so a tap on nothing or on an unknown object
		// leaves nothing selected.
		ClearChoice();
		if (hit == null) {
			return;
		}
		if (IsAttachment(hit)) {
			draw.curDoubleFaceAttachment = GetDoubleFaceAttachmentByGUID(hit.name);
			ShowSizeHandles(draw.curDoubleFaceAttachment);
			draw.SetDoorMarkingLineDisplay();
		} else if (hit.CompareTag("Wall") && GetGaiaWallByWallGUID(hit.name) != null) {
			// A Wall-tagged object counts only when the engine still knows its GUID, which is why
			// the look-up is made in the condition as well.
			GaiaWall wall = GetGaiaWallByWallGUID(hit.name);
			DrawRoomScript.drawRoomScript.currentChooseWall = hit;
			hit.GetComponent<UITexture>().color = Color.green;
			ChangeType clickWall = new ChangeType();
			clickWall.methodType = "ClickWall";
			// The engine distance is multiplied by 10 and rounded: 365.44 becomes 3654, the same
			// factor that setTheLengthOfTheWall divides out when a length comes back.
			clickWall.paramsAry.length = (int)System.Math.Round(wall.GetWallRealDistance() * 10);
			clickWall.paramsAry.Thickness = ShareMethods.lineWidth * 10;
			// The wall branch then falls through and becomes ontapGObj and selectedGUID like the
			// other choices.
			DrawRoomScript.drawRoomScript._SendJsonToIOS(clickWall);
		} else if (hit.CompareTag("2DFloorMarkTag")) {
			draw.curfloorMark = GetRoomFloorMarkByGUID(hit.name);
			draw.my2DfloorMarkWallDisplay();
		} else if (!(hit.CompareTag("2DWallMarkTag") || hit.CompareTag("2DBeamTag") || hit.CompareTag("BeiZhuLabelTag") || hit.CompareTag("BeiZhuAnchorTag"))) {
			// Any tag other than wall marks, beams and the two comment tags returns here with the
			// choice already cleared.
			return;
		}
		DrawRoomScript.drawRoomScript.ontapGObj = hit;
		// The "_anchor" suffix is stripped, so "abc_anchor" gives the GUID "abc".
		selectedGUID = hit.name.Replace("_anchor", string.Empty);
	}

	/// <summary>之前选中的门窗洞(尺寸手柄)、地标、标注、梁或备注不再选中</summary>
	void ClearChoice() {
		AccurateDrawCreateGObj draw = AccurateDrawCreateGObj.current;
		draw.curDoubleFaceAttachment = null;
		draw.curfloorMark = null;
		draw.LeftSanJiaoPrefab.SetActive(false);
		draw.RightSanJiaoPrefab.SetActive(false);
		selectedGUID = null;
		// The two displays are refreshed after the fields are cleared, so they show no floor mark
		// and no door marking lines.
		draw.my2DfloorMarkWallDisplay();
		draw.SetDoorMarkingLineDisplay();
	}

	/// <summary>
	/// Lines the handles slide along, each as [start, end]; written by ShowSizeHandles and read by
	/// accurateDrawOnDragUpdate and the L-window length helpers, which take the corner as
	/// leftHandleLine[1] and rightHandleLine[0].
	/// </summary>
	Vector2[] leftHandleLine = new Vector2[2], rightHandleLine = new Vector2[2];

	/// <summary>
	/// 门窗洞两端的尺寸手柄, 沿它的墙: 从房间里看, 左手柄在墙的终点一侧(引擎的 moveToLeft 移动这一端), 右手柄在起点一侧;
	/// L型窗左手柄在A段外端、右手柄在B段外端
	/// </summary>
	void ShowSizeHandles(DoubleFaceAttachment attachment) {
		// The face wall is preferred; with no attachment, or one with neither wall, no handles are
		// shown.
		GaiaWall wall = attachment == null ? null : attachment.faceWall ?? attachment.backWall;
		if (wall == null) {
			return;
		}
		Vector2 s = wall.StartingPoint.ToVector2(), e = wall.EndingPoint.ToVector2();
		Vector2 left, right;
		if (attachment.Type == AttachmentType.LBayWindow) {
			// B is the wall that starts where A ends, so A's end point is the corner shared by
			// both segments.
			GaiaWall b = wall.EndingPoint.GetStartPointWall();
			left = s;
			right = b.EndingPoint.ToVector2();
			leftHandleLine = new[] { s, e };
			rightHandleLine = new[] { b.StartingPoint.ToVector2(), right };
		} else {
			// The offset is read from the side that matches this wall, the face wall's or the back
			// wall's.
			int offset = wall.GUID == attachment.AttachedWallFaceGUID ? attachment.OffsetOfFaceWallLineStartingPoint : attachment.OffsetOfBackWallLineStartingPoint;
			// MoveTowards stops at e, so an offset past the wall's end puts the center on the end
			// point.
			Vector2 center = Vector2.MoveTowards(s, e, offset);
			// Example: s (0, 0), e (400, 0), offset 150 and length 80 give center (150, 0), left
			// (190, 0) and right (110, 0).
			left = center + (e - s).normalized * attachment.Specification.Length / 2f;
			right = center - (e - s).normalized * attachment.Specification.Length / 2f;
			leftHandleLine = rightHandleLine = new[] { s, e };
		}
		AccurateDrawCreateGObj draw = AccurateDrawCreateGObj.current;
		draw.LeftSanJiaoPrefab.transform.localPosition = new Vector3(left.x, left.y, -6f);
		draw.RightSanJiaoPrefab.transform.localPosition = new Vector3(right.x, right.y, -6f);
		draw.LeftSanJiaoPrefab.SetActive(true);
		draw.RightSanJiaoPrefab.SetActive(true);
	}

	/// <summary>3D中点击: 默认门窗洞或墙上标注进入编辑状态</summary>
	public void OnTap3D(Vector2 pos) {
		// Both flags are reset first, so a tap that hits nothing clears them.
		showEditDoorWinHole3D = false;
		showEditWallMark3D = false;
		RaycastHit hit;
		if (!Physics.Raycast(GlobalObject.camera3D.ScreenPointToRay(pos), out hit)) {
			return;
		}
		string name = hit.collider.gameObject.name;
		showEditDoorWinHole3D = name.EndsWith("_3D") && GetDoubleFaceAttachmentByGUID(name.Replace("_3D", string.Empty)) != null;
		showEditWallMark3D = name.EndsWith("_3DWallMark");
		// The GUID is everything before the first underscore: "abc_3DWallMark" gives "abc"; a hit
		// of neither kind clears selectedGUID.
		selectedGUID = showEditDoorWinHole3D || showEditWallMark3D ? name.Substring(0, name.IndexOf('_')) : null;
	}

	/// <summary>双击或长按: 地面上询问删除这个房间, 地标进入编辑, 其他同点击选中</summary>
	public void OnDoubleTap2D() {
		GameObject hit = LastHit;
		if (hit == null) {
			return;
		}
		// Floor objects are named "<room GUID>_myFloor"; the room is selected before the shell is
		// asked about deleting it.
		if (hit.name.Contains("_myFloor")) {
			setRoomSelectedStatus(hit.name);
			CSencesController.Instance.fnUserLongpressDeleteRoom();
		} else if (hit.CompareTag("2DFloorMarkTag")) {
			AccurateDrawRoom.current.doubleTapFloorMark(GetRoomFloorMarkByGUID(hit.name));
		} else {
			accurateDrawOnTapAction();
		}
	}

	/// <summary>3D中双击: 同点击选中, 再同其他方案的3D交给壳, 打开门窗洞、墙面、地面或天花的面板</summary>
	public void OnDoubleTap3D(Vector2 pos) {
		// Selection runs first, so selectedGUID is set before the double tap is handed on.
		OnTap3D(pos);
		CHouse3D.cHouse3D.myTapTwoAction();
	}

	/// <summary>点中房间地面(房间GUID_myFloor): 只选中它, 它成为当前房间</summary>
	public void setRoomSelectedStatus(string roomName) {
		ClearChoice();
		string guid = roomName.Replace("_myFloor", string.Empty);
		AccurateDrawCreateGObj.current.curGaiaRoom = GetGaiaRoomByRoomGUID(guid);
		DrawRoomScript.drawRoomScript.currentChooseRoom = ShareMethods.GetFloorGObj(guid);
		DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID(guid));
	}

	/// <summary>设定墙长(毫米): 引擎移动相连的点, 墙上的门窗和相连的墙随之变化</summary>
	public IEnumerator setTheLengthOfTheWall(int length, GameObject wallObj, bool isForce) {
		GaiaWall wall = wallObj == null ? null : GetGaiaWallByWallGUID(wallObj.name);
		// An unknown wall object, or a length of zero or less, ends the coroutine without touching
		// the engine.
		if (wall == null || length <= 0) {
			yield break;
		}
		// The flag stays true from the engine call until one frame after rendering.
		isForceSetwalllength = true;
		// The length arrives in millimetres and goes to the engine both divided by 10 and rounded
		// and as given: 3654 passes 365 and 3654.
		SetWallDistanceActionResult result = Engine.SetWallDistance(wall.Room, wall, (int)System.Math.Round(length / 10f), length);
		if (!result.IsSuccess) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage, 0);
		}
		// The plan is rendered again whether the engine accepted the length or not.
		AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
		yield return null;
		isForceSetwalllength = false;
	}

	/// <summary>墙的默认门窗洞数据(方案的墙上门、窗、洞列表)跟随引擎中这面墙上的双面附件</summary>
	public void CreateRoomWallDoorWinHoleByGaiaData(GaiaWall wall) {
		RoomWallDto dto = ShareMethods.GetWallDataByGUID(wall.GUID);
		if (dto == null) {
			return;
		}
		List<DoubleFaceAttachment> attachments = wall.GetDoubleFaceAttachments();
		HashSet<string> guids = new HashSet<string>(attachments.Select(a => a.GUID));
		// Only entries marked isGaiaDefault whose attachment has left the wall are removed; other
		// entries are never touched here.
		dto.WallDoorList.RemoveAll(d => d.isGaiaDefault && !guids.Contains(d.gUID));
		dto.WallWindowList.RemoveAll(d => d.isGaiaDefault && !guids.Contains(d.gUID));
		dto.WallHoleList.RemoveAll(d => d.isGaiaDefault && !guids.Contains(d.gUID));
		foreach (DoubleFaceAttachment attachment in attachments) {
			Specification3 spec = attachment.Specification;
			// 镜像同 ShareMethods.GetFlipStatus: 01 左右, 11 上下, 10 都翻
			string flip = attachment.mirrorX ? (attachment.mirrorZ ? "10" : "01") : attachment.mirrorZ ? "11" : "00";
			// Engine sizes are written ×10 as "length_width_height": a 90×24×210 specification
			// gives "900_240_2100".
			string size = spec.Length * 10 + "_" + spec.Width * 10 + "_" + spec.Height * 10;
			double distance = wall.GUID == attachment.AttachedWallFaceGUID ? attachment.OffsetOfFaceWallLineStartingPoint : attachment.OffsetOfBackWallLineStartingPoint;
			// The 2D tag picks the list: the door tag goes to doors, the YaKou tag to holes and
			// every other type to windows.
			string tag = AccurateDrawCreateGObj.AttachmentTag(attachment.Type);
			if (tag == "2DDefaultDoorTag") {
				RoomWallDoorDto door = dto.WallDoorList.FirstOrDefault(d => d.gUID == attachment.GUID);
				if (door == null) {
					// A new entry takes the attachment's GUID, so the next sync finds and updates
					// it instead of adding another.
					door = RoomWallDoorDto.CreateDoorByScaningData(wall.GUID, "门", distance, size);
					door.gUID = attachment.GUID;
					dto.WallDoorList.Add(door);
				}
				// New and existing entries alike take the current offset, flip, height from ground
				// (0 when the engine has none) and size.
				door.distanceFromStart = distance;
				door.FlipStatus = flip;
				door.marginFloor = attachment.HeightFromGround ?? 0;
				door.realSize = size;
			} else if (tag == "2DDefaultYaKouTag") {
				RoomWallHoleDto hole = dto.WallHoleList.FirstOrDefault(d => d.gUID == attachment.GUID);
				if (hole == null) {
					hole = new RoomWallHoleDto { gUID = attachment.GUID, wallGUID = wall.GUID, name = "垭口", isGaiaDefault = true, FlipStatus = "00", doorProductID = string.Empty };
					dto.WallHoleList.Add(hole);
				}
				hole.distanceFromStart = distance;
				hole.FlipStatus = flip;
				hole.marginFloor = attachment.HeightFromGround ?? 0;
				hole.realSize = hole.originalSize = size;
			} else {
				RoomWallWindowDto window = dto.WallWindowList.FirstOrDefault(d => d.gUID == attachment.GUID);
				if (window == null) {
					window = RoomWallWindowDto.CreateWinByScaningData(wall.GUID, "窗", distance, size, attachment.HeightFromGround ?? 0);
					window.gUID = attachment.GUID;
					dto.WallWindowList.Add(window);
				}
				window.distanceFromStart = distance;
				window.FlipStatus = flip;
				window.marginFloor = attachment.HeightFromGround ?? 0;
				window.realSize = size;
			}
		}
	}

	/// <summary>
	/// Each look-up asks the engine's current result; callers treat null as not found.
	/// </summary>
	public GaiaRoom GetGaiaRoomByRoomGUID(string guid) {
		return Engine.Result.DataContext.GetRoom(guid);
	}

	public GaiaWall GetGaiaWallByWallGUID(string guid) {
		return Engine.Result.DataContext.GetWall(guid);
	}

	public DoubleFaceAttachment GetDoubleFaceAttachmentByGUID(string guid) {
		return Engine.Result.DataContext.GetDoubleFaceAttachment(guid);
	}

	public RoomFloorMark GetRoomFloorMarkByGUID(string guid) {
		return Engine.Result.DataContext.GetRoomFloorMark(guid);
	}

	public Beam GetBeamDataByGUID(string guid) {
		return Engine.Result.DataContext.GetBeam(guid);
	}

	/// <summary>
	/// The three 2D look-ups search the children of the points parent, the lines parent and the
	/// accurate-draw 2D parent by name.
	/// </summary>
	public GameObject get2DWallPoint(string pointGUID) {
		return ShareMethods.GetSubGameObjectBySubName(GlobalObject.points, pointGUID);
	}

	public GameObject get2DWallGObjByName(string name) {
		return ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, name);
	}

	public GameObject get2DDoubleFaceAttachmentGObjByGUID(string guid) {
		return ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, guid);
	}

	/// <summary>引擎删掉的墙: 它的3D物体也删掉</summary>
	void destoryWallGObj(GameObject wallObj) {
		if (wallObj == null) {
			return;
		}
		GameObject wall3D = ShareMethods.getWallObjectByGUID(wallObj.name);
		if (wall3D != null) {
			// The 3D wall leaves all3DWallParent before it is destroyed, so the list keeps no
			// destroyed wall.
			CHouse3D.all3DWallParent.Remove(wall3D);
			Destroy(wall3D);
		}
	}

	/// <summary>门窗洞的新长度: 两个尺寸手柄的距离</summary>
	int GetLeftAndRightSanJiaoMargin() {
		AccurateDrawCreateGObj draw = AccurateDrawCreateGObj.current;
		// Rounded to whole plan units: handles 79.6 apart give 80.
		return (int)System.Math.Round(Vector2.Distance(draw.LeftSanJiaoPrefab.transform.localPosition, draw.RightSanJiaoPrefab.transform.localPosition));
	}

	/// <summary>L型窗A段的新长度: 左手柄到转角</summary>
	int GetLeftLwinAndRightSanJiaoMargin() {
		return (int)System.Math.Round(Vector2.Distance(AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition, leftHandleLine[1]));
	}

	/// <summary>L型窗B段的新长度: 转角到右手柄</summary>
	int GetRighLwinAndRightSanJiaoMargin() {
		return (int)System.Math.Round(Vector2.Distance(rightHandleLine[0], AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition));
	}
}
