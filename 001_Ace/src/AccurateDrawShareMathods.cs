/*
 * Finishes a 2D drag in the accurate drawing view: it turns the dragged object's final position,
 * or a resize handle's offset, into a call on the drawing engine, then redraws the room from the
 * model. A floor mark is moved to its new spot, and a note drag only re-targets the line drawer. A
 * door, window or similar attachment is attached again to the wall under its new position, or to
 * the neighbouring wall when it has slid past either end of its wall. A resize handle sends new
 * lengths to the engine, or for the entrance door to AccurateDrawRoom. The shared state lives on
 * singletons, mainly AccurateDrawCreateGObj.current, and cur2DDragObj is null on every exit so the
 * next drag starts fresh.
 */
using System;
using UnityEngine;

using BrareNia;
using BrareNia.Attachment;
using BrareNia.ActionResults;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
	/// <summary>
	/// Static instance through which this handler calls get2DDoubleFaceAttachmentGObjByGUID and
	/// get2DWallGObjByName; it must be non-null before an attachment drag ends.
	/// </summary>
	public static AccurateDrawShareMathods current;

	/// <summary>
	/// Runs two blocks in order. The first handles floor mark and note drags and then nulls
	/// cur2DDragObj, so the second block (attachments and handles) runs only when the first did
	/// not. Log lines mark which branch was taken.
	/// </summary>
	public void accurateDrawOnDragEnd(DragGesture gesture)
	{
		
		ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd begin");
		// Cleared first, so a furniture drag flag never outlives the gesture, whichever branch
		// follows.
		DrawRoomScript.drawRoomScript.isDragFurniture = false;
		// A floor mark drag needs the dragged object, the tapped object and the current floor mark
		// set; a note drag the dragged and the tapped object.
		if (AccurateDrawCreateGObj.current.cur2DDragObj != null &&
		    DrawRoomScript.drawRoomScript.ontapGObj != null &&
		    (AccurateDrawCreateGObj.current.curfloorMark != null || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag ("BeiZhuAnchorTag") ||
		     DrawRoomScript.drawRoomScript.ontapGObj.CompareTag ("BeiZhuLabelTag"))) {

			// The floor mark branch is chosen by the dragged object's tag. The note branch is
			// chosen by the tapped object's tag.
			if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("2DFloorMarkTag")) {
				ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 11");

				// The line drawer is pointed at the tapped object at the last tap position before
				// the mark is moved.
				DrawLineTo2D.current.setCurDrawLine2DObj (DrawRoomScript.drawRoomScript.ontapGObj,
					DrawLineTo2D.current.lastTapPos);

				// 2D local x and y map to the model's x and z. The model's height is kept from the
				// floor mark, so a drag never changes the mark's elevation.
				Vector3 curPos = new Vector3 (AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x,
					                 AccurateDrawCreateGObj.current.curfloorMark.Position.y,
					                 AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);

				AccurateDrawCreateGObj.current.drawingEnginee.MoveMark (AccurateDrawCreateGObj.current.curfloorMark.Room, 
					AccurateDrawCreateGObj.current.curfloorMark,
					curPos);
				// Drawn again from the engine, which keeps a mark it refuses to move where it was.
				AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (false);


			} else if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag ("BeiZhuAnchorTag") || 
		          DrawRoomScript.drawRoomScript.ontapGObj.CompareTag ("BeiZhuLabelTag")) {

				ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 22");
				// For a note, the dragged object, not the tapped one, becomes the line drawer's
				// current object.
				DrawLineTo2D.current.setCurDrawLine2DObj (AccurateDrawCreateGObj.current.cur2DDragObj,
					DrawLineTo2D.current.lastTapPos);


			}

			// Clearing here is what keeps the attachment block below from also running for the
			// same drag.
			AccurateDrawCreateGObj.current.cur2DDragObj = null;
		}
		// Still non-null only if the first block's condition failed, for example when no object
		// was tapped.
		if (AccurateDrawCreateGObj.current.cur2DDragObj != null) {
			

			// These four tags cover doors, windows, the YaKou type and L windows. They share one
			// double-face attachment path.
			if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag") ||
				AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinTag") ||
				AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultYaKouTag") ||
				AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinLTag")) {
			
				ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 333");
				// Both triangle handles are hidden as soon as the drag ends, before the engine is
				// asked anything.
				AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive (false);
				AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive (false);
				// Reads the model attachment from the data component on the dragged object. The 2D
				// position used next is read from the object found by the attachment's GUID.
				DoubleFaceAttachment DFA = AccurateDrawCreateGObj.current.cur2DDragObj.gameObject.GetComponent<DoubleFaceAttachmentData> ().myDoubleFaceAttachment;

				if (DFA != null) {
					float DFALength = (float)DFA.Specification.Length / 2.0f;
					GameObject curDObj = current.get2DDoubleFaceAttachmentGObjByGUID (DFA.GUID);
					Vector2 tp = new Vector2 (curDObj.transform.localPosition.x, curDObj.transform.localPosition.y);

					// A wall counts as attached only when its GUID is longer than five characters
					// and its wall object is set. The three branches are tried in order: both
					// walls, back only, face only. If none matches, nothing is sent to the engine
					// and no redraw happens here.
					if (DFA.AttachedWallFaceGUID != null && DFA.AttachedWallFaceGUID.Length > 5 &&
						DFA.AttachedWallBackGUID != null && DFA.AttachedWallBackGUID.Length > 5 &&
						DFA.backWall != null && DFA.faceWall != null) {
					
						ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 444");

						Vector2 wallBackStartVec2 = Vector2.zero;
						Vector2 wallBackEndVec2 = Vector2.zero;
						wallBackStartVec2 = DFA.backWall.StartingPoint.ToVector2 ();
						wallBackEndVec2 = DFA.backWall.EndingPoint.ToVector2 ();

						// Foot of the perpendicular from the dropped position onto the back wall's
						// line. distance1 is from the foot to the wall's end, distance2 from the
						// foot to its start.
						Vector2 ve1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints (tp, wallBackStartVec2, wallBackEndVec2);
						float distance1 = Vector2.Distance (ve1, wallBackEndVec2);
						float distance2 = Vector2.Distance (ve1, wallBackStartVec2);

						float backWidth = 0;
						float faceWidth = 0;

						GaiaWall curFaceWall = null;
						GaiaWall curBackWall = null;

						// The foot lies on the segment when the two distances add up to the wall
						// length. Example: wall (0,0)-(100,0) with tp (30,20) gives foot (30,0),
						// 70+30=100, so the same wall is kept. tp (-20,5) gives 120+20=140>100,
						// and since distance1>distance2 the previous wall is used.
						if (Vector3.Distance (wallBackStartVec2, wallBackEndVec2) >= distance1 + distance2 ||
						    Mathf.Approximately (Vector3.Distance (wallBackStartVec2, wallBackEndVec2), distance1 + distance2)) {
							// Each width is measured from the dropped point itself, not from the
							// foot, to the chosen wall's start point. So a perpendicular offset
							// adds to it.
							backWidth = Vector2.Distance (tp, DFA.backWall.StartingPoint.ToVector2 ());
							faceWidth = Vector2.Distance (tp, DFA.faceWall.StartingPoint.ToVector2 ());

							curBackWall = DFA.backWall;
							curFaceWall = DFA.faceWall;
						} else if (distance1 > distance2) {
							// Past the start, the back wall's previous wall is taken, but for the
							// face wall the next one is. The two sides pick opposite neighbours.
							backWidth = Vector2.Distance (tp, DFA.backWall.GetLastWall ().StartingPoint.ToVector2 ());
							faceWidth = Vector2.Distance (tp, DFA.faceWall.GetNextWall ().StartingPoint.ToVector2 ());

							curBackWall = DFA.backWall.GetLastWall ();
							curFaceWall = DFA.faceWall.GetNextWall ();
						} else {
							// Past the end, the pairing flips: the next wall for the back and the
							// previous wall for the face.
							backWidth = Vector2.Distance (tp, DFA.backWall.GetNextWall ().StartingPoint.ToVector2 ());
							faceWidth = Vector2.Distance (tp, DFA.faceWall.GetLastWall ().StartingPoint.ToVector2 ());

							curBackWall = DFA.backWall.GetNextWall ();
							curFaceWall = DFA.faceWall.GetLastWall ();
						}

						// The old 2D object is removed immediately, before the engine call. Either
						// result then ends in a full redraw that builds it again from the model.
						DestroyImmediate (curDObj);

						// The widths are truncated to int, so 42.9 becomes 42. No L window corner
						// point is passed in the two-wall case.
						ManagerDoubleFaceAttachment resultModel = AccurateDrawCreateGObj.current.drawingEnginee.DragDoubleFaceAttachment (DFA, 
							null, 
							curFaceWall,
							curBackWall,
							(int)faceWidth,
							(int)backWidth);

						// On failure nothing is removed and the room is redrawn from the model.
						if (!resultModel.IsSuccess) {
							AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
						} else {
							//删除贴在墙面上的标注
							foreach (string markStrID in resultModel.deleteWallMarkGUIDs) {
								// For each wall mark the engine dropped, the 2D child with that
								// GUID as its name is destroyed at once. The 3D object named GUID
								// + "_3DWallMark" is destroyed at frame end.
								GameObject markWall = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent,
									markStrID);
								if (markWall != null) {
									DestroyImmediate (markWall);
								}
								GameObject markWall3d = GameObject.Find (markStrID + "_3DWallMark");
								if (markWall3d != null) {
									Destroy (markWall3d);
								}
							}

							// Each wall the engine removed is destroyed and also passed to
							// destoryWallGObj. The redraw follows only after all marks and walls
							// are gone.
							foreach (string wallStrID in resultModel.deleteWallGUIDs) {
								GameObject wallObj = current.get2DWallGObjByName (wallStrID);
								Destroy (wallObj);
								destoryWallGObj (wallObj);
							}

							// The redraw runs on success as well as on failure, so the scene
							// always follows the model.
							AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
						}
                    } else if (DFA.AttachedWallBackGUID != null && DFA.AttachedWallBackGUID.Length > 5 &&
						DFA.backWall != null) {
						//没有正面墙
						ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 555");

						// Same projection as the two-wall case, but only the back wall decides
						// which wall is used.
						Vector2 wallBackStartVec2 = Vector2.zero;
						Vector2 wallBackEndVec2 = Vector2.zero;
						wallBackStartVec2 = DFA.backWall.StartingPoint.ToVector2 ();
						wallBackEndVec2 = DFA.backWall.EndingPoint.ToVector2 ();

						Vector2 ve1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints (tp, wallBackStartVec2, wallBackEndVec2);
						float distance1 = Vector2.Distance (ve1, wallBackEndVec2);
						float distance2 = Vector2.Distance (ve1, wallBackStartVec2);

						float backWidth = 0;
						GaiaWall curBackWall = null;

						if (Vector3.Distance (wallBackStartVec2, wallBackEndVec2) >= distance1 + distance2 ||
						    Mathf.Approximately (Vector3.Distance (wallBackStartVec2, wallBackEndVec2), distance1 + distance2)) {
							backWidth = Vector2.Distance (tp, DFA.backWall.StartingPoint.ToVector2 ());
							curBackWall = DFA.backWall;
						} else if (distance1 > distance2) {
							backWidth = Vector2.Distance (tp, DFA.backWall.GetLastWall ().StartingPoint.ToVector2 ());
							curBackWall = DFA.backWall.GetLastWall ();
						} else {
							backWidth = Vector2.Distance (tp, DFA.backWall.GetNextWall ().StartingPoint.ToVector2 ());
							curBackWall = DFA.backWall.GetNextWall ();
						}

						DestroyImmediate (curDObj);

						// The face wall and face width are null and 0 because this attachment has
						// only a back wall.
						ManagerDoubleFaceAttachment resultModel = AccurateDrawCreateGObj.current.drawingEnginee.DragDoubleFaceAttachment (DFA, 
							null, 
							null,
							curBackWall,
							0,
							(int)backWidth);

						if (!resultModel.IsSuccess) {
							AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
						} else {
							//删除贴在墙面上的标注
							foreach (string markStrID in resultModel.deleteWallMarkGUIDs) {
								GameObject markWall = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent,
									markStrID);
								if (markWall != null) {
									DestroyImmediate (markWall);
								}
								GameObject markWall3d = GameObject.Find (markStrID + "_3DWallMark");
								if (markWall3d != null) {
									Destroy (markWall3d);
								}
							}

							foreach (string wallStrID in resultModel.deleteWallGUIDs) {
								GameObject wallObj = current.get2DWallGObjByName (wallStrID);
								Destroy (wallObj);
								destoryWallGObj (wallObj);
							}

							AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
						}
                        
                        // Logged after the redraw of the back-only branch, whatever the engine
                        // returned.
                        ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 666");
					
					} else if (DFA.AttachedWallFaceGUID != null && DFA.AttachedWallFaceGUID.Length > 5 &&
					           DFA.faceWall != null) {
						//没有背面墙
						ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 777");

						Vector2 wallBackStartVec2 = Vector2.zero;
						Vector2 wallBackEndVec2 = Vector2.zero;

						// Despite the wallBack names, these hold the face wall's ends. In this
						// branch the face wall alone picks the target wall.
						wallBackStartVec2 = DFA.faceWall.StartingPoint.ToVector2();
						wallBackEndVec2 = DFA.faceWall.EndingPoint.ToVector2();

						Vector2 ve1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints (tp, wallBackStartVec2, wallBackEndVec2);
					
						float distance1 = Vector2.Distance (ve1, wallBackEndVec2);
						float distance2 = Vector2.Distance (ve1, wallBackStartVec2);

						GaiaWall curFaceWall = null;
						float faceWidth = 0;

						// Same rule as above: on the segment keeps the face wall, past the start
						// takes the previous wall, past the end the next.
						if (Vector3.Distance (wallBackStartVec2, wallBackEndVec2) >= distance1 + distance2 ||
						    Mathf.Approximately (Vector3.Distance (wallBackStartVec2, wallBackEndVec2), distance1 + distance2)) {
							curFaceWall = DFA.faceWall;
							faceWidth = Vector2.Distance (tp, DFA.faceWall.StartingPoint.ToVector2 ());

						} else if (distance1 > distance2) {
							curFaceWall = DFA.faceWall.GetLastWall ();
							faceWidth = Vector2.Distance (tp, DFA.faceWall.GetLastWall ().StartingPoint.ToVector2 ());

						} else {
							curFaceWall = DFA.faceWall.GetNextWall ();
							faceWidth = Vector2.Distance (tp, DFA.faceWall.GetNextWall ().StartingPoint.ToVector2 ());
						}

                        // Removed immediately, as in the other branches, before the engine
                        // rebuilds the attachment.
                        DestroyImmediate(curDObj);

						// The back arguments are null and zero because this attachment has only a
						// face wall. An L window is built again at its corner (the end of its face wall).
						ManagerDoubleFaceAttachment resultModel = AccurateDrawCreateGObj.current.drawingEnginee.DragDoubleFaceAttachment (DFA, 
							DFA.Type == AttachmentType.LBayWindow ? DFA.faceWall.EndingPoint : null, 
							curFaceWall,
							null,
							(int)faceWidth,
							0);

						// Cleanup on success matches the other branches: marks first, then walls,
						// then the redraw.
						if (!resultModel.IsSuccess) {
							AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
						} else {
							//删除贴在墙面上的标注
							foreach (string markStrID in resultModel.deleteWallMarkGUIDs) {
								GameObject markWall = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent,
									markStrID);
								if (markWall != null) {

									DestroyImmediate (markWall);
								}
								GameObject markWall3d = GameObject.Find (markStrID + "_3DWallMark");
								if (markWall3d != null) {
									
									Destroy (markWall3d);
								}
							}

							foreach (string wallStrID in resultModel.deleteWallGUIDs) {
								GameObject wallObj = current.get2DWallGObjByName (wallStrID);
								Destroy (wallObj);
								destoryWallGObj (wallObj);
							}

							AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
						}

                        ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 888");
						
					}

				}

			} else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("MoveAccurate")) {

				// A MoveAccurate object is a resize handle. Its offset from the triangle handles
				// gives the new length rather than a new position.
				ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 999");

				AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive (false);
				AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive (false);
                // With no current attachment, the handle is taken to belong to the entrance door
                // if entrance door data exists.
                if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null) {

					// The L window updates one side at a time: the "right" handle measures
					// from the right and passes false, any other handle measures from the left and
					// passes true.
					if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == AttachmentType.LBayWindow) {


						if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
							ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd 000");

							// Only the length changes. Width and height are copied from the model
							// specification.
							Specification3 curSpecL = new Specification3 ();
							curSpecL.Length = GetRighLwinAndRightSanJiaoMargin ();
							curSpecL.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width;
							curSpecL.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height;

							Specification3 display = new Specification3 ();

							// Display values are ten times the model values. A margin of 90 gives
							// a display length of 900, and a model width of 12 becomes 120 when no
							// set display spec exists.
							if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null &&
							    AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted) {
								display.Length = GetRighLwinAndRightSanJiaoMargin () * 10;
								display.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Width;
								display.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Height;

							} else {

								display.Length = GetRighLwinAndRightSanJiaoMargin () * 10;
								display.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width * 10;
								display.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height * 10;

							}
							
							

							// With false, the engine updates the L window from its right side.
							ManagerDoubleFaceAttachment resultModel = AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentLWinSpeication (
								AccurateDrawCreateGObj.current.curDoubleFaceAttachment,
								curSpecL,
								display,
								false);

							// Both outcomes redraw, so a refused resize snaps the handle back to
							// the model.
							if (!resultModel.IsSuccess) {//操作失败
								AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
							} else {
								AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
							}

						} else {
							ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd aaa");

							Specification3 curSpecL = new Specification3 ();
							// The left-side margin is measured for any handle not named "right".
							curSpecL.Length = GetLeftLwinAndRightSanJiaoMargin ();
							curSpecL.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width;
							curSpecL.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height;

							Specification3 display = new Specification3 ();

							if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null &&
							    AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted) {
								display.Length = GetLeftLwinAndRightSanJiaoMargin () * 10;
								display.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Width;
								display.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Height;

							} else {

								display.Length = GetLeftLwinAndRightSanJiaoMargin () * 10;
								display.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width * 10;
								display.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height * 10;

							}


							ManagerDoubleFaceAttachment resultModel = AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentLWinSpeication (
								AccurateDrawCreateGObj.current.curDoubleFaceAttachment,
								curSpecL,
								display,
								true);

							if (!resultModel.IsSuccess) {//操作失败
								AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
							} else {
								AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
							}
						}


					} else {
						ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd bbb");

						// A plain door or window takes its new length from the margin between the
						// left and right triangles.
						Specification3 curSpecL = new Specification3 ();
						curSpecL.Length = GetLeftAndRightSanJiaoMargin ();
						curSpecL.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width;
						curSpecL.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height;

						Specification3 display = new Specification3 ();

						if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null &&
						    AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted) {

							display.Length = GetLeftAndRightSanJiaoMargin () * 10;
							display.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Width;
							display.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Height;

						} else {

							display.Length = GetLeftAndRightSanJiaoMargin () * 10;
							display.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width * 10;
							display.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height * 10;

						}

						// changeIndex is true only for the handle named "left", telling the engine
						// which end moved.
						bool changeIndex = false;

						if (AccurateDrawCreateGObj.current.cur2DDragObj != null && AccurateDrawCreateGObj.current.cur2DDragObj.name == "left") {
							changeIndex = true;
						}

						ManagerDoubleFaceAttachment resultModel = AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentSpeication (
							AccurateDrawCreateGObj.current.curDoubleFaceAttachment,
							curSpecL,
							display,
							changeIndex);

						// Here the room is redrawn only on success. On failure the scene is left
						// as the drag left it.
						if (resultModel.IsSuccess) {
							AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
						}
					}

				} else if (AccurateDrawRoom.current.entranceDoorData != null) {//移动的入户门
					// The entrance door is not a double-face attachment, so its change goes
					// through AccurateDrawRoom.
					ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd ccc");

					ChangeFloorMarkOrWallMarkData curChange = new ChangeFloorMarkOrWallMarkData ();
					curChange.name = "门";
					// The triangle margin scaled by ten becomes the new door length. Every other
					// field is copied from the current entrance door data.
					curChange.length = GetLeftAndRightSanJiaoMargin () * 10;

					curChange.width = AccurateDrawRoom.current.entranceDoorData.width;
					curChange.height = AccurateDrawRoom.current.entranceDoorData.height;
					curChange.angle = AccurateDrawRoom.current.entranceDoorData.angle;
					curChange.MirrorX = AccurateDrawRoom.current.entranceDoorData.MirrorX;
					curChange.MirrorZ = AccurateDrawRoom.current.entranceDoorData.MirrorZ;
					curChange.margin = 0;
					// The door's current length is passed as WallLength, and margin and MarginNum
					// are zero.
					curChange.WallLength = AccurateDrawRoom.current.entranceDoorData.length;
					curChange.MarginNum = 0;
					// The new length is bounded to 0 through 5000.
					curChange.MaxNum = 5000;
					curChange.MinNum = 0;

					AccurateDrawRoom.current.changeEntranceDoor (curChange);
				}

			}
			ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd ddd");
			// Cleared after every path through the attachment and handle branches, including those
			// that sent nothing to the engine.
			AccurateDrawCreateGObj.current.cur2DDragObj = null;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawOnDragEnd end");
	}
}
