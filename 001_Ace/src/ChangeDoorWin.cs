/*
 * Edits one wall opening (door, window or hole) found by its GUID, keeping the data object, its 2D
 * and 3D scene objects and the wall mesh in step. Find strips a "_3D" suffix, then tries doors,
 * windows and holes in that order, so at most one of the three results is set and the wall comes
 * from the lookup that succeeded. Each public method returns quietly when nothing is found and
 * records undo state with only the matching slot filled. Delete and resize end by rebuilding the
 * wall's openings through CHouse3D.CreateWinAndDoorWallMesh; mirror changes only the objects and
 * FlipStatus.
 */
using UnityEngine;

/// <summary>
/// 门窗洞编辑(场景中 "Initial" 物体上的组件): 镜像、删除、改尺寸与离地. name 为门窗洞的 gUID(2D 物体名), 3D 物体名(gUID_3D)也可.
/// 数据与 2D、3D 物体一起改, 墙的 3D 开口随之重建.
/// </summary>
public class ChangeDoorWin : MonoBehaviour
{
	/// <summary>
	/// 门窗洞的 gUID、数据(三者只有一个不为空)与它的墙
	/// </summary>
	static RoomWallDto Find(string name, out string guid, out RoomWallDoorDto door, out RoomWallWindowDto win, out RoomWallHoleDto hole)
	{
		// Example: "ab12_3D" becomes "ab12"; a name without the suffix is used as it is.
		guid = name.EndsWith("_3D") ? name.Substring(0, name.Length - 3) : name;
		RoomWallDto wall;
		ShareMethods.GetDoorInWall(guid, out wall, out door);
		// Windows are searched only when no door matched, and holes only when neither matched, so
		// a GUID found as a door is never also taken as a window or hole.
		if (door == null)
		{
			ShareMethods.GetWindowInWall(guid, out wall, out win);
		}
		else
		{
			win = null;
		}
		if (door == null && win == null)
		{
			ShareMethods.GetHoleInWall(guid, out wall, out hole);
		}
		else
		{
			hole = null;
		}
		return wall;
	}

	static void Record(UndoOrRedoType type, RoomWallDoorDto door, RoomWallWindowDto win, RoomWallHoleDto hole)
	{
		// Only the door, window and hole slots are filled; every other undo slot is null.
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(type, null, null, null, null, door, win, hole, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
	}

	/// <summary>
	/// 镜像: 翻转状态("00"/"01"/"11"/"10")记到数据上, 2D 与 3D 物体随之翻转
	/// </summary>
	public void mirror_DoorAndWindow(string mirrorValue, string name, bool isUndo, bool is3D)
	{
		string guid;
		RoomWallDoorDto door;
		RoomWallWindowDto win;
		RoomWallHoleDto hole;
		Find(name, out guid, out door, out win, out hole);
		if (door == null && win == null && hole == null)
		{
			return;
		}
		// A call with isUndo true replays an undo or redo and adds no new record.
		if (!isUndo)
		{
			Record(UndoOrRedoType.MirrorDoorOrWin, door, win, hole);
		}
		if (door != null) door.FlipStatus = mirrorValue;
		if (win != null) win.FlipStatus = mirrorValue;
		if (hole != null) hole.FlipStatus = mirrorValue;
		// The 2D object is flipped with the 3D flag false and the 3D object with it true; the same
		// mirrorValue is used for both.
		ChangeProduct.Instance.MirrorOverturn(mirrorValue, ShareMethods.GetWinAndDoor2DGObj(guid), false, false);
		ChangeProduct.Instance.MirrorOverturn(mirrorValue, ShareMethods.GetWinAndDoor3DGObj(guid), true, false);
	}

	/// <summary>
	/// 删除: 数据标为删除, 2D 与 3D 物体隐藏(撤销时再显示), 墙上的开口封上
	/// </summary>
	public void delete_DoorAndWindow(string name, bool isAddUndo)
	{
		string guid;
		RoomWallDoorDto door;
		RoomWallWindowDto win;
		RoomWallHoleDto hole;
		RoomWallDto wall = Find(name, out guid, out door, out win, out hole);
		if (door == null && win == null && hole == null)
		{
			return;
		}
		if (door != null) door.DeleteStatus = 1;
		if (win != null) win.DeleteStatus = 1;
		if (hole != null) hole.DeleteStatus = 1;
		if (isAddUndo)
		{
			Record(UndoOrRedoType.DeleteDoorOrWin, door, win, hole);
		}
		// Both objects are only hidden, not destroyed; a missing one is skipped.
		foreach (GameObject go in new[] { ShareMethods.GetWinAndDoor2DGObj(guid), ShareMethods.GetWinAndDoor3DGObj(guid) })
		{
			if (go != null)
			{
				go.SetActive(false);
			}
		}
		// The rebuild runs after DeleteStatus is set, so the new wall mesh closes the opening.
		CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
	}

	/// <summary>
	/// 确定尺寸: 宽、高(毫米), 离地(毫米); 厚度不变. 2D 宽度、3D 缩放与离地、墙上开口随之改.
	/// </summary>
	public void sure_doorAndWindow(Params par, string name)
	{
		string guid;
		RoomWallDoorDto door;
		RoomWallWindowDto win;
		RoomWallHoleDto hole;
		RoomWallDto wall = Find(name, out guid, out door, out win, out hole);
		if (door == null && win == null && hole == null)
		{
			return;
		}
		Record(UndoOrRedoType.ChangeDoorOrWin, door, win, hole);
		// realSize has the form "width_thickness_height", and the middle part is kept, or "0" if
		// there is none. Example: old "900_240_2100" with width 800 and height 2000 gives
		// "800_240_2000".
		string[] size = (door != null ? door.realSize : win != null ? win.realSize : hole.realSize).Split('_');
		string realSize = par.width + "_" + (size.Length > 1 ? size[1] : "0") + "_" + par.height;
		// margin in millimetres is divided by furnitureScale for the data; the 3D height divides
		// that again by exceptNum.
		double marginFloor = par.margin / ShareMethods.furnitureScale;
		if (door != null) { door.realSize = realSize; door.marginFloor = marginFloor; }
		if (win != null) { win.realSize = realSize; win.marginFloor = marginFloor; }
		if (hole != null) { hole.realSize = realSize; hole.marginFloor = marginFloor; }
		GameObject obj2D = ShareMethods.GetWinAndDoor2DGObj(guid);
		if (obj2D != null)
		{
			float width = (float)par.width / ShareMethods.furnitureScale;
			// The texture width is rounded to whole units, while the collider keeps the unrounded
			// width.
			obj2D.GetComponent<UITexture>().width = (int)Mathf.Round(width);
			Vector3 s = obj2D.GetComponent<BoxCollider>().size;
			obj2D.GetComponent<BoxCollider>().size = new Vector3(width, s.y, s.z);
		}
		GameObject obj3D = ShareMethods.GetWinAndDoor3DGObj(guid);
		if (obj3D != null)
		{
			DownloadAndCreateAssect.SetDoorWinScale(obj3D, realSize);
			Vector3 p = obj3D.transform.localPosition;
			// Only y changes; x and z keep the object's place along the wall.
			obj3D.transform.localPosition = new Vector3(p.x, (float)marginFloor / ShareMethods.exceptNum, p.z);
		}
		CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
	}
}
