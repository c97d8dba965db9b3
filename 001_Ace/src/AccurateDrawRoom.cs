/*
 * Turns the native side's JSON commands, with sizes in millimetres, into drawing-engine calls,
 * reaching the engine through AccurateDrawCreateGObj.current. Sizes usually become centimetres by
 * integer division by ten. Add commands target the tapped wall or the current room. Change and
 * delete commands target the one item whose GUID is in
 * AccurateDrawShareMathods.current.selectedGUID, searched across each kind of engine collection.
 * Every engine call ends in Finish, which toasts a failure and then redraws all rooms from the
 * engine, and Refuse is the shared guard that toasts and stops when nothing is chosen.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using BrareNia;
using BrareNia.Attachment;
using BrareNia.ActionResults;

/// <summary>
/// Accurate-draw room editing (ProviderVersion 2): the help overlay, the entrance door, and the native shell's
/// commands on the plan (the shell sends them by name: send Camera2D/HouseAnchor &lt;method&gt; &lt;argument&gt;). Adding
/// acts on the chosen wall (a tap on it) or the chosen room (a tap on its floor); changing and deleting act on the
/// chosen door, window, opening, mark, beam or comment (a tap on it). Sizes come in millimetres as the shell shows them
/// (ChangeFloorMarkOrWallMarkData: name is the engine's type name, e.g. "Window", "Drain", "WallColumn").
/// </summary>
public class AccurateDrawRoom : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so commands can only reach this instance after Awake has run; if there are
	/// several instances, the last one to wake wins.
	/// </summary>
	public static AccurateDrawRoom current;

	/// <summary>正在显示帮助</summary>
	public bool isHelp;
	/// <summary>入户门数据(毫米): 画房间的前两点以它开始第一面墙</summary>
	public ChangeGaiaDefaultDoorData entranceDoorData;

	void Awake() {
		current = this;
	}

	static DrawingEnginee Engine {
		get { return AccurateDrawCreateGObj.current.drawingEnginee; }
	}

	/// <summary>
	/// Callers mostly pass millimetres divided by ten with integer division, so 1005 becomes 100.
	/// The extra specs passed last to the update calls keep the raw millimetres.
	/// </summary>
	static Specification3 Spec(int length, int width, int height) {
		return new Specification3 { Length = length, Width = width, Height = height };
	}

	/// <summary>还没有房间的精确户型的默认入户门(尺寸取默认门), 画房间从头开始</summary>
	public void createEntranceDoor() {
		// Only an empty plan gets a default entrance door; once any room exists, this does
		// nothing.
		if (Engine.Result.Rooms.Count > 0) {
			return;
		}
		AccurateDrawCreateGObj draw = AccurateDrawCreateGObj.current;
		if (entranceDoorData == null) {
			// The default door sizes are multiplied by ten to match this field's millimetres, so
			// 90 becomes 900. The door is built only once, so sizes set later by
			// changeEntranceDoor are kept.
			entranceDoorData = new ChangeGaiaDefaultDoorData { length = draw.my3DDoorLength * 10, width = draw.my3DDoorWidth * 10, height = draw.my3DDoorHeight * 10 };
		}
		draw.isCreateEnterDoor = true;
		// Clearing both point flags makes the next two taps start the first wall from the door.
		FreeDrawRoom.current.haveFirstPoint = false;
		FreeDrawRoom.current.haveSecondPoint = false;
	}

	/// <summary>修改入户门: 房间已开始时改引擎中的入户门, 之后开始的房间也用这个尺寸</summary>
	public void changeEntranceDoor(ChangeFloorMarkOrWallMarkData data) {
		if (entranceDoorData == null) {
			entranceDoorData = new ChangeGaiaDefaultDoorData();
		}
		// The sizes are stored even when no room exists yet, so rooms started later use them.
		entranceDoorData.length = data.length;
		entranceDoorData.width = data.width;
		entranceDoorData.height = data.height;
		entranceDoorData.angle = data.angle;
		entranceDoorData.MirrorX = data.MirrorX;
		entranceDoorData.MirrorZ = data.MirrorZ;
		// FirstOrDefault returns null when no room has an entrance door, and then only the stored
		// data changes.
		DoubleFaceAttachment door = Engine.Result.Rooms.Select(r => r.GetEntranceDoor()).FirstOrDefault(d => d != null);
		if (door != null) {
			// The door keeps its current height from the ground; only its size and mirroring
			// change.
			Finish(Engine.UpdateDoubleFaceAttachmentSpeication(door, Spec(data.length / 10, data.width / 10, data.height / 10), door.HeightFromGround,
				data.MirrorX, data.MirrorZ, Spec(data.length, data.width, data.height)));
		}
	}

	/// <summary>双击地标: 选中它(显示它到墙的尺寸线), 原生端的修改作用于它</summary>
	public void doubleTapFloorMark(RoomFloorMark floorMark) {
		AccurateDrawCreateGObj.current.curfloorMark = floorMark;
		// Passing null clears the selection as well as the current mark.
		AccurateDrawShareMathods.current.selectedGUID = floorMark == null ? null : floorMark.GUID;
		AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
	}

	/// <summary>引擎的结果: 失败时提示原因; 都按引擎重画</summary>
	static void Finish(CommonActionResult result) {
		if (!result.IsSuccess) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage, 0);
		}
		// The redraw runs even after a failure, so the scene always shows the engine's state.
		AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
	}

	static GaiaWall ChosenWall {
		get {
			// The tapped object's name is used as the wall GUID; the result is null when nothing
			// is tapped or no wall has that GUID.
			GameObject wall = DrawRoomScript.drawRoomScript.ontapGObj;
			return wall == null ? null : AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wall.name);
		}
	}

	static GaiaRoom ChosenRoom {
		get {
			GaiaRoom room = AccurateDrawCreateGObj.current.curGaiaRoom;
			// The room is looked up again by GUID so the engine's current object is used, not the
			// held reference.
			return room == null ? null : Engine.Result.DataContext.GetRoom(room.GUID);
		}
	}

	/// <summary>
	/// Returns true when nothing is chosen, after showing the message. Refuse(null, ...) therefore
	/// always toasts and returns true.
	/// </summary>
	static bool Refuse(object chosen, string message) {
		if (chosen == null) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS(message, 0);
		}
		return chosen == null;
	}

	/// <summary>在选中的墙中间加门、窗、飘窗、落地窗、垭口; L型窗(LBayWindow)加在这面墙的末端转角, 两段长 length、length2</summary>
	public void addAccurateDoubleFaceAttachment(string json) {
		ChangeFloorMarkOrWallMarkData data = JsonMapper.ToObject<ChangeFloorMarkOrWallMarkData>(json);
		GaiaWall wall = ChosenWall;
		if (Refuse(wall, "请先选择墙壁")) {
			return;
		}
		// Enum.Parse throws when name is not an AttachmentType member.
		AttachmentType type = (AttachmentType)Enum.Parse(typeof(AttachmentType), data.name);
		if (type == AttachmentType.LBayWindow) {
			// The L window is anchored at the wall's ending point. Both segments share one height.
			Finish(Engine.AddDoubleFaceAttachmentLWin(wall.EndingPoint, Spec(data.length / 10, data.width / 10, data.height / 10),
				Spec(data.length2 / 10, data.width2 / 10, data.height / 10), data.margin / 10));
		} else {
			// The distance along the wall is half its real length, rounded, so a 350 wall gives
			// 175.
			Finish(Engine.AddDoubleFaceAttachment(wall, type, Spec(data.length / 10, data.width / 10, data.height / 10),
				(int)System.Math.Round(wall.GetWallRealDistance() / 2f), data.margin / 10, true));
		}
	}

	/// <summary>在选中房间的中心加地标(座便下水口、地漏等)</summary>
	public void addAccurateFloorMark(string json) {
		ChangeFloorMarkOrWallMarkData data = JsonMapper.ToObject<ChangeFloorMarkOrWallMarkData>(json);
		GaiaRoom room = ChosenRoom;
		if (Refuse(room, "请先选择房间")) {
			return;
		}
		Finish(Engine.AddRoomFloorMark(room, (RoomFloorMarkType)Enum.Parse(typeof(RoomFloorMarkType), data.name),
			GaiaRoom.getCenterOfGravityPoint(room.GetPoints()), Spec(data.length / 10, data.width / 10, data.height / 10)));
	}

	/// <summary>选中墙上的位置(margin: 中心距墙起点, 毫米; 0 为墙的中间), 墙梁在房间顶上</summary>
	static Vector3 OnWall(GaiaWall wall, ChangeFloorMarkOrWallMarkData data, float y) {
		// MoveTowards walks from the start toward the end by Centre and stops at the end point;
		// the height is then replaced by y.
		Vector3 p = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), Centre(wall, data));
		return new Vector3(p.x, y, p.z);
	}

	//中心距墙起点(厘米)
	static float Centre(GaiaWall wall, ChangeFloorMarkOrWallMarkData data) {
		// A margin of 1200 gives 120. A margin of zero or less puts the item at the middle of the
		// wall.
		return data.margin > 0 ? data.margin / 10f : wall.GetWallRealDistance() / 2f;
	}

	/// <summary>柱子、烟道放不下时提示: 它的两端要在墙内(到了墙端引擎做不出它的凹口)</summary>
	static bool OffWall(GaiaWall wall, ChangeFloorMarkOrWallMarkData data) {
		// Half the length is in centimetres, so 400 gives 20. On a 300 wall, a centre of 290 gives
		// 310, which is at least 300, so it is refused. Because Refuse(null, ...) is always true,
		// the && only shows the message when the item is off the wall.
		float centre = Centre(wall, data), half = data.length / 20f;
		return (centre <= half || centre + half >= wall.GetWallRealDistance()) && Refuse(null, "墙柱或烟道要在墙面以内");
	}

	static float BeamY(GaiaRoom room, ChangeFloorMarkOrWallMarkData data) {
		// The ceiling height, from RoomHeight or the project house height, is divided by ten and
		// the item height is subtracted so the top sits at the ceiling. RoomHeight 2800 and height
		// 300 give 280 - 30 = 250.
		return (room.RoomHeight > 0 ? room.RoomHeight : (float)ShareMethods.currentProgramData.houseHeight * 1000f) / 10f - data.height / 10f;
	}

	/// <summary>在选中的墙上加标注: 柱子(WallColumn)、烟道(Flue)、墙梁(WallBeam)、开关插座等</summary>
	public void addAccurateWallMark(string json) {
		ChangeFloorMarkOrWallMarkData data = JsonMapper.ToObject<ChangeFloorMarkOrWallMarkData>(json);
		GaiaWall wall = ChosenWall;
		if (Refuse(wall, "请先选择墙壁")) {
			return;
		}
		WallMarkType type = (WallMarkType)Enum.Parse(typeof(WallMarkType), data.name);
		// Only columns and flues get the fit check before adding.
		if ((type == WallMarkType.WallColumn || type == WallMarkType.Flue) && OffWall(wall, data)) {
			return;
		}
		// Only wall beams are raised; every other mark sits at y 0.
		Finish(Engine.AddWallMark(wall, type, OnWall(wall, data, type == WallMarkType.WallBeam ? BeamY(wall.Room, data) : 0f),
			Spec(data.length / 10, data.width / 10, data.height / 10), null));
	}

	/// <summary>在选中房间的中心加梁(贴着房顶)</summary>
	public void addAccurateBeam(string json) {
		ChangeFloorMarkOrWallMarkData data = JsonMapper.ToObject<ChangeFloorMarkOrWallMarkData>(json);
		GaiaRoom room = ChosenRoom;
		if (Refuse(room, "请先选择房间")) {
			return;
		}
		Vector3 center = GaiaRoom.getCenterOfGravityPoint(room.GetPoints());
		Finish(Engine.AddBeam(room, new Vector3(center.x, BeamY(room, data), center.z), Spec(data.length / 10, data.width / 10, data.height / 10)));
	}

	/// <summary>在选中房间的中心加备注, 锚点在它下方</summary>
	public void addAccurateComment(string content) {
		GaiaRoom room = ChosenRoom;
		if (Refuse(room, "请先选择房间")) {
			return;
		}
		Vector3 center = GaiaRoom.getCenterOfGravityPoint(room.GetPoints());
		// The anchor sits 30 units below the text on the plan's z axis.
		Finish(Engine.AddComment(room, content, center, center - new Vector3(0, 0, 30)));
	}

	/// <summary>
	/// 修改选中的: 门窗洞的尺寸、离地高度(margin)、镜像(入户门同 changeEntranceDoor; L型窗B段 length2、width2), 地标尺寸,
	/// 墙上标注的尺寸和位置(margin), 梁的尺寸和位置(bianju1、bianju2: 平面 x、z, 毫米), 备注的文字(name)
	/// </summary>
	public void changeAccurateData(string json) {
		ChangeFloorMarkOrWallMarkData data = JsonMapper.ToObject<ChangeFloorMarkOrWallMarkData>(json);
		string guid = AccurateDrawShareMathods.current.selectedGUID;
		DataContext context = Engine.Result.DataContext;
		Specification3 spec = Spec(data.length / 10, data.width / 10, data.height / 10);
		// All kinds are looked up at once; the order of the branches below decides which kind
		// wins.
		DoubleFaceAttachment attachment = context.GetDoubleFaceAttachment(guid);
		WallMark wallMark = context.GetWallMark(guid);
		Beam beam = context.GetBeam(guid);
		Comment comment = context.GetComment(guid);
		// Entrance doors go through changeEntranceDoor, which also updates the stored door data.
		if (attachment != null && attachment.IsEntrance) {
			changeEntranceDoor(data);
		} else if (attachment != null && attachment.Type == AttachmentType.LBayWindow) {
			Finish(Engine.UpdateDoubleFaceAttachmentLWinSpeication(attachment, spec, Spec(data.length2 / 10, data.width2 / 10, data.height / 10), data.margin / 10,
				Spec(data.length, data.width, data.height), Spec(data.length2, data.width2, data.height)));
		} else if (attachment != null) {
			Finish(Engine.UpdateDoubleFaceAttachmentSpeication(attachment, spec, data.margin / 10, data.MirrorX, data.MirrorZ, Spec(data.length, data.width, data.height)));
		} else if (context.GetRoomFloorMark(guid) != null) {
			Finish(Engine.UpdateRoomFloorMark(context.GetRoomFloorMark(guid), spec));
		} else if (wallMark != null && data.margin > 0 && (wallMark.WallMarkType == WallMarkType.WallColumn || wallMark.WallMarkType == WallMarkType.Flue)) {
			MoveColumn(wallMark, data, spec);
		} else if (wallMark != null) {
			Finish(Engine.UpdateWallMark(wallMark, spec, data.margin > 0 ? OnWall(wallMark.Wall, data, wallMark.Position.y) : wallMark.Position));
		} else if (beam != null) {
			// When both bianju values are zero the beam keeps its position; its height always
			// stays the same.
			Vector3 position = data.bianju1 != 0 || data.bianju2 != 0 ? new Vector3(data.bianju1 / 10f, beam.Position.y, data.bianju2 / 10f) : beam.Position;
			Finish(Engine.UpdateBeam(beam, spec, position));
		} else if (comment != null) {
			Finish(Engine.UpdateCommentContent(comment, data.name));
		} else {
			Refuse(null, "请先选择要修改的对象");
		}
	}

	/// <summary>
	/// 柱子、烟道换位置: 它是它所在的墙上的一个凹口(自己的短墙), 引擎按凹口定它的位置; 拆掉凹口, 在合回的整面墙上
	/// 按 margin(中心距墙起点)重新加上, 仍是选中的; 加不上时(墙上已有门窗, 或它放不下)撤回拆除
	/// </summary>
	void MoveColumn(WallMark column, ChangeFloorMarkOrWallMarkData data, Specification3 spec) {
		// The room and position are captured first, because deleting the column changes its wall.
		GaiaRoom room = column.Wall.Room;
		Vector3 at = column.Position;
		CommonActionResult deleted = Engine.DeleteWallMark(column);
		if (!deleted.IsSuccess) {
			Finish(deleted);
			return;
		}
		// The walls are read again after the delete. The wall nearest the old position on the
		// floor is chosen; First throws if the room has no walls.
		GaiaWall wall = Engine.Result.DataContext.GetRoom(room.GUID).GetWalls()
			.OrderBy(w => Vector3Extensions.GetMinDistance(w.StartingPoint.ToVector3(), w.EndingPoint.ToVector3(), new Vector3(at.x, 0, at.z))).First();
		// added stays null when the new place does not fit, so no add is attempted.
		ManagerWallMarkResult added = OffWall(wall, data) ? null : Engine.AddWallMark(wall, column.WallMarkType, OnWall(wall, data, at.y), spec, null);
		if (added != null && added.IsSuccess) {
			AccurateDrawShareMathods.current.selectedGUID = added.AffactedWallMark.GUID;
		} else {
			// Undo follows a failed or skipped add, so the delete just made is reverted.
			Engine.Undo();
		}
		// The add result is shown if there was one; otherwise the delete result is shown.
		Finish(added ?? deleted);
	}

	/// <summary>
	/// 3D门窗面板(ClickWinsowAndDoorMessag3DPanel)作用于引擎的门窗洞 guid: 确定(宽即沿墙的长、高、离地, 毫米)与镜像同 changeAccurateData
	/// (其余尺寸和镜像保持), 删除同 deleteAccurateData
	/// </summary>
	public void ModifyOpening3D(ChangeType par, string guid) {
		// An unknown GUID is ignored without a message.
		DoubleFaceAttachment attachment = Engine.Result.DataContext.GetDoubleFaceAttachment(guid);
		if (attachment == null) {
			return;
		}
		// The GUID is selected so that changeAccurateData and deleteAccurateData act on this
		// opening.
		AccurateDrawShareMathods.current.selectedGUID = guid;
		if (par.methodType == "delete_3DDoorAndWindow") {
			deleteAccurateData();
			return;
		}
		// The current values are multiplied by ten into millimetres, so the later division by ten
		// gives them back unchanged. A missing second-segment spec becomes zeros.
		Specification3 a = attachment.Specification, b = attachment.LWinBSpecification ?? new Specification3();
		ChangeFloorMarkOrWallMarkData data = new ChangeFloorMarkOrWallMarkData { length = a.Length * 10, width = a.Width * 10, height = a.Height * 10,
			length2 = b.Length * 10, width2 = b.Width * 10, margin = (attachment.HeightFromGround ?? 0) * 10, MirrorX = attachment.mirrorX, MirrorZ = attachment.mirrorZ };
		if (par.methodType == "sure_3DDoorAndWindow") {
			// The panel's width becomes the length along the wall, and its margin becomes the
			// height from the ground.
			data.length = (int)par.paramsAry.width;
			data.height = (int)par.paramsAry.height;
			data.margin = (int)par.paramsAry.margin;
		} else {
			// Any other methodType is treated as a mirror change; a negative flip value means
			// mirrored.
			int x, z;
			ShareMethods.GetFlipStatus(par.paramsAry.MirrorValue, out x, out z);
			data.MirrorX = x < 0;
			data.MirrorZ = z < 0;
		}
		// The data is serialised back to JSON so it goes through the same change path as native
		// commands.
		changeAccurateData(JsonMapper.ToJson(data));
	}

	/// <summary>删除选中的门窗洞、地标、墙上标注、梁或备注</summary>
	public void deleteAccurateData() {
		string guid = AccurateDrawShareMathods.current.selectedGUID;
		DataContext context = Engine.Result.DataContext;
		// The first kind found for the GUID, in this order, is deleted; the result is null when
		// none is found.
		CommonActionResult result = context.GetDoubleFaceAttachment(guid) != null ? Engine.DeleteDoubleFaceAttachment(context.GetDoubleFaceAttachment(guid))
			: context.GetRoomFloorMark(guid) != null ? Engine.DeleteRoomFloorMark(context.GetRoomFloorMark(guid))
			: context.GetWallMark(guid) != null ? Engine.DeleteWallMark(context.GetWallMark(guid))
			: context.GetBeam(guid) != null ? Engine.DeleteBeam(context.GetBeam(guid))
			: context.GetComment(guid) != null ? (CommonActionResult)Engine.DeleteComment(context.GetComment(guid)) : null;
		if (Refuse(result, "请先选择要删除的对象")) {
			return;
		}
		// The selection and current items are cleared and the two side prefabs are hidden before
		// the redraw.
		AccurateDrawShareMathods.current.selectedGUID = null;
		AccurateDrawCreateGObj.current.curDoubleFaceAttachment = null;
		AccurateDrawCreateGObj.current.curfloorMark = null;
		AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
		AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
		Finish(result);
	}
}
