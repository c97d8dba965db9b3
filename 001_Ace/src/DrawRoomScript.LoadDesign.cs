/*
 * Loads a house layout solution into the editor as a Unity coroutine. When PlayU3DData carries a
 * JSON payload, it parses it into the shared ShareMethods.currentProgramData. Otherwise it builds
 * a new default solution, optionally seeded from design info or a downloaded scanning JSON. On the
 * load path the parsed data is normalized first: legacy provider versions, missing heights,
 * orphaned light GUIDs, empty products and deleted doors, windows, holes and lines. It is then
 * drawn in order: points and walls or the accurate-draw engine, floor textures, wall attachments,
 * and finally room products as 2D loading boxes. The coroutine yields between batches and sets
 * shared flags such as isLoadHouseFromData, beginLoad and loadScene. Both paths end by
 * snapshotting the texture list and reporting the solution GUID to CSencesController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System;
using System.Runtime.InteropServices;
using BrareNia;
using BrareNia.Attachment;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public partial class DrawRoomScript : MonoBehaviour
{
	#region 读取指定房屋JSON数据并且解析成对象

    /// <summary>
    /// Must be started with StartCoroutine, because it yields on frames, timed waits, nested
    /// coroutines and a web request. playU3DData may be null; then the new-solution branch runs,
    /// and it reuses the id and GUID of any current solution. isDeleteLog only decides whether the
    /// log file is removed before loading begins.
    /// </summary>
    public IEnumerator CurrentProgramDataJsonToObject(PlayU3DData playU3DData, bool isDeleteLog)
    {

        ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  start");
        CUserInterface.fnGetMemoryToIOS();

        ShareMethods.shareMethods.AddLogStrMessage("ReadJson");
        // Wall categories are fetched only while the cached list is still empty and the scene
        // controller exists, so repeated loads reuse the first result.
        if (CSencesController.Instance != null && wallCategorys.Count == 0)
        {
            CSencesController.Instance.fnWallCategorys(out wallCategorys);
        }
        //删除日志
        if (isDeleteLog)
        {
            ShareMethods.shareMethods.DeleteLogFile();
        }
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        CUserInterface.fnGetTextureQuality();

        // Diagnosis settings and the company range are applied before the branch, so they hold for
        // both the load path and the new-solution path. IsRestore sets the same 2D-record flag
        // that a long CrashGUID sets further down.
        if (playU3DData != null)
        {
            ShareMethods.shareMethods.SetDiagnosis(playU3DData.isOpenDiagnosis, playU3DData.diagnosisFolderName);
            UserCompanyRange = playU3DData.UserCompanyRange;
            if (playU3DData.IsRestore)
            {
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
            }
        }

        // The parse-and-draw path runs only for a non-empty JSON string; a null payload or an
        // empty string falls through to creating a new solution.
        if (playU3DData != null && !string.IsNullOrEmpty(playU3DData.houseLayoutSolutionData))
        {
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  1");
            drawRoomScript.setCur2DDisplayScale(0.75f);
            AccurateDrawCreateGObj.current.isCreateEnterDoor = false;
            // "Infinity" and "NaN" are not valid JSON numbers, so they are rewritten to 0 before
            // parsing. The replacement is plain text, so it applies to every occurrence anywhere
            // in the string.
            playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("Infinity", "0");
            playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("NaN", "0");
            // isNewAndProgram stays true for the whole load and is reset to false once products
            // have been queued near the end of this branch.
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
            isLoadHouseFromData = true;
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson begin");
            // The parsed object becomes the shared static currentProgramData, and every later step
            // in this branch mutates that object in place.
            ShareMethods.currentProgramData = JsonMapper.ToObject<HouseLayoutSolutionDto>(playU3DData.houseLayoutSolutionData);
            //先进到这里
            if (ShareMethods.currentProgramData.ProviderVersion == 0 || ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                // Provider version 0 and provider version 1 are both treated as version 1, with
                // both provider types forced to 1. This sends such data down the point-and-wall
                // drawing path further on.
                ShareMethods.currentProgramData.ProviderVersion = 1;
                ShareMethods.currentProgramData.basicsProviderType = 1;
                ShareMethods.currentProgramData.ProviderType = 1;
            }

            // Provider type 2 switches this script into accurate-draw mode; nothing here switches
            // it back for other types.
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                isAccurateDrawRoom = true;
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  2");
            // A CrashGUID longer than five characters sets the 2D-record flag. A null or short
            // value leaves the flag as IsRestore set it.
            if (ShareMethods.currentProgramData.CrashGUID != null && ShareMethods.currentProgramData.CrashGUID.Length > 5)
            {
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
            }
            // After this check originalGUID is never null or empty unless gUID itself is, because
            // it falls back to the solution's own GUID.
            if (ShareMethods.currentProgramData.originalGUID == null || ShareMethods.currentProgramData.originalGUID == string.Empty || ShareMethods.currentProgramData.originalGUID.Length <= 0)
            {
                ShareMethods.currentProgramData.originalGUID = ShareMethods.currentProgramData.gUID;
            }
			// Any house height under 0.01, including an unset 0, is replaced by 2.8 before room
			// heights are derived from it.
			if (ShareMethods.currentProgramData.houseHeight <0.01f)
            {
                ShareMethods.currentProgramData.houseHeight = 2.8f;
            }
			foreach (var room in ShareMethods.currentProgramData.RoomList) {
				if (room.RoomHeight <= 0) {
					// Room height is the house height times 1000, rounded up. For example, 2.8
					// gives CeilToInt(2800.0) = 2800, and a negative or zero room height is
					// treated the same as a missing one.
					room.RoomHeight = Mathf.CeilToInt ((float)ShareMethods.currentProgramData.houseHeight * 1000.0f);
				}
			}
            refreshImageData();

            // A solution with SaveStatus 1 always goes through ChangeCurDataGUID with true. Any
            // other status calls it with false, and only when the scene controller reports that
            // this GUID needs fixing.
            if (ShareMethods.currentProgramData.SaveStatus == 1)
            {
                ChangeCurDataGUID(ShareMethods.currentProgramData, true);
            }
            else
            {
                bool isNeedFix = CSencesController.Instance.fnCheckHouseNeedFixGUID(ShareMethods.currentProgramData.gUID);
                if (isNeedFix)
                {
                    ChangeCurDataGUID(ShareMethods.currentProgramData, false);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  3");

            // The loop walks backwards so that removing an entry never shifts an entry still to be
            // visited. Entries containing "_" are kept unchecked. Any other entry is dropped when
            // no room product has that GUID.
            for (int i = ShareMethods.currentProgramData.addedDefLightProGUID.Count - 1; i >= 0; i--)
            {
                string lightpInfo = ShareMethods.currentProgramData.addedDefLightProGUID[i];
                if (lightpInfo.Contains("_"))
                {
                    continue;
                }
                bool isHave = false;
                // The scan does not stop at the first match; it only records whether any product
                // matched.
                foreach (RoomProductDto obj in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (obj.gUID == lightpInfo)
                    {
                        isHave = true;
                    }
                }
                if (!isHave)
                    ShareMethods.currentProgramData.addedDefLightProGUID.Remove(lightpInfo);
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  4");
            if (GlobalObject.littleMapTextureObj != null)
            {
                // The mini-map texture object is both deactivated and moved a million units away,
                // so it is out of view even if something reactivates it.
                GlobalObject.littleMapTextureObj.SetActive(false);
                GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(1000000, 1000000, 1000000);
            }

            if (ShareMethods.currentProgramData.GaiaHouseSolutionDataString != null)
            {
                // The accurate-draw engine is started from the stored engine string only when one
                // is present. The Gaia wall and attachment lookups, and the room query after
                // loading, read from this engine.
                AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  5");
            // One frame passes before the JSON string is written. That write is started as a
            // separate coroutine and is not awaited, so it runs alongside the remaining steps.
            yield return 0;
            StartCoroutine(ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr());
            // The solution id always comes from playU3DData, overriding whatever id the JSON
            // contained.
            ShareMethods.currentProgramData.id = playU3DData.houseLayoutSolutionID;
         
            if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
            {
                //产品模型数据中 modelid、makeupid、realSize、originalSize 都为空则该产品数据为错误数据
                for (int i = ShareMethods.currentProgramData.RoomProductDtoList.Count - 1; i >= 0; i--)
                {
                    // A product is removed only when all four of ModelID, MakeupID, realSize and
                    // originalSize are null or empty. For example, a product with only realSize
                    // set is kept. Walking backwards keeps Remove from skipping the next entry.
                    RoomProductDto curpro = ShareMethods.currentProgramData.RoomProductDtoList[i];
                    if (curpro.ModelID == null || curpro.ModelID == string.Empty)
                    {
                        if (curpro.MakeupID == null || curpro.MakeupID == string.Empty)
                        {
                            if (curpro.realSize == null || curpro.realSize == string.Empty)
                            {
                                if (curpro.originalSize == null || curpro.originalSize == string.Empty)
                                {
                                    ShareMethods.currentProgramData.RoomProductDtoList.Remove(curpro);
                                }
                            }
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  6");
            if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
            {
                // The render list button is shown whenever at least one solution texture exists
                // and hidden otherwise, including when the list is null.
                CSencesController.Instance.fnSetRenderListButtonStatusToiOS("display");

                List<string> noHasSmallGuids = new List<string>();
                foreach (D3ProductScreenshotRelationshipDto obj in ShareMethods.currentProgramData.solutionTextures)
                {
                    if (obj.SmallImageUrl == null || obj.SmallImageUrl.Length <= 0)
                    {
                        // Each GUID is wrapped in single quotes, with embedded quotes doubled; for
                        // example ab'c becomes 'ab''c'. A null GUID becomes ''.
                        string guids = "'" + (obj.gUID ?? string.Empty).Replace("'", "''") + "'";
                        noHasSmallGuids.Add(guids);
                    }
                }
                if (noHasSmallGuids.Count > 0)
                {
                    // The quoted GUIDs are joined with commas, for example 'a','b', and resolved
                    // in one call. The result is a dictionary keyed by the raw GUID.
                    string guids = string.Join(",", noHasSmallGuids.ToArray());
                    Dictionary<string, string> imgUrls = CSencesController.Instance.fnGetNoSmallImgHouseImageByGUIDs(guids);
                    foreach (D3ProductScreenshotRelationshipDto obj in ShareMethods.currentProgramData.solutionTextures)
                    {
                        if (obj.SmallImageUrl == null || obj.SmallImageUrl.Length <= 0)
                        {
                            // Textures whose GUID the lookup did not return keep their empty small
                            // image URL.
                            if (imgUrls.ContainsKey(obj.gUID))
                            {
                                obj.SmallImageUrl = imgUrls[obj.gUID];
                            }
                        }
                    }
                }
            }
            else
            {
                CSencesController.Instance.fnSetRenderListButtonStatusToiOS("hide");
            }
            #region 当前是否存在正在渲染的底面纹理

            // Holds the single texture whose cloud render is still in progress. If it stays null,
            // no render polling is resumed.
            D3ProductScreenshotRelationshipDto _renderingImage = null;
            // A missing texture list is treated as empty. This loop picks the first texture with a
            // cloud render ID whose progress is below 100. Only that one render is resumed for
            // polling.
            foreach (D3ProductScreenshotRelationshipDto obj in ShareMethods.currentProgramData.solutionTextures ?? new List<D3ProductScreenshotRelationshipDto>())
            {
                if (obj == null)
                {
                    continue;
                }
                if (obj.CloudRenderID > 0)
                {
                    if (obj.CloudRenderProgress < 100)
                    {
                        _renderingImage = obj;
                        break;
                    }
                }
            }
            if (_renderingImage != null)
            {
                // Polling resumes only when the StartRenderPanel window exists; without it the
                // in-progress render is ignored on this load.
                if (UIBaseManger.GetWindow<StartRenderPanel>() != null)
                {
                    UIBaseManger.GetWindow<StartRenderPanel>().tempGUID = _renderingImage.gUID;
                    UIBaseManger.GetWindow<StartRenderPanel>().starGetRenderingStatus(_renderingImage.CloudRenderID, _renderingImage.CloudRenderProgress);
                }
            }
            #endregion

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  7");
            // Null or deleted doors, windows and holes are purged from every wall that is not
            // itself deleted. Deleted walls keep their lists untouched. The backward loops keep
            // RemoveAt from skipping entries.
            foreach (RoomWallDto obj in ShareMethods.currentProgramData.WallList)
            {
                if (obj.DeleteStatus == 1)
                {
                    continue;
                }

                if (obj.WallDoorList != null && obj.WallDoorList.Count > 0)
                {
                    for (int i = obj.WallDoorList.Count - 1; i >= 0; i--)
                    {
                        RoomWallDoorDto booD = obj.WallDoorList[i];
                        if (booD == null || booD.DeleteStatus == 1)
                        {
                            obj.WallDoorList.RemoveAt(i);
                        }
                    }
                }

                if (obj.WallWindowList != null && obj.WallWindowList.Count > 0)
                {
                    for (int i = obj.WallWindowList.Count - 1; i >= 0; i--)
                    {
                        RoomWallWindowDto booW = obj.WallWindowList[i];
                        if (booW == null || booW.DeleteStatus == 1)
                        {
                            obj.WallWindowList.RemoveAt(i);
                        }
                    }

                }

                if (obj.WallHoleList != null && obj.WallHoleList.Count > 0)
                {
                    for (int i = obj.WallHoleList.Count - 1; i >= 0; i--)
                    {
                        RoomWallHoleDto hole = obj.WallHoleList[i];
                        if (hole == null || hole.DeleteStatus == 1)
                        {
                            obj.WallHoleList.RemoveAt(i);
                        }
                    }
                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  8");
            foreach (RoomDto obj in ShareMethods.currentProgramData.RoomList)
            {
                if (obj == null || obj.DeleteStatus == 1)
                {
                    continue;
                }
                if (obj.BoDaXianList != null && obj.BoDaXianList.Count > 0)
                {
                    for (int i = obj.BoDaXianList.Count - 1; i >= 0; i--)
                    {
                        BoDaXianDto line = obj.BoDaXianList[i];
                        // A line is also removed when its RoomGUID differs from the room that
                        // holds it, so each kept line belongs to its owning room.
                        if (line == null || line.DeleteStatus == 1 || line.RoomGUID != obj.gUID)
                        {
                            obj.BoDaXianList.RemoveAt(i);
                        }
                    }
                }
            }
            // Both calls run after the cleanup above, so they work on the pruned lists.
            addHouseLayoutProductIDToList(false);
            ShareMethods.shareMethods.writeCurHouseLayoutData();

          

            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null && ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl.Length > 0)
            {
                // The diagram image is downloaded and the coroutine waits for it before the scale
                // is applied. facsimileState set here later decides whether the image is shown
                // once the floors are drawn.
                yield return StartCoroutine(facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl, false, true));
                float diagramImageScale = (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
                facsimileState = true;
                facsimileChooseProportion("0", diagramImageScale, false);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  9");
            //墙体自定义材质数据
            for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
            {
                RoomWallDto _wall = ShareMethods.currentProgramData.WallList[i];
                if (_wall.DeleteStatus == 1)
                {
                    continue;
                }
                RoomPointDto point1;
                RoomPointDto point2;
                // A wall whose begin or end point cannot be resolved is marked deleted here. Its
                // custom images are then left on the wall, and later DeleteStatus checks skip it.
                ShareMethods.GetWallBeginAndEndPoint(_wall, out point1, out point2);
                if (point1 == null || point2 == null)
                {
                    _wall.DeleteStatus = 1;
                    continue;
                }
                // Custom images are moved off the wall into the house-level HouseUsedCustomImage
                // list. Images with State 1 are not copied, and the Clear below drops them from
                // the wall as well.
                foreach (RoomWallUserCustomImage customData in _wall.WallCustomImageList)
                {
                    if (customData.State == 1)
                    {
                        continue;
                    }
                    HouseUsedCustomImage cusData = new HouseUsedCustomImage();
                    cusData.BelongCategory = "wall";
                    if (customData.ShowType == CustomImageType.JuZhong)
                    {
                        //计算墙面中心点坐标
                        RoomPointDto point3;
                        RoomPointDto point4;
                        // The endpoints are fetched a second time for the centering math and match
                        // point1 and point2 above.
                        ShareMethods.GetWallBeginAndEndPoint(_wall, out point3, out point4);
                        RoomDto curdata = ShareMethods.GetRoomDtoDataByGUID(point3.RoomDtoGuid);
                        // The 2D x and y midpoints become the 3D x and z coordinates, each divided
                        // by exceptNum, and the 3D y is half the room height. For example, wall x
                        // values 0 and 4000 give a midpoint of 2000 before the division. The three
                        // values are joined as "x_y_z".
                        double wallxValue = (point3.x + point4.x) / 2 / ShareMethods.exceptNum;
                        double wallyvalue = ShareMethods.returnRoomHeight(curdata) / 2f;
                        double wallzValue = (point3.y + point4.y) / 2 / ShareMethods.exceptNum;
                        cusData.coordinate = wallxValue + "_" + wallyvalue + "_" + wallzValue;
                    }

                    cusData.id = customData.id;
                    cusData.gUID = customData.gUID;
                    cusData.ImageGUID = customData.ImageGUID;
                    cusData.WallGUID = customData.WallGUID;
                    cusData.WallMeshName = customData.WallMeshName;
                    cusData.Width = customData.Width;
                    cusData.Height = customData.Height;
                    cusData.ShowType = customData.ShowType;
                    cusData.State = customData.State;
                    ShareMethods.currentProgramData.HouseUsedCustomImage.Add(cusData);
                }
                _wall.WallCustomImageList.Clear();
            }
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  10");

            // The camera target is set from the full point list with 2800 as the second argument,
            // after the house center point has been set.
            ShareMethods.Goto3DSetHouseCenterPoint(null);
            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  11");

            // Version 1 solutions draw every non-deleted point and then rebuild all walls from the
            // wall list. Other versions let the accurate-draw engine render the rooms.
            if (ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                foreach (RoomPointDto obj in ShareMethods.currentProgramData.PointList)
                {
                    if (obj.DeleteStatus == 1)
                    {
                        continue;
                    }
                    DrawHouseImage.current.CreatePointGObj(obj, new Vector3((float)obj.x, (float)obj.y, 0.0f), true);
                }
                //计算所有墙体，生成所有的墙体几个二维数据
                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            }
            else
            {
                AccurateDrawCreateGObj.current.RenderAllRoom();
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadJson floor");
            // The floor textures are awaited, so the diagram image is shown only after the floors
            // are drawn.
            yield return StartCoroutine(SetAll2DFloorTexture());
            if (facsimileState)
            {
                ShowHideFacsimileImage("show");
            }

            // isSolution stays true while doors, windows and products are created, and it is set
            // back to false after both branches end.
            CHouse3D_DragObject.isSolution = true;

            ShareMethods.shareMethods.AddLogStrMessage("ReadJson doorwin");
            List<string> doorWinIsRenderGUID = new List<string>();

            // The first pass over the walls only gathers unique product IDs, so that all wall
            // products resolve with one query instead of one per item. Gaia default attachments
            // are left out because they are built from engine data rather than from a product.
            List<string> wallProductIDs = new List<string>();
            for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
            {
                RoomWallDto curWallData = ShareMethods.currentProgramData.WallList[i];
                if (curWallData.IsNullOrDeleted())
                {
                    continue;
                }

                if (curWallData.WallDoorList != null && curWallData.WallDoorList.Count > 0)
                {
                    for (int k = 0; k < curWallData.WallDoorList.Count; k++)
                    {
                        if (curWallData.WallDoorList[k] == null || curWallData.WallDoorList[k].DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (!curWallData.WallDoorList[k].isGaiaDefault &&
                            !string.IsNullOrEmpty(curWallData.WallDoorList[k].doorProductID) &&
                            !wallProductIDs.Contains(curWallData.WallDoorList[k].doorProductID))
                        {
                            wallProductIDs.Add(curWallData.WallDoorList[k].doorProductID);
                        }
                    }

                }
                if (curWallData.WallWindowList != null && curWallData.WallWindowList.Count > 0)
                {
                    for (int k = 0; k < curWallData.WallWindowList.Count; k++)
                    {
                        if (curWallData.WallWindowList[k] == null || curWallData.WallWindowList[k].DeleteStatus == 1)
                        {
                            continue;
                        }
                        // Windows and holes also store their product in a field named
                        // doorProductID, so all three kinds share one ID list.
                        if (!curWallData.WallWindowList[k].isGaiaDefault &&
                            !string.IsNullOrEmpty(curWallData.WallWindowList[k].doorProductID) &&
                            !wallProductIDs.Contains(curWallData.WallWindowList[k].doorProductID))
                        {
                            wallProductIDs.Add(curWallData.WallWindowList[k].doorProductID);
                        }
                    }

                }
                if (curWallData.WallHoleList != null && curWallData.WallHoleList.Count > 0)
                {
                    for (int k = 0; k < curWallData.WallHoleList.Count; k++)
                    {
                        if (curWallData.WallHoleList[k] == null || curWallData.WallHoleList[k].DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (!curWallData.WallHoleList[k].isGaiaDefault &&
                            !string.IsNullOrEmpty(curWallData.WallHoleList[k].doorProductID) &&
                            !wallProductIDs.Contains(curWallData.WallHoleList[k].doorProductID))
                        {
                            wallProductIDs.Add(curWallData.WallHoleList[k].doorProductID);
                        }
                    }

                }

                // The four trim IDs per wall go into the same list, and each ID is added only
                // once.
                if (curWallData.WallMeshADingXianID != null && curWallData.WallMeshADingXianID.Length > 0 &&
                    !string.IsNullOrEmpty(curWallData.WallMeshADingXianID) &&
                    !wallProductIDs.Contains(curWallData.WallMeshADingXianID))
                {
                    wallProductIDs.Add(curWallData.WallMeshADingXianID);
                }
                if (curWallData.WallMeshBDingXianID != null && curWallData.WallMeshBDingXianID.Length > 0 &&
                    !string.IsNullOrEmpty(curWallData.WallMeshBDingXianID) &&
                    !wallProductIDs.Contains(curWallData.WallMeshBDingXianID))
                {
                    wallProductIDs.Add(curWallData.WallMeshBDingXianID);
                }
                if (curWallData.WallMeshATiJiaoXianID != null && curWallData.WallMeshATiJiaoXianID.Length > 0 &&
                    !string.IsNullOrEmpty(curWallData.WallMeshATiJiaoXianID) &&
                    !wallProductIDs.Contains(curWallData.WallMeshATiJiaoXianID))
                {
                    wallProductIDs.Add(curWallData.WallMeshATiJiaoXianID);
                }
                if (curWallData.WallMeshBTiJiaoXianID != null && curWallData.WallMeshBTiJiaoXianID.Length > 0 &&
                    !string.IsNullOrEmpty(curWallData.WallMeshBTiJiaoXianID) &&
                    !wallProductIDs.Contains(curWallData.WallMeshBTiJiaoXianID))
                {
                    wallProductIDs.Add(curWallData.WallMeshBTiJiaoXianID);
                }

                if (curWallData.YaoXianList != null && curWallData.YaoXianList.Count > 0)
                {
                    for (int k = 0; k < curWallData.YaoXianList.Count; k++)
                    {
                        if (curWallData.YaoXianList[k] == null || curWallData.YaoXianList[k].DeleteStatus == 1)
                        {
                            continue;
                        }
                        // Each non-deleted YaoXian entry can contribute two IDs, one from
                        // YaoXianTex and one from WallTex.
                        if (!string.IsNullOrEmpty(curWallData.YaoXianList[k].YaoXianTex.ProductID) &&
                            !wallProductIDs.Contains(curWallData.YaoXianList[k].YaoXianTex.ProductID))
                        {
                            wallProductIDs.Add(curWallData.YaoXianList[k].YaoXianTex.ProductID);
                        }
                        if (!string.IsNullOrEmpty(curWallData.YaoXianList[k].WallTex.ProductID) &&
                            !wallProductIDs.Contains(curWallData.YaoXianList[k].WallTex.ProductID))
                        {
                            wallProductIDs.Add(curWallData.YaoXianList[k].WallTex.ProductID);
                        }
                    }
                }
            }
            // One batched lookup resolves every ID gathered above. The creation loop below then
            // reads from this dictionary only.
            Dictionary<string, Products> wallProductDic = CSencesController.Instance.fnGetProductsByIDs(wallProductIDs);
            for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
            {
                #region 墙上的门窗配件生成
                RoomWallDto _wall = ShareMethods.currentProgramData.WallList[i];
                if (_wall.IsNullOrDeleted())
                {
                    continue;
                }

                // For provider type 1 walls whose door, window and hole lists exist but are all
                // empty, the Gaia wall's attachments are converted into wall records. A null Gaia
                // wall or a wall with no attachments skips this step.
                GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
                if (_gaiaWall != null && _gaiaWall.GetDoubleFaceAttachments().Count > 0 && 
                    ShareMethods.currentProgramData.ProviderType == 1 
                     && _wall.WallDoorList !=null && _wall.WallDoorList.Count == 0 
                    && _wall.WallWindowList != null && _wall.WallWindowList.Count == 0
                    && _wall.WallHoleList != null && _wall.WallHoleList.Count == 0)
                {
                    AccurateDrawShareMathods.current.CreateRoomWallDoorWinHoleByGaiaData(_gaiaWall);
                }

                if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
                {
                    for (int k = 0; k < _wall.WallDoorList.Count; k++)
                    {
                        // doorWinIsRenderGUID stops any attachment GUID from being created twice,
                        // even if the same GUID appears on two walls or in two lists.
                        if (_wall.WallDoorList[k].DeleteStatus == 1 || doorWinIsRenderGUID.Contains(_wall.WallDoorList[k].gUID))
                        {
                            continue;
                        }
                        doorWinIsRenderGUID.Add(_wall.WallDoorList[k].gUID);
                        // Gaia default doors come from the engine attachment when
                        // basicsProviderType is 2, and from scanning data otherwise. Other doors
                        // need a resolved product. Their button image is downloaded and a 2D
                        // loading box is created, and a door whose product was not found is
                        // skipped silently.
                        if (_wall.WallDoorList[k].isGaiaDefault)
                        {
                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置门1 _wall" + _wall.gUID);
                                DoubleFaceAttachment door1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wall.WallDoorList[k].gUID);
                                AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(door1, _gaiaWall);
                            }
                            else
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(_wall, _wall.WallDoorList[k], null);
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置门2 _wall" + _wall.gUID);
                            Products curPro = wallProductDic.GetProductDto(_wall.WallDoorList[k].doorProductID);
                            if (curPro != null)
                            {
                                DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_wall.WallDoorList[k], null, null, curPro);
                            }
                        }
                    }
                }

                if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
                {
                    for (int k = 0; k < _wall.WallWindowList.Count; k++)
                    {
                        if (_wall.WallWindowList[k].DeleteStatus == 1 || doorWinIsRenderGUID.Contains(_wall.WallWindowList[k].gUID))
                        {
                            continue;
                        }
                        doorWinIsRenderGUID.Add(_wall.WallWindowList[k].gUID);
                        // Windows follow the same three-way choice as doors: engine attachment,
                        // scanning data, or product loading box.
                        if (_wall.WallWindowList[k].isGaiaDefault)
                        {
                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置窗1 _wall" + _wall.gUID);
                                DoubleFaceAttachment win1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wall.WallWindowList[k].gUID);
                                AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(win1, _gaiaWall);
                            }
                            else
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(_wall, null, _wall.WallWindowList[k]);
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置窗2 _wall" + _wall.gUID);
                            Products curPro = wallProductDic.GetProductDto(_wall.WallWindowList[k].doorProductID);
                            if (curPro != null)
                            {
                                DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _wall.WallWindowList[k], null, curPro);
                            }
                        }
                    }
                }

                if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
                {
                    for (int k = 0; k < _wall.WallHoleList.Count; k++)
                    {
                        if (_wall.WallHoleList[k].DeleteStatus == 1 || doorWinIsRenderGUID.Contains(_wall.WallHoleList[k].gUID))
                        {
                            continue;
                        }
                        doorWinIsRenderGUID.Add(_wall.WallHoleList[k].gUID);
                        // Gaia default holes are always taken from the engine attachment, whatever
                        // basicsProviderType is.
                        if (_wall.WallHoleList[k].isGaiaDefault)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置墙洞1 _wall" + _wall.gUID);
                            DoubleFaceAttachment hole1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wall.WallHoleList[k].gUID);
                            AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(hole1, _gaiaWall);
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置墙洞2 _wall" + _wall.gUID);
                            Products curPro = wallProductDic.GetProductDto(_wall.WallHoleList[k].doorProductID);
                            if (curPro != null)
                            {
                                DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _wall.WallHoleList[k], curPro);
                            }
                        }
                    }
                }
                //下载墙体中定线相关的资源数据
                if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0)
                {
                    // For trim lines only the product button images are downloaded; no 2D object
                    // is created for them here.
                    Products curPro = wallProductDic.GetProductDto(_wall.WallMeshADingXianID);
                    if (curPro != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                    }
                }
                if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0)
                {
                    Products curPro = wallProductDic.GetProductDto(_wall.WallMeshBDingXianID);
                    if (curPro != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                    }
                }
                if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0)
                {
                    Products curPro = wallProductDic.GetProductDto(_wall.WallMeshATiJiaoXianID);
                    if (curPro != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                    }
                }
                if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0)
                {
                    Products curPro = wallProductDic.GetProductDto(_wall.WallMeshBTiJiaoXianID);
                    if (curPro != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                    }
                }
                //下载瑶线相关的资源数据
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    for (int k = 0; k < _wall.YaoXianList.Count; k++)
                    {
                        if (_wall.YaoXianList[k] == null || _wall.YaoXianList[k].DeleteStatus == 1)
                        {
                            continue;
                        }
                        // Both products of a YaoXian entry are looked up independently, so a
                        // missing one does not stop the other from downloading.
                        Products curPro = wallProductDic.GetProductDto(_wall.YaoXianList[k].YaoXianTex.ProductID);
                        if (curPro != null)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                        }
                        Products curPro2 = wallProductDic.GetProductDto(_wall.YaoXianList[k].WallTex.ProductID);
                        if (curPro2 != null)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(curPro2.ButtonImageUrl, curPro2);
                        }
                    }
                }

                // Each wall adds a 0.02 second wait. For example, 50 walls spend at least one
                // second in these waits.
                yield return new WaitForSeconds(0.02f);
                #endregion
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadJson setGroupLevel2D");
            // Group levels are set with false before products load. They are set with true further
            // down only when nothing is left waiting.
            setGroupLevel2D(false);

            ShareMethods.shareMethods.AddLogStrMessage("ReadJson pro");
            if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
            {
                // proIDs collects each distinct product ID of non-deleted products, for one
                // batched product query.
                List<string> proIDs = new List<string>();
                foreach (RoomProductDto obj in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (obj == null || obj.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(obj.productID) && !proIDs.Contains(obj.productID))
                    {
                        proIDs.Add(obj.productID);
                    }
                }
                // TotalProduct is cleared and then replaced with the GUIDs collected from products
                // that are drawn in 2D. Products that exist only in 3D are left out.
                DownloadManage.downloadManage.TotalProduct.Clear();
                List<string> downListGuids = new List<string>();
                foreach (RoomProductDto _product in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (_product == null || _product.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(_product.categoryID))
                    {
                        if (!string.IsNullOrEmpty(_product.productID) && !downListGuids.Contains(_product.productID))
                        {
                            downListGuids.Add(_product.gUID);
                        }
                    }
                }
                DownloadManage.downloadManage.TotalProduct = downListGuids;
                yield return new WaitForSeconds(0.1f);

                Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(proIDs);
                foreach (RoomProductDto _product in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (_product == null || _product.DeleteStatus == 1)
                    {
                        continue;
                    }
                    //墙体配件是地面或者吊顶
                    if (_product.wallGUID != null && _product.wallGUID.Length > 5)
                    {
                        // Products whose wall GUID is longer than five characters and names a
                        // floor or a ceiling get an empty wall GUID. Afterwards only real wall
                        // attachments keep one.
                        if (_product.wallGUID.Contains("Floor") || _product.wallGUID.Contains("Ceil"))
                        {
                            _product.wallGUID = string.Empty;
                        }
                    }
                    Products curPro = proDic.GetProductDto(_product.productID);
                    // Products whose ID is absent from the query result are skipped entirely. They
                    // get no button image, no loading box, no 2D count and no room assignment.
                    if (curPro == null)
                    {

                        continue;
                    }
                    DownloadManage.downloadManage.downloadButtonImageUrl(curPro.ButtonImageUrl, curPro);
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(_product.categoryID))
                    {
                        // The 2D product counter is incremented here but not reset in this method,
                        // so it adds to whatever value it already held.
                        ShareMethods.my2DProductAmount++;
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(_product, curPro);
                    }
                    if (_product.RoomDtoGuid != null && _product.RoomDtoGuid != string.Empty)
                    {
                        // A product is linked to its room only when the stored room GUID resolves
                        // to a room.
                        RoomDto inWhichRoom = ShareMethods.GetRoomDtoDataByGUID(_product.RoomDtoGuid);
                        if (inWhichRoom != null)
                        {
                            CHouse2D.cHouse2D.SetProductInRoomByGUID(_product.gUID, inWhichRoom.gUID);
                        }
                    }
                    
                    // Each product adds a 0.02 second wait between creations.
                    yield return new WaitForSeconds(0.02f);
                }
                // beginLoad is set on both branches, so it is true after this step whether or not
                // the solution had any products.
                beginLoad = true;
            }
            else
            {
                beginLoad = true;
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");

            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
            // The 2D room points are hidden once every object has been queued.
            ShareMethods.showOrHidden2DRoomPoint(false);

            loadScene = true;
            // The room list is read from the engine's result even when the solution is not in
            // accurate-draw mode.
            List<GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();

            //方案刚加载完成的时候如果没有户型数据，那么就创建一个默认的户型数据
            if (ShareMethods.currentProgramData.ProviderVersion == 2
                && ShareMethods.currentProgramData.ProviderType == 2
                && rooms.Count == 0)
            {
                // A version 2, type 2 solution with no rooms gets a default entrance door. The
                // flag below records that this door was created automatically.
                AccurateDrawRoom.current.createEntranceDoor();
                drawRoomScript.isFirstPreservation = 1;//第一次保存创建的该户型中自动创建的出入口
            }
            //优化显示户型数据
            if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys != null
                && DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys.Count > 0)
            {
            }
            else
            {
                // The group levels are set with true only when the waiting-load dictionary is
                // empty; while items are still waiting, this call is not made here.
                setGroupLevel2D(true);
            }

            if (playU3DData != null)
            {
                // The client GUID and the solution name from playU3DData override the parsed
                // values only when they are non-empty.
                if (!string.IsNullOrEmpty(playU3DData.ClientGUID))
                {
                    ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
                }
                if (!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
                {
                    ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
                }
            }
            string solutionGuid = ShareMethods.currentProgramData.gUID;

            // The area information is always re-fetched by solution GUID, replacing any area that
            // came from the JSON.
            ShareMethods.currentProgramData.houseSolutionArea = CSencesController.Instance.fnGetHouseSolution(solutionGuid);
        }
        else
        {
            // The id and GUID are resolved in order. The starting values are a fresh GUID and id
            // 0. A current solution with a GUID then supplies its own id and GUID. Finally, a
            // non-zero houseLayoutSolutionID takes over the id and forces another fresh GUID. For
            // example, a current id 7 and a request id 12 give id 12 with a new GUID.
            string _guid = Guid.NewGuid().ToString();
            int _id = 0;
            if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.gUID != null)
            {
                _id = ShareMethods.currentProgramData.id;
                _guid = ShareMethods.currentProgramData.gUID;
            }

            if (playU3DData != null && playU3DData.houseLayoutSolutionID != 0)
            {
                _id = playU3DData.houseLayoutSolutionID;
                _guid = Guid.NewGuid().ToString();
            }

            // The shared solution is replaced wholesale. Everything not set below keeps the
            // defaults of a new HouseLayoutSolutionDto.
            ShareMethods.currentProgramData = new HouseLayoutSolutionDto();
            ShareMethods.currentProgramData.id = _id;
            ShareMethods.currentProgramData.gUID = _guid;
            ShareMethods.currentProgramData.Scale = 10;
            ShareMethods.currentProgramData.amount = 0;
            ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0;
            ShareMethods.currentProgramData.lightvalue = 0;
            ShareMethods.currentProgramData.houseHeight = 2.8f;
            if (playU3DData != null)
            {
                // All three provider fields come from the one ProviderVersion value. With a null
                // playU3DData they keep their defaults, and the type 2 check below then fails.
                ShareMethods.currentProgramData.ProviderType = playU3DData.ProviderVersion;
                ShareMethods.currentProgramData.basicsProviderType =playU3DData.ProviderVersion;
                ShareMethods.currentProgramData.ProviderVersion = playU3DData.ProviderVersion;
            }
            ShareMethods.currentProgramData.HouseOwnerRequestID = HouseOwnerRequestID;
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson new room end");

            //因为是新建的户型，如果是精确绘图模式，那么需要生成一个默认的进户门
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                // A new accurate-draw solution always starts with a default entrance door.
                AccurateDrawRoom.current.createEntranceDoor();
            }
            // One frame passes before design info is applied, after the entrance door is created.
            yield return 0;

            if (playU3DData != null)
            {
                if (!string.IsNullOrEmpty(playU3DData.ClientGUID))
                {
                    ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
                }
                if (!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
                {
                    ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
                }

                if (!string.IsNullOrEmpty(playU3DData.DesignInfoDataJson))
                {
                    // The design info is parsed with Newtonsoft.Json, while the solution JSON
                    // above is parsed with LitJson.
                    DesignHouseLayoutInfoData infoData = Newtonsoft.Json.JsonConvert.DeserializeObject<DesignHouseLayoutInfoData>(playU3DData.DesignInfoDataJson);
                    if (!string.IsNullOrEmpty(infoData.ScanningJsonUrl))
                    {
                        // With a scanning URL, the loading indicator is turned on before the
                        // scanning JSON is downloaded. Only the failure branch below turns it off
                        // again.
                        CUserInterface.fnSetLoading("1");
                        #region 房屋基本面积信息
                        HouseSolutionArea houseArea = new HouseSolutionArea();
                        houseArea.SolutionGUID = ShareMethods.currentProgramData.gUID;
                        if (!string.IsNullOrEmpty(infoData.Location))
                        {
                            // Location is split on '-' into province, city and optional county.
                            // For example, "P-C-X" fills all three, and "P-C" leaves County empty.
                            string[] xy = infoData.Location.Split('-');
                            houseArea.Province = xy[0];
                            houseArea.City = xy[1];
                            houseArea.County = xy.Length <= 2 ? string.Empty : xy[2];
                            houseArea.CommunityName = infoData.CommunityName;
                        }
                        ShareMethods.currentProgramData.houseSolutionArea = houseArea;
                        #endregion
                        ShareMethods.currentProgramData.ScanningJsonUrl = infoData.ScanningJsonUrl;
                        ShareMethods.currentProgramData.ScanningID = infoData.ScanningID;
                        ShareMethods.currentProgramData.mobileSelectDrawType = infoData.mobileSelectDrawType;

                        WWW www = new WWW(infoData.ScanningJsonUrl);
                        // The coroutine waits for the download. On success the solution is built
                        // from the downloaded text. On an error a toast shows the error text and
                        // the loading indicator is cleared.
                        yield return www;
                        if (www.isDone && string.IsNullOrEmpty(www.error))
                        {
                            CreateHouselayoutSolutionByScanningJson(www.text);
                        }
                        else
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(www.error, 0);
                            CUserInterface.fnSetLoading("0");
                        }
                    }
                    else
                    {
                        // Without a scanning URL, a non-negative mobileSelectDrawType is cast to
                        // CreateRoomType to create a default room. A negative value does something
                        // only on macOS and Windows, where the save target is changed and DrawRoom
                        // is sent as a command.
                        if (infoData.mobileSelectDrawType >= 0)
                        {
                            drawRoomScript.MobileCreateDefaultRoomByRoomType((CreateRoomType)(infoData.mobileSelectDrawType));
                        }
                        else
                        {
                            //查询设备的类型进行创建第一个默认的户型
                            if (ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                            {
                                CSencesController.Instance.fnModifySaveDataBaseTo("1");
                                CUserInterface.userInterface.fnCommonFromIOS("DrawRoom");
                            }
                        }
                    }

                }
            }
            // On Android, and when the device type is None, the loading indicator is cleared at
            // the end of the new-solution path, whichever case ran above.
            if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.None)
            {
                CUserInterface.fnSetLoading("0");
            }
        }

        // A copy of the texture list taken after loading, so later edits to solutionTextures can
        // be compared against it. A missing texture list gives an empty copy.
        origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures ?? new List<D3ProductScreenshotRelationshipDto>());
        // isSolution is cleared here for both paths, ending the window that began before wall
        // attachments were created.
        CHouse3D_DragObject.isSolution = false;
        ShareMethods.CheckZuHeBtnShowOrHidden();
        // The final solution GUID and the current 2D load count are reported only after both
        // branches have finished, so they reflect the loaded or newly created solution.
        CSencesController.Instance.fnCurrentHouseLayoutGUID(ShareMethods.currentProgramData.gUID);
        CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);

        ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
        // The batch texture button state and the wall drawing help text are refreshed last,
        // against the final solution data.
        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
        setDrawWallHelpMessage();
    }
    #endregion


}
