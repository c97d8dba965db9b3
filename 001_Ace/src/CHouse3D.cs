/*
 * Handles tap, double-tap and long-press gestures on the 3D view. Each screen position becomes a
 * raycast, and the object it hits is sent to a selection, editing or light-setting handler. OnTap
 * passes a chain of early-return guards and then dispatches on the tag of the hit object.
 * OnLongPress and OnDoubleTap both lead into onDoubleTapAndLongPressActive. Light taps use
 * RaycastAll against MyLightTag objects: onTapLight records the chosen light, and
 * myTapTwoLightAction builds a JSON payload for CSencesController. curIsLongPress is shared state:
 * OnLongPress sets it, and the next OnTap consumes and clears it.
 */
using LitJson;
using UnityEngine;
using System;
using BrareNia.Attachment;
using UnityEngine.UI;
using Object = UnityEngine.Object;


public partial class CHouse3D : MonoBehaviour
{
	//===================点击===============
	private void onTapLight()
	{
        // A tap over a UI element is ignored, so clicking UI does not also pick a light in the
        // scene.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onTapLight start ");
        // The ray comes from Input.mousePosition, not a gesture position, and reaches 10000 units.
        // Every hit is collected, not only the nearest.
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray, 10000);
		// RaycastAll does not order its hits by distance, so the first MyLightTag hit in the array
		// wins, whichever light is closest.
		foreach (RaycastHit hit in hits)
		{
			if (hit.transform.CompareTag("MyLightTag"))
			{
                // The tag is on a child collider; its parent is stored as the light, and the arrow
                // follows that parent.
                curTapOneSelectLight = hit.transform.parent.gameObject;
				// threeDJianTou is only moved here when it is already visible; myTapTwoLightAction
				// is what turns it on.
				if (GlobalObject.threeDJianTou.activeSelf)
				{
					GlobalObject.threeDJianTou.transform.localPosition = curTapOneSelectLight.transform.localPosition;
				}
				DrawWallSizeInfo.current.OnTapChooseLight();

				break;
			}
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onTapLight end ");
    }
	//=====================点击===============
	/// <summary>
	/// 3D 人物点击
	/// </summary>
	/// <param name="gesture"></param>
	private void OnTap(TapGesture gesture)
	{
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        //反键小雕模
        if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            // While the mini-model material is being edited, a non-empty IsClickOnUGUI means the
            // tap belongs to UI, so the method returns before any other work.
            if (!String.IsNullOrEmpty(PanelManger.IsClickOnUGUI))
            {
                return;
            }
            // iPad and Windows use HouseUIManger's MiniMatPanel, and every other device type uses
            // MobileMiniPanel. In both cases the selection is cleared only if the panel is active.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                if (HouseUIManger.Instance != null && HouseUIManger.Instance.MiniMatPanel != null && HouseUIManger.Instance.MiniMatPanel.gameObject.activeSelf)
                {
                    HouseUIManger.Instance.MiniMatPanel.unSelect();
                }
            }
            else
            {
                if (MobileMiniPanel.Instance != null && MobileMiniPanel.Instance.gameObject.activeSelf)
                {
                    MobileMiniPanel.Instance.unSelect();
                }
            }
        }
        // This runs before the mode and lock guards, so margin lines close even when the tap is
        // rejected below.
        ChangeProduct.Instance.Close3DMarginLine();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap start ");

        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
		{
			return;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 1 ");
         
        if (WallCenterLineDrawScript.current.isProhibitGesture())
		{
			return;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 2 ");
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 3 ");
        // After a long press, the gesture system still reports a tap. It is swallowed here and the
        // flag is reset, so the next real tap goes through.
        if (curIsLongPress)
        {
            curIsLongPress = false;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 4 ");
            return;
        }
        // In cloud-light mode the tap picks a light. On devices other than iPad, macOS and Windows
        // it also runs the light double-tap action, because OnDoubleTap returns early on those
        // devices.
        if (isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 5 ");

            onTapLight();
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                myTapTwoLightAction();
            }
        }
        else if (cloudRenderStatus)
        {
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin");

		// The lock is checked only after the light handling above, so lights can still be picked
		// while 3D is locked.
		if (CSencesController.Instance.IsLock3D)
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 6 ");
            return;
		}

		if (!cloudRenderStatus || !curIsLongPress)
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 7 ");
            // The UI-closing call is skipped while drawing boDaXian, drawing a ceiling partition,
            // fast loading or editing mini-model material. Its argument is "2" when a door/window
            // hole or wall mark editor is shown, and "3" otherwise.
            if (!isBeginDrawBoDaXian && !DrawCeilingPartition.current.isDrawCeilingState && !FastLoadShowRoom.current.isFastLoad && !EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
			{
				if (AccurateDrawShareMathods.current.showEditDoorWinHole3D || AccurateDrawShareMathods.current.showEditWallMark3D)
				{
					CSencesController.Instance.fnTwoClickCloseIOSUI("2");
				}
				else
				{
					CSencesController.Instance.fnTwoClickCloseIOSUI("3");
				}
			}
		}
		if (DrawCeilingPartition.current.isDrawCeilingState)//天花设计的状态需要关闭UI
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 8 ");

            CSencesController.Instance.fnCloseCeilingDrawView();
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 9 ");
        // If currentXNT is tagged Furniture, the first BoxCollider found under it is disabled.
        // GetComponentInChildren returns one collider, so any others stay enabled.
        if (DrawWallSizeInfo.current.currentXNT != null)
			{
				if (DrawWallSizeInfo.current.currentXNT.GetComponentInChildren<BoxCollider>() != null)
				{
					if (DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
					{
						DrawWallSizeInfo.current.currentXNT.GetComponentInChildren<BoxCollider>().enabled = false;
					}
				}
			}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 10 ");
        // The sculpture edit view consumes the tap completely, and no selection below takes place.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            EditSculptureFurredCeiling.Instance.onTapFurniture();
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 11 ");
        // A ProviderType of 2 hands the gesture position to AccurateDrawShareMathods. Any other
        // value raycasts from Input.mousePosition through OnTap3DSelectGameObject.
        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 12 ");
            AccurateDrawShareMathods.current.OnTap3D(gesture.Position);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 13 ");
            GameObject hitObject = null;
			Vector3 HitPoint = Vector3.zero;

			OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitObject, out HitPoint);

			if (hitObject != null) //如果场景物体不为空
			{
                // Objects on layer 15 skip selection and boDaXian creation, but still reach the
                // phone re-tap check below.
                if (hitObject.layer != 15)
                {//NotChooseOfCloud
                    if (hitObject.CompareTag("Furniture"))
                    {
                        // Furniture whose myProGUID matches a RoomFloorMark or a Beam is not
                        // selected. An object with no FurnitureInfo3D keeps shengChengOBJ true and
                        // is selected.
                        bool shengChengOBJ = true;
                        FurnitureInfo3D furniture3D = hitObject.GetComponent<FurnitureInfo3D>();
                        if (furniture3D != null)
                        {
                            RoomFloorMark roomMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(furniture3D.myProGUID);
                            Beam beam = AccurateDrawShareMathods.current.GetBeamDataByGUID(furniture3D.myProGUID);
                            if (roomMark != null)
                            {
                                shengChengOBJ = false;
                            }
                            else if (beam != null)
                            {
                                shengChengOBJ = false;
                            }
                        }

                        if (shengChengOBJ)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");
                            DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, hitObject);//选择物体
                        }
					}
                    else if (hitObject.CompareTag("CeilingPartition") || hitObject.CompareTag("CeilingPartitionFloor"))
                    {

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 14 ");
                        DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hitObject, true);
                    }
                    else if (hitObject.CompareTag("boDaXian"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin bodaxian");
                        DrawWallSizeInfo.current.OnTapChooseBoDaXian(1, hitObject);
                    }
                    else
                    {
                        //ios物理计算墙面高度时
                        if (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1
                            && (hitObject.CompareTag("3DDefaultYaKouTag") || hitObject.CompareTag("3DDefaultWinTag") || hitObject.CompareTag("3DDefaultDoorTag")))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");
                            DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, hitObject);//选择物体
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin other");
                            DrawWallSizeInfo.current.OnTapChooseEnd();
                        }
                    }

					// This is independent of the selection above. While isBeginDrawBoDaXian is
					// set, hitting the floor or an existing boDaXian completes the hand-drawn
					// boDaXian and creates a new one at the hit point.
					if (isBeginDrawBoDaXian)
					{
						if (hitObject.CompareTag("Floor"))
						{
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin isBeginDrawBoDaXian Floor");
                            CSencesController.Instance.fnHandBoDaXianComplete("0");
                            // For a floor hit, the hit object's name is stored as the clicked room
                            // GUID. For a boDaXian hit, the room is looked up from the boDaXianDto
                            // GUID.
                            ShareMethods.currentClickRoomGUID = hitObject.name;
							// The hit point is scaled by 100 before use; for example (1.2, 0, 3.4)
							// becomes (120, 0, 340).
							CreateBoDaXianDto(HitPoint * 100f, true);
						}
						else if (hitObject.CompareTag("boDaXian") || hitObject.CompareTag("boDaXianFenQu"))
						{
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin isBeginDrawBoDaXian bodaxian");
							CSencesController.Instance.fnHandBoDaXianComplete("0");
                            ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(hitObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
                            CreateBoDaXianDto(HitPoint * 100f, true);
						}
					}
                }
                // On phones, a tap on currentChooseProduct, or on its child or grandchild,
                // deselects it and closes the UI. Walking up two parent levels lets a hit on a
                // nested mesh count as the product. Any other hit runs the double-tap path
                // instead.
                if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
                {
                    if(currentChooseProduct != null && currentChooseProduct == hitObject)
                    {
                        DrawWallSizeInfo.current.OnTapChooseEnd();
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                        currentChooseProduct = null;
                    }
                    else if (currentChooseProduct != null && hitObject.transform.parent != null && currentChooseProduct == hitObject.transform.parent.gameObject)
                    {
                        DrawWallSizeInfo.current.OnTapChooseEnd();
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                        currentChooseProduct = null;
                    }
                    else if (currentChooseProduct != null && hitObject.transform.parent != null && hitObject.transform.parent.parent != null && currentChooseProduct == hitObject.transform.parent.parent.gameObject)
                    {
                        DrawWallSizeInfo.current.OnTapChooseEnd();
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                        currentChooseProduct = null;
                    }
                    else
                    {
                        mobilePhoneTapAction(gesture);
                    }
                }
            }
			else //场景物体空
			{
				// Nothing was hit, so any current selection is ended.
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin OnTapChooseEnd");
				DrawWallSizeInfo.current.OnTapChooseEnd(); //隐藏面积边长UI
			}
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap end");
    }
	private void mobilePhoneTapAction(TapGesture gesture)
	{
		// A phone single tap reuses the double-tap handling with isLongPress false.
		onDoubleTapAndLongPressActive(gesture.Position, false);
    }
    //TAP===》LONGPRESS=====》DoubleTap
    /// <summary>
    /// 3D 层长按
    /// </summary>
    /// <param name="gesture"></param>
    private void OnLongPress(LongPressGesture gesture)
    {
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
        // The flag is set before the action runs, so the tap that the gesture system reports
        // afterwards is dropped in OnTap.
        curIsLongPress = true;
        onDoubleTapAndLongPressActive(gesture.Position, true);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnLongPress end ");
    }
	private void OnDoubleTap(TapGesture gesture)
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        // Double tap works only on iPad, macOS and Windows; phones reach the same handler through
        // mobilePhoneTapAction.
        if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
        {
            return;
        }
        onDoubleTapAndLongPressActive(gesture.Position,false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap end ");
    }

	private void onDoubleTapAndLongPressActive(Vector2 gesturePosition,bool isLongPress)
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
		{
			return;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 1 ");
        
        if (AccurateDrawShareMathods.current.showEditWallMark3D)
		{
			return;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 2 ");

        if (WallCenterLineDrawScript.current.isProhibitGesture())
		{
			return;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 4 ");
        if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 5 ");
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        // In cloud-light mode the light action runs before the lock check, so it happens even when
        // 3D is locked. Execution then continues to the checks below.
        if (isSetCloudLight)
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 6 ");
            myTapTwoLightAction();
		}

		// Unlike OnTap, this also stops when both 2D and 3D are locked.
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnDoubleTap");
        //判断是否能双击修改
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 7 ");
            EditSculptureFurredCeiling.Instance.onDoubleTapAndLongpressFurniture();
        }
        else
        {
            // This selection call runs in every case outside the edit view, even in light or
            // panorama camera mode. Only the provider-specific follow-up is skipped in those
            // modes.
            DrawWallSizeInfo.current.onTapChooseBegin(2, gesturePosition, null);//长按生成修改UI
            if (!isSetCloudLight && !isSetQuanJingCamera)
            {
                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 8 ");
                    AccurateDrawShareMathods.current.OnDoubleTap3D(gesturePosition);
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 9 ");
                    myTapTwoAction();
                }
            }
        }
    }

    private void myTapTwoLightAction()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction start ");
        // This is the same ray as in onTapLight, but it also checks that the collider exists
        // before reading its tag.
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray, 10000);
		string sendStr = null;
		bool isLight = false;
		bool isSun = false;
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider!=null&&hit.collider.CompareTag("MyLightTag"))
			{
				// The room comes from currentClickRoomGUID, not from where the light was hit.
				RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
				// A collider named taiyang is handled as the sun: its sunDto is serialized and
				// later sent through fnClickSun.
				if (hit.collider.name == "taiyang")
				{
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 1 ");
                    ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
					// A waiJing of 0 is replaced before serializing: it becomes 5 when
					// UserCompanyRange equals one specific value, and 1 otherwise. The new value
					// is written back to the room data, so it stays after this call.
					if (currentRoom.sunDto.waiJing == 0)
					{
                        if (!String.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
						{
							currentRoom.sunDto.waiJing = 5;
						}
						else
						{
							currentRoom.sunDto.waiJing = 1;
						}
					}
					sendStr = JsonMapper.ToJson(currentRoom.sunDto);
					isSun = true;
				}
				else
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 2 ");
					// For any other light, the arrow is switched on and placed at the local
					// position of the light's parent.
					GlobalObject.threeDJianTou.SetActive(true);
					GlobalObject.threeDJianTou.transform.localPosition = hit.collider.transform.parent.transform.localPosition;
					//设置JSON
					DoubleTapLightDto dto = new DoubleTapLightDto();
					ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
					dto.clickLight = ShareMethods.getLightByName(currentRoom, hit.transform.parent.name);
					// Room height is scaled by exceptNum and furnitureScale before it is sent.
					dto.roomHeight = ShareMethods.returnRoomHeight(currentRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
					// The first point seeds all four bounds, and each later point widens them.
					// Points (0,0), (400,0), (400,300) and (0,300) give a length of 400 and a
					// width of 300, each then multiplied by furnitureScale. An empty PointGUIDList
					// leaves both at 0.
					bool hasNum = true;
					float _minX = 0;
					float _minY = 0;
					float _maxX = 0;
					float _maxY = 0;
					foreach (string pointGuid in currentRoom.PointGUIDList)
					{
						RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(pointGuid);
						if (hasNum)
						{
							hasNum = false;
							_minX = (float)pointDto.x;
							_minY = (float)pointDto.y;
							_maxX = (float)pointDto.x;
							_maxY = (float)pointDto.y;
						}

						if (_minX > (float)pointDto.x)
						{
							_minX = (float)pointDto.x;
						}
						if (_minY > (float)pointDto.y)
						{
							_minY = (float)pointDto.y;
						}
						if (_maxX < (float)pointDto.x)
						{
							_maxX = (float)pointDto.x;
						}
						if (_maxY < (float)pointDto.y)
						{
							_maxY = (float)pointDto.y;
						}
					}
					dto.roomLength = Mathf.Abs(_maxX - _minX) * ShareMethods.furnitureScale;
					dto.roomWidth = Mathf.Abs(_maxY - _minY) * ShareMethods.furnitureScale;
					sendStr = JsonMapper.ToJson(dto);
					isLight = true;
				}
				break;
			}
		}

		// At most one of isSun and isLight is set, because the loop breaks at the first light hit.
		if (isSun)
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            CSencesController.Instance.fnClickSun(sendStr);
		}
		else if (isLight)
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            CSencesController.Instance.fnClickLight(sendStr);
		}
		else
		{
            // When no light was hit, phones clear the selected light and close the UI; iPad, macOS
            // and Windows do nothing.
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                clearTapOneSelectLight();
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction end ");
    }
}
