/*
 * Turns a double-tap or long-press in the 2D drawing view into an action chosen by the tag of the
 * collider that UICamera last hit. Furniture hits go to doubleTapFurniture, which either sends a
 * list of all products tapped near one spot or sends details of one product. Window, door and hole
 * hits start a drag in DrawLineTo2D and send a "ClickWindow" message with that opening's size and
 * room height. Floor hits pick a room and either report it through TwoClickRoom or delete it.
 * UnselectedRoom resets every wall and wall point in all rooms to its unselected look before a
 * furniture selection is reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using System.Xml.Serialization;
using System.Data.SqlClient;

using Mono.Data.Sqlite;

using DilitechUnityShare;
using BrareNia;
using BrareNia.Attachment;

public partial class DrawRoomScript : MonoBehaviour {

	//------------长按 双击接受
	private void onDoubleTapAndLongPress(Vector2 gesturePosition,bool isLongPress)
	{
		// With no collider under the last UI hit the gesture does nothing, not even the
		// OnDoubleTap2D fallback at the end.
		if (UICamera.lastHit.collider != null)
		{
			// Branches that handle the gesture set this to false. Point, wall, boDaXian, cloud-box
			// and unmatched hits leave it true, so the ProviderVersion 2 fallback below still runs
			// for them.
			Boolean myTapTwoAction = true;

			// A single ChangeType is shared by the window, door and hole branches; only one branch
			// of the else-if chain runs, so it is filled at most once.
			ChangeType ChangeTypeClass = new ChangeType ();


			if (UICamera.lastHit.collider.CompareTag("Furniture"))
			{
				myTapTwoAction = false;
				// The topmost product overlapping the gesture point is preferred to the raw hit,
				// so stacked furniture resolves to the upper item; the hit collider is used only
				// when nothing overlaps.
				GameObject curGo = ShareMethods.OverlapProductSuperstratum(new Vector2(gesturePosition.x,gesturePosition.y));
				if(curGo ==null){
					curGo = UICamera.lastHit.collider.gameObject;
				}
				// A gesture farther than tapPointDistanceNum from the previous one starts a new
				// tap spot: the collected tapped objects are cleared and lastTapPos moves here. A
				// nearby gesture keeps the list, which doubleTapFurniture reads to decide whether
				// to show a choice list.
				if(Vector2.Distance(DrawLineTo2D.current.lastTapPos,gesturePosition)>ShareMethods.tapPointDistanceNum)
				{
					DrawLineTo2D.current.clearAllTapGObj();
					DrawLineTo2D.current.lastTapPos = gesturePosition;
				}
				//二维铺贴
				RoomFloorMark myCurFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(curGo.name);
				if(myCurFloorMark!=null)
				{
					AccurateDrawRoom.current.doubleTapFloorMark(myCurFloorMark);
				}
				else{
					//家具双击
					doubleTapFurniture(curGo,true);
				}
			}
			//点
			else if (UICamera.lastHit.collider.CompareTag("Point"))
			{

				// A single point is deleted only under ProviderVersion 1 and only when the device
				// is neither Android nor iPhone; both double-tap and long-press reach this.
				if(ShareMethods.currentProgramData.ProviderVersion==1 ){
					if(ShareMethods.curDeviceType != MyDeviceType.Android && ShareMethods.curDeviceType != MyDeviceType.iPhone){
						ShareMethods.shareMethods.AddLogStrMessage("longpress DeleteSinglePoint begin");
						currentChoosePoint = UICamera.lastHit.collider.gameObject;
						DeleteSinglePoint (currentChoosePoint,true);
					}
				}
			}
			//墙
			else if (UICamera.lastHit.collider.CompareTag("Wall"))
			{
				if(isLongPress){
					if(ShareMethods.currentProgramData.ProviderVersion==1 ){
					}
				}
			}
			//窗
			else if (UICamera.lastHit.collider.CompareTag("Window") || (ShareMethods.currentProgramData.ProviderType==1 &&UICamera.lastHit.collider.CompareTag("2DDefaultWinTag")))
			{
				myTapTwoAction = false;
				ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Window");
				// The drag is started with the gesture kind so DrawLineTo2D can tell a long-press
				// from a double-tap on the same opening.
				if(isLongPress)
				{
					DrawLineTo2D.current.OnDragMoveBegin(1,gesturePosition,My2DFingerGestureType.My2DLongPress);
				}
				else{
					DrawLineTo2D.current.OnDragMoveBegin(1,gesturePosition,My2DFingerGestureType.My2DDoubleTap);
				}
				//点击选中窗
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				if (currentChooseProduct != null)
				{
					FurnitureInfo3D furnitureInfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
					if (furnitureInfo3D != null)
					{
						if(furnitureInfo3D.GetMyWinDto()!=null)
						{
							RoomWallWindowDto winDto = furnitureInfo3D.GetMyWinDto();
							ChangeTypeClass.methodType="ClickWindow";
							// realSize is read as width_length_height, so "900_1200_1500" gives
							// width 900, length 1200 and height 1500. A string with fewer than
							// three parts throws here.
							String[] realSizes = winDto.realSize.Split('_');
							ChangeTypeClass.paramsAry.length= shareMathD.StringToFloat(realSizes[1]);
							ChangeTypeClass.paramsAry.width=shareMathD.StringToFloat(realSizes[0]);
							ChangeTypeClass.paramsAry.height=shareMathD.StringToFloat(realSizes[2]);
							// The height above the floor is sent as marginFloor times 10, so a
							// marginFloor of 90 is sent as 900.
							ChangeTypeClass.paramsAry.margin =winDto.marginFloor*10;
							ChangeTypeClass.paramsAry.productID = winDto.doorProductID ;
							ChangeTypeClass.paramsAry.MirrorValue = winDto.FlipStatus;
							ChangeTypeClass.paramsAry.LightValue=ShareMethods.currentProgramData.lightvalue;
							//获取层高
							double roomHeight = 0;
							// The room height comes from the first room holding this wall that
							// exists and is not marked deleted, scaled by exceptNum and
							// furnitureScale. With no such room, 0 is sent.
							List<RoomDto>  roomDtoList = ShareMethods.GetWallInRoom(winDto.wallGUID);
							if(roomDtoList !=null && roomDtoList.Count>0)
							{
								foreach(RoomDto roomDtoTemp in roomDtoList)
								{
									if(roomDtoTemp==null || roomDtoTemp.DeleteStatus ==1)
									{continue;}
									roomHeight = ShareMethods.returnRoomHeight(roomDtoTemp)*ShareMethods.exceptNum*ShareMethods.furnitureScale;
									break;
								}
							}
							ChangeTypeClass.paramsAry.RoomHeight = roomHeight;
							// CanChange is false only when basicsProviderType is 2.
							if(ShareMethods.currentProgramData.basicsProviderType == 2){
								ChangeTypeClass.paramsAry.CanChange = false;
							}else{
								ChangeTypeClass.paramsAry.CanChange = true;
							}
							// Delete permission is looked up by the default window sort id; the
							// door and hole branches use their own default ids and otherwise build
							// the same message.
							ChangeTypeClass.paramsAry.canDelete=ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
							_SendJsonToIOS(ChangeTypeClass);
						}
					}
				}
			}
			//门
			else if (UICamera.lastHit.collider.CompareTag("Door") || (ShareMethods.currentProgramData.ProviderType==1 &&UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag")))
			{
				myTapTwoAction = false;
                ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Door");
                if(isLongPress)
				{
					DrawLineTo2D.current.OnDragMoveBegin(1,gesturePosition,My2DFingerGestureType.My2DLongPress);
				}
				else{
					DrawLineTo2D.current.OnDragMoveBegin(1,gesturePosition,My2DFingerGestureType.My2DDoubleTap);
				}

				//点击选中门
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				if (currentChooseProduct != null)
				{
					FurnitureInfo3D furnitureInfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
					if (furnitureInfo3D != null)
					{
						if(furnitureInfo3D.GetMyDoorDto()!=null)
						{
							RoomWallDoorDto doorDto = furnitureInfo3D.GetMyDoorDto();
							// Doors reuse the "ClickWindow" method type, so the receiver gets the
							// same message shape as for windows.
							ChangeTypeClass.methodType="ClickWindow";
							String[] realSizes = doorDto.realSize.Split('_');
							ChangeTypeClass.paramsAry.length= shareMathD.StringToFloat(realSizes[1]);
							ChangeTypeClass.paramsAry.width=shareMathD.StringToFloat(realSizes[0]);
							ChangeTypeClass.paramsAry.height=shareMathD.StringToFloat(realSizes[2]);
							ChangeTypeClass.paramsAry.margin =doorDto.marginFloor*10;
							ChangeTypeClass.paramsAry.productID = doorDto.doorProductID ;
							ChangeTypeClass.paramsAry.MirrorValue = doorDto.FlipStatus;
							ChangeTypeClass.paramsAry.LightValue=ShareMethods.currentProgramData.lightvalue;
							//获取层高
							double roomHeight = 0;
							List<RoomDto>  roomDtoList = ShareMethods.GetWallInRoom(doorDto.wallGUID);
							if(roomDtoList !=null && roomDtoList.Count>0)
							{
								foreach(RoomDto roomDtoTemp in roomDtoList)
								{
									if(roomDtoTemp==null || roomDtoTemp.DeleteStatus ==1)
									{continue;}
									roomHeight = ShareMethods.returnRoomHeight(roomDtoTemp)*ShareMethods.exceptNum*ShareMethods.furnitureScale;
									break;
								}
							}
							ChangeTypeClass.paramsAry.RoomHeight = roomHeight;
							if(ShareMethods.currentProgramData.basicsProviderType == 2){
								ChangeTypeClass.paramsAry.CanChange = false;
							}else{
								ChangeTypeClass.paramsAry.CanChange = true;
							}
							ChangeTypeClass.paramsAry.canDelete=ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
							_SendJsonToIOS(ChangeTypeClass);
						}
					}
				}
			}
			//孔
			else if (UICamera.lastHit.collider.CompareTag("Hole") || (ShareMethods.currentProgramData.ProviderType==1 &&UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")))
			{
				myTapTwoAction = false;
				ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Hole");
				if(isLongPress)
				{
					DrawLineTo2D.current.OnDragMoveBegin(1,gesturePosition,My2DFingerGestureType.My2DLongPress);
				}
				else{
					DrawLineTo2D.current.OnDragMoveBegin(1,gesturePosition,My2DFingerGestureType.My2DDoubleTap);
				}

				//点击选中孔
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				if (currentChooseProduct != null)
				{
					FurnitureInfo3D furnitureInfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
					if (furnitureInfo3D != null)
					{
						if(furnitureInfo3D.GetMyHoleDto()!=null)
						{
							RoomWallHoleDto holeDto = furnitureInfo3D.GetMyHoleDto();
							ChangeTypeClass.methodType="ClickWindow";
							String[] realSizes = holeDto.realSize.Split('_');
							ChangeTypeClass.paramsAry.length= shareMathD.StringToFloat(realSizes[1]);
							ChangeTypeClass.paramsAry.width=shareMathD.StringToFloat(realSizes[0]);
							ChangeTypeClass.paramsAry.height=shareMathD.StringToFloat(realSizes[2]);
							ChangeTypeClass.paramsAry.margin =holeDto.marginFloor*10;
							ChangeTypeClass.paramsAry.productID = holeDto.doorProductID ;
							ChangeTypeClass.paramsAry.MirrorValue = holeDto.FlipStatus;
							ChangeTypeClass.paramsAry.LightValue=ShareMethods.currentProgramData.lightvalue;
							//获取层高
							double roomHeight = 0;
							List<RoomDto>  roomDtoList = ShareMethods.GetWallInRoom(holeDto.wallGUID);
							if(roomDtoList !=null && roomDtoList.Count>0)
							{
								foreach(RoomDto roomDtoTemp in roomDtoList)
								{
									if(roomDtoTemp==null || roomDtoTemp.DeleteStatus ==1)
									{continue;}
									roomHeight = ShareMethods.returnRoomHeight(roomDtoTemp)*ShareMethods.exceptNum*ShareMethods.furnitureScale;
									break;
								}
							}
							ChangeTypeClass.paramsAry.RoomHeight = roomHeight;
							if(ShareMethods.currentProgramData.basicsProviderType == 2){
								ChangeTypeClass.paramsAry.CanChange = false;
							}else{
								ChangeTypeClass.paramsAry.CanChange = true;
							}
							ChangeTypeClass.paramsAry.canDelete=ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
							_SendJsonToIOS(ChangeTypeClass);
						}
					}
				}
			}
			//地
			else if (UICamera.lastHit.collider.CompareTag("Floor"))
			{
				// A floor long-press depends on the provider. Under ProviderVersion 1 it selects
				// the room on phones and does nothing on iPad, MacOS or Windows. Under
				// ProviderType 1 it only shows a toast refusing to delete the room. Otherwise it
				// deletes the room. A floor double-tap always selects the room.
				myTapTwoAction = false;
				if(isLongPress){
					if(ShareMethods.currentProgramData.ProviderVersion==1 ){

						if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows) {
						}
						else{
							//选中房间
							currentChooseRoom = UICamera.lastHit.collider.gameObject;
							TwoClickRoom();
						}
					}
					else if (ShareMethods.currentProgramData.ProviderType==1) {
						CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("您已完成量尺，无法删除房间", 0);
					}
					else{
						myTapTwoAction = false;
						//地选中房间
						currentChooseRoom = UICamera.lastHit.collider.gameObject;

						// The floor object's name is split on '_' and the part before the first
						// underscore is taken as the room GUID, so "abc_floor" looks up room
						// "abc".
						GaiaRoom gaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(UICamera.lastHit.collider.gameObject.transform.name.Split('_')[0]);
						if(gaiaRoom !=null)
						{
							// curGaiaRoom is set before the delete call so the creator points at
							// the room being removed.
							AccurateDrawCreateGObj.current.curGaiaRoom = gaiaRoom;
							WallCenterLineDrawScript.current.longPressDeleteRoom(gaiaRoom.GUID);
						}
					}
				}
				else{
					//选中房间
					currentChooseRoom = UICamera.lastHit.collider.gameObject;
					TwoClickRoom();
				}
				// Floor gestures return here, so the OnDoubleTap2D fallback never runs for them.
				return;
			}
			//boDaXian
			else if(UICamera.lastHit.collider.CompareTag("boDaXian")){
				ShareMethods.shareMethods.AddLogStrMessage("drawroomscript myTapTwoAction begin boDaXian");
				//点击选中boDaXian
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				CSencesController.Instance.fnBoDaXianMessage("0");
			}
			//增加删除云端房子的功能
			else if(UICamera.lastHit.collider.transform.childCount==1 && UICamera.lastHit.collider.transform.GetChild(0).name == "Cube"){
				DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = UICamera.lastHit.collider.name;
				CSencesController.Instance.fnDeleteLoadingBoxMessage();
			}
			// The fallback runs only when no branch handled the gesture and the project is
			// ProviderVersion 2.
			if(myTapTwoAction==true)
			{
				if(ShareMethods.currentProgramData.ProviderVersion==2)
				{
					AccurateDrawShareMathods.current.OnDoubleTap2D ();
				}
			}
		}
	}
	//家具双击
	public void doubleTapFurniture(GameObject tapFurGObj,bool isDisplayList)
	{
		// A null object ends the call before anything is logged or selected.
		if (tapFurGObj == null) {return;}

		ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture begin");

		// The 2D line tool is pointed at the tapped object and the stored tap position.
		DrawLineTo2D.current.setCurDrawLine2DObj(tapFurGObj,DrawLineTo2D.current.lastTapPos);

		currentChooseProduct = tapFurGObj;
		FurnitureInfo3D myInfo = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
		// currentChooseProduct is already set when these guards return, so an object without
		// FurnitureInfo3D or product data stays chosen but nothing is sent.
		if(myInfo ==null){return;}
		RoomProductDto roomProductDto = myInfo.GetMyProductDto ();
		if (roomProductDto == null) {return;}

		// Room highlighting is cleared first so no room appears selected while a product is.
		UnselectedRoom();

		//是否需要显示tap选中列表
		Boolean showProListState = false;
		if(isDisplayList)
		{
			// The choice list is shown only when the caller asks for it and more than two objects,
			// that is three or more, have been tapped around the current spot.
			if(DrawLineTo2D.current.allTapGObjs.Count >2){
				showProListState = true;
			}
		}
		//如果需要显示list
		if(showProListState){
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture showList");
			// Each tapped furniture's product id is collected once, so ids "12", "12" and "40"
			// become the query "12,40".
			List<string> proList_ = new List<string>();
			foreach(GameObject tempGObj in DrawLineTo2D.current.allTapGObjs)
			{
				if(tempGObj !=null && tempGObj.CompareTag("Furniture"))
				{
					RoomProductDto tempRoomProductDto = ShareMethods.GetProductDataByGUID(tempGObj.name);
					if(tempRoomProductDto != null)
					{
						if(!proList_.Contains(tempRoomProductDto.productID))
						{
							proList_.Add(tempRoomProductDto.productID);
						}
					}
				}
			}
			// The dictionary starts empty and is replaced only when there are ids to query, so the
			// loop below finds no matches when none were collected.
			Dictionary<int,Products> myTapDic = new Dictionary<int, Products>();
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture GetProductInfoByProducts");
			if(proList_ !=null && proList_.Count>0){
				CSencesController.Instance.GetProductInfoByProducts(string.Join(",", proList_.ToArray()),out myTapDic);
			}
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture GetProductInfoByProducts 111");
			List<DoubleClickRoomProData> doubleClickRoomProData_ = new List<DoubleClickRoomProData> ();
			if(DrawLineTo2D.current.allTapGObjs !=null && DrawLineTo2D.current.allTapGObjs.Count>0)
			{
				// A second pass adds one entry per tapped furniture instance with its own GUID, so
				// two copies of one product give two entries. Instances whose product info was not
				// returned are skipped.
				foreach(GameObject tempGObj in DrawLineTo2D.current.allTapGObjs)
				{
					if(tempGObj !=null && tempGObj.CompareTag("Furniture"))
					{
						RoomProductDto tempRoomProductDto = ShareMethods.GetProductDataByGUID(tempGObj.name);
						if(tempRoomProductDto ==null){continue;}
						// productID must be an integer string; any other value makes Int32.Parse
						// throw.
						int tempProductID = Int32.Parse(tempRoomProductDto.productID);
						if(myTapDic !=null && myTapDic.ContainsKey(tempProductID))
						{
							Products curProduct_ = myTapDic[tempProductID];
							DoubleClickRoomProData proData_ = new  DoubleClickRoomProData();
							proData_.RoomProGUID = tempRoomProductDto.gUID;
							proData_.proData = curProduct_;
							doubleClickRoomProData_.Add(proData_);
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture fnDoubleClickPros");
			string jsonValue = JsonMapper.ToJson (doubleClickRoomProData_);
			CSencesController.Instance.fnDoubleClickPros(jsonValue);
		}
		//不需要显示List 单选
		else{
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList");
			//判断高一层级是否是组合 是否相同
			HouseGroupProduct cHouseGroupLeve1 = null;
			HouseGroupProduct cHouseGroupLeve2 = null;
			// The out arguments come in the order level 2 then level 1; only the level-1 group
			// decides the path below.
			ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(roomProductDto.gUID, out cHouseGroupLeve2, out cHouseGroupLeve1);

			DoubleClickProduct dcp = new DoubleClickProduct ();
			dcp.RoomProduct = roomProductDto.Clone();
			dcp.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
			// Wall sizes are refreshed with a zero vector before the single selection is reported.
			DrawLineTo2D.current.refreshWallSize (Vector2.zero);

			// A product inside a level-1 group is sent as a group with the group's flip state.
			// isFavoriteGroup is "1" only when the group has a non-empty favorite GUID.
			if(cHouseGroupLeve1 != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList cHouseGroupLeve1!=null");
				dcp.FlipStatus = cHouseGroupLeve1.FlipStatus;
				dcp.isGroup = 1;
				if((cHouseGroupLeve1.FavoriteGroupGUID != null && cHouseGroupLeve1.FavoriteGroupGUID != string.Empty))
				{
					dcp.FavoriteGroupGUID = cHouseGroupLeve1.FavoriteGroupGUID;
					dcp.isFavoriteGroup = "1";
				}
				else
				{
					dcp.isFavoriteGroup = "0";
				}

				// Type is 1 when isproAroundProdut holds, else 2 with the radian from
				// isAroundProductByData, else 0. This radian check runs only in the group branch.
				double aroundRadionValue = 0;
				if (ShareMethods.shareMethods.isproAroundProdut (roomProductDto)) {
					dcp.Type = 1;
				} else if (ShareMethods.shareMethods.isAroundProductByData (roomProductDto, out aroundRadionValue)) {
					dcp.AroundRadian = aroundRadionValue;
					dcp.Type = 2;
				} else {
					dcp.Type = 0;
				}
				if (dcp != null) {
					string doubleclickjson = JsonMapper.ToJson (dcp);
					CSencesController.Instance.fnUserChickEvent2D (doubleclickjson);
				}
			}
			else
			{
				// An ungrouped product gets Type 1 or 0 and, unlike the group branch, a canDelete
				// value from its sort.
				ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList cHouseGroupLeve1 == null");
				if (ShareMethods.shareMethods.isproAroundProdut (roomProductDto)) {
					dcp.Type = 1;
				} else {
					dcp.Type = 0;
				}

				// A PinHua product is sent as its own product data with canDelete set, through a
				// separate event, instead of as a DoubleClickProduct.
				if(ShareMethods.shareMethods.CheckRoomProductIsPinHua(roomProductDto))
				{
					if (roomProductDto != null) {
						roomProductDto.canDelete = ShareMethods.shareMethods.getTapProCanDelete(myInfo.myProSort);
						string doubleclick_pinhua_json = JsonMapper.ToJson (roomProductDto);
						CSencesController.Instance.fnUserClickPinHuaEvent2D (doubleclick_pinhua_json);
					}
				}
				else{
					if (dcp != null) {
						dcp.canDelete = ShareMethods.shareMethods.getTapProCanDelete(myInfo.myProSort);
						string doubleclick_Gen_json = JsonMapper.ToJson (dcp);
						CSencesController.Instance.fnUserChickEvent2D (doubleclick_Gen_json);
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture end");
	}

	void TwoClickRoom(){

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom start ");

		// While a room is being drawn, no room selection is reported.
		if(isDrawRoom)
		{
			//正在绘制房间中，先隐藏选择
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom 1 " );
			return;
		}
		// Callers must set currentChooseRoom first; its name is the room GUID. An unknown GUID
		// sends nothing.
		RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID (currentChooseRoom.name);
		if (cRoomDto != null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom 2 " );
			ChangeType oo=new ChangeType();
			oo.methodType="ChickRoom";
			oo.paramsAry.RoomName = cRoomDto.name;
			// roomStyleID and romeTypeCode are converted with Convert.ToInt32, so values that are
			// not numeric throw here.
			oo.paramsAry.roomStyleID = Convert.ToInt32(cRoomDto.roomStyleID);
			oo.paramsAry.UserCompanyRange=UserCompanyRange;
			oo.paramsAry.romeTypeCode = Convert.ToInt32(cRoomDto.romeTypeCode);
			// The height uses the same scaling as the opening messages: returnRoomHeight times
			// exceptNum times furnitureScale.
			oo.paramsAry.RoomHeight = ShareMethods.returnRoomHeight (cRoomDto) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
			String stringvalue=JsonMapper.ToJson(oo);
			CSencesController.Instance.fnUserChickRoomEvent2D (stringvalue);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom stringvalue = " + stringvalue);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom end ");
	}

	public void UnselectedRoom()
	{

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom start ");
		// The selected-room counter is reset along with the visuals.
		currentRoomChooseNumber = 0;
		// Every wall of every room is reset. Missing walls, walls marked deleted and walls without
		// a scene object are skipped, and a wall shared by two rooms is reset once per room.
		foreach(RoomDto tempRoomDto in ShareMethods.currentProgramData.RoomList)
		{
			if(tempRoomDto.WallGUIDList !=null && tempRoomDto.WallGUIDList.Count>0)
			{
				foreach(string wallGUID in tempRoomDto.WallGUIDList)
				{
					RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallGUID);
					if(wallData==null){continue;}
					if (wallData.DeleteStatus != 1)
					{
						GameObject _wall = ShareMethods.GetWallGObj(wallData);
						if(_wall !=null){
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 1 " + wallData.gUID);
							// In facsimile mode only the color is reset: UITexture under
							// ProviderVersion 2, the material otherwise.
							if(facsimileState==true)
							{
								if (ShareMethods.currentProgramData.ProviderVersion == 2) {
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 2");
									_wall.GetComponent<UITexture>().color = defaultWallColor;
								} else {
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 3");
									_wall.GetComponent<Renderer>().material.color =defaultWallColor;
								}
							}
							else
							{
								if(ShareMethods.currentProgramData.ProviderVersion==2)
								{
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("UnselectedRoom _wall 4 ");
									_wall.GetComponent<UITexture>().color =defaultWallColor;

									// Under ProviderType 2, a wall whose GaiaWall is not yet set
									// is tinted orange (1, 0.4, 0) in place of the default color.
									GaiaWall itemWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
									if (ShareMethods.currentProgramData.ProviderType == 2 && itemWall != null)
									{
										if (!itemWall.isSetted)
										{
											_wall.GetComponent<UITexture>().color = new Color(1, 0.4f, 0);
										}
									}

									// The checks for the last and second-to-last walls of the room
									// only write log lines and do not change the wall.
									RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(wallGUID);
								
									if (tempRoomDto.WallGUIDList.Count - 1 >= 0 && tempWall.gUID == tempRoomDto.WallGUIDList[tempRoomDto.WallGUIDList.Count - 1])
									{
										ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("UnselectedRoom _wall 5 ");
									}
									else if (tempRoomDto.WallGUIDList.Count - 2 >= 0 && tempWall.gUID == tempRoomDto.WallGUIDList[tempRoomDto.WallGUIDList.Count - 2])
									{
										ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("UnselectedRoom _wall 6 ");
									}
									 	
									// The wall widget goes back to a height of 8. The wall must
									// have a child named "Sprite_B" holding a UILabel, which gets
									// the numScale scale and a local y of 10.
									_wall.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
									GameObject sprite_B = _wall.transform.Find("Sprite_B").gameObject;
									UILabel label = sprite_B.GetComponentInChildren<UILabel>();
									label.transform.localScale = new Vector3(numScale, numScale, numScale);
									label.transform.localPosition = new Vector3(label.transform.localPosition.x, 10f, 0);
								}
								else
								{
									_wall.GetComponent<Renderer>().material.color =defaultWallColor;
								}
							}

							// The wall's end points are whitened only when both 2D point objects
							// are found.
							GameObject beginPoint2D = AccurateDrawShareMathods.current.get2DWallPoint(wallData.BeginPointGUID);
							GameObject endPoint2D = AccurateDrawShareMathods.current.get2DWallPoint(wallData.EndPointGUID);
							if(beginPoint2D !=null && endPoint2D!=null)
							{
								beginPoint2D.GetComponent<UISprite>().color= Color.white;
								endPoint2D.GetComponent<UISprite>().color= Color.white;
							}
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom end ");
	}
}
