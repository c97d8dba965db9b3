/*
 * Builds preset room outlines from fixed vertex lists and moves the editor between 2D drawing and
 * its 3D views. The mobile path picks a closed polygon in MobileCreateDefaultRoomByRoomType, and
 * MobileCreateRoomByPoints turns it into point and wall records in
 * ShareMethods.currentProgramData, redraws the walls, ends drawing and aims the 3D camera.
 * CreateDefaultRoomByRoomType instead sets isDrawRoom and gives FreeDrawRoom a list that stops one
 * corner short of the same shape. The accurate 3D entries run the same guard sequence, then clear
 * unused products and start AccurateDrawGo3DByAsynchronous coroutines. From3DHomeTo2D undoes the
 * HomeMode that AccurateDrawGo3DHome sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Linq;
using DilitechUnityShare;
using BrareNia;
using Newtonsoft.Json;

public partial class DrawRoomScript : MonoBehaviour  // 在CSencesController 父类控制
{
	// 画默认房间
	public void MobileCreateDefaultRoomByRoomType (CreateRoomType roomType)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("MobileCreateDefaultRoomByRoomType" + roomType);
		GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
		// RoomTypeNone uses no preset: BeginDrawRoom starts manual drawing, and "0" turns off the
		// loading indicator that the 3D entries switch on with "1".
		if(roomType == CreateRoomType.RoomTypeNone) 
		{
			BeginDrawRoom ();
			CUserInterface.fnSetLoading ("0");
		}
		else
		{
			List<Vector2> points = new List<Vector2> ();
			
			// Points are listed in wall order; MobileCreateRoomByPoints joins each point to the
			// next and the last back to the first. RoomTypeRect is a 500 by 500 square centred on
			// the origin. RoomTypeConcave and RoomTypeCross add nothing, so an empty list goes on
			// to MobileCreateRoomByPoints.
			switch (roomType) {
			case CreateRoomType.RoomTypeRect:
				points.Add(new Vector2(250,-250));
				points.Add(new Vector2(-250,-250));
				points.Add(new Vector2(-250,250));
				points.Add(new Vector2(250,250));
				break;
				
			// Same 500 square with the quadrant from (0,0) to (250,250) cut away.
			case CreateRoomType.RoomTypeL:
				points.Add(new Vector2(250,-250));
				points.Add(new Vector2(-250,-250));
				points.Add(new Vector2(-250,250));
				points.Add(new Vector2(0,250));
				points.Add(new Vector2(0,0));
				points.Add(new Vector2(250,0));
				break;
				
			// A 600-wide body from y -300 to 100, with a 200-wide tab from x -100 to 100 rising to
			// y 300.
			case CreateRoomType.RoomTypeConvex:
				points.Add(new Vector2(300,-300));
				points.Add(new Vector2(-300,-300));
				points.Add(new Vector2(-300,100));
				points.Add(new Vector2(-100,100));
				points.Add(new Vector2(-100,300));
				points.Add(new Vector2(100,300));
				points.Add(new Vector2(100,100));
				points.Add(new Vector2(300,100));
				break;
				
			// Mirror of the L shape: the missing quadrant is x -250 to 0, y 0 to 250.
			case CreateRoomType.RoomTypeLMirror:
				points.Add(new Vector2(250, -250));
				points.Add(new Vector2(-250, -250));
				points.Add(new Vector2(-250, 0));
				points.Add(new Vector2(0, 0));
				points.Add(new Vector2(0, 250));
				points.Add(new Vector2(250, 250));
				break;
				
			// Convex shape flipped vertically: the 600-wide body spans y -100 to 300, and the tab
			// hangs down to y -300.
			case CreateRoomType.RoomTypeConvexMirror:
				points.Add(new Vector2(300, -100));
				points.Add(new Vector2(100, -100));
				points.Add(new Vector2(100, -300));
				points.Add(new Vector2(-100, -300));
				points.Add(new Vector2(-100, -100));
				points.Add(new Vector2(-300, -100));
				points.Add(new Vector2(-300, 300));
				points.Add(new Vector2(300, 300));
				break;
				
			case CreateRoomType.RoomTypeConcave:
				break;
				
			case CreateRoomType.RoomTypeCross:
				break;
			}
			
			MobileCreateRoomByPoints (points);
		}
	}

	// 通过顶点生成房间
	void MobileCreateRoomByPoints (List<Vector2> points)
	{
		// Parks the point and wall selection markers at 10000 on every axis, well away from the
		// preset coordinates, which lie within 300 of the origin.
		GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
		GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
		
		List<RoomPointDto> pointList = new List<RoomPointDto> ();
		// Each vertex gets a new GUID, and walls refer to their end points only by these GUIDs.
		// The local pointList keeps just this room's points so the wall loop below indexes them
		// from 0, while the program's PointList may already hold others.
		for (int i = 0; i < points.Count; i++) {
			RoomPointDto roomPoint = new RoomPointDto();
			roomPoint.gUID = Guid.NewGuid ().ToString ();
			roomPoint.x = points [i].x;
			roomPoint.y = points [i].y;
			roomPoint.DeleteStatus = 0;
			DrawHouseImage.current.CreatePointGObj(roomPoint, points [i], true);
			
			pointList.Add(roomPoint);
			ShareMethods.currentProgramData.PointList.Add(roomPoint);
		}
		
		// Wall i runs from point i to point i+1, and the last wall wraps to index 0 to close the
		// outline. Example: a square with 4 points gives walls 0-1, 1-2, 2-3 and 3-0. Fewer than
		// two points gives no usable wall.
		for (int i = 0; i < pointList.Count; i++) {
			int beginIndex = i;
			int endIndex = i + 1;
			if (i == pointList.Count - 1) {
				endIndex = 0;
			}
			RoomWallDto roomWall = new RoomWallDto ();
			roomWall.gUID = Guid.NewGuid ().ToString ();
			roomWall.BeginPointGUID = pointList [beginIndex].gUID;
			roomWall.EndPointGUID = pointList [endIndex].gUID;
			roomWall.DeleteStatus = 0;
			roomWall.thickness = ShareMethods.lineWidth;
			ShareMethods.currentProgramData.WallList.Add (roomWall);
		}
		
		// The whole program WallList is reloaded, not only the walls just added.
		DrawHouseImage.current.ReloadAllWall (true, true, ShareMethods.currentProgramData.WallList);
		
		EndDrawRoom ();

		// The camera target is computed from every point in the program's PointList, not only from
		// the new room's points.
		cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
		
		CUserInterface.fnSetLoading ("0");
	}


	/// <summary>
	/// 创建一个默认的房间，传入房间类型
	/// </summary>
	/// <param name="roomType">Room type.</param>
	public void CreateDefaultRoomByRoomType (CreateRoomType roomType)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateDefaultRoomByRoomType" + roomType);
		GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
		// This variant changes state only by flags; RoomTypeNone leaves the room to be drawn by
		// hand. While isDrawRoom is true, both AccurateDrawGo3D entries refuse with the "请先画房间"
		// toast.
		if(roomType == CreateRoomType.RoomTypeNone) 
		{
			isAccurateDrawRoom = false;
			isDrawRoom = true;
		}
		else
		{
			isDrawRoom = true;
			List<Vector2> points = new List<Vector2> ();
			
			// Each list matches the mobile shape of the same name but leaves out its final corner.
			// For example, RoomTypeRect passes (250,-250), (-250,-250) and (-250,250) without
			// (250,250). Concave here is a 600 square with a 200-wide notch cut from y 100 up at
			// the top centre. Cross has 200-wide arms and lists 11 of its 12 corners, leaving out
			// (300,100).
			switch (roomType) {
			case CreateRoomType.RoomTypeRect:
				points.Add(new Vector2(250,-250));
				points.Add(new Vector2(-250,-250));
				points.Add(new Vector2(-250,250));
				break;
				
			case CreateRoomType.RoomTypeL:
				points.Add(new Vector2(250,-250));
				points.Add(new Vector2(-250,-250));
				points.Add(new Vector2(-250,250));
				points.Add(new Vector2(0,250));
				points.Add(new Vector2(0,0));
				break;
				
			case CreateRoomType.RoomTypeConvex:
				points.Add(new Vector2(300,-300));
				points.Add(new Vector2(-300,-300));
				points.Add(new Vector2(-300,100));
				points.Add(new Vector2(-100,100));
				points.Add(new Vector2(-100,300));
				points.Add(new Vector2(100,300));
				points.Add(new Vector2(100,100));
				break;
				
			case CreateRoomType.RoomTypeLMirror:
				points.Add(new Vector2(250, -250));
				points.Add(new Vector2(-250, -250));
				points.Add(new Vector2(-250, 0));
				points.Add(new Vector2(0, 0));
				points.Add(new Vector2(0, 250));
				break;
				
			case CreateRoomType.RoomTypeConvexMirror:
				points.Add(new Vector2(300, -100));
				points.Add(new Vector2(100, -100));
				points.Add(new Vector2(100, -300));
				points.Add(new Vector2(-100, -300));
				points.Add(new Vector2(-100, -100));
				points.Add(new Vector2(-300, -100));
				points.Add(new Vector2(-300, 300));
				break;
				
			case CreateRoomType.RoomTypeConcave:
				points.Add(new Vector2(300, -300));
				points.Add(new Vector2(-300, -300));
				points.Add(new Vector2(-300, 300));
				points.Add(new Vector2(-100, 300));
				points.Add(new Vector2(-100, 100));
				points.Add(new Vector2(100, 100));
				points.Add(new Vector2(100, 300));
				break;
				
			case CreateRoomType.RoomTypeCross:
				points.Add(new Vector2(300, -100));
				points.Add(new Vector2(100, -100));
				points.Add(new Vector2(100, -300));
				points.Add(new Vector2(-100, -300));
				points.Add(new Vector2(-100, -100));
				points.Add(new Vector2(-300, -100));
				points.Add(new Vector2(-300, 100));
				points.Add(new Vector2(-100, 100));
				points.Add(new Vector2(-100, 300));
				points.Add(new Vector2(100, 300));
				points.Add(new Vector2(100, 100));
				break;
			}
			
			// The outline is handed over while isDrawRoom is still true.
			FreeDrawRoom.current.CreateRoomByPoints (points);
		}
		
		// The batch texture button state is refreshed in both branches.
		ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus ();
	}

	// 移动端进入3D鸟瞰图 默认模式
	public void Goto3DHomeClickDown ()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Goto3DHomeClickDown");
		// Provider version 1 has no bird's-eye view and only shows a toast saying this template
		// room does not support it. Every other version takes the accurate home path.
		if (ShareMethods.currentProgramData.ProviderVersion == 1) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Goto3DHomeClickDown1");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("该样板间不支持鸟瞰功能", 0);
		}
		else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Goto3DHomeClickDown2");
			AccurateDrawGo3DHome();
		}
	}

	// 移动端进入3D
	public void Goto3DClickDown ()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Goto3DClickDown");
		// Provider version 1 enters 3D through Go3D(true); every other version uses the accurate
		// path with its guards.
		if (ShareMethods.currentProgramData.ProviderVersion == 1) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Goto3DClickDown1");
			Go3D(true);
		}
		else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Goto3DClickDown2");
			AccurateDrawGo3D();
		}
	}

	public void From3DHomeTo2D ()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("From3DHomeTo2D");
		// Nothing happens unless the app is in HomeMode, so a call from normal 3D or 2D leaves the
		// products alone.
		if (AppCurrentMode == AppMode.HomeMode) {
			AppCurrentMode = AppMode.NormalMode;
			Clear3DHome();
		}
	}

	// 3D模型载入
	void AccurateDrawGo3DHome ()
	{
		// Texture quality is set to "Low" before any guard runs, so it stays "Low" even when entry
		// is refused below.
		ShareMethods.shareMethods.curTextureQuality = "Low";
		ShareMethods.shareMethods.AddLogStrMessage ("AccurateDrawGo3D  begin");

		// Guards run in a fixed order, and each one shows a toast and returns before loading
		// starts: there must be rooms; no tracing base image may be in setup; drawing must be
		// finished, which gives the same "draw a room first" message; and no product group may be
		// in setup.
		if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome 请先画房间");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请先画房间", 0);
			return;
		}

		if (facsimileStart) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome 正在设置临摹底图");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("正在设置临摹底图", 0);
			return;
		}

		if (isDrawRoom) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome 请先画房间");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请先画房间", 0);
			return;
		}
		
		if (ShareMethods.shareMethods.isAddProductGroup) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome 正在设置组合");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("正在设置组合", 0);
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome 1");

		// Entry is refused if any single room is not closed.
		bool isHaveNotClosedRoom = false;
		foreach (BrareNia.GaiaRoom currentRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
		{
			if (!currentRoom.IsClosed) {
				isHaveNotClosedRoom = true;
				break;
			}
		}

		if (isHaveNotClosedRoom) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先闭合房间", 0);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome 请先闭合房间");
			return;
		}
		
		CUserInterface.fnSetLoading ("1");
		
		// HomeMode is what From3DHomeTo2D checks for later. Unused 2D products are cleared first,
		// then each room's RoomDto is looked up by its GUID and the products listed for removal in
		// that room are cleared.
		if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count >= 1) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome 进入3D时清理2D删除的物体");
			AppCurrentMode = AppMode.HomeMode;
			ShareMethods.shareMethods.clearAll2DDontUsedPro ();

			// This is the same list object as Rooms, not a copy.
			List<GaiaRoom> _currentHome = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;

			foreach (GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
			{
				RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(((DrawingElement)room).GUID);
				ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom (roomDto), roomDto);
			}
			StartCoroutine( CreatRoom(_currentHome) );
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3DHome end");
	}

	/// <summary>
	/// 创建 3D家（预览所有房间）方法
	/// </summary>
	/// <param name="_currentHome"></param>
	/// <returns></returns>
	System.Collections.IEnumerator CreatRoom(List<GaiaRoom> _currentHome)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreatRoom  创建 3D家（预览所有房间）方法");
		// One AccurateDrawGo3DByAsynchronous coroutine is started per room, and the loop does not
		// wait for it, so rooms load interleaved. Unity runs a started coroutine up to its first
		// yield at once. Clearing Go3DIsCreateDoorWin and dontRenderRoom right before each start
		// therefore gives every room's coroutine empty collections for that first step. This
		// method then waits one frame.
		foreach (BrareNia.GaiaRoom room in _currentHome) {
			ShareMethods.shareMethods.getNy3DAllProducts(room);
			ShareMethods.clearNullWallObject ();
			Go3DIsCreateDoorWin.Clear();
			dontRenderRoom.Clear();
			CSencesController.Instance.fnreutrnDownLoadNum3D (ShareMethods.my3DProductTheCurrentLoad);
			StartCoroutine(AccurateDrawGo3DByAsynchronous(room, false));
		}

		yield return new WaitForEndOfFrame();
	}

	void Clear3DHome ()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Clear3DHome");
		// Unlike the entry paths, no room and no ID list are given here.
		ShareMethods.shareMethods.clearDontUsedProByIDs (null, null);
	}

	// 3D模型载入
	void AccurateDrawGo3D ()
	{
		// The guards match AccurateDrawGo3DHome, but this path changes neither texture quality nor
		// AppCurrentMode.
		ShareMethods.shareMethods.AddLogStrMessage ("AccurateDrawGo3D  begin");

		if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 请先画房间");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请先画房间", 0);
			return;
		}

		if (facsimileStart) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 正在设置临摹底图");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("正在设置临摹底图", 0);
			return;
		}

		if (isDrawRoom) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 请先画房间");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请先画房间", 0);
			return;
		}

		if (ShareMethods.shareMethods.isAddProductGroup) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 正在设置组合");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("正在设置组合", 0);
			return;
		}

		bool isHaveNotClosedRoom = false;
		foreach (BrareNia.GaiaRoom currentRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
		{
			if (!currentRoom.IsClosed) {
				isHaveNotClosedRoom = true;
				break;
			}
		}
		
		if (isHaveNotClosedRoom) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 请先闭合房间");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请先闭合房间", 0);
			return;
		}

		// clickRoom stays null unless a room is resolved below. clear3DDisplayRoom decides whether
		// product cleanup runs before loading.
		BrareNia.GaiaRoom clickRoom = null;
		bool clear3DDisplayRoom = true;
		if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count >= 1) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 如果房间总数大于一个，并且没有选中一间房间进入3d，则提示需选中一间");
			// Provider type 1 needs exactly one target room. With several rooms and an empty
			// selection, entry is refused. A single room is chosen automatically, and its GUID is
			// written back as the current selection. Otherwise the room whose GUID matches is
			// searched for, and clickRoom stays null if none matches.
			if (ShareMethods.currentProgramData.ProviderType == 1) {
				if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count > 1 && ShareMethods.currentClickRoomGUID == string.Empty) {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 需选中一间房间");
					CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("需选中一间房间", 0);
					return;
				}
	
				if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count == 1) {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 1");
					ShareMethods.currentClickRoomGUID = ((DrawingElement)AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms [0]).GUID;
					clickRoom = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms [0];
				}
				else {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 2");
					foreach (BrareNia.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms) {
						if (((DrawingElement)room).GUID == ShareMethods.currentClickRoomGUID) {
							clickRoom = room;
							break;
						}
					}
				}
	
				if (clickRoom != null) {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 3");
	
					List<RoomPointDto> PointList = new List<RoomPointDto> ();
					for (int i = 0; i < clickRoom.GetPoints ().Count; i++) {
						BrareNia.GaiaPoint gaiaWall = clickRoom.GetPoints () [i];
	
						RoomPointDto roomPointDao = new RoomPointDto ();
						roomPointDao.gUID = ((DrawingElement)gaiaWall).GUID;
						// The room's 3D X and Z become the 2D point's x and y.
						roomPointDao.x = gaiaWall.X;
						roomPointDao.y = gaiaWall.Z;
		
						PointList.Add (roomPointDao);
					}
				}
				
				// cur3DDisplayRoom remembers the room last shown in 3D. Re-entering the same room
				// skips cleanup; choosing another room records it and keeps cleanup on. Example:
				// enter A, return, enter A again, and nothing is cleared; enter B, and cleanup
				// runs and B is stored.
				if (AccurateDrawCreateGObj.current.cur3DDisplayRoom != null) {
					if (AccurateDrawCreateGObj.current.cur3DDisplayRoom == ShareMethods.currentClickRoomGUID) {
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 4");
						clear3DDisplayRoom = false;
					}
					else {
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 4 2");
						AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
					}
				}
				else {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 4 3");
					AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
				}
			}
			else if (ShareMethods.currentProgramData.ProviderType == 2) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 5");
				if (ShareMethods.currentClickRoomGUID != null && ShareMethods.currentClickRoomGUID != string.Empty) {
					foreach (BrareNia.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms) {
						if (((DrawingElement)room).GUID == ShareMethods.currentClickRoomGUID) {
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 5 1");
							clickRoom = room;
							break;
						}
					}
				}
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage ("AccurateDrawGo3D ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);

		CUserInterface.fnSetLoading ("1");

		// With a resolved room, its objects are marked for rendering and only its listed products
		// are cleared. Without one, every room's listed products are cleared.
		if (clear3DDisplayRoom) {

			ShareMethods.shareMethods.AddLogStrMessage ("Go3D isClear3DDisplayRoom");

			ShareMethods.shareMethods.clearAll2DDontUsedPro ();

			if (clickRoom != null) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 7");
				RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(((DrawingElement)clickRoom).GUID);
				Set3DGObjRendered(roomDto);
				ShareMethods.shareMethods.clearDontUsedProByIDs (ShareMethods.shareMethods.getRemoveProductIDsByRoom (roomDto), roomDto);
			}
			else
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D 8");
				foreach (BrareNia.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
				{
					RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(((DrawingElement)room).GUID);
					ShareMethods.shareMethods.clearDontUsedProByIDs (ShareMethods.shareMethods.getRemoveProductIDsByRoom (roomDto), roomDto);
				}
			}
		}
		
		ShareMethods.clearNullWallObject();
		
		// clickRoom may still be null here when no room was resolved, and that null also goes to
		// the coroutine.
		ShareMethods.shareMethods.getNy3DAllProducts(clickRoom);
		CSencesController.Instance.fnreutrnDownLoadNum3D (ShareMethods.my3DProductTheCurrentLoad);
		Go3DIsCreateDoorWin.Clear();
		dontRenderRoom.Clear();
		
		// Unlike the home view, a single coroutine loads just this one room (or the null
		// selection).
		StartCoroutine(AccurateDrawGo3DByAsynchronous (clickRoom, false));
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("AccurateDrawGo3D end");

	}
}
