/*
 * Switches the plan editor from 2D drawing into 3D and turns the room-drawing modes on and off,
 * working on the shared ShareMethods.currentProgramData and ShareMethods.currentClickRoomGUID.
 * Go3D ends any active draw, picks the room to show and can free memory. It then strips the 3D
 * objects of each room in dontRenderRoom through ClearOtherRoomObj before starting the
 * Go3DByAsynchronous coroutine. setGroupLevel3D and setGroupLevel2D build the node hierarchy of
 * product groups in each view. BeginDrawRoom, EndDrawRoom, BeginRectDrawRoom and EndRectDrawRoom
 * flip the isDrawRoom and isDrawRectRoom flags and show or hide the 2D points, and ending a free
 * draw also marks points with no related points as deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using UnityEngine;



public partial class DrawRoomScript : MonoBehaviour {

	/// <summary>
	/// 清除Room 中不属于自己的物体
	/// </summary>
	/// <param name="_room">_room.</param>
	/// <param name="selRoom">selRoom.</param>
	public void ClearOtherRoomObj(RoomDto _room,RoomDto selRoom)
	{
		// Objects are matched by substring: a parent goes when its name contains _room's GUID or
		// one of its wall GUIDs. selRoom, when not null, spares walls it also lists; Go3D passes
		// null, so every matched wall parent is removed.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj start ");
		// The CHouse3D lists are walked from the end so that RemoveAt(i) never shifts an entry
		// that has not been visited yet.
		for (int i = CHouse3D.all3DCeilingParent.Count-1; i >= 0; i--) 
		{
			GameObject item = CHouse3D.all3DCeilingParent [i];
			if (item != null && item.name.Contains (_room.gUID)) {			
				if (item != null) {					
					GameObject.DestroyImmediate (item);
					item = null;
				}
				CHouse3D.all3DCeilingParent.RemoveAt (i);
			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 1 ");
		for (int i = CHouse3D.all3DFloorParent.Count-1; i >= 0; i--) 
		{			
			GameObject item = CHouse3D.all3DFloorParent [i];
			if (item != null && item.name.Contains (_room.gUID)) {					
				if (item != null) {						
					GameObject.DestroyImmediate (item);
					item = null;
				}

				CHouse3D.all3DFloorParent.RemoveAt (i);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 2 ");
		for (int i = CHouse3D.all3DWallParent.Count-1; i >= 0; i--) 
		{
			GameObject item = CHouse3D.all3DWallParent [i];

			bool remove = false;

			// The first wall GUID found in the name decides. With selRoom set, a wall that both
			// rooms share is kept, so the other room's wall stays in place.
			foreach(string v in _room.WallGUIDList)
			{
				if (item != null && item.name.Contains(v) ) {
					if (selRoom != null)
					{
						if(!selRoom.WallGUIDList.Contains(v))
						{
							remove = true;
							break;
						}
					}
					else
					{
						remove = true;
						break;
					}
				}
			}

			// With no name match, remove is also set when this item's wall is a live wall outside
			// the room's list with one end on a room point and the other end outside the room polygon.
			if(!remove)
			{
				foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
				{
					if (wall == null || wall.DeleteStatus == (int)EditStateType.Delete)
						continue;
					
					if(_room.WallGUIDList.Contains(wall.gUID))continue;
					// A null item passes this filter, so any qualifying wall also marks a null
					// entry, and that entry is then dropped from the list.
					if(item != null && !item.name.Contains(wall.gUID))continue;
					
					RoomPointDto wallPointA;
					RoomPointDto wallPointB;
					
					ShareMethods.GetWallBeginAndEndPoint(wall,out wallPointA,out wallPointB);
					
					if (wallPointA == null || wallPointB == null)continue;
					// For example, a wall whose point A is in _room.PointGUIDList and whose point
					// B fails the polygon test counts as a boundary wall. The same holds with A
					// and B swapped.
					if (_room.PointGUIDList.Contains(wallPointA.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList,new Vector2((float)wallPointB.x,(float)wallPointB.y)))
						remove = true;
					else if (_room.PointGUIDList.Contains(wallPointB.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList,new Vector2((float)wallPointA.x,(float)wallPointA.y)))
						remove = true;
				}
			}


			if (remove) {
					
					if (item != null) {
					// Before the parent is destroyed, each child's name up to its first underscore
					// is passed to RemoveHasRender3D, so a child named "k_A" clears the key "k".
					for(int childC = 0;childC < item.transform.childCount;childC++)
					{
						if(item.transform.GetChild(childC) != null)
						{
							GameObject obj = item.transform.GetChild(childC).gameObject;
							AccurateDrawCreateGObj.current.RemoveHasRender3D(obj.name.Split('_')[0]);
						}
					}
						GameObject.DestroyImmediate (item);
						item = null;
					}
					
					// The entry is removed from the list even when the GameObject was already
					// null, which keeps stale slots from building up.
					CHouse3D.all3DWallParent.RemoveAt (i);
				}
			
		}
		
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 3");
		// Furniture children are read from the last index down, because DestroyImmediate takes a
		// child off the transform at once and would shift lower indices.
		for (int i = GlobalObject.furniturePanel.transform.childCount-1; i >= 0; i--) {
					
				GameObject item = GlobalObject.furniturePanel.transform.GetChild (i).gameObject;
				if (item != null) {
					
					// The 3D floor lies on the x-z plane. Multiplying by exceptNum undoes the
					// division used when 3D positions are placed, which brings the point back into
					// the 2D units that the polygon test uses.
					Vector2 po = new Vector2 (item.transform.localPosition.x * ShareMethods.exceptNum, item.transform.localPosition.z * ShareMethods.exceptNum);

					// A child is kept when the test returns true for its position, and only
					// children whose names are longer than 20 characters are destroyed.
					if (ShareMethods.TriangleInPolygonOuterOther (_room.WallGUIDList, po))
						continue;
					
					if (item.name.Length > 20) {
						FurnitureInfo3D info = item.GetComponentInChildren<FurnitureInfo3D> ();
						
						if(info != null)
						{
							// The product's TiJiaoXian, DingXian and Yaoxian records are deleted
							// before its GameObject is destroyed, because they are found through
							// the product DTO that the component still holds.
							RoomProductDto roomProduct = info.GetMyProductDto();
							if(roomProduct != null)
							{
								DownloadAndCreateAssect.downloadAndCreateAssect.DeleteTiJiaoXianAndDingXianByRoomProDto(roomProduct);
								DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(roomProduct, true, null);
							}
						}
						
						GameObject.DestroyImmediate (item);
						item = null;
					}
					
				}
			}
		
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 4 ");
		foreach(CeilingPartitionDto partition in _room.CeilingPartitionList)
		{
			if(partition == null)continue;
			// Each partition object is looked up by its GUID under
			// GlobalObject.CeilingPartitionParent, and partitions with no object are skipped.
			GameObject _partitionGObj =  ShareMethods.GetSubGameObjectBySubName (GlobalObject.CeilingPartitionParent, partition.GUID);
			if (_partitionGObj != null) {				
				GameObject.DestroyImmediate (_partitionGObj);
				_partitionGObj = null;
			}
		}
		
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 5 ");
		//屋顶
		GameObject Room3DCeil = null;
		GameObject Room3DFloor = null;
		ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID (_room.gUID, out Room3DCeil, out Room3DFloor);

		//移除 贴图
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 6 ");
		// The floor object is kept but reset: its texture is dropped, the default material is set
		// and the mesh is rebuilt with the default UV scale on both axes.
		if (Room3DFloor != null) {
			Room3DFloor.GetComponent<Renderer>().material.mainTexture = null;
			Room3DFloor.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
			ShareMethods.Refresh3DFloorMesh (Room3DFloor, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
		}
		
		//移除 波打线
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 7 ");
		foreach (BoDaXianDto boDaXian in _room.BoDaXianList) { 

			// Every object in each BoDaXian group is destroyed, and its texture is cleared first
			// where a Renderer exists.
			List<GameObject> _boDaXianGObjList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXian,false);
			for(int i = 0;i < _boDaXianGObjList.Count;i++)
			{
				if(_boDaXianGObjList[i] == null)continue;
				if(_boDaXianGObjList[i].GetComponent<Renderer>() != null)
				{
					_boDaXianGObjList[i].GetComponent<Renderer>().material.mainTexture = null;
				}
				GameObject.DestroyImmediate(_boDaXianGObjList[i]);
			}

		} 

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj 8 ");
		// _ToWallList gathers each live wall of the room once, then adds outside walls that meet
		// the same boundary rule used for the wall parents above.
		List<RoomWallDto> _ToWallList = new List<RoomWallDto>();
		foreach (string _wals in _room.WallGUIDList) {
			RoomWallDto wdata=ShareMethods.GetWallDataByGUID(_wals);
			
			if(wdata != null && wdata.DeleteStatus != (int)EditStateType.Delete){				
				if(!_ToWallList.Contains(wdata))_ToWallList.Add(wdata);				
			}
			
		}
		
		
		foreach (RoomWallDto _searchWall in ShareMethods.currentProgramData.WallList) {
						
			if (_searchWall == null || _searchWall.DeleteStatus == (int)EditStateType.Delete)
				continue;
			
			if(_room.WallGUIDList.Contains(_searchWall.gUID))continue;
			
			///判断该墙是否未删除，并且有个点在房间外面，那就是真的不需要删除。所有的点都在房间内是双重点墙体，并不会显示出来，不存在 移除该该房间无法移除的墙体的说法
			//双重墙体，，不删除，玄关等墙体不删 2014-11-13
            RoomPointDto wallPointA;
            RoomPointDto wallPointB;

            ShareMethods.GetWallBeginAndEndPoint(_searchWall, out wallPointA, out wallPointB);

			if (wallPointA == null || wallPointB == null)continue;


			//删除在边界上的墙体 将墙体一个点 在 房间内 但是墙体另一个点 不在房间内的墙提出
			bool removeWall = false;
			if (_room.PointGUIDList.Contains (wallPointA.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia (_room.WallGUIDList, new Vector2 ((float)wallPointB.x, (float)wallPointB.y)))
				removeWall = true;
			else if(_room.PointGUIDList.Contains (wallPointB.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia (_room.WallGUIDList, new Vector2 ((float)wallPointA.x, (float)wallPointA.y)))
				removeWall = true;
			// The Contains check stops a wall from being queued twice.
			if (removeWall && !_ToWallList.Contains (_searchWall))
				_ToWallList.Add(_searchWall);
		}

		foreach (RoomWallDto wdata in _ToWallList) {

			RoomDto aroom=null,broom=null;
			
			// Get2DWallMeshInRoom reports which room lies on side A and which on side B of the
			// wall, so decorations are cleared only on the side or sides that face _room.
			ShareMethods.Get2DWallMeshInRoom(wdata,out aroom,out broom);
			
			GameObject wallObj=ShareMethods.getWallObjectByGUID(wdata.gUID);
			GameObject wallMeshA=ShareMethods.GetSubGameObjectBySubName(wallObj,"WallMesh_A");
			GameObject wallMeshB=ShareMethods.GetSubGameObjectBySubName(wallObj,"WallMesh_B");

			bool deworkA = false,deworkB = false;

			// Boundary walls that are not in the room's own list leave here, so only the room's
			// own walls reach the per-side cleanup below.
			if(!_room.WallGUIDList.Contains(wdata.gUID))
			{
				deworkA = true;deworkB = true;
				continue;
			}
			    
			if(aroom != null)
			{
				// Rooms are compared only when the GUID is longer than five characters, so an
				// empty or short GUID never counts as a match.
				if(aroom.gUID.Length > 5 && aroom.gUID == _room.gUID)
				{
					deworkA = true;
				}
			}

			if(broom != null)
			{
				if(broom.gUID.Length > 5 && broom.gUID == _room.gUID)
				{
					deworkB = true;
				}
			}
			
			if(deworkA)
			{
				// On side A, only live YaoXian entries whose WallMeshName contains "a" are
				// cleared, and both the product object and its WallTex object are destroyed.
				foreach(YaoXianDto yao in wdata.YaoXianList)
				{
					if(yao.DeleteStatus == (int)EditStateType.Delete)continue;
					
					if(yao.WallMeshName.Contains("a"))
					{
						GameObject yao3DGObj = ShareMethods.GetProduct3DGObj(yao.GUID);
						GameObject yao3DTexture = ShareMethods.GetProduct3DGObj(yao.WallTex.GUID);
						if(yao3DGObj != null)
						{
							if(yao3DGObj.GetComponent<Renderer>() != null)
							{
								yao3DGObj.GetComponent<Renderer>().material.mainTexture = null;
							}
							GameObject.DestroyImmediate(yao3DGObj);
						}
						if(yao3DTexture != null)
						{
							if(yao3DTexture.GetComponent<Renderer>() != null)
							{
								yao3DTexture.GetComponent<Renderer>().material.mainTexture = null;
							}
							GameObject.DestroyImmediate(yao3DTexture);
						}
					}
				}

				GameObject wallTiJiaoObj = null;
				GameObject wallDinXianObj = null;
				// The "a" argument asks for side A's TiJiaoXian and DingXian objects, and side B
				// passes "b" below.
				ShareMethods.GetWallTiJiaoXianAndDingXian(wdata.gUID,"a",out wallTiJiaoObj,out wallDinXianObj);
				if(wallTiJiaoObj != null)
				{
					wallTiJiaoObj.GetComponent<Renderer>().material.mainTexture = null;
					GameObject.DestroyImmediate(wallTiJiaoObj);
				}
				
				if(wallDinXianObj != null)
				{
					wallDinXianObj.GetComponent<Renderer>().material.mainTexture = null;
					GameObject.DestroyImmediate(wallDinXianObj);
				}
			}

			// This repeats the side A cleanup for side B, with "b" used both to match WallMeshName
			// and to fetch the trim objects.
			if(deworkB)
			{
				foreach(YaoXianDto yao in wdata.YaoXianList)
				{
					if(yao.DeleteStatus == (int)EditStateType.Delete)continue;
					if(yao.WallMeshName.Contains("b"))
					{
						GameObject yao3DGObj = ShareMethods.GetProduct3DGObj(yao.GUID);
						GameObject yao3DTexture = ShareMethods.GetProduct3DGObj(yao.WallTex.GUID);
						if(yao3DGObj != null)
						{
							if(yao3DGObj.GetComponent<Renderer>() != null)
							{
								yao3DGObj.GetComponent<Renderer>().material.mainTexture = null;
							}
							GameObject.DestroyImmediate(yao3DGObj);
						}
						if(yao3DTexture != null)
						{
							if(yao3DTexture.GetComponent<Renderer>() != null)
							{
								yao3DTexture.GetComponent<Renderer>().material.mainTexture = null;
							}
							GameObject.DestroyImmediate(yao3DTexture);
						}
					}
				}
				
				GameObject wallTiJiaoObj = null;
				GameObject wallDinXianObj = null;
				ShareMethods.GetWallTiJiaoXianAndDingXian(wdata.gUID,"b",out wallTiJiaoObj,out wallDinXianObj);
				if(wallTiJiaoObj != null)
				{
					wallTiJiaoObj.GetComponent<Renderer>().material.mainTexture = null;
					GameObject.DestroyImmediate(wallTiJiaoObj);
				}
				
				if(wallDinXianObj != null)
				{
					wallDinXianObj.GetComponent<Renderer>().material.mainTexture = null;
					GameObject.DestroyImmediate(wallDinXianObj);
				}
			}
		}
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ClearOtherRoomObj end ");
	}
	
	
	
	
	public IEnumerator setGroupLevel3D(bool isSetMirror){
		
	// Runs as a coroutine but yields only once, after the loop, so all the work is done on the
	// first step. With isSetMirror true, only MirrorOverturn is applied again to the existing
	// nodes.
	ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D start ");
	if(ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D 创建3d组，并将产品放进组里 ");

		for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++) {			
			HouseGroupProduct group = ShareMethods.currentProgramData.groupProductList[i];		
			// Groups with DeleteStatus 1 are skipped, and a missing 3D node is created before it
			// is fetched.
			if (group.DeleteStatus == 1)continue;			
			if(ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID) == null)
				{
				ShareMethods.shareMethods.addGroupParentNodeIn3D(group);
				}
			GameObject parentObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID);

				if(!isSetMirror)
				{
					// A ParentGUID longer than five characters counts as a real parent. If the
					// parent's node does not exist yet, it is created from the parent's
					// HouseGroupProduct so the child can be attached at once.
					if(group.ParentGUID != null && group.ParentGUID != string.Empty && group.ParentGUID.Length > 5)
					{
						if(ShareMethods.shareMethods.getGroupNodeObjIn3D(group.ParentGUID) == null)
						{
							HouseGroupProduct parent = ShareMethods.shareMethods.GetHouseGroupProductByGUID(group.ParentGUID);
							
							if(parent != null)
								ShareMethods.shareMethods.addGroupParentNodeIn3D(parent);	
						}
						
						
						
						GameObject group3DParentObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(group.ParentGUID);
						if(group3DParentObj != null)
							parentObj.transform.parent = group3DParentObj.transform;
					}
					
					
					// The coordinate is stored as "x_y" in 2D units. For example, "1200_800"
					// places the node at (1200/exceptNum, 0, 800/exceptNum). float.Parse throws if
					// either part is missing or not a number.
					string[] p = group.coordinate.Split('_');
					parentObj.transform.localPosition = new Vector3(float.Parse(p[0])/ShareMethods.exceptNum,0f,float.Parse(p[1])/ShareMethods.exceptNum);
					// The group angle is applied negated around the Y axis, and scale is reset to
					// one before the flip state is applied.
					parentObj.transform.localEulerAngles = new Vector3 (0f, -(float)group.angel, 0f);
					parentObj.transform.localScale = new Vector3(1f,1f,1f);

						ChangeProduct.Instance.MirrorOverturn(group.FlipStatus,parentObj,true,true);
				}
				else
				{
					ChangeProduct.Instance.MirrorOverturn(group.FlipStatus,parentObj,true,true);
				}
			}
			}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D end ");
		yield return 0;
	}

	public void setGroupLevel2D(bool isSetMirror){

		// Works in two passes because a parent group can come later in groupProductList than its
		// child. The first pass makes every node, and the second pass can then attach each child
		// under its parent.
		ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin");
		if(ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
		{
			ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 11111");

			for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++) {
				HouseGroupProduct group = ShareMethods.currentProgramData.groupProductList[i];
				if (group.DeleteStatus == 1)continue;

				if(ShareMethods.shareMethods.getGroupNodeObjIn2D(group.GUID) == null)
					ShareMethods.shareMethods.addGroupParentObjIn2D(group);	

				GameObject parentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(group.GUID);
				if(parentObj == null)continue;
				if(!isSetMirror)
				{
					// In the first pass, a child group is placed under houseAnchor for now and
					// given its local transform. Only top-level groups are flipped here, unless
					// isSetMirror is set.
					if(group.ParentGUID != null && group.ParentGUID != string.Empty && group.ParentGUID.Length > 5)
					{
							parentObj.transform.parent = GlobalObject.houseAnchor.transform;
								string[] p = group.coordinate.Split('_');
								float _x = 0;
								float _y = 0;
								// The nodes sit at the fixed depth -6. A coordinate without two
								// parts leaves x and y at 0, while "300_150" gives (300, 150, -6).
								float _z = -6;
								if(p.Length >= 2)
								{
									_x = float.Parse(p[0]);
									_y = float.Parse(p[1]);
								}
								
								parentObj.transform.localPosition = new Vector3(_x,_y,_z);
								
								parentObj.transform.localScale = new Vector3(1f, 1f, 1f);
								parentObj.transform.localEulerAngles = new Vector3(0f, 0f, (float)group.angel);
					}
					else
					{
						ChangeProduct.Instance.MirrorOverturn(group.FlipStatus,parentObj,false,true);
					}
					foreach(HouseProAround pAround in ShareMethods.currentProgramData.proAroundList)
					{
						if(group.Products != null && group.Products.Length > 0)
						{
							if(pAround.SubProGUIDs == group.Products)
							{
								// The marker is positioned in houseAnchor space before it is moved
								// under the group. Setting transform.parent keeps world position,
								// so the marker stays at MainProX and MainProY.
								GameObject centerpointObj = new GameObject();
								
								centerpointObj.name = "MainProCenterPoint";
								centerpointObj.transform.parent = GlobalObject.houseAnchor.transform;
								
								centerpointObj.transform.localPosition = new Vector3((float)pAround.MainProX,(float)pAround.MainProY,0);
								centerpointObj.transform.localScale = new Vector3(1f, 1f, 1f);
								centerpointObj.transform.parent = parentObj.transform;
							}
						}
					}
				}
				else
				{
					ChangeProduct.Instance.MirrorOverturn(group.FlipStatus,parentObj,false,true);
				}
			}
			
			ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 22222");
			for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++) {
				HouseGroupProduct group = ShareMethods.currentProgramData.groupProductList[i];
				if (group.DeleteStatus == 1)continue;
				
				GameObject parentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(group.GUID);
				if(parentObj == null)continue;
				if(!isSetMirror)
				{
						if(group.ParentGUID != null && group.ParentGUID != string.Empty && group.ParentGUID.Length > 5)
					{
						// In the second pass, a child whose parent node is missing stays under
						// houseAnchor but still has its local transform set again.
						GameObject group2DParentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(group.ParentGUID);
						if(group2DParentObj != null)
						{
							parentObj.transform.parent = group2DParentObj.transform;
						}
							string[] p = group.coordinate.Split('_');
							float _x = 0;
							float _y = 0;
							float _z = -6;
							if(p.Length >= 2)
							{
								_x = float.Parse(p[0]);
								_y = float.Parse(p[1]);
							}
							
							parentObj.transform.localPosition = new Vector3(_x,_y,_z);
							
							parentObj.transform.localScale = new Vector3(1f, 1f, 1f);
							parentObj.transform.localEulerAngles = new Vector3(0f, 0f, (float)group.angel);
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D end");
	}

	public void Go3D(bool isUseMemoryJudge)
	{
		// Bails out with a toast while a facsimile base image or a product group is being set, and
		// ends an active room draw first.
		ShareMethods.shareMethods.AddLogStrMessage("Go3D 11 ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);


		if (facsimileStart) {
						ShareMethods.shareMethods.AddLogStrMessage("Go3D  begin 正在设置临摹底图 return");
						CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("正在设置临摹底图", 0);
						return;
				}
				if (isDrawRoom) {
						ShareMethods.shareMethods.AddLogStrMessage ("Go3D  isDrawRoom ");
						EndDrawRoom ();//end draw room"
				}
		

		if(ShareMethods.shareMethods.isAddProductGroup){
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("正在设置组合", 0);
			return;			
		}

		if (ShareMethods.currentProgramData.RoomList.Count >= 1) {

			List<RoomDto> roomList = new List<RoomDto>();
			for(int i = 0;i < ShareMethods.currentProgramData.RoomList.Count;i++)
			{
				if(ShareMethods.currentProgramData.RoomList[i].DeleteStatus == (int)EditStateType.Delete)
				{
					continue;
				}
				roomList.Add(ShareMethods.currentProgramData.RoomList[i]);
			}
			
			// Only rooms that are not deleted count. With two or more live rooms a selection is
			// required, a single live room is selected automatically, and zero live rooms stops
			// with a toast.
			if(roomList.Count > 1 && ShareMethods.currentClickRoomGUID == string.Empty)
			{
				ShareMethods.shareMethods.AddLogStrMessage ("Go3D  return 需选中一间房间! ");
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("需选中一间房间", 0);
				return;
			}
			else if(roomList.Count == 1)
			{
				ShareMethods.currentClickRoomGUID = roomList[0].gUID;
			}
			else if(roomList.Count == 0)
			{
				ShareMethods.shareMethods.AddLogStrMessage ("Go3D  return 没有封闭房间! ");
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("没有封闭房间", 0);
				return;
			}
			} else if (ShareMethods.currentProgramData.RoomList.Count == 0 ) {
						ShareMethods.shareMethods.AddLogStrMessage ("Go3D  return 没有封闭房间! ");
						CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("没有封闭房间", 0);
						return;
				}
						ShareMethods.shareMethods.AddLogStrMessage ("Go3D ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);
		
		// DisplayType and the loading state are set before the room lookup is checked. When no
		// room matches the GUID, no coroutine is started.
		RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);		
		ShareMethods.currentProgramData.DisplayType = -1;
		CUserInterface.fnSetLoading ("1");		

		int allProducts = 0;
		List<RoomWallDto> allWall = new List<RoomWallDto>();

		// In memory mode, this counts the room's products and walls and clears unused 2D products.
		// It then refreshes the memory figure and clears products not needed for this room when
		// useMemoryInPadValue is at most maxMemory.
		if(isUseMemoryJudge)
		{
			ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge");
			//获取内存使用情况
			if(ShareMethods.currentClickRoomGUID != string.Empty && _roomDto != null)
			{
				if(_roomDto.RoomProductDtoGUIDList != null)
					allProducts = _roomDto.RoomProductDtoGUIDList.Count;
				
				allWall = ShareMethods.shareMethods.getCurrentRoomAllWallData(_roomDto);
			}


			ShareMethods.shareMethods.clearAll2DDontUsedPro();

			CUserInterface.fnGetMemoryToIOS ();

			if(ShareMethods.useMemoryInPadValue <= ShareMethods.maxMemory)
			{
				if(_roomDto != null)
					ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(_roomDto),_roomDto);
			}

		}

		ShareMethods.shareMethods.AddLogStrMessage("Go3D 1");
		if (_roomDto != null) {
			// Each room queued in dontRenderRoom is stripped with a null selRoom, and the list is
			// then emptied so the same rooms are not cleared again on the next call.
			Go3DIsCreateDoorWin.Clear();
			if(dontRenderRoom != null && dontRenderRoom.Count > 0)
			{
				foreach(RoomDto dontR in dontRenderRoom)
				{
					ClearOtherRoomObj(dontR,null);
				}
			}
			dontRenderRoom.Clear();
			if(!isUseMemoryJudge)
			{
				ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge !isUseMemoryJudge");
				// The wall list is passed only in memory mode; otherwise the coroutine receives
				// null.
				StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, _roomDto, null, false, false));
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge isUseMemoryJudge");
				
				StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, _roomDto, allWall, false, false));
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("Go3D END");
	}

	//房间使用波打线
	public void createCurrentRoomBoDaXian(RoomDto cRoomDto, bool is3D){
		// Only BoDaXian entries whose DeleteStatus is Normal are built, and is3D is passed on to
		// choose the view they are created for.
		ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomBoDaXian state is3D =" + is3D);

		if(cRoomDto.BoDaXianList != null && cRoomDto.BoDaXianList.Count > 0)
		{
			for(int i = 0;i < cRoomDto.BoDaXianList.Count;i++)
			{
				if(cRoomDto.BoDaXianList[i] != null && cRoomDto.BoDaXianList[i].DeleteStatus == (int)EditStateType.Normal)
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(cRoomDto.BoDaXianList[i],is3D);
			}
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomBoDaXian end");
	}



	//创建当前房间下摇线
	public void createCurrentRoomYaoXian(RoomDto cRoomDto){
		ShareMethods.shareMethods.AddLogStrMessage ("createCurrentRoomYaoXian start");

		for (int wallCount = 0; wallCount<cRoomDto.WallGUIDList.Count; wallCount++) {
			
			
			// Deleted walls are skipped, and the YaoXian of each remaining wall is rebuilt through
			// RefulshYaoXian.
			RoomWallDto  wallDat = ShareMethods.GetWallDataByGUID(cRoomDto.WallGUIDList[wallCount]);			
			if(wallDat.DeleteStatus == (int)EditStateType.Delete)continue;

			DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian (wallDat, true);
		}
		ShareMethods.shareMethods.AddLogStrMessage ("createCurrentRoomYaoXian end");
	}

	public void BeginDrawRoom ()
	{
		// The order matters here. EndRectDrawRoom hides the 2D points, so the call that shows them
		// must come after it, and the rectangle mode is ended so both draw modes are never on at
		// once.
		Debug.Log ("BeginDrawRoom....");
		ShareMethods.shareMethods.AddLogStrMessage ("BeginDrawRoom statr");


		changeVersionTo1 ();
		UnselectedRoom ();//unselectedRoom
		ShareMethods.shareMethods.AddLogStrMessage ("BeginDrawRoom 0");
		ShareMethods.currentClickRoomGUID = string.Empty;
		isDrawRoom = true;



		isAddClosePoints = true;
		closePoints.Clear ();

		EndRectDrawRoom ();
		ShareMethods.shareMethods.AddLogStrMessage ("BeginDrawRoom 1");
		ShareMethods.showOrHidden2DRoomPoint (true);
		
		// The highlighted origin point goes back to the "hei" sprite at vecSpriteSize, and its
		// reference is dropped so a new draw starts without an origin.
		if (gaOrigenPoint != null) {
			ShareMethods.shareMethods.AddLogStrMessage ("BeginDrawRoom 2");
			UISprite sprite = gaOrigenPoint.GetComponent<UISprite>();
			sprite.spriteName = "hei";
			sprite.width = (int)vecSpriteSize.x;
			sprite.height = (int)vecSpriteSize.y;
			gaOrigenPoint = null;
		}
		
		ShareMethods.shareMethods.AddLogStrMessage ("BeginDrawRoom end");
		setDrawWallHelpMessage ();
	}

	private void setDrawWallHelpMessage(){
		// The help code is "0" when any live point exists. With no live point, it is "2" while
		// drawing and "1" otherwise.
		bool havePoint = false;
		if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.PointList != null) {
			foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList) {
				if (item == null || item.DeleteStatus == (int)EditStateType.Delete)
					continue;
				havePoint = true;
				break;
			}
		}
		if (havePoint) {
			CSencesController.Instance.fnSetDrawWallHelpMessage("0");
		} else {			
			if (isDrawRoom) {
				CSencesController.Instance.fnSetDrawWallHelpMessage ("2");
			}
			else{
				CSencesController.Instance.fnSetDrawWallHelpMessage ("1");
			}
		}
	}

	public void EndDrawRoom ()
	{
		// Closing suggestions are cleared before the draw flag and last point are reset.
		if (DrawHouseImage.current.ClosePaths != null) {
			CustomDrawCreateObj.instance.clearSuggestionClosingPoints (DrawHouseImage.current.ClosePaths);
		}

		ShareMethods.shareMethods.AddLogStrMessage ("EndDrawRoom start");
		isDrawRoom = false;//end drawRoom
		_lastPoint = null;

		RemoveFollowMouseGObjAndLine ();
		ShareMethods.shareMethods.AddLogStrMessage ("EndDrawRoom 1");
		foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList) {

			if (point == null || point.DeleteStatus == (int)EditStateType.Delete)
				continue;

			List<RoomPointDto> relatePoints ;

			// A live point for which GetDragPointObtainOtherPoint returns no related points loses
			// its GameObject and is marked Delete. Marking it instead of removing it keeps the
			// foreach over PointList valid.
			ShareMethods.GetDragPointObtainOtherPoint(point,out relatePoints);


				
			if(relatePoints.Count == 0)
				{
				
				GameObject gaPoint = ShareMethods.GetPointGObj(point);
				if(gaPoint != null)
					Destroy(gaPoint);
				point.DeleteStatus = (int)EditStateType.Delete;
				}
				
		}

		ShareMethods.shareMethods.AddLogStrMessage ("EndDrawRoom 2");
		if (gaOrigenPoint != null) {
			
			UISprite sprite = gaOrigenPoint.GetComponent<UISprite>();
			sprite.spriteName = "hei";			
			sprite.width = (int)vecSpriteSize.x;
			sprite.height = (int)vecSpriteSize.y;




			gaOrigenPoint = null;
		}
		
		ShareMethods.shareMethods.AddLogStrMessage ("EndDrawRoom 3");
		ShareMethods.showOrHidden2DRoomPoint (false);

		ShareMethods.shareMethods.AddLogStrMessage ("EndDrawRoom end");
		setDrawWallHelpMessage ();
		// closePoints is emptied last, after the help message has been set from the updated point
		// list.
		closePoints.Clear ();
	}
	
	
	
	public void BeginRectDrawRoom ()
	{
		
		ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom start");
		changeVersionTo1 ();
		// isDrawRectRoom is set before EndDrawRoom runs. Since EndDrawRoom hides the 2D points,
		// they are shown again afterwards.
		cHouse3D_Set3DCam.SetCameraTargetPosition (ShareMethods.currentProgramData.PointList,2800);
		isDrawRectRoom = true;
		
		EndDrawRoom ();
		ShareMethods.shareMethods.AddLogStrMessage ("BeginRectDrawRoom 1");
		ShareMethods.showOrHidden2DRoomPoint (true);

		ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom edn");
	}
	
	
	public void EndRectDrawRoom(){
		ShareMethods.shareMethods.AddLogStrMessage ("EndRectDrawRoom start");
		// The rectangle draw flag is cleared, the cursor-following object and line are removed and
		// the 2D points are hidden.
		isDrawRectRoom = false;
		RemoveFollowMouseGObjAndLine ();
		ShareMethods.showOrHidden2DRoomPoint (false);

		ShareMethods.shareMethods.AddLogStrMessage ("EndRectDrawRoom end");
	}

	public void MarkWallCenter(){
		ShareMethods.shareMethods.AddLogStrMessage ("MarkWallCenter");
		// Only the wall marking mode is switched to CenterWall, and no wall changes until that
		// mode is used.
		this.wallMarkingLineType = DrawRoomScript.WallMarkingLine.CenterWall;
	}

}
