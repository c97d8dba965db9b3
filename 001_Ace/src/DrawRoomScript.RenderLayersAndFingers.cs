/*
 * Moves 3D walls, floors, BoDaXian objects, ceilings and furniture between layer 0 and layer 15,
 * depending on whether each belongs to a chosen room. It also handles touch-finger events for the
 * 2D drawing view, sends a change message as JSON, and collects the products inside a two-finger
 * rectangle into a shared group list. Set3DGObjRendered reads the scene objects from CHouse3D and
 * the data from ShareMethods, and matches the two by GUID before calling RefulshWall once at the
 * end. The finger handlers share fields such as userFingerDownV2, isSetFirstPoint,
 * fingerTwoFirstPoint and isDragWall. Each handler returns early while gestures are prohibited,
 * Unity is paused or facsimile scanning is on. In product-group mode, OnFingerDown records finger
 * 0 and then finger 1, and hands both world points to getAddGroupRectProducts, which appends to
 * ShareMethods.shareMethods.currentGroupObjs without adding duplicates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class DrawRoomScript : MonoBehaviour {
	#region

	/// <summary>
	/// 3d相关图形渲染
	/// </summary>
	/// <param name="currentRoom">Current room.</param>
	void Set3DGObjRendered(RoomDto currentRoom)
	{
		// Recomputes layers for the whole 3D scene. With a null currentRoom, every handled object
		// goes to layer 0. Otherwise, objects tied to the room by GUID go to layer 0 and most of
		// the rest go to layer 15.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered start ");
		// Each wall GameObject's name is its wall GUID, which is how it is matched to RoomWallDto
		// data. Null objects, walls with no data and walls with DeleteStatus 1 are skipped, so
		// they keep whatever state they had.
		foreach (GameObject wallObj in CHouse3D.all3DWallParent) {
			if (wallObj == null) {
				continue;
			}

			RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallObj.name);
			if (wall == null) {
				continue;
			}

			if (wall.DeleteStatus == 1) {
				continue;
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层1 = "+wallObj.name);
			//set wall active and show
			for (int i = 0; i < wallObj.transform.childCount; i++) {
				Transform carrier = wallObj.transform.GetChild (i);

				if (carrier.GetComponent<Renderer> () != null) {
					carrier.GetComponent<Renderer> ().enabled = true;
				}
				carrier.gameObject.SetActive (true);
				for (int j = 0; j < carrier.childCount; j++) {
					carrier.GetChild (j).gameObject.SetActive (true);
				}
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层2 = ");

			//set dingxian and tijiaoxian render
			setDingXianAndTiJiaoXianRender(true,wallObj,0);
			setYaoXianRender(wallObj,0);

			//set all obj layer is 0
			if (currentRoom != null) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层3 = ");

				// A wall listed in the room's own WallGUIDList goes to layer 0 with its
				// MeshCollider enabled, the same treatment as when no room is chosen.
				if (currentRoom.WallGUIDList.Contains (wallObj.name)) {
					for (int i = 0; i < wallObj.transform.childCount; i++) {
						GameObject carrier = wallObj.transform.GetChild (i).gameObject;
						carrier.layer = 0;

						if (carrier.GetComponent<MeshCollider> () != null) {
							carrier.GetComponent<MeshCollider> ().enabled = true;
						}
						// GetComponentsInChildren also returns the carrier itself, so the carrier
						// and its whole subtree receive the layer.
						if (carrier.transform.childCount > 0) {
							foreach (Transform t in carrier.GetComponentsInChildren<Transform>()) {
								t.gameObject.layer = 0;
							}
						}
					}
					setDingXianAndTiJiaoXianRender(false,wallObj,0);
					setYaoXianRender(wallObj,0);
				} else {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层4 = ");

					// For a wall outside this room, isSingleWall reports whether no other room
					// lists it either.
					bool isSingle = isSingleWall (currentRoom.gUID, wallObj.name);
					if (isSingle) {
						RoomWallDto currentWall = ShareMethods.GetWallDataByGUID (wallObj.name);
						if (currentWall != null) {
							RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID (currentWall.BeginPointGUID);
							RoomPointDto tempEndPoint = ShareMethods.GetPointDataByGUID (currentWall.EndPointGUID);
							if (tempPoint != null && tempEndPoint != null) {
								ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 5= ");

								// Both wall endpoints are tested against the room's wall polygon.
								// If either test returns false, the wall goes to layer 0 with its
								// collider off; only when both return true does it go to layer 15.
								// For example, begin true and end false gives layer 0. If the wall
								// data or either point is missing, the wall's layers are left
								// unchanged.
								bool isBeginInGroupRoom = ShareMethods.TriangleInPolygonOuter (currentRoom.WallGUIDList, new Vector2 ((float)tempPoint.x, (float)tempPoint.y));
								bool isEndInGroupRoom = ShareMethods.TriangleInPolygonOuter (currentRoom.WallGUIDList, new Vector2 ((float)tempEndPoint.x, (float)tempEndPoint.y));
								if (!isBeginInGroupRoom || !isEndInGroupRoom) {
									for (int i = 0; i < wallObj.transform.childCount; i++) {
										GameObject carrier = wallObj.transform.GetChild (i).gameObject;
										carrier.layer = 0;

										if (carrier.GetComponent<MeshCollider> () != null) {
											carrier.GetComponent<MeshCollider> ().enabled = false;
										}
										if (carrier.transform.childCount > 0) {
											foreach (Transform t in carrier.GetComponentsInChildren<Transform>()) {
												t.gameObject.layer = 0;
											}
										}
									}
									setDingXianAndTiJiaoXianRender(false,wallObj,0);
									setYaoXianRender(wallObj,0);
								} else {
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 6= ");

									for (int i = 0; i < wallObj.transform.childCount; i++) {
										GameObject carrier = wallObj.transform.GetChild (i).gameObject;
										carrier.layer = 15;

										if (carrier.GetComponent<MeshCollider> () != null) {
											carrier.GetComponent<MeshCollider> ().enabled = false;
										}
										if (carrier.transform.childCount > 0) {
											foreach (Transform t in carrier.GetComponentsInChildren<Transform>()) {
												t.gameObject.layer = 15;
											}
										}
									}
									setDingXianAndTiJiaoXianRender(false,wallObj,15);
									setYaoXianRender(wallObj,15);
								}
							}
						}
					} else {
						// Reached when the wall belongs to another room but not this one: it goes
						// to layer 15 with its MeshCollider disabled.
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 7= ");

						for (int i = 0; i < wallObj.transform.childCount; i++) {
							GameObject carrier = wallObj.transform.GetChild (i).gameObject;
							carrier.layer = 15;
							if (carrier.GetComponent<MeshCollider> () != null) {
								carrier.GetComponent<MeshCollider> ().enabled = false;
							}
							if (carrier.transform.childCount > 0) {
								foreach (Transform t in carrier.GetComponentsInChildren<Transform>()) {
									t.gameObject.layer = 15;
								}
							}
						}
						setDingXianAndTiJiaoXianRender(false,wallObj,15);
						setYaoXianRender(wallObj,15);
					}
				}
			} else {
				// With no room chosen, every wall gets layer 0 and an enabled MeshCollider.
				for (int i = 0; i < wallObj.transform.childCount; i++) {
					GameObject carrier = wallObj.transform.GetChild (i).gameObject;
					carrier.layer = 0;

					if (carrier.GetComponent<MeshCollider> () != null) {
						carrier.GetComponent<MeshCollider> ().enabled = true;
					}
					if (carrier.transform.childCount > 0) {
						foreach (Transform t in carrier.GetComponentsInChildren<Transform>()) {
							t.gameObject.layer = 0;
						}
					}
				}
				setDingXianAndTiJiaoXianRender(false,wallObj,0);
				setYaoXianRender(wallObj,0);

				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 8 = ");
			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置地板层 = ");

		// Floors, and ceilings below, are matched by whether the object name contains the room
		// GUID as a substring, not by equality.
		foreach (GameObject floorObj in CHouse3D.all3DFloorParent) {
			if (floorObj == null) {
				continue;
			}

			if (currentRoom != null) {
				
				if (floorObj.name.Contains(currentRoom.gUID)) {
					floorObj.layer = 0;
				}else{
					floorObj.layer = 15;
				}
			}else{
				floorObj.layer = 0;
			}
		}

		// BoDaXian objects follow their owning RoomDto: the chosen room's objects go to layer 0
		// and other rooms' objects go to layer 15. Rooms with DeleteStatus 1 are skipped, so their
		// objects keep their current layer.
		foreach (RoomDto i in ShareMethods.currentProgramData.RoomList) {
			if (i.DeleteStatus == 1) {
				continue;
			}

			if (currentRoom != null) {
				if (i.gUID != currentRoom.gUID) {
					foreach (BoDaXianDto k in i.BoDaXianList) {
						List<GameObject> objs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(k,false);
						foreach (GameObject l in objs) {
							if (l == null) {
								continue;
							}
							l.layer = 15;
						}
					}
				} else {
					foreach (BoDaXianDto k in i.BoDaXianList) {
						List<GameObject> objs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(k,false);
						foreach (GameObject l in objs) {
							if (l == null) {
								continue;
							}
							l.layer = 0;
						}
					}
				}
			}else{
				foreach (BoDaXianDto k in i.BoDaXianList) {
					List<GameObject> objs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(k,false);
					foreach (GameObject l in objs) {
						if (l == null) {
							continue;
						}
						l.layer = 0;
					}
				}
			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置房顶层 = ");

		foreach (GameObject ceiling in CHouse3D.all3DCeilingParent) {
			if (ceiling == null) {
				continue;
			}

			if (currentRoom != null) {

				if (ceiling.name.Contains(currentRoom.gUID)) {
					ceiling.layer = 0;
				}else{
					ceiling.layer = 15;
				}
			}else{
				ceiling.layer = 0;
			}
		}


		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置家具层 = ");

		// Furniture is matched according to myType. Type 0 is a product, matched by its
		// RoomDtoGuid. Types 1, 2 and 3 are a door, a window and a hole, matched by whether their
		// wallGUID is in the room's WallGUIDList. Other myType values, and entries whose DTO is
		// null or not DeleteStatus 0, keep their current layer.
		foreach (FurnitureInfo3D furniture3D in CHouse3D.FurnitureInfoList) {
			if (furniture3D == null) {
				continue;
			}

			if (furniture3D.CheckMyProDeleteStatus ()) {
				continue;
			}
				
			if (furniture3D.furniture != null) {

				if (currentRoom != null) {
					if (furniture3D.myType == 0) {
						RoomProductDto currentPro = furniture3D.GetMyProductDto ();
						if (currentPro != null && currentPro.DeleteStatus == 0) {
							// A product goes to layer 0 only if RoomDtoGuid is non-null and
							// contains the chosen room's GUID. Otherwise the product and all its
							// children go to layer 15.
							if (currentPro.RoomDtoGuid != null && currentPro.RoomDtoGuid.Contains (currentRoom.gUID)) {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 0;
								}
							} else {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 15;
								}
							}
						}
					} else if (furniture3D.myType == 1) {
						// The room is fetched again by GUID from the shared data instead of using
						// currentRoom's own list. If that lookup returns null, the door goes to
						// layer 15.
						RoomDto currentRoomTemp = ShareMethods.GetRoomDtoDataByGUID (currentRoom.gUID);
						RoomWallDoorDto DoorDto = furniture3D.GetMyDoorDto ();
						if (DoorDto != null && DoorDto.DeleteStatus == 0) {
							if (DoorDto != null && DoorDto.wallGUID != null && currentRoomTemp != null && currentRoomTemp.WallGUIDList.Contains (DoorDto.wallGUID)) {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 0;
								}
							} else {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 15;
								}
							}
						}
					} else if (furniture3D.myType == 2) {
						RoomDto currentRoomTemp = ShareMethods.GetRoomDtoDataByGUID (currentRoom.gUID);
						RoomWallWindowDto WinDto = furniture3D.GetMyWinDto ();
						if (WinDto != null && WinDto.DeleteStatus == 0) {
							if (WinDto.wallGUID != null && currentRoomTemp != null && currentRoomTemp.WallGUIDList.Contains (WinDto.wallGUID)) {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 0;
								}
							} else {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 15;
								}
							}
						}
					} else if (furniture3D.myType == 3) {
						RoomDto currentRoomTemp = ShareMethods.GetRoomDtoDataByGUID (currentRoom.gUID);
						RoomWallHoleDto holeDto = furniture3D.GetMyHoleDto ();
						if (holeDto != null && holeDto.DeleteStatus == 0) {
							if (holeDto.wallGUID != null && currentRoomTemp != null && currentRoomTemp.WallGUIDList.Contains (holeDto.wallGUID)) {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 0;
								}
							} else {
								foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
									carrier.gameObject.layer = 15;
								}
							}
						}
					}
				}else{
					foreach (Transform carrier in furniture3D.furniture.GetComponentsInChildren<Transform>()) {
						carrier.gameObject.layer = 0;
					}
				}
			}

		}

		// Runs once, after every layer has been assigned.
		CHouse3D.cHouse3D.RefulshWall (false);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered end = ");
	}

	/// <summary>
	/// 判断是否是 单独墙体
	/// </summary>
	/// <returns><c>true</c>, if single wall was ised, <c>false</c> otherwise.</returns>
	/// <param name="cRoomGUID">Current room GU.</param>
	/// <param name="wallGUID">Wall GU.</param>
	bool isSingleWall(string cRoomGUID,string wallGUID)
	{
		// Returns false as soon as any room other than cRoomGUID lists wallGUID, and true
		// otherwise, including when RoomList is empty. Deleted rooms are not excluded. Example: if
		// rooms A and B both list wall W, isSingleWall(A, W) returns false.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isSingleWall ");
		for (int index = 0; index < ShareMethods.currentProgramData.RoomList.Count; index++) {
			if (ShareMethods.currentProgramData.RoomList [index].gUID != cRoomGUID && ShareMethods.currentProgramData.RoomList [index].WallGUIDList.Contains (wallGUID)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 设置顶顶线和踢脚线 的状态
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	/// <param name="cWallObj">C wall object.</param>
	void setDingXianAndTiJiaoXianRender(bool isActive,GameObject cWallObj,int cLayer)
	{
		// Looks up two object pairs for the wall, one with the key "a" and one with "B". With
		// isActive true, the found objects are only activated; with false, only their layer is set
		// to cLayer. Null results are skipped. Because the two modes do nothing in common,
		// Set3DGObjRendered calls it with true first and then with false.
		ShareMethods.shareMethods.AddLogStrMessage ("setDingXianAndTiJiaoXianRender begin");
		GameObject DingXianObj = null;
		GameObject DingXianDownObj = null;

		ShareMethods.GetWallTiJiaoXianAndDingXian (cWallObj.name,"a",out DingXianObj,out DingXianDownObj);
		GameObject TiJiaoBelowObj = null;
		GameObject TiJiaoAbovedeObj = null;
		ShareMethods.GetWallTiJiaoXianAndDingXian (cWallObj.name,"B",out TiJiaoBelowObj,out TiJiaoAbovedeObj);


		if (isActive) {
			ShareMethods.shareMethods.AddLogStrMessage ("setDingXianAndTiJiaoXianRender begin isActive");
			if (DingXianObj != null) {
				DingXianObj.SetActive (true);
			}
			if (DingXianDownObj != null) {
				DingXianDownObj.SetActive (true);
			}

			if (TiJiaoBelowObj != null) {
				TiJiaoBelowObj.SetActive (true);
			}
			if (TiJiaoAbovedeObj != null) {
				TiJiaoAbovedeObj.SetActive (true);
			}
			
		}else{
			ShareMethods.shareMethods.AddLogStrMessage ("setDingXianAndTiJiaoXianRender begin !!isActive");
			if (DingXianObj != null) {
				DingXianObj.layer = cLayer;
			}
			if (DingXianDownObj != null) {
				DingXianDownObj.layer = cLayer;
			}

			if (TiJiaoBelowObj != null) {
				TiJiaoBelowObj.layer = cLayer;
			}
			if (TiJiaoAbovedeObj != null) {
				TiJiaoAbovedeObj.layer = cLayer;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("setDingXianAndTiJiaoXianRender end");
	}

	void setYaoXianRender(GameObject wallObj,int layer)
	{
		// For each YaoXian entry on the wall that is not deleted, sets the layer of its product
		// object and of its WallTex object. Each object is changed only if it is active itself, so
		// inactive ones keep their old layer. A missing wall or an empty list does nothing.
		RoomWallDto wall = ShareMethods.GetWallDataByGUID (wallObj.name);

		if (wall != null && wall.YaoXianList != null && wall.YaoXianList.Count > 0) {
			for (int i = 0; i < wall.YaoXianList.Count; i++) {
				if (wall.YaoXianList [i].DeleteStatus == 1) {
					continue;
				}

				GameObject carrierObj = ShareMethods.GetProduct3DGObj (wall.YaoXianList[i].GUID);
				GameObject gapObj = ShareMethods.GetProduct3DGObj (wall.YaoXianList [i].WallTex.GUID);
				if (carrierObj != null && carrierObj.activeSelf) {
					carrierObj.layer = layer;
				}
				if (gapObj != null && gapObj.activeSelf) {
					gapObj.layer = layer;
				}
			}
		}
	}

	#endregion

	#region 发送消息到IOS

	/// <summary>
	/// 向ios发送 很改变的json
	/// </summary>
	public void _SendJsonToIOS(ChangeType changetype)
	{
		// Serializes the ChangeType with LitJson and passes the resulting string on through
		// CSencesController.
		string sendMessageText = LitJson.JsonMapper.ToJson(changetype);

		CSencesController.Instance.fnUserChickWindowEvent2D(sendMessageText);
			
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_SendJsonToIOS  ="+sendMessageText);

	}
	#endregion

	#region OnFinger

	void OnFingerDown(FingerDownEvent gesture)
	{
		// Cleared before any gate, so even a touch that is later ignored resets isSetWallPos.
		AccurateDrawCreateGObj.current.isSetWallPos = false;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown start");

		if (WallCenterLineDrawScript.current.isProhibitGesture ()) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 1");

		// Reset before the pause and scanning check, so a touch ignored by that check leaves
		// userFingerDownV2 false.
		userFingerDownV2 = false;

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 2");

		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning ) {
			return;
		}

		if (ShareMethods.shareMethods.isAddProductGroup) {

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 3");

			// In group mode, finger 0 starts a rectangle: it stores the first point and clears the
			// second. Finger 1 counts only after finger 0 has landed; it then converts both screen
			// points through camera2D and clears isSetFirstPoint. A further finger 1 does nothing
			// until finger 0 lands again.
			if (gesture.Finger.Index == 0) {

				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 4");

				fingerTwoFirstPoint = new Vector2 (gesture.Finger.Position.x, gesture.Finger.Position.y);
				fingerTwoSecondPoint = Vector2.zero;
				isSetFirstPoint = true;
			} else if (isSetFirstPoint && gesture.Finger.Index == 1) {

				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 5");

				fingerTwoSecondPoint = new Vector2 (gesture.Finger.Position.x, gesture.Finger.Position.y);
				isSetFirstPoint = false;
				getAddGroupRectProducts (GlobalObject.camera2D.ScreenToWorldPoint (fingerTwoFirstPoint), GlobalObject.camera2D.ScreenToWorldPoint (fingerTwoSecondPoint));
				//计算触发区 里面包含的单品

			}
		    
		}else{
			//判断是否是划 平行四边形 房间
			if (isDrawRectRoom && !isBeginDrag && drawRoomFourPointList.Count == 0) {

				// A rectangle room starts only when no drag is under way and no corner points
				// exist yet. The start uses Input.mousePosition rather than the gesture position,
				// converted to world space and then into the local space of GlobalObject.points.
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 6");
				Vector3 mousePos = Input.mousePosition;
				Vector3 mousePos2 = GlobalObject.camera2D.ScreenToWorldPoint (mousePos);
				drawRoomBeginPoint = GlobalObject.points.transform.InverseTransformPoint (mousePos2);
				DrawHouseImage.current.CreateRectRoom (drawRoomBeginPoint);
			}
			//正常 操作， 预防  用非操作触发 点击和拖动
			if (!isBeginDrag && !CHouse3D.cHouse3D.isSetCloudLight) {

				// A normal press is recorded only when no drag is under way and isSetCloudLight is
				// false. It stores the press position and starts a DrawLineTo2D drag with index 1.
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 7");

				userFingerDownV2 = true;

				fingerDownV2 = new Vector2 (gesture.Position.x, gesture.Position.y);

				DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DFingerDown);

			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown end");
	}

	void OnFingerUp(FingerUpEvent gesture)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp start");

		if (WallCenterLineDrawScript.current.isProhibitGesture ()) {
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 1");

		// Unlike OnFingerDown, finger-up is also ignored during a fast load.
		if (FastLoadShowRoom.current.isFastLoad) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 2");

		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning) {
			return;
		}

		if (isDrawRectRoom) {

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 3");

			// Called whenever isDrawRectRoom is set, in group mode as well.
			DrawHouseImage.current.EndRectRoom ();
		}
		if (!ShareMethods.shareMethods.isAddProductGroup) {

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 4");

			//增加平衡判断是因为，单点长按 修改墙体和 单品，影响了 单点拖动 摄像机
			if (isDragWall && !isDragFurniture && !FastLoadShowRoom.current.isFastLoad) {
				// Ending a wall drag requires isDragWall to be set and isDragFurniture to be
				// clear. In rectangle-room mode, OnDragEnd is skipped, but isDragWall is still
				// cleared below.
				if (!isDrawRectRoom) {
					//停止墙体 拖拽
					DragPoingOrWall.current.OnDragEnd (gesture.Position, false);


				}

				isDragWall = false;

			}

		} 
		// Runs on every finger-up that passes the early gates, whatever the mode.
		ShareMethods.CancelOverlapProductSuperstratum ();
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp end");
	}

	void OnFingerMove(FingerMotionEvent gesture){

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove start");

		// Uses the same gates as OnFingerUp: prohibited gestures, fast load, pause and facsimile
		// scanning.
		if (WallCenterLineDrawScript.current.isProhibitGesture ()) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove 1");
		if (FastLoadShowRoom.current.isFastLoad) {
			return;
		}
		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove 2");
		if (ShareMethods.shareMethods.isAddProductGroup) {

			Vector2 fingerDownPosition1;
			fingerDownPosition1 = new Vector2 ();
			Vector2 fingerDownPosition2 = new Vector2 (-50000, -50000);
			if (gesture.Finger.Index == 0) {
				fingerDownPosition1 = new Vector2 (gesture.Finger.Position.x, gesture.Finger.Position.y);
			}
			if (gesture.Finger.Index == 1) {
				fingerDownPosition2 = new Vector2 (gesture.Finger.Position.x, gesture.Finger.Position.y);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove end");
	}

	#endregion

	#region 手指触发区域 生成分组

	/// <summary>
	/// Gets the add group rect products and coordinate .
	/// </summary>
	/// <param name="firstPoint">First point.</param>
	/// <param name="secondPoint">Second point.</param>
	public void getAddGroupRectProducts(Vector2 firstPoint,Vector2 secondPoint)
	{
		// The corners are added in the order first, (first.x, second.y), second, (second.x,
		// first.y), which walks round the rectangle edge whichever two opposite corners the
		// fingers marked. Example: first (0,0) and second (4,2) give (0,0), (0,2), (4,2), (4,0).
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts start");

		//获取 矩形内的 单品 ，然后获取每个单品的分组
		List<Vector2> pointsArr = new List<Vector2> ();
		pointsArr.Add (firstPoint);
		pointsArr.Add (new Vector2 (firstPoint.x, secondPoint.y));
		pointsArr.Add (secondPoint);
		pointsArr.Add (new Vector2 (secondPoint.x, firstPoint.y));
		List<GameObject> insideObj = new List<GameObject> ();
		//单品
		if (ShareMethods.currentProgramData.RoomProductDtoList != null && ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
			// Candidates are products that are non-null, not deleted, not in an only-3D category
			// and that have a 2D object. A candidate is taken when isInPolygonOuterByVecs returns
			// false for its object's position.
			foreach (RoomProductDto _roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList) {
				if (_roomProductDto == null || _roomProductDto.DeleteStatus == 1) {
					continue;
				}
				if (!ShareMethods.shareMethods.isOnlyCreateIn3D (_roomProductDto.categoryID)) {
					GameObject productGameObject = ShareMethods.GetProductGObj (_roomProductDto.gUID);
					if (productGameObject != null && !ShareMethods.isInPolygonOuterByVecs (pointsArr, productGameObject.transform.position)) {
						insideObj.Add (productGameObject);
					}
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts 1");
		if (insideObj.Count > 0) {
			for (int i = 0; i < insideObj.Count; i++) {
				GameObject currentProObj = insideObj [i];
				// Candidates already in currentGroupObjs are skipped, so repeated rectangles do
				// not add them twice.
				if (!ShareMethods.shareMethods.currentGroupObjs.Contains (currentProObj)) {

					//1. 判断是否存在 分组
					HouseGroupProduct subGroup = null;
					HouseGroupProduct parentGroup = null;
					// The check below uses subGroup, but the expansion uses parentGroup, so the
					// whole top-level group is added, not just the inner one.
					ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (currentProObj.name, out subGroup, out parentGroup);
					//2. 如果有分组 则吧分组下的所有 单品 存入list
					if (subGroup != null) {
						List<string> subGroupTempList = ShareMethods.shareMethods.GetGroupAllSubProduct (parentGroup);
						for (int j = 0; j < subGroupTempList.Count; j++) {
							//2.1 添加分组 下的 单品
							GameObject productGameObject = ShareMethods.GetProductGObj (subGroupTempList [j]);
							// Group members with no product data are skipped before their
							// on-products and bedding are read.
							RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID (subGroupTempList [j]);
							if (roomProductDto  == null){
								continue;
							}
							if (productGameObject != null) {
								if (!ShareMethods.shareMethods.currentGroupObjs.Contains (productGameObject)) {
									ShareMethods.shareMethods.currentGroupObjs.Add (productGameObject);
								}
								if (productGameObject.GetComponent<UITexture> () != null) {
									// Only products added through group expansion are tinted with
									// currentClickGroupColor, and only if they have a UITexture.
									productGameObject.GetComponent<UITexture> ().color = ShareMethods.shareMethods.currentClickGroupColor;
								}
							}
							//2.1.1 添加自带上架单品 和床品
							if (roomProductDto.OnProductsGUID != null && roomProductDto.OnProductsGUID != string.Empty && roomProductDto.OnProductsGUID.Length > 5) {
								string[] onProductStr = roomProductDto.OnProductsGUID.Split (',');
								for (int k = 0; k < onProductStr.Length; k++) {
									GameObject onProductGameObject = ShareMethods.GetProductGObj (onProductStr [k]);
									if (onProductGameObject != null && onProductGameObject.activeSelf) {
										if (!ShareMethods.shareMethods.currentGroupObjs.Contains (onProductGameObject)) {
											ShareMethods.shareMethods.currentGroupObjs.Add (onProductGameObject);
										}
									}
								}
							}
							// The bedding object is added if it exists, without the activeSelf
							// check applied to the on-products above.
							if (roomProductDto.BeddingGUID != null && roomProductDto.BeddingGUID != string.Empty && roomProductDto.BeddingGUID.Length > 5) {
								GameObject beddingProductGameObject = ShareMethods.GetProductGObj (roomProductDto.BeddingGUID);
								if (beddingProductGameObject != null) {
									if (!ShareMethods.shareMethods.currentGroupObjs.Contains (beddingProductGameObject)) {
										ShareMethods.shareMethods.currentGroupObjs.Add (beddingProductGameObject);
									}
								}
							}
						}
					} else {
						//3. 如果分组 不存在 则 将该单品 存入 group
						ShareMethods.shareMethods.currentGroupObjs.Add (currentProObj);
						// The ungrouped product was already checked against the list at the outer
						// test, so it is added directly, and its on-products and bedding then
						// follow the same rules as group members.
						RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID (currentProObj.name);
						if (roomProductDto.OnProductsGUID != null && roomProductDto.OnProductsGUID != string.Empty && roomProductDto.OnProductsGUID.Length > 5) {
							string[] onProductStr = roomProductDto.OnProductsGUID.Split (',');
							for (int k = 0; k < onProductStr.Length; k++) {
								GameObject onProductGameObject = ShareMethods.GetProductGObj (onProductStr [k]);
								if (onProductGameObject != null && onProductGameObject.activeSelf) {
									if (!ShareMethods.shareMethods.currentGroupObjs.Contains (onProductGameObject)) {
										ShareMethods.shareMethods.currentGroupObjs.Add (onProductGameObject);
									}
								}
							}
						}
						if (roomProductDto.BeddingGUID != null && roomProductDto.BeddingGUID != string.Empty && roomProductDto.BeddingGUID.Length > 5) {
							GameObject beddingProductGameObject = ShareMethods.GetProductGObj (roomProductDto.BeddingGUID);
							if (beddingProductGameObject != null) {
								if (!ShareMethods.shareMethods.currentGroupObjs.Contains (beddingProductGameObject)) {
									ShareMethods.shareMethods.currentGroupObjs.Add (beddingProductGameObject);
								}
							}
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts end");
	}


	#endregion
}
