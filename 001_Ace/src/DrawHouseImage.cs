/*
 * Turns clicks and drags on the 2D plan into point and wall records in
 * ShareMethods.currentProgramData, builds their meshes and labels, and rebuilds rooms from the
 * wall graph. Polyline drawing goes through ClickedCreatePoint, which either continues from an
 * existing point, closes a wall onto one, splits the wall under the cursor or calls
 * AddPointByVector3. Rectangle drawing calls CreateRectRoom once, UpDateRectRoom while dragging
 * and EndRectRoom on release. Most edits end in ReloadAllWall, which redraws the changed walls and
 * can call CycleAllLine to find closed faces and turn them into rooms with floors. Drawing state
 * such as the last point, the highlighted point and the close-point list lives on
 * DrawRoomScript.drawRoomScript, so each click depends on what the previous one left there.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;


public class DrawHouseImage : MonoBehaviour {

	/// <summary>
	/// Suggested closing paths last drawn for the newest point. They are kept so that the next
	/// refresh, a wall closed onto an existing point, or a newly detected room can clear their
	/// markers first.
	/// </summary>
	public List<ClosePathDto> ClosePaths;
	/// <summary>
	/// Number of live rooms counted at the end of the previous CycleAllLine pass. A higher count on
	/// the next pass while drawing is what selects the new room and ends drawing mode.
	/// </summary>
	int oldRoomCount;

	/// <summary>
	/// Height given to each wall's BOX child widget in CreateWallGObj; both device branches there
	/// use this same value.
	/// </summary>
	[HideInInspector]
	public int wallBoxNum = 20;

	/// <summary>
	/// Scale applied to the highlighted point's sprite. The int casts turn 15 × 1.5 = 22.5 into a
	/// 22 by 22 sprite, against 15 by 15 for ordinary points.
	/// </summary>
	float fFangDa = 1.5f; // 选中的点的放大倍数
	/// <summary>
	/// Base sprite size for points. Every place that returns a point to normal uses these values,
	/// and every enlarged point uses them multiplied by fFangDa.
	/// </summary>
	Vector2 vecSpriteSize = new Vector2(15, 15);
	/// <summary>
	/// Tolerance for matching endpoint coordinates in UpDateRectRoom and EndRectRoom, and for
	/// merging rectangle corners into nearby points. Snapping the dragged corner allows four times
	/// this, which is 80 units.
	/// </summary>
	int overlapDifference = 20; //overlap判断距离
	/// <summary>
	/// Checked in EndRectRoom against the rectangle's width (points 0 and 1) and height (points 1
	/// and 2). For example, a 40 by 300 rectangle is thrown away because 40 &lt; 50.
	/// </summary>
	int rectRoomMin = 50; //框选的区域太小则不创建

	/// <summary>
	/// Selects which length GetWallLength measures. With this initial CenterWall value it is the
	/// straight distance between the wall's two points.
	/// </summary>
	DrawRoomScript.WallMarkingLine wallMarkingLineType = DrawRoomScript.WallMarkingLine.CenterWall;
	/// <summary>
	/// The four walls of the rectangle being dragged, filled by CreateRectRoom in the order 0→1,
	/// 1→2, 2→3, 3→0 and read by UpDateRectRoom and EndRectRoom.
	/// </summary>
	List<RoomWallDto> drawRoomFourWallList = new List<RoomWallDto>();

	/// <summary>
	/// GUID of the room found for the last finished rectangle. It is reset to empty at the start of
	/// EndRectRoom and set again only when the rectangle is kept.
	/// </summary>
	[HideInInspector]
	public string _lastRoomGuid = string.Empty;
	/// <summary>
	/// Publishes this component through the static current. If several instances wake, the one that
	/// wakes last is the one held.
	/// </summary>
	private void Awake()
	{
		current = this;

	}

	void Start () {

	}

	#region public Methods

	//点击创建一个点。
	public void ClickedCreatePoint() {
		// Handles one click while drawing, in three cases decided from DrawRoomScript state.
		// Clicking an existing point with no line in progress starts from that point. Clicking an
		// existing point while a line is in progress closes a wall onto it. Anything else either
		// splits the wall the cursor is attached to or places a new free point. Each early return
		// writes a numbered log message, so the log shows which check stopped the click.
		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint begin");
		List<RoomWallDto> addUndoWalls = new List<RoomWallDto>();
		//重合点 并且  没有上一个点
		if (DrawRoomScript.drawRoomScript.isOverlapPoint &&  DrawRoomScript.drawRoomScript._lastPoint == null ) {
			// Starting from an existing point: it becomes the last point, so the next click draws
			// a wall out of it. No wall or undo entry is made at this step.
			DrawRoomScript.drawRoomScript._lastPoint = DrawRoomScript.drawRoomScript.overlapPoint;

			// Moves the highlight. The previously highlighted point goes back to the normal sprite
			// at 15 by 15, then the picked point gets the enlarged sprite. When nothing was
			// highlighted, only the second half runs.
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null) {
				UISprite us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				us.spriteName = "hei"; 
				us.width = (int)vecSpriteSize.x;
				us.height = (int)vecSpriteSize.y;
				DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript._lastPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();//放大节点 几倍
					us.spriteName = "cheng";
					us.width = (int)(vecSpriteSize.x * fFangDa);
					us.height = (int)(vecSpriteSize.y * fFangDa);
				}
				
			} else {
				DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript._lastPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					UISprite us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
					us.spriteName = "cheng";
					us.width = (int)(vecSpriteSize.x * fFangDa);
					us.height = (int)(vecSpriteSize.y * fFangDa);
				}
				
			}
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 1");
			// Collects snapping targets around the picked point. The point is looked up again by
			// GUID, so the entry added comes from the program data list.
			addClosePoints (ShareMethods.GetPointDataByGUID(DrawRoomScript.drawRoomScript._lastPoint.gUID));
			return;
		}


		// 重合点 并且 有上一个点  
		if (DrawRoomScript.drawRoomScript.isOverlapPoint &&  DrawRoomScript.drawRoomScript._lastPoint != null ) {

			// Suggestions drawn for the previous point are cleared before any of the checks below
			// can return.
			if (ClosePaths != null) {
				CustomDrawCreateObj.instance.clearSuggestionClosingPoints (ClosePaths);
			}

			// Clicking the point the line started from makes no wall, and the line stays open from
			// that point.
			if (DrawRoomScript.drawRoomScript.overlapPoint.gUID == DrawRoomScript.drawRoomScript._lastPoint.gUID) {
				ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 2");
				return;
			}
			//判断建墙时有没有穿过墙 穿过不创建墙
			bool isIntersection = false;
			// Rejects the wall from the last point to the cursor if it crosses any live wall.
			// Walls that touch the target point are skipped, because the new wall ends on them.
			// The second segment uses the cursor object's local position, not the target point's
			// stored coordinates.
			foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList) {
				
				if(item.DeleteStatus != 1)
				{
					RoomPointDto BPointI = null; RoomPointDto EPointI = null;
					ShareMethods.GetWallBeginAndEndPoint(item, out BPointI, out EPointI);

					if(BPointI == null || BPointI.DeleteStatus == 1)
						continue;
					if(EPointI == null || EPointI.DeleteStatus == 1)
						continue;
					
					if(BPointI.gUID == DrawRoomScript.drawRoomScript.overlapPoint.gUID || EPointI.gUID == DrawRoomScript.drawRoomScript.overlapPoint.gUID)
						continue;
					if (BPointI != null )
					{
						if(DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(new Vector2((float)BPointI.x,(float)BPointI.y),  new	 Vector2((float)EPointI.x,(float)EPointI.y) , 
						                                                  new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y),  new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y) 
						                                                  ))
						{
							isIntersection = true;
							break;
						}
					}
				}
			}
			
			if (isIntersection) {
				ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 3");
				return;
			}


			//绘图时 如果绘图速度太快 墙与墙之间会出现一个点 墙的长度也是0 这里把这个零墙创建 屏蔽掉
			Vector2 lastV2 = new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y);
			Vector2 curV2 = new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x, DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y);
			foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList)
			{
				if(item == null || item.DeleteStatus == 1)
					continue;
				if(item.gUID == DrawRoomScript.drawRoomScript._lastPoint.gUID)
					continue;
				if(item.gUID == DrawRoomScript.drawRoomScript.overlapPoint.gUID)
					continue;
				Vector2 otherV2 = new Vector2((float)item.x, (float)item.y);
				if(Mathf.Abs(Vector2.Distance(lastV2, curV2)-Vector2.Distance(lastV2, otherV2)-Vector2.Distance(curV2, otherV2))<5f)
				{
					ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 4");
					return;
				}
			}

			// Refuses a second wall between the same two points in either direction, so the same
			// edge is never stored twice.
			foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
			{
				if(item == null || item.DeleteStatus == 1)
					continue;

				if(((item.BeginPointGUID == DrawRoomScript.drawRoomScript._lastPoint.gUID && item.EndPointGUID == DrawRoomScript.drawRoomScript.overlapPoint.gUID) ||
				   (item.EndPointGUID == DrawRoomScript.drawRoomScript._lastPoint.gUID && item.BeginPointGUID == DrawRoomScript.drawRoomScript.overlapPoint.gUID)))
				{
					ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 5");
					return;
				}
			}

			// The highlight moves to the target point, using the same restore-then-enlarge steps
			// as the first case.
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null) {
				
				UISprite us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				us.spriteName = "hei";
				us.width = (int)vecSpriteSize.x;
				us.height = (int)vecSpriteSize.y;
				DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript.overlapPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();//放大节点 几倍
					us.spriteName = "cheng";
					us.width = (int)(vecSpriteSize.x * fFangDa);
					us.height = (int)(vecSpriteSize.y * fFangDa);
				}
				
			} else {
				DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript.overlapPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					UISprite us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
					us.spriteName = "cheng";
					us.width = (int)(vecSpriteSize.x * fFangDa);
					us.height = (int)(vecSpriteSize.y * fFangDa);
				}
				
			}
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint create wall");
			// The closing wall runs from the last point to the existing target point. No new point
			// is created in this case.
			RoomWallDto _nWall = new RoomWallDto();
			_nWall.gUID = Guid.NewGuid().ToString();
			_nWall.BeginPointGUID = DrawRoomScript.drawRoomScript._lastPoint.gUID;
			_nWall.EndPointGUID = DrawRoomScript.drawRoomScript.overlapPoint.gUID;
			_nWall.DeleteStatus = 0;
			_nWall.thickness = ShareMethods.lineWidth;
			ShareMethods.currentProgramData.WallList.Add(_nWall);

			// Walls at the last point are reloaded together with the new one so their joints are
			// rebuilt. With both flags true, ReloadAllWall also reruns room detection, which may
			// append a room.
			List<RoomWallDto> bPoint = null;
			List<RoomWallDto> ePoint = null;
			ShareMethods.GetWallsByPoint (DrawRoomScript.drawRoomScript._lastPoint, out bPoint, out ePoint);
			addUndoWalls.Add (_nWall);
			addUndoWalls.AddRange (bPoint);
			addUndoWalls.AddRange (ePoint);

			ReloadAllWall(true, true, addUndoWalls);
			// Clearing the last point ends the current line, so the next click starts a new one.
			DrawRoomScript.drawRoomScript._lastPoint = null; //当点重合以后保存最后一个点


			// Takes the last entry of RoomList as the new room and tests it against the others.
			// AllPointInRoom stays true only when the new room shares no wall GUID with any other
			// live room. Only in that case does CheckNewRoomIsInOtherRoom look for overlap.
			if (ShareMethods.currentProgramData.RoomList.Count > 0) {
				RoomDto _newRoom = ShareMethods.currentProgramData.RoomList [ShareMethods.currentProgramData.RoomList.Count - 1];
				List<RoomPointDto> rfpl = new List<RoomPointDto> ();
				List<RoomWallDto> rfwl = new List<RoomWallDto> ();
				foreach (string p_item in _newRoom.PointGUIDList) {
					rfpl.Add (ShareMethods.GetPointDataByGUID (p_item));
				}
				foreach (string w_item in _newRoom.WallGUIDList) {
					rfwl.Add (ShareMethods.GetWallDataByGUID (w_item));
				}
				bool AllPointInRoom = true; //判断这个新画的屋子的墙是否在以前的画的其他屋子中
				foreach (RoomDto e_item in ShareMethods.currentProgramData.RoomList) {
					if (e_item.DeleteStatus == 1 || e_item.gUID == _newRoom.gUID)
						continue;
					foreach (string curw_item in _newRoom.WallGUIDList) {
						foreach (string ew_item in e_item.WallGUIDList) {
							if (ew_item == curw_item) {
								AllPointInRoom = false;
								break;
							}
						}
						if (!AllPointInRoom)
							break;
					}
					if (!AllPointInRoom)
						break;
				}

				// The wall is recorded for undo only when no overlap is found. When overlap is
				// found, CheckNewRoomIsInOtherRoom has already hidden and deleted the new room's
				// last wall.
				bool isAllPointInOtherRoom = CheckNewRoomIsInOtherRoom (rfpl, rfwl, AllPointInRoom);
				if (!isAllPointInOtherRoom) {
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.DrawRoomPoint, null, _nWall, null, null, null, null, null, null, null, null, null,
						null, null, null, null, null, null, null, null, null, null, null);
				}

				// recordRoomNumber is raised from zero once, so the first-room notice is sent a
				// single time.
				if (DrawRoomScript.drawRoomScript.recordRoomNumber == 0) { 			// 首次识别房间
					CSencesController.Instance.fnFristCreateRoomDont ();
					DrawRoomScript.drawRoomScript.recordRoomNumber++;
				}
			} 
			else {
				// When there are no rooms at all, the wall is recorded for undo directly.
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.DrawRoomPoint, null, _nWall, null, null, null, null, null, null, null, null, null,
					null, null, null, null, null, null, null, null, null, null, null);
			}
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 6");
			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint check isIntersection");
		// Third case. isIntersectionA becomes true when placing a free point must be refused. It
		// is tested only while a line is in progress and the cursor is not attached to a wall.
		bool isIntersectionA = false;
		if (DrawRoomScript.drawRoomScript._lastPoint != null && !DrawRoomScript.drawRoomScript.isAdsorbsWall) {

			//判断建墙时有没有穿过墙 穿过不创建墙
			foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList) {
				
				if(item != null && item.DeleteStatus != 1)
				{
					RoomPointDto BPoint = null; RoomPointDto EPoint = null;
					ShareMethods.GetWallBeginAndEndPoint(item, out BPoint, out EPoint);
					if(BPoint != null && EPoint != null)
					{
						if(DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(new Vector2((float)BPoint.x,(float)BPoint.y),  new	 Vector2((float)EPoint.x,(float)EPoint.y) , 
						                                                  new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y),  new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y) 
						                                                  ))
						{
							isIntersectionA = true;
							break;
						}
					}
				}
			}

			// Also refuses a point closer to the last point than shareMathD.twoPointDis, so very
			// short walls are not created.
			if(DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y) ,  new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y)) < DrawRoomScript.drawRoomScript.shareMathD.twoPointDis)
				isIntersectionA = true;
		}

		if (DrawRoomScript.drawRoomScript._lastPoint != null && !isIntersectionA ) {
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint DrawRoomScript.drawRoomScript._lastPoint != null && !isIntersection");
			
			List<RoomWallDto> bestWalls = null;
			List<RoomWallDto> endestWalls = null;
			
			// Angle check against every wall that meets the last point, using the far end of each
			// wall. The flag is overwritten on every iteration, so the result for the last wall
			// examined decides: the last end-wall, or the last begin-wall if there are no
			// end-walls.
			ShareMethods.GetWallsByPoint (DrawRoomScript.drawRoomScript._lastPoint, out bestWalls, out endestWalls);
			Vector2 curV2 = new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y);
			Vector2 curEV2 = new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x, DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y);
			if(bestWalls != null && bestWalls.Count > 0)
			{
				foreach (RoomWallDto item in bestWalls)
				{
					RoomPointDto tmpRP = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
					if(tmpRP != null)
					{
						Vector2 ortherV2 = new Vector2((float)tmpRP.x, (float)tmpRP.y);
						isIntersectionA = DrawRoomScript.drawRoomScript.shareMathD.CheckTwolineAngle(ortherV2, curV2, curEV2);
					}
				}
				
			}

			if(endestWalls != null && endestWalls.Count > 0)
			{
				foreach (RoomWallDto item in endestWalls)
				{
					RoomPointDto tmpRP = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
					if(tmpRP != null)
					{
						Vector2 ortherV2 = new Vector2((float)tmpRP.x, (float)tmpRP.y);
						isIntersectionA = DrawRoomScript.drawRoomScript.shareMathD.CheckTwolineAngle(ortherV2, curV2, curEV2);
					}
				}
			}
		}

		
		// Nothing refused the click, so the code either splits the attached wall or adds a free
		// point.
		if (isIntersectionA == false) {
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint !isIntersection");

			// Splitting: the wall whose GUID matches the adsorbsWallObj name is marked deleted,
			// its attached items and 3D object are removed, and a point is placed on it at the
			// foot of the perpendicular from the cursor.
			if(DrawRoomScript.drawRoomScript.isAdsorbsWall)
			{
				foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
				{
					if(item == null || item.DeleteStatus == 1)
						continue;
					if(item.gUID == DrawRoomScript.drawRoomScript.adsorbsWallObj.name)
					{
						RoomPointDto BP = null;
						RoomPointDto EP = null;
						ShareMethods.GetWallBeginAndEndPoint(item, out BP, out EP);
						if(BP != null)
						{
							Vector2 bPoint = new Vector2((float)BP.x, (float)BP.y);
							Vector2 ePoint = new Vector2((float)EP.x, (float)EP.y);
							DrawRoomScript.drawRoomScript.adsorbsWallObj.SetActive(false);
							
							foreach (YaoXianDto yaoXian in item.YaoXianList)
							{
								DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian);
							}
							
							item.DeleteStatus = 1;
							
							GameObject tmpGO = ShareMethods.getWallObjectByGUID(item.gUID);
							if(tmpGO != null){
								CHouse3D.all3DWallParent.Remove(tmpGO);
								Destroy(tmpGO);
							}
							//创建点之前拆分墙
							for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
							{
								// Finds the wall's begin point in PointList so the new point is
								// inserted right after it. AddCenterPointByVector3 then links the
								// new point to the old begin and end points, making two halves. It
								// also adds a wall from the last point if a line is in progress.
								if(ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
									continue;
								if(BP.gUID == ShareMethods.currentProgramData.PointList[i].gUID)
								{
									bool isIntersection = false;
									Vector2 curPoint=  DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint( bPoint, ePoint,  new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x, DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y), out isIntersection);

									RoomPointDto newPoint =  AddCenterPointByVector3(new Vector3(curPoint.x, curPoint.y, 0), i, BP, EP,true);
									// The split is recorded for undo with the new point and the
									// removed wall. Afterwards, every wall at the new point is
									// rebuilt.
									CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitWall, newPoint, item, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
									
									List<RoomWallDto> bWall = null;
									List<RoomWallDto> eWall = null;
									ShareMethods.GetWallsByPoint(newPoint, out bWall, out eWall);
									List<RoomWallDto> allWalls = new List<RoomWallDto>();
									allWalls.AddRange(bWall);
									allWalls.AddRange(eWall);
									
									ReloadAllWall(true , true, allWalls);
									break;
								}
							}
							// Marks the click as handled, so no free point is added as well.
							isIntersectionA = true;
							break;
						}

					}
				}
				
			}

			if (isIntersectionA == false)
			{ 
				// Free point: the cursor's world position is passed with isLocalPosition false,
				// and AddPointByVector3 converts it.
				AddPointByVector3(DrawRoomScript.drawRoomScript.followMouseGObj.transform.position, false);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint end");
	}

	//create 3D
	public void AddPointByVector3(Vector3 _newP, bool isLocalPosition) {
		// Adds a free point and, when a line is in progress, the wall from the last point to it.
		// With a last point, the position is made local to GlobalObject.points and forced onto the
		// horizontal or vertical line through the last point, keeping the distance d. For an angle
		// in (45,135) or (225,315), x is kept and y = last.y − d·sin(angle). Otherwise y is kept
		// and x = last.x − d·cos(angle). For example, last (0,0), angle 180 and d 100 give x = 0 −
		// 100·(−1) = 100, y = 0.
		RoomPointDto _nPoint = new RoomPointDto ();

		_nPoint.gUID = Guid.NewGuid().ToString();
		_nPoint.x = _newP.x;
		_nPoint.y = _newP.y;
		_nPoint.DeleteStatus = 0;

		if (DrawRoomScript.drawRoomScript._lastPoint != null )
		{
			if(!isLocalPosition)
			{
				_newP =	GlobalObject.points.transform.InverseTransformPoint(_newP);
				isLocalPosition = true;
			}


			float Angle  = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
				new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y),
				new Vector2(_newP.x,_newP.y));

			float distance = Vector2.Distance(new Vector2(_newP.x,_newP.y), new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y));
			float z = 0;
			float y = 0;

			if ((Angle < 315 && Angle > 225) || (Angle > 45 && Angle < 135)) {
				// 0.017453292 is π/180, which turns the angle in degrees into radians for Sin and
				// Cos.
				y = (float)DrawRoomScript.drawRoomScript._lastPoint.y - distance * Mathf.Sin(0.017453292f * Angle);
				z = (float)DrawRoomScript.drawRoomScript._lastPoint.x;
			} else {
				z = (float)DrawRoomScript.drawRoomScript._lastPoint.x - distance * Mathf.Cos(0.017453292f * Angle);
				y = (float)DrawRoomScript.drawRoomScript._lastPoint.y;
			}

			_nPoint.x = z;
			_nPoint.y = y;
			// The snapped position replaces the input. Its z of −15 is replaced when
			// CreatePointGObj places the marker.
			_newP = new Vector3(z, y, -15);

			// Creates nothing if the snapped point falls on an existing live wall, using the same
			// 5-unit distance-sum test.
			foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
			{
				if(item.DeleteStatus == 1)
					continue;

				RoomPointDto b = null;
				RoomPointDto e = null;
				ShareMethods.GetWallBeginAndEndPoint(item, out b, out e);
				if(b == null || b.DeleteStatus == 1)
					continue;
				if(e == null || e.DeleteStatus == 1)
					continue;
				Vector2 be = new Vector2((float)b.x, (float)b.y);
				Vector2 en = new Vector2((float)e.x, (float)e.y);
				if(Mathf.Abs(Vector2.Distance(be, en)-Vector2.Distance(be, new Vector2(z,y))-Vector2.Distance(new Vector2(z,y), en))<5f)
				{
					return;
				}
			}
			// Also creates nothing if some other live point lies on the segment from the last
			// point to the snapped point, so the new wall never passes through a point.
			foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList)
			{
				if(item.DeleteStatus == 1)
					continue;
				if(item.gUID == DrawRoomScript.drawRoomScript._lastPoint.gUID)
					continue;
				
				Vector2 bDSf = new Vector2((float)item.x, (float)item.y);
				Vector2 bSDF = new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y);
				if(Mathf.Abs(Vector2.Distance(bSDF, new Vector2(z,y)) - Vector2.Distance(bDSf, new Vector2(z,y))- Vector2.Distance(bSDF, bDSf))<5f)
				{
					return;
				}
			}
		}

		// With no last point, the stored x and y are the raw world values. CreatePointGObj
		// overwrites them with local coordinates when isLocalPosition is false.
		ShareMethods.currentProgramData.PointList.Add (_nPoint);

		CreatePointGObj (_nPoint, _newP, isLocalPosition);
		
		if (DrawRoomScript.drawRoomScript._lastPoint != null ) {
			RoomWallDto _nWall = new RoomWallDto ();
			_nWall.gUID = Guid.NewGuid().ToString();
			_nWall.BeginPointGUID = DrawRoomScript.drawRoomScript._lastPoint.gUID;
			_nWall.EndPointGUID = _nPoint.gUID;
			_nWall.DeleteStatus = 0;
			_nWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add (_nWall); 
			// While facsimileStart is set, the length, thickness and angle report is skipped.
			if(DrawRoomScript.drawRoomScript.facsimileStart)
			{}else
			{
				GetWallLengthThinknessAngle(_nPoint);
			}
			
			List<RoomWallDto> WallList = new List<RoomWallDto> ();
			List<RoomWallDto> bestWalls = null;
			List<RoomWallDto> endestWalls = null;

			// Reloads every wall at the last point, including the new one, so joints are rebuilt
			// and room detection runs.
			ShareMethods.GetWallsByPoint (DrawRoomScript.drawRoomScript._lastPoint, out bestWalls, out endestWalls);

			WallList.AddRange (bestWalls);
			WallList.AddRange (endestWalls);
			ReloadAllWall (true, true, WallList);
			// The undo entry carries the previous last point, the new wall and the new point. A
			// first point gets an entry with only the point.
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.DrawRoomPoint, DrawRoomScript.drawRoomScript._lastPoint, _nWall, 
				null, null, null, null, null, null, null, null, null, null, _nPoint, 
				null, null, null, null, null, null, null, null, null);
		} else {
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.DrawRoomPoint, null, null, 
				null, null, null, null, null, null, null, null, null, null, _nPoint, 
				null, null, null, null, null, null, null, null, null);
		}
		// The new point becomes the start of the next wall.
		DrawRoomScript.drawRoomScript._lastPoint = _nPoint;

		// isAddClosePoints chooses between collecting snap targets around this point and computing
		// suggestions from the targets already collected. addClosePoints clears the flag, so the
		// following point shows suggestions.
		if (DrawRoomScript.drawRoomScript.isAddClosePoints) {
			addClosePoints (_nPoint);
		} else {
			RefreshSuggestionClosingPath(_nPoint);
		}
	}

	//刷新辅助吸附生成的建议点
	public void RefreshSuggestionClosingPath(RoomPointDto pointDto)
	{
		// Replaces the drawn suggestions. Old markers are cleared first, then
		// checkCurPointCanClosed builds a new list, which is drawn and kept in ClosePaths. A null
		// point clears the markers and draws nothing.
		if(ClosePaths!=null)
		{
			CustomDrawCreateObj.instance.clearSuggestionClosingPoints(ClosePaths);
		}
		if(pointDto != null) {
			ClosePaths = checkCurPointCanClosed (pointDto);
			if (ClosePaths != null) {
				CustomDrawCreateObj.instance.createSuggestionClisingPoints (ClosePaths);
			}
		}
	}

	/// <summary>
	/// 增加可于吸附的点 辅助画图
	/// </summary>
	/// <param name="_newPoint">New point.</param>
	public void addClosePoints(RoomPointDto _newPoint)
	{
		// Builds DrawRoomScript.closePoints, the points that checkCurPointCanClosed may suggest
		// closing to: the new point, its wall neighbours, and open ends elsewhere. This method
		// only appends and makes no duplicate check, so a point can appear more than once.
		DrawRoomScript.drawRoomScript.isAddClosePoints = false;

		//判断是否是拐点
		List<RoomWallDto> bestWalls = null;
		List<RoomWallDto> eestWalls = null;
		RoomPointDto _prePoint = null;
		RoomPointDto _nextPoint =null;
		DrawRoomScript.drawRoomScript.closePoints.Add (_newPoint);

		ShareMethods.GetWallsByPoint (_newPoint, out bestWalls, out eestWalls);
		// A point with two or more walls adds the far end of each wall. A point with exactly one
		// wall adds both ends of that wall, so the point itself goes in a second time.
		if (2 <= bestWalls.Count + eestWalls.Count) {
			
			foreach (RoomWallDto item in bestWalls) {

				_prePoint = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
				_nextPoint = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
				
				if(_newPoint.gUID == _prePoint.gUID)
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(_nextPoint);
				}
				else
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(_prePoint);
				}
			}
			foreach (RoomWallDto item in eestWalls) {
				
				_prePoint = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
				_nextPoint = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
				
				if(_newPoint.gUID == _prePoint.gUID)
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(_nextPoint);
				}
				else
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(_prePoint);
				}
			}
		}
		else if (bestWalls.Count + eestWalls.Count == 1)
		{

			RoomWallDto _wallDto = null;
			if(bestWalls.Count != 0)
			{
				_wallDto = bestWalls[0];
			}else
			{
				_wallDto = eestWalls[0];
			}
			DrawRoomScript.drawRoomScript.closePoints.Add(ShareMethods.GetPointDataByGUID(_wallDto.BeginPointGUID));
			DrawRoomScript.drawRoomScript.closePoints.Add(ShareMethods.GetPointDataByGUID(_wallDto.EndPointGUID));
		}

		
		List<RoomPointDto> pList = ShareMethods.currentProgramData.PointList;
		// Then each other point that ends exactly one wall is added when that wall's other end
		// meets two or more walls, that is, an open end hanging off a junction.
		foreach (RoomPointDto item in pList) {
			
			if(item == _newPoint)
				continue;
			
			//判断是否是断点
			bestWalls = null;
			eestWalls = null;
			ShareMethods.GetWallsByPoint(item, out bestWalls, out eestWalls);
			
			if(bestWalls.Count + eestWalls.Count == 1)
			{
				if(  bestWalls.Count == 1 )
				{
					
					foreach (RoomWallDto _item in bestWalls)
					{
						List<RoomWallDto> bestWalls2 = null;
						List<RoomWallDto> eestWalls2 = null;
						_prePoint = ShareMethods.GetPointDataByGUID(_item.BeginPointGUID);
						_nextPoint = ShareMethods.GetPointDataByGUID(_item.EndPointGUID);
						
						if(item != _prePoint)
						{
							ShareMethods.GetWallsByPoint(_prePoint, out bestWalls2, out eestWalls2);
							
							if(2 <= bestWalls2.Count + eestWalls2.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(item);
							}
						}else
						{
							ShareMethods.GetWallsByPoint(_nextPoint, out bestWalls2, out eestWalls2);
							
							if(2 <= bestWalls2.Count + eestWalls2.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(item);
							}
						}
					}
				}else
				{
					foreach (RoomWallDto _item in eestWalls)
					{
						List<RoomWallDto> bestWalls2 = null;
						List<RoomWallDto> eestWalls2 = null;
						_prePoint = ShareMethods.GetPointDataByGUID(_item.BeginPointGUID);
						_nextPoint = ShareMethods.GetPointDataByGUID(_item.EndPointGUID);
						
						if(item != _prePoint)
						{
							ShareMethods.GetWallsByPoint(_prePoint, out bestWalls2, out eestWalls2);
							
							if(2 <= bestWalls2.Count + eestWalls2.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(item);
							}
						}else
						{
							ShareMethods.GetWallsByPoint(_nextPoint, out bestWalls2, out eestWalls2);
							
							if(2 <= bestWalls2.Count + eestWalls2.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(item);
							}
						}
					}
				}
			}
		}

	}

	//检查是否出现与墙线相交的情况  newLineBP 新线的起点  newLineEP 新线的终点 BPGUID 新线的起点GUID EPGUID 新线的终点GUID
	private bool CheckNewLineIntersectionAllWall(Vector2 newLineBP, Vector2 newLineEP, string BPGUID, string EPGUID)
	{
		// Returns true when a candidate helper line from newLineBP to newLineEP is blocked. It
		// runs three tests in order. First, a crossing with a live wall counts when
		// GetIntersections reports one point that is not within 0.1 of any of the four endpoints.
		// Second, an end passed with a null GUID, a corner that is not yet a real point, counts if
		// it lies on a wall. Third, any other live point lying on the line counts.
		bool _intersection = false;

		//判断是否有墙与new line相交
		foreach (RoomWallDto wItem in ShareMethods.currentProgramData.WallList)
		{
			if(wItem == null || wItem.DeleteStatus == 1)
				continue;

			RoomPointDto rBegin = null;
			RoomPointDto rEnd = null;
			ShareMethods.GetWallBeginAndEndPoint(wItem, out rBegin, out rEnd);
			if(rBegin == null || rBegin.DeleteStatus == 1)
				continue;
			if(rEnd == null || rEnd.DeleteStatus == 1)
				continue;

			Vector2 rBeginV2 = new Vector2((float)rBegin.x, (float)rBegin.y);
			Vector2 rEndV2 = new Vector2((float)rEnd.x, (float)rEnd.y);

			Vector2 outPutPoint = Vector2.zero;
			int _num = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(rBeginV2, rEndV2, newLineBP, newLineEP, out outPutPoint);

			// Meeting at an endpoint is allowed. For example, a line ending on a wall's begin
			// point gives an intersection within 0.1 of that point and is ignored.
			if(_num == 1){
				if (Vector2.Distance (outPutPoint, rBeginV2) < 0.1f || Vector2.Distance (outPutPoint, rEndV2) < 0.1f || Vector2.Distance (outPutPoint, newLineBP) < 0.1f || Vector2.Distance (outPutPoint, newLineEP) < 0.1f) {
				} else {
					_intersection = true;
					break;
				}
			}

			if(!_intersection)
			{
				if(BPGUID == null && DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(rBeginV2, rEndV2, newLineBP))
				{
					_intersection = true;
					break;
				}
				if(EPGUID == null && DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(rBeginV2, rEndV2, newLineEP))
				{
					_intersection = true;
					break;
				}
			}
		}

		if (!_intersection) {
			//判断是否有点在辅助线与辅助线的上面，如有有则不出现备选点，提高效率
			foreach (RoomPointDto rPoint in ShareMethods.currentProgramData.PointList)
			{
				if(rPoint == null || rPoint.DeleteStatus == 1)
					continue;
				// The points named by BPGUID and EPGUID are the line's own ends and are excluded
				// from the on-line test.
				if(rPoint.gUID == BPGUID || rPoint.gUID == EPGUID)
					continue;

				Vector2 rPointV2 = new Vector2((float)rPoint.x, (float)rPoint.y);

				if(DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(newLineBP, newLineEP, rPointV2))
				{
					_intersection = true;
					break;
				}
			}
		}

		return _intersection;
	}

	//检查生成辅助线
	private List<ClosePathDto> checkCurPointCanClosed(RoomPointDto _newPoint)
	{
		// Builds closing suggestions from the new point to each entry in closePoints. A target
		// within 1 unit in x or in y gets a straight path, but only when the new point has a
		// previous point, that point is not the target, and the line is not blocked. Any other
		// target gets up to two L-shaped paths, through the corner (target.x, new.y) with curNum 1
		// and through (new.x, target.y) with curNum 2. The local list shadows the ClosePaths
		// field; the caller stores the result.
		List<ClosePathDto> ClosePaths = new List<ClosePathDto>();
		foreach (RoomPointDto item in DrawRoomScript.drawRoomScript.closePoints)
		{
			if(Mathf.Abs((float)item.x - (float)_newPoint.x) < 1f ||
			   Mathf.Abs((float)item.y - (float)_newPoint.y) < 1f)
			{
				//垂直的线
				RoomPointDto preRoom = null;
				ShareMethods.GetWallBeginPointByEndPoint(_newPoint, out preRoom);

				if(preRoom != null && preRoom.gUID != item.gUID )
				{
					Vector2 newVv2 = new Vector2((float)_newPoint.x, (float)_newPoint.y);
					Vector2 xiangjinV2 =  new Vector2((float)item.x, (float)item.y);
					if(!CheckNewLineIntersectionAllWall(newVv2, xiangjinV2, _newPoint.gUID, item.gUID))
					{
						ClosePathDto CPD = new ClosePathDto();
						CPD.closePoint = item;
						CPD.suggestionPoint = Vector2.zero;
						CPD.haveSuggestion = false;
						CPD.curPoint = _newPoint;
						CPD.curNum = 1;
						ClosePaths.Add(CPD);
					}
				}
			}
			else
			{
				Vector2 middle1 = new Vector2((float)item.x, (float)_newPoint.y);
				Vector2 middle2 = new Vector2((float)_newPoint.x, (float)item.y);

				// For example, new (0,0) and target (100,50) try the corners (100,0) and (0,50).
				// Each leg of the L is tested separately, and the corner end, which has no GUID,
				// is also checked for lying on a wall.
				Vector2 newV2 = new Vector2((float)_newPoint.x, (float)_newPoint.y);
				Vector2 otherV2 = new Vector2((float)item.x, (float)item.y);
				//不完全是垂直的线   -------  【】【middle1点与目标点建立辅助线】
				if(!CheckNewLineIntersectionAllWall(newV2, middle1, _newPoint.gUID, null)
				   && !CheckNewLineIntersectionAllWall(middle1, otherV2, null, item.gUID))
				{
					ClosePathDto CDP = new ClosePathDto();
					CDP.closePoint = item;
					CDP.suggestionPoint = middle1;
					CDP.haveSuggestion = true;
					CDP.curPoint = _newPoint;
					CDP.curNum = 1;
					ClosePaths.Add(CDP);
				}

				//不完全是垂直的线   -------  【】【middle2点与目标点建立辅助线】
				if(!CheckNewLineIntersectionAllWall(newV2, middle2, _newPoint.gUID, null)
				   && !CheckNewLineIntersectionAllWall(middle2, otherV2, null, item.gUID))
				{
					ClosePathDto CDP = new ClosePathDto();
					CDP.closePoint = item;
					CDP.suggestionPoint = middle2;
					CDP.haveSuggestion = true;
					CDP.curPoint = _newPoint;
					CDP.curNum = 2;
					ClosePaths.Add(CDP);
				}
			}
		}
		return ClosePaths;
	}

	public RoomPointDto  AddCenterPointByVector3(Vector3 _newP, int index, RoomPointDto _newlastPoint, RoomPointDto _newnextPoint, bool setLastPoint)
	{
		// Inserts a point into PointList right after the given index and adds up to three walls:
		// last point → new, _newlastPoint → new, and new → _newnextPoint. Each wall is added only
		// when that point exists and is live. When splitting, the last two walls replace the split
		// wall.
		RoomPointDto _nPoint = new RoomPointDto ();
		
		_nPoint.gUID = Guid.NewGuid().ToString();
		_nPoint.x = _newP.x;
		_nPoint.y = _newP.y;
		_nPoint.DeleteStatus = 0;
		
		// Insert places the point right after the point at index instead of at the end of the
		// list.
		ShareMethods.currentProgramData.PointList.Insert (index + 1, _nPoint);
		
		CreatePointGObj (_nPoint, _newP, true);
		
		List<RoomWallDto> addUndoWalls = new List<RoomWallDto>();
		if (DrawRoomScript.drawRoomScript._lastPoint != null && DrawRoomScript.drawRoomScript._lastPoint.DeleteStatus != 1) {
			RoomWallDto _nWall = new RoomWallDto ();
			_nWall.gUID = Guid.NewGuid().ToString();
			_nWall.BeginPointGUID = DrawRoomScript.drawRoomScript._lastPoint.gUID;
			_nWall.EndPointGUID = _nPoint.gUID;
			_nWall.DeleteStatus = 0;
			_nWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add (_nWall);
			addUndoWalls.Add(_nWall);
		}
		
		if (_newlastPoint != null && _newlastPoint.DeleteStatus != 1 ) {
			RoomWallDto _nWall = new RoomWallDto ();
			_nWall.gUID = Guid.NewGuid().ToString();
			_nWall.BeginPointGUID = _newlastPoint.gUID;
			_nWall.EndPointGUID = _nPoint.gUID;
			_nWall.DeleteStatus = 0;
			_nWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add (_nWall);
			addUndoWalls.Add(_nWall);
		}
		
		if (_newnextPoint != null && _newnextPoint.DeleteStatus != 1) {
			RoomWallDto _nWall = new RoomWallDto ();
			_nWall.gUID = Guid.NewGuid().ToString();
			_nWall.BeginPointGUID = _nPoint.gUID;
			_nWall.EndPointGUID = _newnextPoint.gUID;
			_nWall.DeleteStatus = 0;
			_nWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add (_nWall);
			addUndoWalls.Add(_nWall);
		}
		
		// With setLastPoint, the effect toggles. When no line is in progress, drawing continues
		// from the new point. When a line is in progress, it ends here because the wall to the new
		// point was just made. Without setLastPoint, the line always ends.
		if (setLastPoint) {
			if(DrawRoomScript.drawRoomScript._lastPoint == null){
				DrawRoomScript.drawRoomScript._lastPoint = _nPoint;
			}else{
				DrawRoomScript.drawRoomScript._lastPoint = null;
			}
		} else {
			DrawRoomScript.drawRoomScript._lastPoint = null;
		}
		
		// Same suggestion handling as in AddPointByVector3.
		if (DrawRoomScript.drawRoomScript.isAddClosePoints) {
			addClosePoints (_nPoint);
		} else {
			RefreshSuggestionClosingPath(_nPoint);
		}

		return _nPoint;
	}

	public void CreatePointGObj(RoomPointDto pointObj, Vector3 v3, bool isLocalPosition)
	{
		// Creates the point's marker under GlobalObject.points, named by the point's GUID so
		// lookups by GUID find it. A local input is placed directly. A world input is placed by
		// world position, and the resulting local x and y are written back into the point record.
		GameObject gA = NGUITools.AddChild (GlobalObject.points, DrawRoomScript.drawRoomScript.pointPrefab);
		gA.name = pointObj.gUID;
		gA.transform.localScale = new Vector3 (1f, 1f, 1f);
		gA.tag = "Point";

		
		if(isLocalPosition)
		{
			gA.transform.localPosition = new Vector3 (v3.x, v3.y, 0);
		}else
		{
			gA.transform.position = new Vector3 (v3.x, v3.y, 0);
			pointObj.x = gA.transform.localPosition.x;
			pointObj.y = gA.transform.localPosition.y;
			
		}
		// Markers sit at z −15 whatever z the input had.
		gA.transform.localPosition = new Vector3(gA.transform.localPosition.x, gA.transform.localPosition.y,-15);
		
		//增大节点的 box 碰撞区域
		if (ShareMethods.curDeviceType == MyDeviceType.Windows ||
		    ShareMethods.curDeviceType == MyDeviceType.Android) {
			// On these two device types the collider becomes 50 by 50 by 15; other types keep the
			// prefab's size.
			BoxCollider bc = gA.transform.GetComponent<BoxCollider>();
			bc.size = new Vector3(50f, 50f, 15f);
		}
		
		// While a room is being drawn, the new point takes the highlight from the previous one.
		if (DrawRoomScript.drawRoomScript.isDrawRoom) {
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null) {
				UISprite us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				us.spriteName = "hei"; 
				us.width = (int)vecSpriteSize.x;
				us.height = (int)vecSpriteSize.y;
				DrawRoomScript.drawRoomScript.gaOrigenPoint = gA;
				us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();//放大节点 几倍
				us.spriteName = "cheng";
				us.width = (int)(vecSpriteSize.x * fFangDa);
				us.height = (int)(vecSpriteSize.y * fFangDa);
			} else {
				DrawRoomScript.drawRoomScript.gaOrigenPoint = gA;
				UISprite us =  DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				us.spriteName = "cheng";
				us.width = (int)(vecSpriteSize.x * fFangDa);
				us.height = (int)(vecSpriteSize.y * fFangDa);
			}
		}	
	}

	//查询墙的长度 厚度 角度
	public void GetWallLengthThinknessAngle(RoomPointDto pointDto)
	{
		// Reports the newest wall to CSencesController as JSON. It finds the wall ending at
		// pointDto and takes its length from GetWallLength times 10. If the wall's Sprite_B label
		// text parses as an integer, that integer is used instead; for example, a label reading
		// 3200 is sent as 3200. It also sends the thickness times 10 and the line angle. A null
		// pointDto sends nothing.
		ChangeType ct = new ChangeType();
		if (pointDto != null) {
			
			RoomPointDto bPoint = null;
			ShareMethods.GetWallBeginPointByEndPoint (pointDto, out bPoint);

			RoomWallDto rw = null;
			ShareMethods.GetWallBeginAndEndPointByWall(out rw, bPoint, pointDto);

			List<Vector2> center = null;
			List<Vector2> extObjLeftV2 = null;
			List<Vector2> allVtxV2 = ShareMethods.GetWallVertexs(rw, out center, out extObjLeftV2);
			
			int length = GetWallLength(allVtxV2, bPoint, pointDto, true) * 10;

			GameObject gaw = ShareMethods.GetWallGObj(rw);
			if(gaw != null)
			{
				GameObject lineChild =  ShareMethods.GetSubGameObjectBySubName(gaw, "Sprite_B");
				if(lineChild != null)
				{
					UISprite spWall = lineChild.GetComponent<UISprite>();
					if(spWall != null)
					{
						UILabel labChild = spWall.GetComponentInChildren<UILabel>();
						if(labChild != null)
						{
							int getInt = 0;
							if(int.TryParse(labChild.text, out getInt))
							{
								length = getInt;
							}
						}
					}
				}
			}
			
			ct.paramsAry.Thickness = rw.thickness * 10;
			ct.paramsAry.length = length;
			ct.paramsAry.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
				new Vector2((float)bPoint.x, (float)bPoint.y),
				new Vector2((float)pointDto.x, (float)pointDto.y));
			
			String jsonstr = LitJson.JsonMapper.ToJson(ct);
			CSencesController.Instance.fnDrawDrawWallComplete(jsonstr);
		}
	}

	public void CreateRectRoom(Vector2 fingerPos)
	{
		// Starts a rectangle at fingerPos. Four points at the same spot and four walls (0→1, 1→2,
		// 2→3, 3→0) are added to the program data, and UpDateRectRoom then spreads them. The point
		// and wall selection markers are moved to (10000, 10000, 10000).
		GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
		GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
		if(DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count > 0)
		{
			DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
		}
		if(drawRoomFourWallList.Count > 0)
		{
			 drawRoomFourWallList.Clear();
		}

		// Snaps the start to nearby axis-aligned walls. A wall whose end x values differ by less
		// than 1 is vertical, and a press within 20 of it by GetMinDistance takes its x;
		// horizontal walls give their y the same way. For example, a vertical wall at x = 300 and
		// a press at (312, 80) start the rectangle at (300, 80).
		foreach (RoomWallDto rItem in ShareMethods.currentProgramData.WallList)
		{
			if(rItem != null&& rItem.DeleteStatus == 1)
				continue;
			
			RoomPointDto rBegin = null;
			RoomPointDto rEnd = null;
			ShareMethods.GetWallBeginAndEndPoint(rItem, out rBegin, out rEnd);
			if(rBegin != null && rEnd != null){
				Vector2 rbeginV2 = new Vector2((float)rBegin.x, (float)rBegin.y);
				Vector2 rEndV2 = new Vector2((float)rEnd.x, (float)rEnd.y);
				
				if(Mathf.Abs(rbeginV2.x - rEndV2.x) < 1)
				{
					if(DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(rbeginV2, rEndV2, fingerPos) < 20)
					{
						fingerPos = new Vector2((float)rbeginV2.x, fingerPos.y);
					}
					
				}
				if(Mathf.Abs(rbeginV2.y - rEndV2.y) < 1)
				{
					if(DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(rbeginV2, rEndV2, fingerPos) < 20)
					{
						fingerPos = new Vector2(fingerPos.x, rbeginV2.y);
					}
				}
			}
		}
		

		Vector3 DrawBeginPoint = new Vector3(fingerPos.x, fingerPos.y, 0);
		DrawRoomScript.drawRoomScript.drawRoomBeginPoint = fingerPos;

		// All four records and markers start at the same spot; UpDateRectRoom moves them apart.
		for (int i = 0; i < 4; i++)
		{
			RoomPointDto _nPoint = new RoomPointDto ();
			_nPoint.gUID = Guid.NewGuid().ToString();
			_nPoint.x = DrawBeginPoint.x;
			_nPoint.y = DrawBeginPoint.y;
			_nPoint.DeleteStatus = 0;
			
			CreatePointGObj(_nPoint, DrawBeginPoint, true);
			DrawRoomScript.drawRoomScript.drawRoomFourPointList.Add(_nPoint);
			ShareMethods.currentProgramData.PointList.Add (_nPoint);
		}

		// The last wall wraps from point 3 back to point 0, closing the rectangle.
		for (int i = 0; i < DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count; i++)
		{
			int curI = i;
			int nextI = i+1;
			if(i == (DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count - 1))
			{
				nextI = 0;
			}

			RoomWallDto _nWall = new RoomWallDto ();
			_nWall.gUID = Guid.NewGuid().ToString();
			_nWall.BeginPointGUID = DrawRoomScript.drawRoomScript.drawRoomFourPointList[curI].gUID;
			_nWall.EndPointGUID = DrawRoomScript.drawRoomScript.drawRoomFourPointList[nextI].gUID;
			_nWall.DeleteStatus = 0;
			_nWall.thickness = ShareMethods.lineWidth;

			drawRoomFourWallList.Add(_nWall);
			ShareMethods.currentProgramData.WallList.Add (_nWall);
		}


	}

	public void UpDateRectRoom()
	{
		// Moves the rectangle's corners to follow the cursor, after snapping the cursor to
		// existing walls. Corner 0 stays at the start, corner 1 takes the cursor x, corner 2 the
		// cursor, and corner 3 the cursor y. For example, start (0,0) and cursor (200,100) give
		// (0,0), (200,0), (200,100), (0,100). Walls are redrawn with both reload flags false, so
		// no 3D walls or room detection happen while dragging.
		Vector3 newPosition = GlobalObject.points.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.followMouseGObj.transform.position);

		foreach (RoomWallDto item in drawRoomFourWallList)
		{
			if(item == null || item.DeleteStatus == 1)
				continue;
			
			RoomPointDto DrawPointBeginPoint = null;
			RoomPointDto DrawPointEndPoint = null;
			ShareMethods.GetWallBeginAndEndPoint(item, out DrawPointBeginPoint, out DrawPointEndPoint);

			if(DrawPointBeginPoint == null || DrawPointEndPoint == null)
				continue;

			// For each rectangle wall and each other live wall, the cursor x snaps to that wall's
			// begin x when three things hold: both endpoint pairs are within overlapDifference in
			// x, the cursor's perpendicular foot on the wall is within 80 in x, and the y spans
			// overlap. The next block does the same for y.
			foreach (RoomWallDto wItem in ShareMethods.currentProgramData.WallList)
			{
				if(wItem == null)
					continue;
				if(wItem.DeleteStatus != 1 && wItem.gUID != item.gUID)
				{
					RoomPointDto rBegin = null;
					RoomPointDto rEnd = null;
					ShareMethods.GetWallBeginAndEndPoint(wItem, out rBegin, out rEnd);
					
					if(rBegin != null && rEnd != null)
					{
						
						bool isInter = false;
						Vector2 intersectP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)rBegin.x,(float)rBegin.y),new Vector2((float)rEnd.x,(float)rEnd.y), newPosition, out isInter);
						
						// For example, take a side from (195,0) to (195,100) next to a wall from
						// (200,−50) to (200,50), with the cursor at (195,100). The x gaps of 5 and
						// 5 are below 20, the foot (200,100) is 5 away, and 0 lies inside −50..50,
						// so the cursor x becomes 200.
						if ((Mathf.Abs((float)(DrawPointBeginPoint.x - rBegin.x))<  overlapDifference &&Mathf.Abs((float)(DrawPointEndPoint.x - rEnd.x)) < overlapDifference)) {
							if(Mathf.Abs(intersectP.x -newPosition.x) <overlapDifference*4)
							{
								if(((DrawPointBeginPoint.y > rBegin.y && DrawPointBeginPoint.y < rEnd.y)||(DrawPointBeginPoint.y < rBegin.y && DrawPointBeginPoint.y > rEnd.y))|| 
								   ((DrawPointEndPoint.y > rBegin.y && DrawPointEndPoint.y < rEnd.y)|| (DrawPointEndPoint.y < rBegin.y && DrawPointEndPoint.y > rEnd.y))||
								   ((rBegin.y > DrawPointBeginPoint.y && rBegin.y < DrawPointEndPoint.y) || (rBegin.y < DrawPointBeginPoint.y && rBegin.y > DrawPointEndPoint.y) || 
								    (rEnd.y > DrawPointBeginPoint.y && rEnd.y < DrawPointEndPoint.y) || (rEnd.y < DrawPointBeginPoint.y && rEnd.y > DrawPointEndPoint.y)))
								{
									newPosition.x = (float)rBegin.x;
								}
							}
							
						}
						
						if ((Mathf.Abs((float)(DrawPointBeginPoint.y - rBegin.y))<  overlapDifference &&Mathf.Abs((float)(DrawPointEndPoint.y - rEnd.y)) < overlapDifference)) {
							if(Mathf.Abs(intersectP.y -newPosition.y) <overlapDifference*4)
							{
								if(((DrawPointBeginPoint.x > rBegin.x && DrawPointBeginPoint.x < rEnd.x)||(DrawPointBeginPoint.x < rBegin.x && DrawPointBeginPoint.x > rEnd.x))|| 
								   ((DrawPointEndPoint.x > rBegin.x && DrawPointEndPoint.x < rEnd.x)|| (DrawPointEndPoint.x < rBegin.x && DrawPointEndPoint.x > rEnd.x))||
								   ((rBegin.x > DrawPointBeginPoint.x && rBegin.x < DrawPointEndPoint.x) || (rBegin.x < DrawPointBeginPoint.x && rBegin.x > DrawPointEndPoint.x) || 
								    (rEnd.x > DrawPointBeginPoint.x && rEnd.x < DrawPointEndPoint.x) || (rEnd.x < DrawPointBeginPoint.x && rEnd.x > DrawPointEndPoint.x)))
								{
									newPosition.y = (float)rBegin.y;
								}
							}
						}
					}
				}
			}
		}

		for (int i = 0; i < DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count; i++)
		{
			RoomPointDto item = DrawRoomScript.drawRoomScript.drawRoomFourPointList[i];
			if(item == null || item.DeleteStatus == 1)
				continue;

			float xPosition = 0;
			float yPosition = 0;
			switch(i)
			{
			case 0:
				xPosition = DrawRoomScript.drawRoomScript.drawRoomBeginPoint.x;
				yPosition = DrawRoomScript.drawRoomScript.drawRoomBeginPoint.y;
				break;
			case 1:
				xPosition = newPosition.x;
				yPosition = DrawRoomScript.drawRoomScript.drawRoomBeginPoint.y;
				break;
			case 2:
				xPosition = newPosition.x;
				yPosition = newPosition.y;
				break;
			case 3:
				xPosition = DrawRoomScript.drawRoomScript.drawRoomBeginPoint.x;
				yPosition = newPosition.y;
				break;
			}

			item.x = xPosition;
			item.y = yPosition;

			// Markers keep their z; only x and y follow the corner.
			GameObject g = ShareMethods.GetPointGObj(item);
			if(g != null)
				g.transform.localPosition = new Vector3(xPosition, yPosition, g.transform.localPosition.z);
		}
		ReloadAllWall (false, false, drawRoomFourWallList);
	}

	public void EndRectRoom()
	{
		// Finishes the rectangle. A rectangle that is too small has its points and walls hidden
		// and marked deleted. Otherwise, corners near existing points are merged into them, and
		// existing walls lying along a side are cut out and replaced by a chain through all the
		// endpoints. The room is then checked against other rooms, an undo entry is made, walls
		// and rooms are rebuilt, and the new room is selected. Nothing happens if no rectangle was
		// started.
		ShareMethods.shareMethods.AddLogStrMessage ("EndRectRoom begin");
		List<string> delWalls = new List<string> ();   // 封装矩形墙
		_lastRoomGuid = string.Empty;
		if (DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count > 0) {
			List<RoomPointDto> curPoints= new List<RoomPointDto>();
			List<RoomPointDto> newPoints = new List<RoomPointDto>();
			//判断区域大小
			if(Mathf.Abs((float)(DrawRoomScript.drawRoomScript.drawRoomFourPointList[0].x -DrawRoomScript.drawRoomScript.drawRoomFourPointList[1].x))<rectRoomMin
			   || Mathf.Abs((float)(DrawRoomScript.drawRoomScript.drawRoomFourPointList[1].y -DrawRoomScript.drawRoomScript.drawRoomFourPointList[2].y))<rectRoomMin)
			{
				// The discarded records stay in the lists with DeleteStatus 1, and the reload that
				// follows hides their walls.
				foreach (RoomPointDto fItem in DrawRoomScript.drawRoomScript.drawRoomFourPointList)
				{
					RoomPointDto fP = ShareMethods.GetPointDataByGUID(fItem.gUID);
					
					if(fP != null)
					{
						GameObject gF = ShareMethods.GetPointGObj(fP);
						if(gF != null)
						{
							gF.SetActive(false);
						}
						fP.DeleteStatus = 1;

					}
				}

				foreach (RoomWallDto w_item in drawRoomFourWallList)
				{
					RoomWallDto newW = ShareMethods.GetWallDataByGUID(w_item.gUID);
					if(newW == null)
						continue;

					GameObject gw = ShareMethods.GetWallGObj(newW);
					if(gw != null)
					{
						gw.SetActive(false);
					}
					newW.DeleteStatus = 1;
				}

				ReloadAllWall(true, true, drawRoomFourWallList);
				DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
			}else
			{
				List<RoomWallDto> flooorWallLists = new List<RoomWallDto>();

				// Goes false when the rectangle reuses a point or wall that belongs to an existing
				// room. CheckNewRoomIsInOtherRoom looks for overlap only while it is still true.
				bool _isNoPointInOtherRoom = true;
				// Merging: a corner for which DistanceLine to a live existing point is below
				// overlapDifference is marked deleted, and every wall starting or ending at it is
				// moved onto the existing point. The existing point is added to newPoints for the
				// room lookup at the end.
				foreach (RoomPointDto fItem in DrawRoomScript.drawRoomScript.drawRoomFourPointList)
				{
					foreach (RoomPointDto pIltem in ShareMethods.currentProgramData.PointList)
					{
						if(pIltem.DeleteStatus == 1)
							continue;
						if(fItem.gUID != pIltem.gUID)
						{
							if(DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2((float)fItem.x, (float)fItem.y) , new Vector2((float)pIltem.x, (float)pIltem.y)) < overlapDifference)
							{
								//先找到和这个点有关的墙
								List<RoomWallDto> outBeWall = null;
								List<RoomWallDto> outEnWall = null;
								ShareMethods.GetWallsByPoint(fItem, out outBeWall, out outEnWall);

								//删除多余点
								GameObject fGObj = ShareMethods.GetPointGObj(fItem);
								if(fGObj!=null)
								{
									fGObj.SetActive(false);
								}
								fItem.DeleteStatus = 1;

								//把删除点的墙,转换到以前的点上
								foreach (RoomWallDto _BWItem in outBeWall)
								{
									_BWItem.BeginPointGUID = pIltem.gUID;
								}

								foreach (RoomWallDto _EWItem in outEnWall)
								{
									_EWItem.EndPointGUID = pIltem.gUID;
								}
								
								newPoints.Add(pIltem);

								if(ShareMethods.GetPointInRoomInter(pIltem.gUID))
									_isNoPointInOtherRoom = false;
							}
						}
					}
				}  //矩形点 删除辅助
				
				// Walls are refreshed once the rewiring is done, before the overlap checks read
				// their ends.
				ShareMethods.RefreshAllWall();
				List<RoomWallDto> yLinkLists = new List<RoomWallDto>();

				foreach (RoomWallDto item in drawRoomFourWallList)
				{
					RoomPointDto DrawPointBeginPoint = null;
					RoomPointDto DrawPointEndPoint = null;
					ShareMethods.GetWallBeginAndEndPoint(item, out DrawPointBeginPoint, out DrawPointEndPoint);
					
					if(DrawPointBeginPoint == null || DrawPointEndPoint == null)
						continue;
					

					List<RoomPointDto> overlapWallLeftPoints = new List<RoomPointDto>();  //重合辅助墙需要创建的新墙集合
					List<RoomPointDto> overlapWallRightPoints = new List<RoomPointDto>();
					// An existing live wall overlaps a side when both endpoint pairs are within
					// overlapDifference on x (vertical, marked 1) or on y (horizontal, marked 2),
					// and their spans overlap or coincide. If both hold, 2 is kept because it is
					// assigned last. For example, side (0,0)→(0,100) and wall (5,50)→(5,200) have
					// x gaps of 5 and 5, and 100 lies between 50 and 200, so the mark is 1.
					foreach (RoomWallDto wItem in ShareMethods.currentProgramData.WallList)		
					{		// 吸附墙 listLines
						if(wItem.DeleteStatus != 1 && wItem.gUID != item.gUID)
						{
							RoomPointDto rBegin = null;
							RoomPointDto rEnd = null;
							ShareMethods.GetWallBeginAndEndPoint(wItem, out rBegin, out rEnd);
							
							if(rBegin != null)
							{
								int overlapWall = 0;  //需要删除的墙标记 ， 1： 竖向吸附墙     ２： 横向吸附墙
								if ((Mathf.Abs((float)(DrawPointBeginPoint.x - rBegin.x))<  overlapDifference &&Mathf.Abs((float)(DrawPointEndPoint.x - rEnd.x)) < overlapDifference)) {
							    if(((DrawPointBeginPoint.y > rBegin.y && DrawPointBeginPoint.y < rEnd.y)||(DrawPointBeginPoint.y < rBegin.y && DrawPointBeginPoint.y > rEnd.y))|| 
							       ((DrawPointEndPoint.y > rBegin.y && DrawPointEndPoint.y < rEnd.y)|| (DrawPointEndPoint.y < rBegin.y && DrawPointEndPoint.y > rEnd.y))||
							       ((rBegin.y > DrawPointBeginPoint.y && rBegin.y < DrawPointEndPoint.y) || (rBegin.y < DrawPointBeginPoint.y && rBegin.y > DrawPointEndPoint.y) || 
							       (rEnd.y > DrawPointBeginPoint.y && rEnd.y < DrawPointEndPoint.y) || (rEnd.y < DrawPointBeginPoint.y && rEnd.y > DrawPointEndPoint.y) || (DrawPointBeginPoint.y == rBegin.y && DrawPointEndPoint.y == rEnd.y) || (DrawPointBeginPoint.y == rEnd.y && DrawPointEndPoint.y == rBegin.y)))
										{
												overlapWall = 1;
										}
								}
								
								if ((Mathf.Abs((float)(DrawPointBeginPoint.y - rBegin.y))<  overlapDifference &&Mathf.Abs((float)(DrawPointEndPoint.y - rEnd.y)) < overlapDifference)) {
									if( ((DrawPointBeginPoint.x > rBegin.x && DrawPointBeginPoint.x < rEnd.x)||(DrawPointBeginPoint.x < rBegin.x && DrawPointBeginPoint.x > rEnd.x))|| 
								   ((DrawPointEndPoint.x > rBegin.x && DrawPointEndPoint.x < rEnd.x)|| (DrawPointEndPoint.x < rBegin.x && DrawPointEndPoint.x > rEnd.x))||
								   ((rBegin.x > DrawPointBeginPoint.x && rBegin.x < DrawPointEndPoint.x) || (rBegin.x < DrawPointBeginPoint.x && rBegin.x > DrawPointEndPoint.x) || 
								   (rEnd.x > DrawPointBeginPoint.x && rEnd.x < DrawPointEndPoint.x) || (rEnd.x < DrawPointBeginPoint.x && rEnd.x > DrawPointEndPoint.x) || (DrawPointBeginPoint.x == rBegin.x && DrawPointEndPoint.x == rEnd.x) || (DrawPointBeginPoint.x == rEnd.x && DrawPointEndPoint.x == rBegin.x)))
										{
												overlapWall = 2;
										}
								}
								
								// An overlapped wall is hidden and marked deleted, and it loses
								// its attached items and any product whose wallGUID contains its
								// GUID. Its two ends and the side's two ends are kept to build the
								// replacement chain.
								if(overlapWall == 1)  //需要删除的竖向吸附墙
									{
										if(ShareMethods.GetWallInRoomInter(wItem.gUID))
											_isNoPointInOtherRoom = false;
									
										delWalls.Add(wItem.gUID);
										GameObject gW = ShareMethods.GetWallGObj(wItem);
										if(gW != null)
										{
											gW.SetActive(false);
										}
										foreach (YaoXianDto yaoXian in wItem.YaoXianList)
										{
											DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian);
										}
										wItem.DeleteStatus = 1;
										flooorWallLists.Add(wItem);
										//墙移动上圆柱解决方案
										foreach (RoomProductDto RoomProductItem in ShareMethods.currentProgramData.RoomProductDtoList)
										{
											if(RoomProductItem.wallGUID != null && RoomProductItem.wallGUID.Length > 0 )
											{
												if(RoomProductItem.wallGUID.Contains(wItem.gUID))
											     {
											       RoomProductItem.DeleteStatus = 1;
									          	GameObject pObj = ShareMethods.GetProduct3DGObj(RoomProductItem.gUID);
												      if(pObj != null)
												      	pObj.SetActive(false);
											     }
											}

										}
										/* 删除wall上面的家具*/
										
										
										overlapWallRightPoints.Add(DrawPointBeginPoint);
										overlapWallRightPoints.Add(DrawPointEndPoint);
										overlapWallRightPoints.Add(rBegin);
										overlapWallRightPoints.Add(rEnd);

									}
									
									if(overlapWall == 2)    //需要删除的横向吸附墙
									{	if(ShareMethods.GetWallInRoomInter(wItem.gUID))
											_isNoPointInOtherRoom = false;
										
										delWalls.Add(wItem.gUID);
										GameObject gW = ShareMethods.GetWallGObj(wItem);
										if(gW != null)
										{
											gW.SetActive(false);
										}
										foreach (YaoXianDto yaoXian in wItem.YaoXianList)
										{
											DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian);
										}
										wItem.DeleteStatus = 1;
										flooorWallLists.Add(wItem);
										//墙移动上圆柱解决方案
										foreach (RoomProductDto RoomProductItem in ShareMethods.currentProgramData.RoomProductDtoList)
										{
											if(RoomProductItem.wallGUID != null && RoomProductItem.wallGUID.Contains(wItem.gUID))
											{
												RoomProductItem.DeleteStatus = 1;
												GameObject pObj = ShareMethods.GetProduct3DGObj(RoomProductItem.gUID);
												if(pObj != null)
													pObj.SetActive(false);
											}
										}
										/* 删除wall上面的家具*/
										overlapWallLeftPoints.Add(DrawPointBeginPoint);
										overlapWallLeftPoints.Add(DrawPointEndPoint);
										overlapWallLeftPoints.Add(rBegin);
										overlapWallLeftPoints.Add(rEnd);
									}

								}
							}
						}		//判断墙的完毕

						// If any wall overlapped, the rectangle side is deleted too, and the
						// chains built next replace both. Vertical overlaps are chained in order
						// of y and horizontal ones in order of x.
						if(overlapWallLeftPoints.Count > 0 || overlapWallRightPoints.Count > 0)
						{
							GameObject gA= ShareMethods.GetWallGObj(item);
							if(gA != null)
							{
								gA.SetActive(false);
							}
							item.DeleteStatus = 1;
							
						}
						if(overlapWallLeftPoints.Count>0)
						{
							yLinkLists.AddRange(OverlapPointSortCreateWall(overlapWallLeftPoints, 2));
						}
						if(overlapWallRightPoints.Count>0)
						{
							yLinkLists.AddRange(OverlapPointSortCreateWall(overlapWallRightPoints, 1));
						}
				}
				
				//填充矩形的墙，把新建的墙加上
				List<RoomWallDto> _tmpA = new List<RoomWallDto>();

				// Chains from different sides can repeat the same pair of points, so only the
				// first wall for each unordered pair is kept.
				foreach (RoomWallDto bx_item in yLinkLists)
				{
					int has = 0;
					foreach (RoomWallDto deb_item in _tmpA)
					{
						if((bx_item.BeginPointGUID == deb_item.BeginPointGUID && bx_item.EndPointGUID == deb_item.EndPointGUID)
						   || (bx_item.BeginPointGUID == deb_item.EndPointGUID && bx_item.EndPointGUID == deb_item.BeginPointGUID))
						{
							has ++;
						}
					}
					if(has == 0)
					{
						_tmpA.Add(bx_item);
					}
				}

				// When overlap is found, CheckNewRoomIsInOtherRoom hides and deletes the
				// rectangle's last wall and reloads the rectangle walls before this method
				// continues.
				CheckNewRoomIsInOtherRoom (DrawRoomScript.drawRoomScript.drawRoomFourPointList, drawRoomFourWallList, _isNoPointInOtherRoom);
				
				// Replacement walls enter WallList only now, after the overlap check has run on
				// the rectangle's own walls.
				ShareMethods.currentProgramData.WallList.AddRange(_tmpA);
				//创建地面使用的墙
				List<RoomWallDto> FloorWallLists = new List<RoomWallDto> ();
				foreach (RoomWallDto item in drawRoomFourWallList)
				{
					if(item.DeleteStatus != 1)
						FloorWallLists.Add(item);
				}
				if(_tmpA.Count > 0)
				{
					FloorWallLists.AddRange(_tmpA);
				}

				foreach (RoomPointDto item in DrawRoomScript.drawRoomScript.drawRoomFourPointList)
				{
					if(item.DeleteStatus != 1)
					{
						curPoints.Add(item);
						newPoints.Add(item);
					}
				}
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRectRoom, null, null, 
				                                                            null, null, null, null, null, curPoints, null, FloorWallLists, flooorWallLists, null,
				                                                            null, null, null, null, null, null, null,null, null,null);

				CSencesController.Instance.fnTwoClickCloseIOSUI("2"); 

				if (DrawRoomScript.drawRoomScript.recordRoomNumber == 0) { 			// 首次识别房间
					CSencesController.Instance.fnFristCreateRoomDont ();
					DrawRoomScript.drawRoomScript.recordRoomNumber++;
				}	
			

				List<RoomWallDto> getDraw = new List<RoomWallDto>();
				getDraw.AddRange(flooorWallLists);
				getDraw.AddRange(FloorWallLists);

				// Reloading the removed and new walls together also runs CycleAllLine, which
				// builds the room. The room is then found from newPoints, made current and
				// selected, and the camera target is set from all points.
				ReloadAllWall(true, true, getDraw);
				_lastRoomGuid = ShareMethods.GetPointWhetherTheCurrentRoom(newPoints);
				ShareMethods.currentClickRoomGUID = _lastRoomGuid;
				DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
			
				DrawRoomScript.drawRoomScript.EndDrawRectRoomMessage();
				DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();

				RoomDto lastRoom = ShareMethods.GetRoomDtoDataByGUID(_lastRoomGuid);
				DrawRoomScript.drawRoomScript.UnselectedRoom();
				GameObject lastFloor = ShareMethods.GetFloorGObj(_lastRoomGuid);
				DrawRoomScript.drawRoomScript.currentChooseRoom = lastFloor;
				DrawRoomScript.drawRoomScript.TapSelectRoom(lastRoom);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("EndRectRoom end");
	}

	public List<RoomWallDto> OverlapPointSortCreateWall(List<RoomPointDto> overlapWallPoints, int index)
	{
		//去掉相同的点
		List<RoomPointDto> noSamePoint = new List<RoomPointDto>();

		// Turns the endpoints gathered along one side into a chain of walls. Duplicates by GUID
		// are removed, the points are sorted by descending y when index is 1 and by descending x
		// otherwise, and each neighbouring pair becomes a wall, so n points give n − 1 walls. For
		// example, y values 50, 200, 0, 100 sort to 200, 100, 50, 0 and give walls 200→100,
		// 100→50, 50→0. The walls are returned, not added to WallList.
		foreach (RoomPointDto item in overlapWallPoints)
		{
			int hasSamePoint = 0;
			foreach (RoomPointDto item1 in noSamePoint)
			{
				if(item1.gUID == item.gUID)
				{
					hasSamePoint ++;
				}
			}
			if(hasSamePoint == 0)
			{
				noSamePoint.Add(item);
			}
		}

		
		if(index == 1)
		{
			// Bubble sort: the inner bound shrinks with each pass, and the i + 1 check stops a
			// read past the end on the first pass.
			for (int j = 0; j < noSamePoint.Count; j++) {         	   //点的排序
				for (int i = 0; i < noSamePoint.Count - j; i++) {
					if(i + 1 == noSamePoint.Count)
						continue;
					if(noSamePoint[i].y < noSamePoint[i+1].y){
						RoomPointDto pPoint = noSamePoint[i];
						noSamePoint[i] = noSamePoint[i+1];
						noSamePoint[i+1] = pPoint;
					}
				}
			}
		}else
		{
			for (int j = 0; j < noSamePoint.Count; j++) {         	   //点的排序
				for (int i = 0; i < noSamePoint.Count - j; i++) {
					if(i + 1 == noSamePoint.Count)
						continue;
					if(noSamePoint[i].x < noSamePoint[i+1].x){
						RoomPointDto pPoint = noSamePoint[i];
						noSamePoint[i] = noSamePoint[i+1];
						noSamePoint[i+1] = pPoint;
					}
				}
			}
		}
		
		List<RoomWallDto> wallLists = new List<RoomWallDto>();
		for (int j = 0; j < noSamePoint.Count; j++) {
			
			if(j==noSamePoint.Count-1)
				continue;
			int curJ = j;
			int nextJ = j+1;
			RoomWallDto rw = new RoomWallDto();
			rw.gUID = Guid.NewGuid().ToString();
			rw.BeginPointGUID = noSamePoint[curJ].gUID;
			rw.EndPointGUID = noSamePoint[nextJ].gUID;
			rw.DeleteStatus = 0;
			rw.thickness = ShareMethods.lineWidth;
			wallLists.Add(rw);
		}
		return wallLists;
	}

	public int GetWallLength(List<Vector2> v2, RoomPointDto beginP, RoomPointDto endP, bool isClockwise)
	{
		// Returns the length rounded up; for example, 123.2 becomes 124. For CenterWall it is the
		// distance between the two points. For the other marking types it is measured between
		// vertices of v2, the outline from GetWallVertexs, choosing indices by which side is
		// wanted and by whether each end meets more than two walls; each such end shifts the
		// indices by one.
		float length = 0;

		List<RoomWallDto> beginWalls = null;
		List<RoomWallDto> endWalls = null;
		
		ShareMethods.GetWallsByPoint (beginP, out beginWalls,out endWalls);
		int beginWCount = beginWalls.Count + endWalls.Count;

		ShareMethods.GetWallsByPoint (endP, out beginWalls,out endWalls);
		int endWCount = beginWalls.Count + endWalls.Count;

		if (wallMarkingLineType == DrawRoomScript.WallMarkingLine.CenterWall) {
			length = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2((float)beginP.x, (float)beginP.y),new Vector2((float)endP.x, (float)endP.y));
		} else {
			bool isbigData = true;
			if (wallMarkingLineType == DrawRoomScript.WallMarkingLine.ExteriorWall) {
				if(isClockwise)
				{
					isbigData = true;
				}else
				{
					isbigData = false;
				}
			} else {
				if(isClockwise)
				{
					isbigData = false;
				}else
				{
					isbigData = true;
				}
			}
			
			// ExteriorWall with isClockwise, or any other non-centre type without it, measures
			// from v2[0] to v2[3], v2[4] or v2[5]. The remaining combinations measure v2[1]–v2[2],
			// or v2[2]–v2[3] when the begin point meets more than two walls.
			if (isbigData) {
				Vector2 ePoint = v2[0];
				Vector2 sPoint = new Vector2 (0f, 0f);
				if (endWCount > 2) {
					if (beginWCount > 2) { //判断开始 和结束的点 
						sPoint = v2 [5];
					} else {
						sPoint = v2 [4];
					}
				} else {
					if (beginWCount > 2) {
						sPoint = v2 [4];
					} else {
						sPoint = v2 [3];
					}
				}
				
				length = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(ePoint ,sPoint );
			} else {
				Vector2 sPoint = new Vector2 (0f, 0f);
				Vector2 ePoint = new Vector2 (0f, 0f);
				if (beginWCount > 2) {
					sPoint = v2 [2];
					ePoint = v2 [3];
				} else {
					sPoint = v2 [1];
					ePoint = v2 [2];
				}
				length = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(sPoint ,ePoint );
			}
		}

		return (int)Mathf.Ceil(length);
	}


	public void ReloadAllWall(bool isCreate3DWall , bool isCycleAllLine, List<RoomWallDto> changeWalls)
	{
		// Redraws the given walls. Live walls are reactivated, and CreateWallGObj rebuilds their
		// outline mesh, label and hit box. A deleted wall that has a 2D object is hidden, along
		// with the first 3D wall whose name contains its GUID. With isCycleAllLine, room detection
		// then runs over the whole WallList and the marking lines are refreshed. Null entries are
		// skipped.
		List<RoomWallDto> exceptWallByBool = new List<RoomWallDto>();
		// Passed to CycleAllLine as isChange. Because it is false here, the floors-only shortcut
		// there depends only on the drag flags.
		bool isMoveWallORPoint = false;
		
		foreach (RoomWallDto walls in changeWalls)
		{
			if(walls == null)
				continue;
			
			GameObject gWGO = ShareMethods.GetWallGObj(walls);
			if(walls.DeleteStatus != 1)
			{
				
				List<Vector2> center = null;
				List<Vector2> extObjLeftV2 = null;
				if(gWGO != null)
					gWGO.SetActive(true);
				List<Vector2> allVtxV2 = ShareMethods.GetWallVertexs(walls, out center, out extObjLeftV2);
				
				CreateWallGObj(gWGO, walls.gUID, allVtxV2, isCreate3DWall, center, extObjLeftV2 , isCycleAllLine);
			}
			else if(walls.DeleteStatus == 1 && gWGO != null)
			{
				if(gWGO != null)
					gWGO.SetActive(false);
				foreach (GameObject item in  CHouse3D.all3DWallParent) {
					if(item != null){
						if (item.name.Contains(walls.gUID) ) {
							item.SetActive(false);
							break;
						} 
					}
				}
			}
		}
		
		if(isCycleAllLine)
		{
			if(DrawRoomScript.drawRoomScript.facsimileState)
				DrawRoomScript.drawRoomScript.SetWallOrPointColor("show");
			CycleAllLine (ShareMethods.currentProgramData.WallList, isCreate3DWall, isMoveWallORPoint);
			DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();		
		}
	}

	public void CreateWallGObj(GameObject wallGObj, string GUID, List<Vector2> v2, bool isCreate3DWall, List<Vector2> bl, List<Vector2> el, bool isCycleAllLine)
	{
		// Builds or updates the 2D wall from its outline v2: a triangulated mesh at z −8 under
		// GlobalObject.lines, a length label along the wall, and a BOX widget sized to the wall.
		// When every vertex of the existing mesh lies within 0.01 of some vertex in v2, the 2D
		// part is left as it is and the 3D step receives isChange true. A missing bl or el, an
		// unknown GUID, missing end points, or a length under 1 stop it early.
		if (v2 != null && v2.Count > 0)
		{
			if(bl ==null || el == null){
				return;
			}

			bool isChange = false;
			if(wallGObj != null)
			{
				int tongji = 0;
				MeshFilter mfw = wallGObj.GetComponent<MeshFilter>();
				if(mfw!= null && mfw.mesh != null && mfw.mesh.vertices != null && mfw.mesh.vertices.Length > 0)
				{
					foreach (Vector3 tfvW in mfw.mesh.vertices)
					{
						foreach (Vector2 vtV2 in v2)
						{
							if(Vector2.Distance(vtV2, new Vector2(tfvW.x, tfvW.y)) < 0.01f)
							{
								tongji ++;
								break;
							}
						}
					}
					
					if(tongji == mfw.mesh.vertices.Length)
					{
						isChange = true;
					}
				}
			}

			RoomWallDto walls = ShareMethods.GetWallDataByGUID(GUID);
			if(walls==null){
				return;
			}
			if(!isChange)
			{
				RoomPointDto beginPoint = null;
				RoomPointDto endPoint = null;
				ShareMethods.GetWallBeginAndEndPoint(walls, out beginPoint, out endPoint);
				if(beginPoint == null || endPoint == null)
					return;
				
				// dis is the floored distance, so 0.8 gives 0 and the wall is skipped. It is then
				// replaced by the rounded-up value from GetWallLength, which is used for the label
				// and the widths.
				int dis =    Mathf.FloorToInt((DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2((float)beginPoint.x,(float)beginPoint.y), new Vector2((float)endPoint.x,(float)endPoint.y))*1));
				if(dis<1)
				{
					return;
				}
				dis = GetWallLength(v2, beginPoint, endPoint, true);
				
				GameObject WallObj = null;
				if (wallGObj == null) {
					WallObj = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
					WallObj.name = GUID;
					WallObj.tag = "Wall";
				} else {
					WallObj = wallGObj;
				}
				
				WallObj.transform.localPosition = new Vector3(0, 0 ,-8);
				
				MeshFilter b_MeshFilter_A = WallObj.GetComponent<MeshFilter>();
				Mesh b_Mesh_A = b_MeshFilter_A.mesh;
				b_Mesh_A.Clear();
				MeshRenderer b_MeshRen_A = WallObj.GetComponent<MeshRenderer>();
				
				
				// UVs stay all zero; only the positions and the triangles from TriangulatePolygon
				// are set.
				Vector3[] b_vertices_A = new Vector3[v2.Count];
				Vector2[] b_uvs_A = new Vector2[v2.Count];
				int[] b_triangles_ABCD = new int[0];
				b_triangles_ABCD = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon (v2.ToArray());
				for (int i = 0; i < b_vertices_A.Length; i++) {
					b_vertices_A [i].x = v2 [i].x;
					b_vertices_A [i].y = v2 [i].y;
					b_vertices_A [i].z = 0;
				}
				b_Mesh_A.vertices = b_vertices_A;
				b_Mesh_A.uv = b_uvs_A;
				b_Mesh_A.triangles = b_triangles_ABCD;
				b_Mesh_A.RecalculateNormals();

				// The label and the box are rotated by the line angle plus 180 degrees.
				float anglew = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y)) + 180f;

				//创建中线
				Vector3 vector3Pos = (Vector3)DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y));
				
				vector3Pos = new Vector3(vector3Pos.x, vector3Pos.y, -15f);

				if(!float.IsNaN(vector3Pos.x) && !float.IsNaN(vector3Pos.y))
				{
					//获得缩放系数
					float scaleValue = 1.0f / GlobalObject.houseAnchor.transform.localScale.x;

					GameObject spriteA = null;
					GameObject spriteB = null;
					GameObject box = null;

					for (int i = 0; i < WallObj.transform.childCount; i++)
					{
						GameObject go = WallObj.transform.GetChild(i).gameObject;
						if(go.name == "Sprite_A")
						{
							spriteA = go;
						}else if(go.name == "Sprite_B")
						{
							spriteB = go;
						}else if(go.name == "BOX")
						{
							box = go;
						}

						if(spriteA!= null && spriteB != null && box != null)
							break;
					}

					// The label sprite is briefly moved under GlobalObject.lines so its position
					// and rotation are set in that space, then moved back under the wall object.
					UISprite spA = spriteB.GetComponent<UISprite>();
					
					spA.transform.parent = GlobalObject.lines.transform;
					spA.transform.localPosition = vector3Pos;
					spA.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, anglew));
					spA.GetComponentInChildren<UIWidget>().width = dis;
					spA.transform.parent = WallObj.transform;

					//标注点位置移动		
					if (isCycleAllLine){
						// Places the label on one side of the wall. getp gives four points 30
						// units off the wall line. The label moves to the midpoint of the last two
						// when TriangleInPolygonOuterOther is true for it, and back to the centre
						// when it is true for the midpoint of the first two. Each live room is
						// tested in turn, so later rooms override earlier ones.
						Vector2[] insideMarkingLabelLine = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y), 30f);
						Vector2 outSideLine = (insideMarkingLabelLine[0] + insideMarkingLabelLine[1]) / 2;
						Vector2 insideLine = (insideMarkingLabelLine[3] + insideMarkingLabelLine[2]) / 2;

						if(ShareMethods.currentProgramData.RoomList.Count > 0){
							foreach (RoomDto item in ShareMethods.currentProgramData.RoomList) {
							if(item.DeleteStatus == 1)
								continue;
							if(ShareMethods.TriangleInPolygonOuterOther (item.WallGUIDList, insideLine)) {
								spA.transform.localPosition = new Vector3 (insideLine.x, insideLine.y, -5f);
							}
							if(ShareMethods.TriangleInPolygonOuterOther (item.WallGUIDList, outSideLine)) {
								spA.transform.localPosition = vector3Pos;
							}
						}
						}
					}
					UILabel lab = spA.GetComponentInChildren<UILabel>();//把线的长度里面添加 线的数值
					// The label shows dis multiplied by furnitureScale; for example, dis 250 with
					// a scale of 10 reads 2500.
					lab.text = (dis*ShareMethods.furnitureScale).ToString();

					float angle = spA.transform.localEulerAngles.z;

					// Sprite angles in (0,90] or [−90,0] leave the label unrotated, and others
					// turn it by 180 degrees. The label scale is 1 divided by the house anchor's x
					// scale, so an anchor at 0.5 gives 2, and a y scale that is already negative
					// stays negative.
					if (  (angle <= 90f && angle > 0f) || (angle <= 0f && angle >= -90f) ) {
						lab.transform.localEulerAngles = Vector3.zero;
					} else {
						lab.transform.localEulerAngles = new Vector3 (0f, 0f, 180f);
					}
					if (lab.transform.localScale.y < 0) {
						lab.transform.localScale = new Vector3 (scaleValue, -scaleValue, scaleValue);
					} else {
						lab.transform.localScale = new Vector3 (scaleValue, scaleValue, scaleValue);
					}

					UISprite spB = spriteA.GetComponent<UISprite>();
					// The other sprite child is switched off.
					spB.enabled = false;

					// The BOX child is placed like the label: centred on the wall, rotated with
					// it, as wide as dis and wallBoxNum high.
					Transform trans = box.transform;
					trans.parent = GlobalObject.lines.transform;
					trans.localPosition = vector3Pos;
					trans.localRotation = Quaternion.Euler(new Vector3(0, 0, anglew));
					trans.GetComponent<UIWidget>().width = dis;
					if (ShareMethods.curDeviceType == MyDeviceType.Windows ||
					    ShareMethods.curDeviceType == MyDeviceType.Android) {
						trans.GetComponent<UIWidget>().height = wallBoxNum;
					} else {
						trans.GetComponent<UIWidget>().height = wallBoxNum;
					}
					trans.parent = WallObj.transform;
				}

				
				
			}
			//创建 3d墙
			if(isCreate3DWall && isCycleAllLine && !ShareMethods.isNewDrawHouseCode){
				// 3D walls are built only on full reloads, with both flags true and the new
				// drawing code off; isChange is passed on.
				DrawRoomScript.drawRoomScript.cHouse3D.Create3DWall(walls, v2, bl, el, isChange);
			}
		}
	}

	public void CycleAllLine(List<RoomWallDto> _wallLists, bool isCreate3DWall, bool isChange)
	{
		// Shortcut while dragging a point or wall: when isChange is false and both drag flags are
		// set, only the floor meshes are refreshed from each live room's point list, and room
		// detection is skipped. A NaN coordinate is reset to 0, and that point is left out of this
		// refresh.
		if (!isChange && ShareMethods.isDragWallandPoint && DrawRoomScript.drawRoomScript.isMovePointOrWall) {
				foreach (RoomDto roomItemDto in ShareMethods.currentProgramData.RoomList) {
						if (roomItemDto.DeleteStatus == 1)
								continue;
						List<Vector2> floorV2 = new List<Vector2> ();
						foreach (string prStr in roomItemDto.PointGUIDList) {
								RoomPointDto rp = ShareMethods.GetPointDataByGUID (prStr);
								if (double.IsNaN (rp.x) || double.IsNaN (rp.y)) {
										if (double.IsNaN (rp.x)) {
												rp.x = 0;
										}
										if (double.IsNaN (rp.y)) {
												rp.y = 0;
										}
										continue;
								}
								floorV2.Add (new Vector2 ((float)rp.x, (float)rp.y));
						}
						GameObject floor = ShareMethods.GetFloorGObj (roomItemDto.gUID);
						if (floor != null) {
								ShareMethods.RefreshFloor (floor, floorV2, false);
						}
				}
				return;
		}

		// Full pass. Every room is first marked deleted and its BoDaXian entries are set aside.
		// Rooms that match a face found below are revived, and rooms still deleted at the end are
		// removed along with their floors.
		List<BoDaXianDto> lasBoDaXians = new List<BoDaXianDto> ();

		if (ShareMethods.currentProgramData.RoomList.Count > 0) {
			foreach (RoomDto roomItemDto in ShareMethods.currentProgramData.RoomList) {
				roomItemDto.DeleteStatus = 1;//多余的房间都删除
				lasBoDaXians.AddRange(roomItemDto.BoDaXianList);
			}
		}

		//墙体处理
		List<RoomPointDto> points = new List<RoomPointDto> (); 
		// Only live points with at least one connected point go into the graph, and their
		// positions in points become the vertex indices.
		foreach (RoomPointDto pointItem in ShareMethods.currentProgramData.PointList) {
			if (pointItem.DeleteStatus != 1) {
				List<RoomPointDto> roomPoints = null;
				ShareMethods.GetDragPointObtainOtherPoint(pointItem, out roomPoints);
				if (roomPoints.Count > 0) {//去除游离点
					points.Add (pointItem);
				}
			}			
		}
		List<Line> lines = new List<Line> ();
		// Each live wall becomes an edge between the indices of its ends. An end that is not found
		// in points leaves its index at 0.
		foreach (RoomWallDto wallItem in _wallLists) {
				if (wallItem == null || wallItem.DeleteStatus == 1) {
						continue;
				}
				RoomPointDto begin, end;
				ShareMethods.GetWallBeginAndEndPoint (wallItem, out begin, out end);
				int beginIndex = 0, endIndex = 0;
				bool has = false;
				for (int i = 0; i < points.Count; i++) {
						if (begin != null && begin.gUID == points [i].gUID) {
								has = true;
								beginIndex = i;
						}
						if (end != null && end.gUID == points [i].gUID) {
								has = true;
								endIndex = i;
						}
				}
				if (has) {
						Line line = new Line ();
						line.startindex = beginIndex;
						line.endindex = endIndex;
						lines.Add (line);
				}
		}
		
		// PlannarGraph receives the vertices and edges; each face it returns is a list of vertex
		// indices that is handled as one room.
		PlannarGraph directedPlannarGraph = new PlannarGraph ();
		
		foreach (RoomPointDto pointItem in points) {
				directedPlannarGraph.addVertex ((float)pointItem.x, (float)pointItem.y);
		}

		foreach (Line line in lines) {
				directedPlannarGraph.addEdge (line.startindex, line.endindex);
		}

		directedPlannarGraph.embedding ();

		List<List<RoomWallDto>> roomWallsLists = new List<List<RoomWallDto>>();  
		List<List<string>> roomPointGuids = new List<List<string>>();      //find the new faces ( new room)
		foreach (SubPlannarGraph item in directedPlannarGraph.subGraphSet) {
				if (item.faces != null && item.faces.Count > 0) {
						foreach (List<int> info in item.faces) {
								List<RoomWallDto> roomWallItems = new List<RoomWallDto> ();
								List<string> curPoiGuids = new List<string>();
								// Walls of a face are looked up between consecutive vertices, in
								// either stored direction, with i = 0 pairing the last vertex with
								// the first. A pair with no wall adds no wall, but its point is
								// still listed.
								for (int i = 0; i < info.Count; i++) {
										RoomPointDto beginPoint = null, endPoint = null;
										if (i == 0) {
												beginPoint = points [info [info.Count - 1]];
												endPoint = points [info [i]];
										} else {
												beginPoint = points [info [i - 1]];
												endPoint = points [info [i]];
										}

										RoomWallDto rw = null;
										ShareMethods.GetWallBeginAndEndPointByWall (out rw, beginPoint, endPoint);
										if(rw == null)
												ShareMethods.GetWallBeginAndEndPointByWall (out rw, endPoint, beginPoint);
										if (rw != null) {
												roomWallItems.Add (rw);
										}
										curPoiGuids.Add (points [info [i]].gUID);
								}
								roomWallsLists.Add (roomWallItems);
								roomPointGuids.Add (curPoiGuids);
						}
				}
		}
		for (int i = 0; i < roomWallsLists.Count; i++) {
				List<RoomWallDto> _ws = roomWallsLists [i];
				if (_ws == null || _ws.Count == 0) {
						continue;
				}
				List<Vector2> v2 = new List<Vector2> ();
				List<RoomPointDto> _tmepPoints = new List<RoomPointDto>();
				List<string> pointStr = roomPointGuids [i];
				// The floor corners are the face points that are live and meet more than one wall.
				foreach (string _tmp in pointStr) {
						RoomPointDto tmp = ShareMethods.GetPointDataByGUID (_tmp);

						if (tmp == null || tmp.DeleteStatus == 1) {
								continue;
						}

						List<RoomWallDto> bestW = null;
						List<RoomWallDto> estW = null;
						ShareMethods.GetWallsByPoint (tmp, out bestW, out estW);
						
						if (bestW != null && estW != null && estW.Count + bestW.Count > 1) {
								_tmepPoints.Add (tmp);
								v2.Add (new Vector2 ((float)tmp.x, (float)tmp.y));
						}

				}
				// Scanning from the end, a position within 0.01 of an earlier one is removed, so
				// the first occurrence of each corner stays.
				for (int v2_i = v2.Count - 1; v2_i >= 0; v2_i --) 
				{	
						Vector3 currV2 = v2[v2_i];
						if(v2_i - 1 >=0)
						{
					for(int v2_j = v2_i - 1; v2_j >= 0; v2_j --)
					{
						Vector3 otherV2 = v2[v2_j];
						if(Vector3.Distance(currV2, otherV2) < 0.01f)
						{
							v2.RemoveAt(v2_i);
							break;
						}
					}
				}
				}

				RoomDto newRoomdto = null;
				bool tongjiBool = false;
				// A face that WhetherTheCurrentRoom matches to an existing room revives that room
				// with its GUID and settings. Otherwise a new room is made.
				foreach (RoomDto rItem in ShareMethods.currentProgramData.RoomList) {
						if (rItem == null)
								continue;
						if (ShareMethods.WhetherTheCurrentRoom (_tmepPoints, null, rItem)) {
								newRoomdto = rItem;
								newRoomdto.DeleteStatus = 0;
								tongjiBool = true;
								break;
						}
				}

				bool isForcibalCreate3DFloorBool = false;

				bool calculateAndSplitWall = true ;

				if (!tongjiBool) 
			{		// 区域不存在
						newRoomdto = new RoomDto ();

						// Type code and name are set only on device types other than iPad, Windows
						// and MacOS. One UserCompanyRange value gives "100" and every other value
						// gives "700", and Returnroomproperties supplies the name for that code.
						if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.MacOS) {
								if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用") {
										newRoomdto.romeTypeCode = "100";
								} else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公") {
										newRoomdto.romeTypeCode = "700";
								} else {
										newRoomdto.romeTypeCode = "700";
								}
								newRoomdto.roomStyleID = 0;
								string roomName=null;
								ShareMethods.shareMethods.Returnroomproperties (int.Parse (newRoomdto.romeTypeCode), out roomName);
								newRoomdto.name = roomName;
						}
						newRoomdto.isOpenedSetLight = false;
						newRoomdto.WallGUIDList = new List<string> ();
						newRoomdto.gUID = Guid.NewGuid ().ToString ();
						newRoomdto.PointGUIDList = new List<string> ();
						newRoomdto.DeleteStatus = 0;
						newRoomdto.ceilingTextureColor = "1_1_1";
						newRoomdto.PointGUIDList = pointStr;
						ShareMethods.currentProgramData.RoomList.Add (newRoomdto);
			// A new floor object is named with the room GUID plus "_myFloor". In facsimile mode it
			// is half transparent.
			GameObject _go = NGUITools.AddChild (DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
			_go.name = newRoomdto.gUID + "_myFloor";
			_go.transform.localScale = new Vector3 (1f, 1f, 1f);
			_go.tag = "Floor";
			_go.transform.localPosition = new Vector3 (0, 0, 0);
			_go.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
			if (!DrawRoomScript.drawRoomScript.facsimileState) {
							_go.GetComponent<Renderer> ().material.shader = Shader.Find ("Diffuse");
					} else {
							_go.GetComponent<Renderer> ().material.shader = Shader.Find ("Transparent/Diffuse");
							_go.GetComponent<Renderer> ().material.color = new Color (1f, 1f, 1f, 0.5f); 
					}
					foreach (RoomWallDto wItem in _ws) {
							if (wItem != null && wItem.DeleteStatus != 1) {
									newRoomdto.WallGUIDList.Add (wItem.gUID);				// 添加墙GUID
							}
					}
					ShareMethods.RefreshFloor (_go, v2, false);
					// Colliders are rebuilt after the mesh. Old ones are destroyed, and a new one
					// is added only when the area label, with its square-metre sign removed, reads
					// at least 1, or when there is no label at all. A failed parse leaves 0, so no
					// collider is added.
					if (_go.GetComponent<MeshCollider> () != null) {
							MeshCollider[] tmp = _go.GetComponents<MeshCollider> ();
							foreach (MeshCollider _tmp in tmp) {
									Destroy (_tmp);
							}
					}
					if(_go.GetComponentInChildren<UILabel> () != null){
						float _extArea = 0f;
						float.TryParse (_go.GetComponentInChildren<UILabel> ().text.Replace ("㎡", string.Empty), out _extArea);
						if(_extArea < 1f){
						}else{
							_go.AddComponent<MeshCollider> ();
						}
					}else{
						_go.AddComponent<MeshCollider> ();
					}
			} else {
					//区域已存在 清空旧墙
					newRoomdto.PointGUIDList = _tmepPoints.ConvertAll (p => p.gUID);   // a split or joined wall leaves the room a corner more or less
					if (newRoomdto.WallGUIDList.Count > 0) {
							newRoomdto.WallGUIDList.Clear ();
					}
					foreach (RoomWallDto wItem in _ws) {
							if (wItem != null && wItem.DeleteStatus != 1) {
									newRoomdto.WallGUIDList.Add (wItem.gUID);
							}
					}
					GameObject floor = ShareMethods.GetFloorGObj (newRoomdto.gUID);
				
					if (floor != null) {
							// isForcibalCreate3DFloorBool decides whether the floor refresh and
							// the 3D ceiling and floor rebuild are skipped. It is first set when
							// every floor mesh vertex matches a new corner within 0.01. If a 3D
							// ceiling exists, it is then replaced by whether the ceiling height
							// times exceptNum is within 3 of the room height divided by
							// furnitureScale.
							int tongjiAmount = 0;
							MeshFilter tmpMF = floor.GetComponent<MeshFilter> ();
							foreach (Vector3 tfv in tmpMF.mesh.vertices) {
									foreach (Vector2 vt in v2) {
											if (Vector2.Distance (vt, new Vector2 (tfv.x, tfv.y)) < 0.01f) {
													tongjiAmount++;
													break;
											}
									}
							}
							if (tongjiAmount == tmpMF.mesh.vertices.Length) {
									isForcibalCreate3DFloorBool = true;
							}	

							GameObject current3DFloor = null;
							GameObject current3DCeiling = null;

							ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID (newRoomdto.gUID, out current3DCeiling, out current3DFloor);

							if(current3DCeiling != null) {
									float current3DCeilingHeight = current3DCeiling.transform.localPosition.y;
									current3DCeilingHeight *= (ShareMethods.exceptNum);
									if(Mathf.Abs(current3DCeilingHeight - (ShareMethods.returnRoomHeight(newRoomdto) / ShareMethods.furnitureScale)) < 3f){
										isForcibalCreate3DFloorBool = true;
									}else{
										isForcibalCreate3DFloorBool = false;
									}
								}
							// When not skipped, the floor mesh and collider are rebuilt with the
							// same label rule as for a new room.
							if (!isForcibalCreate3DFloorBool) {
									ShareMethods.RefreshFloor (floor, v2, false);
									if (floor.GetComponent<MeshCollider> () != null) {
											MeshCollider[] tmp = floor.GetComponents<MeshCollider> ();
											foreach (MeshCollider _tmp in tmp) {
													Destroy (_tmp);
											}
									}
									if(floor.GetComponentInChildren<UILabel> () != null){
										float curFlL = 0f;
										float.TryParse (floor.GetComponentInChildren<UILabel> ().text.Replace ("㎡", string.Empty), out curFlL);
										if(curFlL < 1f){
										}else{
											floor.AddComponent<MeshCollider> ();
										}
			} else {
				floor.AddComponent<MeshCollider> ();
			}
									// A floor texture whose product sort is the default tile type
									// clears calculateAndSplitWall for the 3D step. When its ID is
									// above newDizhuanID, the 2D floor is also retiled from the
									// two parts of its TexSize string.
									if (!string.IsNullOrEmpty (newRoomdto.floorTextureID)) {
											Products _cds = CSencesController.Instance.fnGetProducts (newRoomdto.floorTextureID);
											if (_cds.proSort == ProduceSortList.defaultDiZhuanID) {
													calculateAndSplitWall = false;
													if (int.Parse (_cds.ID) > ShareMethods.newDizhuanID) {
															string[] _tmpT = newRoomdto.FloorTex.TexSize.Split ('_');
															float _x = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_tmpT [0]);
															float _y = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_tmpT [1]);
															ShareMethods.Refresh2DFloorMesh (floor, _x, _y);
													}
											}
									}
							}
					} else {
					// An existing room whose floor object is missing gets a new one. Here a
					// collider is added for more than 3 vertices, or for exactly 3 that
					// ThreePointInLine does not report as one line, and none for fewer.
					GameObject _go = NGUITools.AddChild (DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
									_go.name = newRoomdto.gUID + "_myFloor";
									_go.transform.localScale = new Vector3 (1f, 1f, 1f);
									_go.tag = "Floor";
									_go.transform.localPosition = new Vector3 (0, 0, 0);
									_go.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
									if (!DrawRoomScript.drawRoomScript.facsimileState) {
											_go.GetComponent<Renderer> ().material.shader = Shader.Find ("Diffuse");
									} else {
											_go.GetComponent<Renderer> ().material.shader = Shader.Find ("Transparent/Diffuse");
											_go.GetComponent<Renderer> ().material.color = new Color (1f, 1f, 1f, 0.5f); 
									}
									ShareMethods.RefreshFloor (_go, v2, false);
									if (_go.GetComponent<MeshCollider> () != null) {
											MeshCollider[] tmp = _go.GetComponents<MeshCollider> ();
											foreach (MeshCollider _tmp in tmp) {
													Destroy (_tmp);
											}
									}
									MeshFilter mf = (MeshFilter)_go.GetComponent (typeof(MeshFilter));
											Mesh m = mf.mesh;
											if (m.vertices.Length <= 3) {
													if (m.vertices.Length == 3) {
															Vector3 v1 = m.vertices [0];
															Vector3 v2X = m.vertices [1];
															Vector3 v3 = m.vertices [2];
															if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine ((Vector2)v1, (Vector2)v2X, (Vector2)v3)) {
																	_go.AddComponent<MeshCollider> ();
															}
													}
									} else {
											_go.AddComponent<MeshCollider> ();
									}
									if (!string.IsNullOrEmpty (newRoomdto.floorTextureID)) {
											Products _cds = CSencesController.Instance.fnGetProducts (newRoomdto.floorTextureID);
											if (_cds.proSort == ProduceSortList.defaultDiZhuanID) {
													calculateAndSplitWall = false;
													if (int.Parse (_cds.ID) > ShareMethods.newDizhuanID) {
															string[] _tmpT = newRoomdto.FloorTex.TexSize.Split ('_');
															float _x = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_tmpT [0]);
															float _y = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_tmpT [1]);
															ShareMethods.Refresh2DFloorMesh (_go, _x, _y);
													}
											}
									}
							}
					}

				// For each wall of this room, the Sprite_B label moves to the second offset
				// midpoint when TriangleInPolygonOuterOther is true for it and it is not NaN. It
				// moves back to the wall centre at z −7 when the helper is true for the first
				// midpoint.
				foreach (RoomWallDto wallItem in _ws) {
						if (wallItem == null || wallItem.DeleteStatus == 1) {
								continue;
						}
						GameObject wallObj = ShareMethods.GetWallGObj (wallItem);
						if (wallObj != null) {
								RoomPointDto begin, end;
								ShareMethods.GetWallBeginAndEndPoint (wallItem, out begin, out end);
								GameObject lineD = wallObj.transform.Find ("Sprite_B").gameObject;
								Vector2[] Center = DrawRoomScript.drawRoomScript.shareMathD.getp (new Vector2 ((float)begin.x, (float)begin.y), new Vector2 ((float)end.x, (float)end.y), 30f);
								Vector3 v1 = (Vector3)DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint (new Vector2 ((float)begin.x, (float)begin.y), new Vector2 ((float)end.x, (float)end.y));
								v1 = new Vector3 (v1.x, v1.y, -7f);	
								Vector2 newCenter = (Center [0] + Center [1]) / 2;
								Vector2 newCenter2 = (Center [3] + Center [2]) / 2;				// 标注绝对位置
								if (ShareMethods.TriangleInPolygonOuterOther (newRoomdto.WallGUIDList, newCenter2) &&
										!float.IsNaN (newCenter2.x) && !float.IsNaN (newCenter2.y)) {
										lineD.transform.localPosition = new Vector3 (newCenter2.x, newCenter2.y, -5f);
								}

								if (ShareMethods.TriangleInPolygonOuterOther (newRoomdto.WallGUIDList, newCenter)) {
										lineD.transform.localPosition = v1;
								}
						}
				}

				// The 3D ceiling and floor are rebuilt unless they are flagged as unchanged, 3D is
				// off, or the new drawing code is on.
				if (isCreate3DWall && !isForcibalCreate3DFloorBool && !ShareMethods.isNewDrawHouseCode) {
						DrawRoomScript.drawRoomScript.cHouse3D.Create3DCeilAndFloor (newRoomdto, calculateAndSplitWall);
				}
		}

		// Rooms still marked deleted matched no face. Their 2D floor is destroyed, along with the
		// first 3D floor and ceiling parents whose names contain the GUID. They are removed from
		// RoomList after this loop, because a list cannot be changed while it is being enumerated.
		List<RoomDto> deleteRooms = new List<RoomDto>();
		foreach (RoomDto item in ShareMethods.currentProgramData.RoomList) {
				if (item.DeleteStatus == 1) {
						GameObject _go = ShareMethods.GetFloorGObj (item.gUID);
						if (_go != null) {
								Destroy (_go);
						}
						deleteRooms.Add (item);
						GameObject objFloorParentProductByGuid = null;
			foreach (GameObject item1 in CHouse3D.all3DFloorParent) {
				if (item1.name.Contains (item.gUID)) {
					objFloorParentProductByGuid = item1;
					break;
				}
			}
			if (objFloorParentProductByGuid != null) {
				CHouse3D.all3DFloorParent.Remove (objFloorParentProductByGuid);
				Destroy (objFloorParentProductByGuid); 
				objFloorParentProductByGuid = null;
			}
			GameObject objCeilingParentProductByGuid = null;
			foreach (GameObject item1 in CHouse3D.all3DCeilingParent) {
				if (item1.name.Contains (item.gUID)) {
					objCeilingParentProductByGuid = item1;
					break;
				}
			}
			if (objCeilingParentProductByGuid != null) {
				CHouse3D.all3DCeilingParent.Remove (objCeilingParentProductByGuid);
				Destroy (objCeilingParentProductByGuid); 
				objCeilingParentProductByGuid = null;
			}
				}
		}
		foreach (RoomDto item in deleteRooms) {
				ShareMethods.currentProgramData.RoomList.Remove (item);
		}
		// BoDaXian lists are rebuilt. Each saved entry goes to the first room whose walls contain
		// the mean of its points, which is where TriangleInPolygonOuterOther returns false; for
		// example, points (0,0), (10,0), (10,10) give (6.67, 3.33). An entry with no room has its
		// 3D and 2D objects destroyed and is dropped.
		foreach (RoomDto roomItemDto in ShareMethods.currentProgramData.RoomList) {
				roomItemDto.BoDaXianList.Clear ();
		}
		foreach (BoDaXianDto boDaXian in lasBoDaXians) {
			
			float resulePDSUMX = 0;
			float resulePDSUMZ = 0;
			foreach (BoDaXianPointDto boPoint in boDaXian.BoDaXianPoints) {
				resulePDSUMX += (float)boPoint.X;
				resulePDSUMZ += (float)boPoint.Y;
			}
			
			bool hasLinkRoom = false;
			
			foreach (RoomDto rItem in ShareMethods.currentProgramData.RoomList) {
				
				if (!ShareMethods.TriangleInPolygonOuterOther (rItem.WallGUIDList, new Vector2 (resulePDSUMX / (boDaXian.BoDaXianPoints.Count), resulePDSUMZ / (boDaXian.BoDaXianPoints.Count)))) {
					rItem.BoDaXianList.Add (boDaXian);
					hasLinkRoom = true;
					break;
				}
			}
			
			if (!hasLinkRoom) {
				List<GameObject> gBoDaXianGroupObj = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXian, false);
				for(int i=0; i<gBoDaXianGroupObj.Count; i++){
					if(gBoDaXianGroupObj[i] == null){
						continue;
					}
					Destroy(gBoDaXianGroupObj[i]);
				}
				List<GameObject> gBoDaXianGroupObj2D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(boDaXian, false);
				for(int i=0; i<gBoDaXianGroupObj2D.Count; i++){
					if(gBoDaXianGroupObj2D[i] == null){
						continue;
					}
					Destroy(gBoDaXianGroupObj2D[i]);
				}
			}
		}
	
		// Relinks products to rooms. Each live room's product list is cleared. A live product is
		// inside when its position is inside the room, taken from its object's place under
		// houseAnchor or else from the first two parts of its coordinate string; it then gets the
		// room GUID. A product inside several rooms ends with the last one.
		foreach (RoomDto rmp_item in ShareMethods.currentProgramData.RoomList)
		{
			if(rmp_item.DeleteStatus == 1)
				continue;
			else rmp_item.RoomProductDtoGUIDList.Clear();
			
			foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
			{
				if(item.DeleteStatus == 1)
					continue;
				GameObject pItem = ShareMethods.GetProductGObj(item.gUID);
				
				
				if(pItem != null)
				{
					Vector3 _dirV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(pItem.transform.position);
					Vector2 Point = new Vector2(_dirV3.x, _dirV3.y);
					if (!ShareMethods.TriangleInPolygonOuterOther (rmp_item.WallGUIDList, Point)) {
						item.RoomDtoGuid = rmp_item.gUID;
						if(!rmp_item.RoomProductDtoGUIDList.Contains(item.gUID))
							rmp_item.RoomProductDtoGUIDList.Add(item.gUID);
					}
				}else
				{
					string[] productV3 = item.coordinate.Split('_');
					
					Vector2 itemsV2 = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productV3[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productV3[1]));		// 坐标转2D向量
					if (!ShareMethods.TriangleInPolygonOuterOther (rmp_item.WallGUIDList, itemsV2)) {
						item.RoomDtoGuid = rmp_item.gUID;
						
						if(!rmp_item.RoomProductDtoGUIDList.Contains(item.gUID))
							rmp_item.RoomProductDtoGUIDList.Add(item.gUID);
					}
				}
				
				
			}
			
			// Group products get the room GUID the same way from their coordinate string, but no
			// room list holds them.
			if(ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
			{
				foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList) {
					if(item.DeleteStatus == 1)
						continue;
					string[] productV3 = item.coordinate.Split('_');
					Vector2 itemsV2 = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productV3[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productV3[1]));		// 坐标转2D向量
					
					if (!ShareMethods.TriangleInPolygonOuterOther (rmp_item.WallGUIDList, itemsV2)) {
						item.RoomDtoGUID = rmp_item.gUID;
					}
				}
			}
			
		}
		// Walls that are in no room's wall list get the GUID of the last live room containing
		// their midpoint; for example, ends (0,0) and (100,40) test (50,20). haschildAmount counts
		// the live rooms.
		int haschildAmount = 0;
		foreach (RoomDto rItem in ShareMethods.currentProgramData.RoomList)
		{
			if(rItem.DeleteStatus == 1)
				continue;
			foreach (RoomWallDto wItem in ShareMethods.currentProgramData.WallList)
			{
				if(wItem.DeleteStatus == 1)
					continue;
				bool is1 = false;
				foreach (RoomDto rItem1 in ShareMethods.currentProgramData.RoomList)
				{
					if(rItem1.DeleteStatus == 1)
						continue;
					foreach (string s_item in rItem1.WallGUIDList)
					{
						if(s_item == wItem.gUID)
						{
							is1 = true;
							break;
						}
					}
				}
				if(!is1)
				{
					RoomPointDto beginWall = null;
					RoomPointDto endWall = null;
					ShareMethods.GetWallBeginAndEndPoint(wItem, out beginWall, out endWall);
					if(beginWall == null || beginWall.DeleteStatus == 1)
						continue;
					if(endWall == null || endWall.DeleteStatus == 1)
						continue;
					
					Vector2 wallV2 = new Vector2((float)(beginWall.x + endWall.x)/2, (float)(beginWall.y + endWall.y)/2);
					bool isOneChild = ShareMethods.TriangleInPolygonOuterOther (rItem.WallGUIDList, wallV2);
					
					if(!isOneChild)
					{
						wItem.RoomDtoGuid = rItem.gUID;
						
					}
				}
			}
			
			haschildAmount ++;
		}
		// More live rooms than after the previous pass while drawing means a room was just closed.
		// The last room in RoomList is then selected, drawing mode ends, suggestions and the
		// highlight are cleared, and the point markers are hidden.
		if(haschildAmount > oldRoomCount && DrawRoomScript.drawRoomScript.isDrawRoom)
		{	
			CSencesController.Instance.fnUserDrawPoint ();
			int _curI = ShareMethods.currentProgramData.RoomList.Count - 1;
			RoomDto _r = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.RoomList[_curI].gUID);
			DrawRoomScript.drawRoomScript.UnselectedRoom();
			GameObject franc = ShareMethods.GetFloorGObj(_r.gUID);
			DrawRoomScript.drawRoomScript.currentChooseRoom = franc;
			DrawRoomScript.drawRoomScript.TapSelectRoom(_r);
			DrawRoomScript.drawRoomScript.isDrawRoom = false;
			
			if(ClosePaths != null){
				CustomDrawCreateObj.instance.clearSuggestionClosingPoints(ClosePaths);
			}
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null) {
				
				UISprite us = DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				us.spriteName = "hei";
				us.width = (int)vecSpriteSize.x;
				us.height = (int)vecSpriteSize.y;
			}
			
			ShareMethods.showOrHidden2DRoomPoint(false);
		}
		
		// Stored for the comparison in the next pass.
		oldRoomCount = haschildAmount;
		
	}

	private bool CheckNewRoomIsInOtherRoom(List<RoomPointDto> _newPoints, List<RoomWallDto> _newWalls, bool isShareWall)
	{
		// Returns true when a new room overlaps an existing one without sharing a wall; nothing is
		// tested unless isShareWall is true. Each other live room that WhetherTheCurrentRoom does
		// not match is checked in two ways. First, a new point that is not in that room's point
		// list counts if it lies inside that room. If none does, a point of that room that is not
		// among the new points counts if it lies inside the new walls. A single hit ends the
		// search.
		List<string> _newWGUIDs = new List<string>();
		foreach (RoomWallDto item in _newWalls)
		{
			_newWGUIDs.Add(item.gUID);
		}

		//是否有穿线
		bool _isInside = false;
		if (isShareWall) {
			foreach (RoomDto _curRoomI in ShareMethods.currentProgramData.RoomList) {
				if (_curRoomI.DeleteStatus == 1 || ShareMethods.WhetherTheCurrentRoom (_newPoints, null, _curRoomI))
						continue;

				int q = 0; 

				foreach (RoomPointDto _newPoint in _newPoints) {
					if(_curRoomI.PointGUIDList.Contains(_newPoint.gUID)){
						continue;
					}
					if (!ShareMethods.TriangleInPolygonOuterOther (_curRoomI.WallGUIDList, new Vector2 ((float)_newPoint.x, (float)_newPoint.y))) {
						q++;
					}
				}

				if (q > 0) {
					_isInside = true;
					break;
				}

				//墙
				if (!_isInside) {
					foreach (string _curPGUID in _curRoomI.PointGUIDList) {
						bool isShare = false;
						foreach (RoomPointDto item in _newPoints)
						{
							if(item.gUID == _curPGUID)
							{
								isShare = true;
								break;
							}
						}
						if(isShare)
							continue;
						
						RoomPointDto _curPoint = ShareMethods.GetPointDataByGUID(_curPGUID);
						if (!ShareMethods.TriangleInPolygonOuterOther(_newWGUIDs , new Vector2((float)_curPoint.x, (float)_curPoint.y))) {
							q ++;
						}
					}
					if (q > 0) {
						_isInside = true;
						break;
					}
				}
			} 
		}
		
		// On overlap, rectangle drawing is turned off, the overlap notice is sent, the last of the
		// new walls is hidden and marked deleted, and the point markers are hidden. The new walls
		// are then reloaded with room detection.
		if (_isInside) {
			DrawRoomScript.drawRoomScript.isDrawRectRoom = false;
			CSencesController.Instance.fnNewRoomInOtherRoom ();
			GameObject gB = ShareMethods.GetWallGObj(_newWalls[_newWalls.Count - 1]);
			if(gB != null)
				gB.SetActive(false);
			_newWalls[_newWalls.Count - 1].DeleteStatus = 1;
			ShareMethods.showOrHidden2DRoomPoint(false);
			
		}
		
		
		if(_isInside)
			ReloadAllWall(true, true, _newWalls);
		return _isInside;
	}

	#endregion

		/// <summary>
		/// Set in Awake; stays null until an instance has woken.
		/// </summary>
		public static DrawHouseImage current = null;

}
