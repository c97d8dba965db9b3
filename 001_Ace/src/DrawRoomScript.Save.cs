/*
 * Builds a save payload from the shared current house solution and hands it to the scene
 * controller as JSON, then resets some state in a second method. SaveProgramDataToJson runs as a
 * coroutine. It first makes sure a main screenshot exists. It then copies rooms, walls, points,
 * products and sub-textures that are not flagged deleted into a clone, measures floor and wall
 * areas from the live scene objects, strips products tied to loading boxes, and serialises the
 * clone. Most edits go to the clone; the custom-image list is the exception and is pruned on the
 * live data. The isSaving field guards against overlapping runs while the coroutine yields, and
 * SaveProgramDataSuccess clears undo flags and snapshots the screenshot list.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Coroutine, so the caller must run it with StartCoroutine, and the save is only finished once
    /// it has run to its end. isEnterDeco only chooses which controller method receives the JSON at
    /// the end.
    /// </summary>
    public IEnumerator SaveProgramDataToJson(bool isEnterDeco)
    {
        // Serialises the live data before anything changes, so the begin and end diagnosis logs
        // both carry the state as it was when the save started.
        string callingJson = LitJson.JsonMapper.ToJson(ShareMethods.currentProgramData);
        string callingParams = string.Empty;
        string targetFunc = "SaveProgramDataToJson";
        string targetOS = "U3DEngine";
        bool isSuccess = true;
        string errorMessage = string.Empty;
        string errorType = string.Empty;
        // Begin and end diagnosis logs bracket the whole save with the same function name and
        // target.
        ShareMethods.shareMethods.AddDiagnosisBeginLog(callingJson, callingParams, targetFunc, targetOS);
        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin");

        // A house without walls takes the else branch. So does a call made while another save is
        // still running, because isSaving stays true across the yields below. That branch reports
        // an empty house instead of saving.
        if (ShareMethods.CurrentHouseIsHaveWall() && !isSaving)
        {
            // Set before the first yield so the guard holds for the whole coroutine; it is cleared
            // again just before serialising.
            isSaving = true;
            CUserInterface.fnSetLoading("1");

            // Ensures a main screenshot exists. With no screenshots yet, one is produced and this
            // coroutine waits for it: DisplayType 1 uses SaveDefImage, and any other value cuts an
            // image from the 3D view.
            if (ShareMethods.currentProgramData.solutionTextures == null || ShareMethods.currentProgramData.solutionTextures.Count == 0)
            {
                if (ShareMethods.currentProgramData.DisplayType == 1)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage a");
                    yield return StartCoroutine(CHouse3D.cHouse3D.SaveDefImage());
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage b");
                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
                }
            }
            else
            {
                // Collects GUIDs of screenshots dropped below, so the controller can delete them
                // in one call after the image handling is done.
                List<string> removeImageGuids = new List<string>();
                // With exactly one screenshot, that one is treated as the main image regardless of
                // its isMainPhoto flag.
                if (ShareMethods.currentProgramData.solutionTextures.Count == 1)
                {
                    if (ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl != null && ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl.Length > 0)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage c");
                        string localUrl = ShareMethods.ReturnPanoramaChoosePath(ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl, ShareMethods.currentProgramData.id + string.Empty);
                        FileInfo localFile = new FileInfo(localUrl.Replace("file://", string.Empty));
                        // If the local file is missing, nothing is changed and the main image
                        // names stay as they were.
                        if (localFile.Exists)
                        {
                            WWW www = new WWW(localUrl);
                            // Waits until the local load finishes before reading the texture.
                            yield return www;
                            if (string.IsNullOrEmpty(www.error) && www.isDone)
                            {
                                Texture2D loadedTexture = www.texture;
                                int texWidth = loadedTexture.width;
                                int texHeight = loadedTexture.height;
                                // Only the size is needed, so the loaded texture is destroyed at
                                // once instead of being kept in memory.
                                Destroy(loadedTexture);
                                // A screenshot of exactly 600 by 450 pixels is dropped and
                                // replaced by a fresh cut; any other size is kept and becomes the
                                // main image. For example, 1280 by 720 keeps it, while 600 by 450
                                // removes it.
                                if (texWidth == 600 && texHeight == 450)
                                {
                                    // The GUID is recorded before RemoveAt so the entry can still
                                    // be read.
                                    removeImageGuids.Add(ShareMethods.currentProgramData.solutionTextures[0].gUID);
                                    ShareMethods.currentProgramData.solutionTextures.RemoveAt(0);
                                    // The replacement is cut right away, and this coroutine waits
                                    // for it before building the copy.
                                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
                                }
                                else
                                {
                                    D3ProductScreenshotRelationshipDto mainTexture = ShareMethods.currentProgramData.solutionTextures[0];
                                    string[] imageParts = mainTexture.downLoadUrl.Split('/');
                                    // Takes the last path segment as the file name, so a URL
                                    // ending in /shots/main.jpg yields main.jpg. The small image
                                    // name is taken the same way from SmallImageUrl.
                                    ShareMethods.currentProgramData.MainImageFullName = imageParts[imageParts.Length - 1];
                                    string[] smallImageParts = mainTexture.SmallImageUrl.Split('/');
                                    ShareMethods.currentProgramData.MainSmallImageFullName = smallImageParts[smallImageParts.Length - 1];
                                }
                            }
                            // Releases the WWW request once the load has ended, whether or not it
                            // succeeded.
                            www.Dispose();
                        }
                    }
                }
                else
                {
                    // With several screenshots, only the first entry flagged isMainPhoto is
                    // checked. The loop stops at it even when its file is missing or the load
                    // fails.
                    bool changeMainImage = false;
                    for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
                    {
                        D3ProductScreenshotRelationshipDto screenImage = ShareMethods.currentProgramData.solutionTextures[i];
                        if (screenImage == null)
                        {
                            continue;
                        }
                        if (screenImage.isMainPhoto)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage d");
                            string localUrl = ShareMethods.ReturnPanoramaChoosePath(screenImage.downLoadUrl, ShareMethods.currentProgramData.id + string.Empty);
                            FileInfo localFile = new FileInfo(localUrl.Replace("file://", string.Empty));
                            if (localFile.Exists)
                            {
                                WWW www = new WWW(localUrl);
                                yield return www;
                                if (string.IsNullOrEmpty(www.error) && www.isDone)
                                {
                                    Texture2D loadedTexture = www.texture;
                                    int texWidth = loadedTexture.width;
                                    int texHeight = loadedTexture.height;
                                    Destroy(loadedTexture);
                                    if (texWidth == 600 && texHeight == 450)
                                    {
                                        removeImageGuids.Add(ShareMethods.currentProgramData.solutionTextures[i].gUID);
                                        // Removing at index i does not disturb the scan, because
                                        // the loop breaks right after this entry.
                                        ShareMethods.currentProgramData.solutionTextures.RemoveAt(i);
                                        changeMainImage = true;
                                    }
                                }
                                www.Dispose();
                            }
                            break;
                        }
                    }

                    // A new main image is chosen only after the old one was removed. The first
                    // remaining non-null entry with a download URL becomes the main image and gets
                    // isMainPhoto set.
                    if (changeMainImage)
                    {
                        bool haveMainImage = false;
                        for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
                        {
                            D3ProductScreenshotRelationshipDto candidate = ShareMethods.currentProgramData.solutionTextures[i];
                            if (candidate == null)
                            {
                                continue;
                            }
                            if (!string.IsNullOrEmpty(candidate.downLoadUrl))
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage e");
                                string[] imageParts = candidate.downLoadUrl.Split('/');
                                if (imageParts.Length >= 1)
                                {
                                    ShareMethods.currentProgramData.MainImageFullName = imageParts[imageParts.Length - 1];
                                    string[] smallImageParts = candidate.SmallImageUrl.Split('/');
                                    if (smallImageParts.Length >= 1)
                                    {
                                        ShareMethods.currentProgramData.MainSmallImageFullName = smallImageParts[smallImageParts.Length - 1];
                                    }
                                    else
                                    {
                                        ShareMethods.currentProgramData.MainSmallImageFullName = imageParts[imageParts.Length - 1];
                                    }
                                    haveMainImage = true;
                                    // Marks the chosen entry so a later save finds it through the
                                    // isMainPhoto scan above.
                                    candidate.isMainPhoto = true;
                                    break;
                                }
                            }
                        }
                        // If no remaining entry has a download URL, a new image is cut from the 3D
                        // view instead.
                        if (!haveMainImage)
                        {
                            yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
                        }
                    }
                }

                // Deletion is requested only when at least one screenshot was dropped above.
                if (removeImageGuids.Count > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage f");
                    CSencesController.Instance.fnDeleteHouseImage(removeImageGuids);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 1 创建returnProgramData对象, 便于承载当前数据改动");
            // Runs before the clone, so whatever it writes into the current data is carried into
            // the copy.
            addHouseLayoutProductIDToList(true);
            // The clone is what gets saved. Its lists are replaced below with fresh lists holding
            // copies of only the entries whose DeleteStatus is 0, so the live data keeps its
            // deleted entries.
            HouseLayoutSolutionDto returnProgramData = ShareMethods.currentProgramData.Clone();
            returnProgramData.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();
            returnProgramData.roomProSubTexs = new List<RoomProductSubTexture>();
            foreach (RoomProductSubTexture subTexture in ShareMethods.currentProgramData.roomProSubTexs)
            {
                // A sub-texture is kept only when it is non-null, not deleted, and its name does
                // not contain _xnt in any letter case.
                if (subTexture != null && subTexture.DeleteStatus == 0 && !subTexture.subName.ToLower().Contains("_xnt"))
                {
                    returnProgramData.roomProSubTexs.Add(subTexture.Clone());
                }
            }
            returnProgramData.RoomList = new List<RoomDto>();
            returnProgramData.WallList = new List<RoomWallDto>();
            returnProgramData.PointList = new List<RoomPointDto>();
            returnProgramData.RoomProductDtoList = new List<RoomProductDto>();
            returnProgramData.DisplayType = ShareMethods.currentProgramData.DisplayType;

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 2 克隆房间到对象");
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room.DeleteStatus == 0)
                {
                    returnProgramData.RoomList.Add(room.Clone());
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 3 克隆墙,及墙上门窗垭口");
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall != null && wall.DeleteStatus == 0)
                {
                    RoomWallDto wallCopy = wall.Clone();
                    // A wall's door, window and hole lists are rebuilt only when the original list
                    // is non-empty; an empty list stays as Clone produced it. Only null entries
                    // and those with DeleteStatus 1 are skipped, so any other status value is
                    // kept.
                    if (wall.WallDoorList.Count > 0)
                    {
                        wallCopy.WallDoorList = new List<RoomWallDoorDto>();
                        foreach (RoomWallDoorDto door in wall.WallDoorList)
                        {
                            if (door == null || door.DeleteStatus == 1)
                            {
                                continue;
                            }
                            wallCopy.WallDoorList.Add(door.Clone());
                        }
                    }
                    if (wall.WallWindowList.Count > 0)
                    {
                        wallCopy.WallWindowList = new List<RoomWallWindowDto>();
                        foreach (RoomWallWindowDto window in wall.WallWindowList)
                        {
                            if (window == null || window.DeleteStatus == 1)
                            {
                                continue;
                            }
                            wallCopy.WallWindowList.Add(window.Clone());
                        }
                    }
                    if (wall.WallHoleList.Count > 0)
                    {
                        wallCopy.WallHoleList = new List<RoomWallHoleDto>();
                        foreach (RoomWallHoleDto hole in wall.WallHoleList)
                        {
                            if (hole == null || hole.DeleteStatus == 1)
                            {
                                continue;
                            }
                            wallCopy.WallHoleList.Add(hole.Clone());
                        }
                    }
                    returnProgramData.WallList.Add(wallCopy);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 4 克隆点信息");
            // Points and products follow the same rule: each entry that is non-null with
            // DeleteStatus 0 is cloned into the copy.
            foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
            {
                if (point != null && point.DeleteStatus == 0)
                {
                    returnProgramData.PointList.Add(point.Clone());
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 5 克隆产品信息");
            foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (product != null && product.DeleteStatus == 0)
                {
                    returnProgramData.RoomProductDtoList.Add(product.Clone());
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 6  物才包括拨打线,腰线, 柱子饰品等和产品列表");
            List<ProductDtos> products = new List<ProductDtos>();
            // Cleared before the per-room collection, so GetProductAndWuCaiList starts each save
            // from an empty value.
            CHouse3D.cHouse3D.alreadydetectionwall = string.Empty;
            // Gathers product and material entries from the live rooms not flagged 1. Each room's
            // result is appended into one list, which replaces ProductsList on the copy.
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room.DeleteStatus == 1)
                {
                    continue;
                }
                List<ProductDtos> roomProducts = null;
                CHouse3D.cHouse3D.GetProductAndWuCaiList(room, out roomProducts);
                products.AddRange(roomProducts);
            }
            returnProgramData.ProductsList = products;

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 7 循环地板天花板的面积");
            double houseAllArea = 0d;
            // Floor area is read back from the floor's AreaLabel text: everything before the ㎡
            // sign is parsed, so a label of 12.5㎡ gives 12.5. The same value is stored as both
            // ceiling and floor area and summed into HouseAllArea. Rooms with no floor object add
            // nothing.
            foreach (RoomDto room in returnProgramData.RoomList)
            {
                if (room.DeleteStatus == 1)
                {
                    continue;
                }
                GameObject floor = ShareMethods.GetFloorGObj(room.gUID);
                if (floor != null)
                {
                    string areaText = floor.transform.Find("AreaLabel").GetComponent<UILabel>().text.Split('㎡')[0];
                    room.ceilingMaterialArea = shareMathD.StringToFloat(areaText);
                    room.floorMaterialArea = shareMathD.StringToFloat(areaText);
                    houseAllArea += room.floorMaterialArea;
                }
            }
            returnProgramData.HouseAllArea = houseAllArea;

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 8 循环所有墙壁，踢脚线，顶线的面积");
            // Writes area values onto the copied walls, reading geometry from the live scene
            // object found by each wall's GUID.
            foreach (RoomWallDto wall in returnProgramData.WallList)
            {
                // The room is looked up by GUID to get the height used for the wall face areas
                // below.
                RoomDto wallRoom = ShareMethods.GetRoomDtoDataByGUID(wall.RoomDtoGuid);
                if (wall.DeleteStatus == 1)
                {
                    continue;
                }
                // A wall without a scene object keeps whatever area values the clone carried over.
                GameObject wallObject = ShareMethods.getWallObjectByGUID(wall.gUID);
                if (wallObject == null)
                {
                    continue;
                }

                GameObject meshA = null;
                if (wallObject.transform.Find("WallMesh_A") != null)
                {
                    meshA = wallObject.transform.Find("WallMesh_A").gameObject;
                }
                if (meshA != null && meshA.GetComponent<Renderer>() != null)
                {
                    Vector3 boundsMin = meshA.GetComponent<Renderer>().bounds.min;
                    Vector3 boundsMax = meshA.GetComponent<Renderer>().bounds.max;
                    // Length is the diagonal of the renderer bounds in the XZ plane, so it
                    // approximates the wall length only for a thin face. For example, bounds
                    // spanning 4 on x and 0.3 on z give about 4.01. Multiplying by the room height
                    // gives the face area.
                    float length = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                    wall.WallmeshAArea = length * ShareMethods.returnRoomHeight(wallRoom);
                }

                GameObject skirtingA = null;
                GameObject crownA = null;
                // Fetches side a's skirting and crown objects. Each one that is present gets an
                // area equal to its XZ bounds length times a fixed 0.1, so a 3-unit skirting gives
                // 0.3.
                ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out skirtingA, out crownA);
                if (skirtingA != null && skirtingA.GetComponent<Renderer>() != null)
                {
                    Vector3 boundsMin = skirtingA.GetComponent<Renderer>().bounds.min;
                    Vector3 boundsMax = skirtingA.GetComponent<Renderer>().bounds.max;
                    float length = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                    wall.WallMeshATiJiaoXianArea = length * 0.1f;
                }
                if (crownA != null && crownA.GetComponent<Renderer>() != null)
                {
                    Vector3 boundsMin = crownA.GetComponent<Renderer>().bounds.min;
                    Vector3 boundsMax = crownA.GetComponent<Renderer>().bounds.max;
                    float length = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                    wall.WallMeshADingXianArea = length * 0.1f;
                }

                // Side b repeats the same measurements on WallMesh_B and its own skirting and
                // crown.
                GameObject meshB = null;
                if (wallObject.transform.Find("WallMesh_B") != null)
                {
                    meshB = wallObject.transform.Find("WallMesh_B").gameObject;
                }
                if (meshB != null && meshB.GetComponent<Renderer>() != null)
                {
                    Vector3 boundsMin = meshB.GetComponent<Renderer>().bounds.min;
                    Vector3 boundsMax = meshB.GetComponent<Renderer>().bounds.max;
                    float length = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                    wall.WallmeshBArea = length * ShareMethods.returnRoomHeight(wallRoom);
                }

                GameObject skirtingB = null;
                GameObject crownB = null;
                ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out skirtingB, out crownB);
                if (skirtingB != null && skirtingB.GetComponent<Renderer>() != null)
                {
                    Vector3 boundsMin = skirtingB.GetComponent<Renderer>().bounds.min;
                    Vector3 boundsMax = skirtingB.GetComponent<Renderer>().bounds.max;
                    float length = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                    wall.WallMeshBTiJiaoXianArea = length * 0.1f;
                }
                if (crownB != null && crownB.GetComponent<Renderer>() != null)
                {
                    Vector3 boundsMin = crownB.GetComponent<Renderer>().bounds.min;
                    Vector3 boundsMax = crownB.GetComponent<Renderer>().bounds.max;
                    float length = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                    wall.WallMeshBDingXianArea = length * 0.1f;
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 9 过滤掉删除的墙面及门窗垭口");
            List<RoomWallDto> deleteWalls = new List<RoomWallDto>();
            // Deleted items are collected first and removed in a second pass, because removing
            // from a List while a foreach walks it throws InvalidOperationException. The same
            // two-pass pattern is used for every list below.
            foreach (RoomWallDto wall in returnProgramData.WallList)
            {
                if (wall.DeleteStatus == 1)
                {
                    deleteWalls.Add(wall);
                }
                else
                {
                    // For walls that stay, windows, doors and holes still flagged 1 are removed
                    // from the copy. This covers lists the cloning step left as Clone produced
                    // them.
                    List<RoomWallWindowDto> deleteWindows = new List<RoomWallWindowDto>();
                    List<RoomWallDoorDto> deleteDoors = new List<RoomWallDoorDto>();
                    List<RoomWallHoleDto> deleteHoles = new List<RoomWallHoleDto>();
                    foreach (RoomWallWindowDto window in wall.WallWindowList)
                    {
                        if (window.DeleteStatus == 1)
                        {
                            deleteWindows.Add(window);
                        }
                    }
                    foreach (RoomWallWindowDto window in deleteWindows)
                    {
                        wall.WallWindowList.Remove(window);
                    }
                    foreach (RoomWallDoorDto door in wall.WallDoorList)
                    {
                        if (door.DeleteStatus == 1)
                        {
                            deleteDoors.Add(door);
                        }
                    }
                    foreach (RoomWallDoorDto door in deleteDoors)
                    {
                        wall.WallDoorList.Remove(door);
                    }
                    foreach (RoomWallHoleDto hole in wall.WallHoleList)
                    {
                        if (hole.DeleteStatus == 1)
                        {
                            deleteHoles.Add(hole);
                        }
                    }
                    foreach (RoomWallHoleDto hole in deleteHoles)
                    {
                        wall.WallHoleList.Remove(hole);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 10 收集自定义图片");
            List<HouseUsedCustomImage> deleteCustoms = new List<HouseUsedCustomImage>();
            // Unlike the other lists, custom images with State 1 are removed from the live data
            // itself, not from the copy. They are gone from the current solution after this call
            // whatever happens to the saved JSON.
            foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImage.State == 1)
                {
                    deleteCustoms.Add(customImage);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 11 删除自定义图片");
            foreach (HouseUsedCustomImage customImage in deleteCustoms)
            {
                ShareMethods.currentProgramData.HouseUsedCustomImage.Remove(customImage);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 12 删除墙");
            // Deleted walls were collected in step 9 and are only removed now.
            foreach (RoomWallDto wall in deleteWalls)
            {
                returnProgramData.WallList.Remove(wall);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 13 收集点信息");
            List<RoomPointDto> deletePoints = new List<RoomPointDto>();
            foreach (RoomPointDto point in returnProgramData.PointList)
            {
                if (point.DeleteStatus == 1)
                {
                    deletePoints.Add(point);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 14 删除点");
            foreach (RoomPointDto point in deletePoints)
            {
                returnProgramData.PointList.Remove(point);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 15 收集家具信息");
            List<RoomProductDto> deleteProducts = new List<RoomProductDto>();
            foreach (RoomProductDto product in returnProgramData.RoomProductDtoList)
            {
                if (product.DeleteStatus == 1)
                {
                    deleteProducts.Add(product);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 16 删除家具信息");
            foreach (RoomProductDto product in deleteProducts)
            {
                returnProgramData.RoomProductDtoList.Remove(product);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 17 收集房间信息");
            List<RoomDto> deleteRooms = new List<RoomDto>();
            foreach (RoomDto room in returnProgramData.RoomList)
            {
                if (room.DeleteStatus == 1)
                {
                    deleteRooms.Add(room);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 18 删除房间信息");
            foreach (RoomDto room in deleteRooms)
            {
                returnProgramData.RoomList.Remove(room);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 19 收集二维里的cube");
            List<string> noloadPros = new List<string>();
            // Collects the keys of loading boxes that still hold a child named Cube, from both the
            // 2D and the 3D dictionary, with each key listed once.
            foreach (string boxKey in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
            {
                GameObject loadingBox = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[boxKey];
                if (loadingBox != null && loadingBox.transform.Find("Cube") != null && !noloadPros.Contains(boxKey))
                {
                    noloadPros.Add(boxKey);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 20 收集三维里的cube");
            foreach (string boxKey in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
            {
                GameObject loadingBox = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[boxKey];
                if (loadingBox != null && loadingBox.transform.Find("Cube") != null && !noloadPros.Contains(boxKey))
                {
                    noloadPros.Add(boxKey);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 21 从房间产品清单里面删除这些cube");
            // Each collected key is removed from the first room whose product GUID list contains
            // it. A key found in no room is matched against groups instead. Any group whose GUID
            // is contained in the key has all its sub-products removed from the product list of
            // the room whose gUID equals the group's RoomDtoGUID.
            foreach (string productGuid in noloadPros)
            {
                bool foundInRoom = false;
                foreach (RoomDto room in returnProgramData.RoomList)
                {
                    if (room.RoomProductDtoGUIDList.Contains(productGuid))
                    {
                        foundInRoom = true;
                        if (room.RoomProductDtoGUIDList.Contains(productGuid))
                        {
                            room.RoomProductDtoGUIDList.Remove(productGuid);
                        }
                        break;
                    }
                }
                if (!foundInRoom)
                {
                    foreach (HouseGroupProduct group in returnProgramData.groupProductList)
                    {
                        // Uses substring containment rather than equality, so a key that embeds
                        // the group GUID with extra text still matches.
                        if (productGuid.Contains(group.GUID))
                        {
                            List<string> subProducts = ShareMethods.shareMethods.GetGroupAllSubProduct(group);
                            foreach (RoomDto room in returnProgramData.RoomList)
                            {
                                if (room.gUID == group.RoomDtoGUID)
                                {
                                    foreach (string subProduct in subProducts)
                                    {
                                        if (room.RoomProductDtoGUIDList.Contains(subProduct))
                                        {
                                            room.RoomProductDtoGUIDList.Remove(subProduct);
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 22 设置房间中使用的产品ID (该方法原始作用是保存时设置速搭数据)");
            // Runs after the product lists are trimmed and before deleted groups are dropped, so
            // it receives the copy in that state.
            setSaveRoomProductIDs(returnProgramData);

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteGroups");
            List<HouseGroupProduct> deleteGroups = new List<HouseGroupProduct>();
            // Groups and product surroundings flagged 1 are dropped from the copy's lists with the
            // same two-pass removal.
            foreach (HouseGroupProduct group in returnProgramData.groupProductList)
            {
                if (group.DeleteStatus == 1)
                {
                    deleteGroups.Add(group);
                }
            }
            foreach (HouseGroupProduct group in deleteGroups)
            {
                returnProgramData.groupProductList.Remove(group);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteArounds");
            List<HouseProAround> deleteArounds = new List<HouseProAround>();
            foreach (HouseProAround around in returnProgramData.proAroundList)
            {
                if (around.DeleteStatus == 1)
                {
                    deleteArounds.Add(around);
                }
            }
            foreach (HouseProAround around in deleteArounds)
            {
                returnProgramData.proAroundList.Remove(around);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deletebodaxian");
            // Deleted lines are removed per room. Each kept line writes its GUID into ParentGUID
            // of every point it owns, so the saved points name their line.
            foreach (RoomDto room in returnProgramData.RoomList)
            {
                List<BoDaXianDto> deleteLines = new List<BoDaXianDto>();
                if (room.BoDaXianList != null && room.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto line in room.BoDaXianList)
                    {
                        if (line.DeleteStatus == 1)
                        {
                            deleteLines.Add(line);
                        }
                        else
                        {
                            foreach (BoDaXianPointDto linePoint in line.BoDaXianPoints)
                            {
                                linePoint.ParentGUID = line.GUID;
                            }
                        }
                    }
                }
                if (deleteLines.Count > 0)
                {
                    foreach (BoDaXianDto line in deleteLines)
                    {
                        room.BoDaXianList.Remove(line);
                    }
                }
            }

            // Cleared here because no yield happens between this point and the hand-off, so a new
            // save can start once the JSON is sent.
            isSaving = false;
            // The drawing engine's text form travels inside the payload alongside the DTO lists.
            returnProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
            string jsonvalue = LitJson.JsonMapper.ToJson(returnProgramData);
            // The same JSON goes to one of two controller methods depending on isEnterDeco.
            if (isEnterDeco)
            {
                CSencesController.Instance.fnEnterDecoSaveProgramData(jsonvalue);
            }
            else
            {
                CSencesController.Instance.fnUserChickEventSaveProgramData(jsonvalue);
            }

            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                string path = ShareMethods.ReturnChoosePath("JSONDATA.txt", string.Empty).Replace("file://", string.Empty);
                ShareMethods.CreateU3dLogFile(path, jsonvalue, 0);
            }
            // Yields one frame before writing the end logs.
            yield return 0;

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson end");
            if (!string.IsNullOrEmpty(errorMessage))
            {
                isSuccess = false;
            }
            string outputParams = string.Empty;
            // The end log pairs the starting snapshot with the JSON that was actually sent.
            ShareMethods.shareMethods.AddDiagnosisEndLog(callingJson, callingParams, targetFunc, targetOS, jsonvalue, outputParams, isSuccess, errorMessage, errorType);
        }
        else
        {
            // Waits a frame before reporting. No screenshot, copy or JSON is produced on this
            // path, and the end log gets empty output strings.
            yield return 0;
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson fnUserHouseNull");
            CSencesController.Instance.fnUserHouseNull();
            errorMessage = "NOT NORMALL 房间没有墙的保存";
            ShareMethods.shareMethods.AddDiagnosisEndLog(callingJson, callingParams, targetFunc, targetOS, string.Empty, string.Empty, isSuccess, errorMessage, errorType);
        }
    }

    /// <summary>
    /// Clears the isRecordHave2D and isRecordHave3D flags. It also copies the current screenshot
    /// list into origenSenolutionTextures as a new list, so later additions to the live list do not
    /// appear in it, although the entries themselves are shared.
    /// </summary>
    public void SaveProgramDataSuccess()
    {
        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataSuccess  start");
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.isRecordHave3D = false;
        origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures);
        // Applies to ProviderVersion 2 only. On the first call (counter still 0), it creates an
        // entrance door when ProviderType is also 2 and the drawing engine reports no rooms. The
        // counter rises on every call with version 2, so later calls never create the door.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            if (isFirstPreservation == 0)
            {
                List<BrareNia.GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2 && rooms.Count == 0)
                {
                    AccurateDrawRoom.current.createEntranceDoor();
                }
            }
            isFirstPreservation++;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataSuccess  end");
    }
}
