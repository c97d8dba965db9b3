/*
 * Helper routines, most of them static, that read the shared program data in currentProgramData
 * (walls, rooms, points, products) and the live scene. They count live entries by DeleteStatus,
 * find doors, windows and holes by GUID, compute bounding-box geometry, gather the GUIDs needed
 * for rendering as JSON, and filter waist-line (YaoXian) entries. SetChildGObjShader hands shader
 * downloads to DownloadManage and passes setProShader as the callback, which reads the result from
 * loadedMaterial by URL. OverlapProductSuperstratum picks furniture under a finger by testing
 * texture alpha, and disables the colliders of transparent hits into overlapProductList. Those
 * colliders stay off until CancelOverlapProductSuperstratum turns them back on. Most methods first
 * write a diagnosis log line.
 */
using UnityEngine;
using BrareNia;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.IO;

/// <summary>
/// !!! ShareMethods !!!
///  做为自定义方法库，仅包含工具方法，以省去重复性代码的编写
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 移除file文件
    /// </summary>
    /// <param name="path">file文件位置</param>
    public static void DeleteAssetsFile(string path)
    {
        // The path is logged before the file is touched. Deletion runs only when the file exists,
        // so a missing file is a silent no-op rather than an exception.
        shareMethods.AddDiagnosisLogStrMessage("DeleteAssetsFile path=" + path);
        FileInfo fileInfo = new FileInfo(path);
        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }
    }

    /// <summary>
    /// 创建新文件,用于记录升级流程的日志
    /// </summary>
    /// <param name="path">new file文件位置</param>
    /// <param name="info">要写入的内容</param>
    public static void CreateU3dLogFile(string path, string info, int length)
    {
        shareMethods.AddDiagnosisLogStrMessage("CreateU3dLogFile path=" + path);
        // A null or empty path skips everything, so no directory or file is created.
        if (path != null && path.Length > 0)
        {
            string[] pathnameArray = path.Split('/');
            // The folder part is made by removing the text of the last '/' segment, e.g.
            // "logs/u3d/update.txt" splits to last segment "update.txt" and leaves "logs/u3d/".
            string pathOnly = path.Replace(pathnameArray[pathnameArray.Length - 1], string.Empty);
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // On Windows the folder is instead taken from Path.GetDirectoryName, which also
                // understands '\' separators that the '/' split above ignores.
                pathOnly = Path.GetDirectoryName(path);
            }
            else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {
                path = path.Replace("file://", string.Empty);
            }

            // The folder must exist before CreateText, which does not create missing directories.
            if (!Directory.Exists(pathOnly))
            {
                Directory.CreateDirectory(pathOnly);
            }

            StreamWriter writer;
            // Both branches call CreateText, which creates a new file or truncates an existing
            // one, so each call replaces earlier log content instead of appending.
            FileInfo t = new FileInfo(path);
            if (!t.Exists)
            {
                writer = t.CreateText();
            }
            else
            {
                writer = t.CreateText();
            }

            // Only info is written, as a single line with a trailing newline; Close flushes it to
            // disk.
            writer.WriteLine(info);
            writer.Close();
            writer.Dispose();
            info = null;
        }
    }

    /// <summary>
    /// 设置下载的产品shader 或者 默认材质
    /// </summary>
    public IEnumerator SetChildGObjShader(GameObject childobj, List<ProductModelSubGroups> textureList, Products productParms)
    {
        // Coroutine that styles one child object: it scans the subgroups in order, and the first
        // one whose Code occurs anywhere in childobj.name decides the result (the break stops the
        // scan). A child with no matching Code is left unchanged.
        shareMethods.AddDiagnosisLogStrMessage("SetChildGObjShader");

        foreach (ProductModelSubGroups _d3ProTex in textureList)
        {
            if (childobj != null && childobj.name.Contains(_d3ProTex.Code))
            {
                // A shader URL counts as usable only when it is longer than 5 characters and
                // contains ".unity3d" in any letter case. The download is then delegated with
                // setProShader as the completion callback, and the coroutine yields one frame.
                if (_d3ProTex.ShaderUrl != null && _d3ProTex.ShaderUrl.Length > 5 && _d3ProTex.ShaderUrl.ToLower().Contains(".unity3d"))
                {
                    DownloadManage.downloadManage.downloadShaderAsset(_d3ProTex.ShaderUrl, setProShader, childobj, productParms, _d3ProTex.ShaderFileResourceSize);
                    yield return 0;
                }
                else if (childobj != null && childobj.GetComponent<Renderer>() != null && childobj.GetComponent<Renderer>().material != null)
                {
                    Texture sparetext = null;
                    // The old main texture is carried over only when the current shader is named
                    // exactly "Diffuse" and actually has a texture; otherwise the default material
                    // keeps its own texture.
                    if (childobj.GetComponent<Renderer>().material.HasProperty("_MainTex") && childobj.GetComponent<Renderer>().material.shader.name == "Diffuse" && childobj.GetComponent<Renderer>().material.mainTexture != null)
                    {
                        sparetext = childobj.GetComponent<Renderer>().material.mainTexture;
                    }
                    childobj.GetComponent<Renderer>().material = furnitureDefMat;
                    if (sparetext != null)
                    {
                        childobj.GetComponent<Renderer>().material.mainTexture = sparetext;
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// Download callback for SetChildGObjShader. The downloaded material is looked up in
    /// loadedMaterial by url, so that key must already be present or the indexer throws. The mat
    /// argument itself is not read here.
    /// </summary>
    void setProShader(Material mat, GameObject obj, string url)
    {
        shareMethods.AddDiagnosisLogStrMessage("setProShader");
        if (obj != null && obj.GetComponent<Renderer>() != null && obj.GetComponent<Renderer>().material != null)
        {
            Texture sparetext = null;
            // Unlike the fallback path, the existing main texture is kept whatever shader the
            // object currently uses, as long as _MainTex exists and is set.
            if (obj.GetComponent<Renderer>().material.HasProperty("_MainTex") && obj.GetComponent<Renderer>().material.mainTexture != null)
            {
                sparetext = obj.GetComponent<Renderer>().material.mainTexture;
            }
            obj.GetComponent<Renderer>().material = loadedMaterial[url];
            // Name-based overrides replace the downloaded material, tested in this order: a url
            // matching both "lvzhi" and "boli" gets lvZhiMat, because the first match wins.
            if (url.ToLower().Contains("lvzhi") || url.ToLower().Contains("toutie02") || url.ToLower().Contains("toutie"))
            {
                obj.GetComponent<Renderer>().material = lvZhiMat;
            }
            else if (url.ToLower().Contains("buxiugang"))
            {
                obj.GetComponent<Renderer>().material = buXiuGangMat;
            }
            else if (url.ToLower().Contains("boli"))
            {
                obj.GetComponent<Renderer>().material = BoLiMat;
            }
            // The saved texture is reapplied on top of whichever material was finally chosen, so
            // product artwork survives the material swap.
            if (sparetext != null)
            {
                obj.GetComponent<Renderer>().material.mainTexture = sparetext;
            }
        }
    }
    /// <summary>
    /// 获取当前时实存在的点位 数量
    /// </summary>
    /// <returns></returns>
    public static int getCurrentPointNum()
    {
        shareMethods.AddDiagnosisLogStrMessage("getCurrentPointNum");
        // Only entries with DeleteStatus == 0 count; any other status is treated as removed. A
        // null or empty PointList gives 0.
        int pointNum = 0;
        if (currentProgramData.PointList != null && currentProgramData.PointList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.PointList.Count; i++)
            {
                if (currentProgramData.PointList[i].DeleteStatus == 0)
                {
                    pointNum++;
                }
            }
        }
        return pointNum;
    }
    /// <summary>
    /// 获取当前时实存在的产品 数量
    /// </summary>
    /// <returns></returns>
    public static int getCurrentProductNum()
    {
        shareMethods.AddDiagnosisLogStrMessage("getCurrentProductNum");
        // Same live-entry count as points, over RoomProductDtoList; a null or empty list gives 0.
        int productNum = 0;
        if (currentProgramData.RoomProductDtoList != null && currentProgramData.RoomProductDtoList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++)
            {
                if (currentProgramData.RoomProductDtoList[i].DeleteStatus == 0)
                {
                    productNum++;
                }
            }
        }
        return productNum;
    }
    public static bool isShowFamilyNew()//检测是否显示产品栏
    {
        shareMethods.AddDiagnosisLogStrMessage("isShowFamilyNew");
        // True when at least one live point or live product exists. Products are counted only when
        // there are no live points.
        if (getCurrentPointNum() > 0)
        {
            return true;
        }
        if (getCurrentProductNum() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 重叠的产品图层上移
    /// </summary>
    /// <param name="fingerPos"></param>
    public static GameObject OverlapProductSuperstratum(Vector2 fingerPos)
    {
        shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum fingerPos = " + fingerPos);
        // Builds a ray from camera2D through the screen position. RaycastAll (range 1000) returns
        // every hit, in no guaranteed order, which is why the list is sorted below.
        UnityEngine.Ray ray = GlobalObject.camera2D.ScreenPointToRay(fingerPos); // 点位转到射线
        RaycastHit[] hits = Physics.RaycastAll(ray, 1000f);
        if (hits.Length > 0)
        {
            // While isSetCloudLight is on, picking is disabled and null is returned even though
            // something was hit.
            if (CHouse3D.cHouse3D.isSetCloudLight)
            {
                GameObject tempObj = null;
                return tempObj;
            }
            List<RaycastHit> hitList = new List<RaycastHit>();
            foreach (RaycastHit hit in hits)
            {
                hitList.Add(hit);
            }
            //冒泡排序
            RaycastHit tempRayHit;
            // Bubble sort by ascending transform.localPosition.z, so the lowest-z hit is examined
            // first. Example: z values 5, 2, 8 become 2, 5, 8. A pair where either transform is
            // null is not compared and stays where it is.
            for (int hitSortCount = hitList.Count; hitSortCount > 0; hitSortCount--)
            {
                for (int i = 0; i < hitSortCount - 1; i++)
                {
                    if (hitList[i].transform != null)
                    {
                        if (hitList[i + 1].transform != null)//参与排序的物体是否不为空
                        {
                            if (hitList[i].transform.localPosition.z > hitList[i + 1].transform.localPosition.z)
                            {
                                tempRayHit = hitList[i];
                                hitList[i] = hitList[i + 1];
                                hitList[i + 1] = tempRayHit;
                            }
                        }
                    }
                }
            }


            shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum 111");
            foreach (var item in hitList)
            {
                // Hits are handled in sorted order. Furniture goes through the alpha test below,
                // while the first door, window or hole reached is returned at once.
                GameObject HitObj = item.collider.gameObject;
                if (HitObj == null)
                {
                    continue;
                }
                if (HitObj.CompareTag("Furniture"))
                {
                    if (HitObj.GetComponent<UITexture>() != null)
                    {
                        Texture2D t2d = (Texture2D)HitObj.GetComponent<UITexture>().mainTexture;
                        // A scene object named "OverlapProductPoint" must exist, or the next line
                        // throws. It is reparented under the furniture's parent and moved to the
                        // hit point, so its localPosition gives the hit in the same local space as
                        // the furniture.
                        GameObject overlapProductPoint = GameObject.Find("OverlapProductPoint");
                        Transform orPoiParentTemp = overlapProductPoint.transform.parent;
                        overlapProductPoint.transform.parent = HitObj.transform.parent;
                        overlapProductPoint.transform.position = item.point;

                        List<Vector2> fourPoints = new List<Vector2>();
                        Vector2 tempVect2 = new Vector2(overlapProductPoint.transform.localPosition.x, overlapProductPoint.transform.localPosition.y);
                        if (HitObj.GetComponent<FurnitureInfo3D>() != null)
                        {
                            // The rotation is turned into 360 minus the z angle. It is later
                            // multiplied by 0.0174532924 (π/180) to convert degrees to radians for
                            // the vertex solver.
                            float RotateAngle = (360f - HitObj.transform.localEulerAngles.z);
                            RoomProductDto myProductDto = HitObj.GetComponent<FurnitureInfo3D>().GetMyProductDto();

                            float _d, _e;
                            _d = 0.0f;
                            _e = 0.0f;
                            if (myProductDto != null)
                            {
                                // realSize holds the product size as "X_Y". It needs at least one
                                // '_' or the index [1] throws, and this happens outside the try
                                // block.
                                string[] tempPoint2d = myProductDto.realSize.Split('_');
                                float absX = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempPoint2d[0]);
                                float absY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempPoint2d[1]);
                                // The four corners of the rotated footprint are computed in local
                                // units, with the size divided by furnitureScale and the footprint
                                // centred on the furniture's local position.
                                fourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(absX / furnitureScale, absY / furnitureScale, new Vector2(HitObj.transform.localPosition.x, HitObj.transform.localPosition.y), (RotateAngle) * 0.0174532924f);
                                bool _f = false;
                                // Dropping perpendiculars from the hit point onto edge 3→2 and
                                // edge 3→0 gives its distances along the two sides measured from
                                // corner 3. These are the hit's rectangle coordinates _d and _e.
                                Vector2 ret2D = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(fourPoints[3], fourPoints[2], tempVect2, out _f);
                                _d = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(fourPoints[3], ret2D);
                                ret2D = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(fourPoints[3], fourPoints[0], tempVect2, out _f);
                                _e = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(fourPoints[3], ret2D);
                                if (myProductDto != null)
                                {
                                    // The distances are converted to pixels. Example: absX 200
                                    // with furnitureScale 100 gives a 2-unit width; _d 0.5 then
                                    // becomes 0.5 / 2 × 512 = 128 px on a 512-wide texture.
                                    _d = _d / (absX / furnitureScale) * t2d.width;
                                    _e = _e / (absY / furnitureScale) * t2d.height;
                                }
                            }

                            try
                            {
                                // A negative scale means the sprite is mirrored, so the pixel
                                // coordinate is mirrored too. Example: width 512 and _d 128 give
                                // 384.
                                if (HitObj.transform.localScale.x < 0)
                                {
                                    _d = t2d.width - _d;
                                }
                                if (HitObj.transform.localScale.y < 0)
                                {
                                    _e = t2d.height - _e;
                                }

                                // The 4×4 sample block must fit inside the texture, so the
                                // truncated coordinate must be under width − 4. Example: on a
                                // 512-wide texture, x must be below 508. Hits near the right or
                                // top edge skip the alpha test.
                                if ((int)Mathf.Abs(_d) < t2d.width - 4 && (int)Mathf.Abs(_e) < t2d.height - 4)
                                {
                                    // Pixels are read only for the listed formats; any other
                                    // format skips the test, and the object is neither picked nor
                                    // disabled. GetPixels also throws on a texture that is not
                                    // readable; the catch below logs that error.
                                    if (t2d.format == TextureFormat.ARGB32
                                        || t2d.format == TextureFormat.RGBA32
                                        || t2d.format == TextureFormat.BGRA32
                                        || t2d.format == TextureFormat.RGB24
                                        || t2d.format == TextureFormat.Alpha8
                                        || t2d.format == TextureFormat.DXT1
                                        || t2d.format == TextureFormat.DXT5
                                        )
                                    {
                                        var _pixes = t2d.GetPixels((int)Mathf.Abs(_d), (int)Mathf.Abs(_e), 4, 4);

                                        foreach (var pix in _pixes)
                                        {
                                            // If any of the 16 sampled pixels has alpha above 0.1,
                                            // the hit lands on visible artwork. The helper's
                                            // parent is restored and this furniture is returned.
                                            if (pix.a > 0.1f)
                                            {
                                                overlapProductPoint.transform.parent = orPoiParentTemp;
                                                return HitObj;
                                            }
                                        }

                                        // A fully transparent sample lets the click fall through:
                                        // the collider is disabled and recorded so later raycasts
                                        // pass this object. Products that belong to a level-1
                                        // group are exempt and keep their collider.
                                        if (HitObj.GetComponent<BoxCollider>() != null)
                                        {
                                            var isskip = false;
                                            FurnitureInfo3D fi3d = HitObj.GetComponent<FurnitureInfo3D>();
                                            if (fi3d != null && fi3d.myProGUID != null)
                                            {
                                                HouseGroupProduct gro_pro;
                                                HouseGroupProduct lev1_pro;
                                                shareMethods.GetProductInGroupAndLevel1Group(fi3d.myProGUID, out gro_pro, out lev1_pro);
                                                if (lev1_pro != null)
                                                {
                                                    isskip = true;
                                                }
                                            }
                                            if (!isskip)
                                            {
                                                HitObj.GetComponent<BoxCollider>().enabled = false;
                                                overlapProductList.Add(HitObj);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                shareMethods.AddLogStrMessage("tex.width catch error = " + ex.Message);
                            }
                        }//end HitObj.GetComponent<FurnitureInfo3D>() != null
                        // The helper point's original parent is restored for every furniture hit
                        // that was not picked, before the next hit is examined.
                        overlapProductPoint.transform.parent = orPoiParentTemp;
                    }
                }
                else if (HitObj.CompareTag("Door") || HitObj.CompareTag("Window") || HitObj.CompareTag("Hole"))
                {
                    return HitObj;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum end");
        // Null means nothing was hit, or every hit was transparent furniture or carried none of
        // the handled tags.
        return null;

    }
    public static void CancelOverlapProductSuperstratum()
    {
        // Undoes the collider disabling done by OverlapProductSuperstratum. Destroyed objects and
        // objects without a BoxCollider are skipped, and the list is cleared so no entry is
        // processed twice.
        shareMethods.AddDiagnosisLogStrMessage("CancelOverlapProductSuperstratum");
        if (overlapProductList.Count > 0)
        {
            foreach (var item in overlapProductList)
            {
                if (item != null && item.GetComponent<BoxCollider>() != null)
                {
                    item.GetComponent<BoxCollider>().enabled = true;
                }
            }
            overlapProductList.Clear();
        }
    }
    /// <summary>
    /// 获取翻转参数的值
    /// </summary>
    /// <param name="curFlipStatus"></param>
    /// <param name="pmx"></param>
    /// <param name="pmz"></param>
    public static void GetFlipStatus(string curFlipStatus, out int pmx, out int pmz)
    {
        // The results are scale multipliers for x and z. Null or any unknown string keeps the
        // default (1, 1). Mappings: "01" gives (-1, 1), "11" gives (1, -1), "10" gives (-1, -1).
        shareMethods.AddDiagnosisLogStrMessage("GetFlipStatus curFlipStatus = " + curFlipStatus);
        pmx = 1;
        pmz = 1;
        if (curFlipStatus == "01")//左右
        {
            pmx = -1;
            pmz = 1;
        }
        else if (curFlipStatus == "00")//不翻
        {
            pmx = 1;
            pmz = 1;
        }
        else if (curFlipStatus == "11")//上下
        {
            pmx = 1;
            pmz = -1;
        }
        else if (curFlipStatus == "10")//左右上下
        {
            pmx = -1;
            pmz = -1;
        }
    }

    /// <summary>
    /// 通过guid从墙列表中取门从数据
    /// </summary>
    /// <param name="cGUID">加载的门guid</param>
    /// <returns>门数据</returns>
    public static RoomWallDoorDto searchDoorFromData(string cGUID)
    {
        // Deleted walls and deleted doors are skipped. A door matches when cGUID contains its gUID
        // as a substring, not by equality, so a longer name that embeds the GUID still matches.
        // The first match in wall order wins, and null is returned when none matches. A null cGUID
        // throws on the first live door.
        shareMethods.AddDiagnosisLogStrMessage("searchDoorFromData");
        RoomWallDoorDto retDoor = null;
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            if (item.DeleteStatus == 1)//已经删除的墙剔除
            {
                continue;
            }
            if (item.WallDoorList != null && item.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto item2 in item.WallDoorList)
                {
                    if (item2 == null || item2.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (cGUID.Contains(item2.gUID))
                    {
                        return item2;
                    }
                }
            }
        }
        return retDoor;
    }

    /// <summary>
    /// 根据需求获取指定窗从数据
    /// </summary>
    /// <param name="cGUID">指定的窗户GUID</param>
    /// <returns>指定窗从数据返回</returns>
    public static RoomWallWindowDto searchWindowFromData(string cGUID)
    {
        // Same substring lookup as searchDoorFromData, applied to the live windows of live walls.
        shareMethods.AddDiagnosisLogStrMessage("searchWindowFromData");
        RoomWallWindowDto retWindow = null;
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            if (item.DeleteStatus == 1)//已经删除的墙剔除
            {
                continue;
            }
            if (item.WallWindowList != null && item.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto item2 in item.WallWindowList)
                {
                    if (item2 == null || item2.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (cGUID.Contains(item2.gUID))
                    {
                        return item2;
                    }
                }
            }
        }
        return retWindow;
    }
    public static RoomWallHoleDto searchHoleFromData(string cGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("searchHoleFromData");
        RoomWallHoleDto retWindow = null;
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            if (item.DeleteStatus == 1)//已经删除的墙剔除
            {
                continue;
            }
            if (item.WallHoleList != null && item.WallHoleList.Count > 0)
            {
                foreach (RoomWallHoleDto item2 in item.WallHoleList)
                {
                    if (item2 == null || item2.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (cGUID.Contains(item2.gUID))
                    {
                        return item2;
                    }
                }
            }
        }
        return retWindow;
    }

    /// <summary>
    /// 获取一个点位列表最右上和最下左边的点位，并切分可以等份的三角形呢
    /// </summary>
    /// <param name="points">点位集合</param>
    /// <param name="leftDownP">最下左边的集合点</param>
    /// <param name="rightUpP">最右上的集合点</param>
    public static void getLeftDownAndRightUpPoint(List<Vector2> points, out Vector2 leftDownP, out Vector2 rightUpP)
    {
        shareMethods.AddDiagnosisLogStrMessage("getLeftDownAndRightUpPoint");
        // Points are ranked by x + y: the smallest sum becomes leftDownP and the largest becomes
        // rightUpP, and on ties the earliest point is kept. Example: (0,0), (3,1), (1,4) have sums
        // 0, 4, 5, giving (0,0) and (1,4). An empty list throws on points[0].
        float max = points[0].x + points[0].y;
        float min = points[0].x + points[0].y;
        leftDownP = points[0];
        rightUpP = points[0];
        for (int i = 0; i < points.Count; i++)
        {
            float now = points[i].x + points[i].y;
            if (max < now)
            {
                max = now;
                rightUpP = points[i];
            }
            if (min > now)
            {
                min = now;
                leftDownP = points[i];
            }
        }
    }

    public static void GetRoomMaxLengthAndWidth(RoomDto cRoom, out float Length, out float Width)
    {
        // Computes the axis-aligned bounding box of the room's live points, resolved through
        // GetPointDataByGUID. Example: (0,0), (400,300), (100,500) give Length 400 and Width 500.
        // If there are no live points, both stay 0. This method writes no diagnosis log.
        Length = 0.0f;
        Width = 0.0f;
        bool isFirstSearch = true;
        float sLX = 0;
        float sLY = 0;
        float bigLX = 0;
        float bigLY = 0;
        foreach (var item in cRoom.PointGUIDList)
        {
            RoomPointDto p_data = GetPointDataByGUID(item);
            if (p_data == null || p_data.DeleteStatus == 1)
                continue;
            if (isFirstSearch)
            {
                isFirstSearch = false;
                sLX = (float)p_data.x;
                sLY = (float)p_data.y;
                bigLX = (float)p_data.x;
                bigLY = (float)p_data.y;
            }
            if (sLX > (float)p_data.x)
            {
                sLX = (float)p_data.x;
            }
            if (sLY > (float)p_data.y)
            {
                sLY = (float)p_data.y;
            }
            if (bigLX < (float)p_data.x)
            {
                bigLX = (float)p_data.x;
            }
            if (bigLY < (float)p_data.y)
            {
                bigLY = (float)p_data.y;
            }
        }
        Length = Mathf.Abs(bigLX - sLX);
        Width = Mathf.Abs(bigLY - sLY);
    }

    /// <summary>
    /// 获取找一个房间的中心位置
    /// </summary>
    /// <param name="cRoom"></param>
    /// <returns></returns>
    public static Vector2 GetRoomCenter(RoomDto cRoom, out float maxRadius)
    {
        shareMethods.AddDiagnosisLogStrMessage("getLeftDownAndRightUpPoint");
        // A null room gives Vector2.zero and radius 0. Otherwise the bounding box of the live
        // points is built the same way as in GetRoomMaxLengthAndWidth.
        maxRadius = 0;
        if (cRoom == null)
        {
            return Vector2.zero;
        }
        bool isFirstSearch = true;
        float sLX = 0;
        float sLY = 0;
        float bigLX = 0;
        float bigLY = 0;
        foreach (var item in cRoom.PointGUIDList)
        {
            RoomPointDto p_data = GetPointDataByGUID(item);
            if (p_data == null || p_data.DeleteStatus == 1)
                continue;
            if (isFirstSearch)
            {
                isFirstSearch = false;
                sLX = (float)p_data.x;
                sLY = (float)p_data.y;
                bigLX = (float)p_data.x;
                bigLY = (float)p_data.y;
            }
            if (sLX > (float)p_data.x)
            {
                sLX = (float)p_data.x;
            }
            if (sLY > (float)p_data.y)
            {
                sLY = (float)p_data.y;
            }
            if (bigLX < (float)p_data.x)
            {
                bigLX = (float)p_data.x;
            }
            if (bigLY < (float)p_data.y)
            {
                bigLY = (float)p_data.y;
            }
        }
        // maxRadius is half of the longer box side, and the centre is the box midpoint. Example: x
        // 0..400 and y 0..300 give centre (200,150) and maxRadius 200.
        maxRadius = Mathf.Abs(bigLX - sLX) > Mathf.Abs(bigLY - sLY) ? Mathf.Abs(bigLX - sLX) : Mathf.Abs(bigLY - sLY);
        maxRadius = maxRadius / 2;
        float x = sLX + ((bigLX - sLX) / 2);
        float y = sLY + ((bigLY - sLY) / 2);
        Vector2 _center = new Vector2(x, y);
        return _center;

    }
    /// <summary>
    /// 获取几个点的中心，适用非矩形
    /// </summary>
    public static Vector2 GetPointsCenter(List<Vector2> points)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointsCenter");
        // Returns the midpoint of the bounding box, not the average of the points. Example: (0,0),
        // (1,0), (10,0) give (5,0), while the average would be about (3.67,0). An empty list gives
        // (0,0).
        bool isFirstSearch = true;
        float sLX = 0;
        float sLY = 0;
        float bigLX = 0;
        float bigLY = 0;
        foreach (var item in points)
        {
            if (isFirstSearch)
            {
                isFirstSearch = false;
                sLX = (float)item.x;
                sLY = (float)item.y;
                bigLX = (float)item.x;
                bigLY = (float)item.y;
            }
            if (sLX > (float)item.x)
            {
                sLX = (float)item.x;
            }
            if (sLY > (float)item.y)
            {
                sLY = (float)item.y;
            }
            if (bigLX < (float)item.x)
            {
                bigLX = (float)item.x;
            }
            if (bigLY < (float)item.y)
            {
                bigLY = (float)item.y;
            }
        }
        float x = sLX + ((bigLX - sLX) / 2);
        float y = sLY + ((bigLY - sLY) / 2);
        Vector2 _center = new Vector2(x, y);
        return _center;

    }
    /// <summary>
    /// 获取渲染涉及到的全部物品
    /// </summary>
    public static string GetRenderingAllArticle()
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle");
        // The result is the JSON form of a RenderingAllArticle whose AllFurnitureGUIDList gathers
        // the texture and product IDs to render. Duplicates are not removed.
        RenderingAllArticle rendr_article = new RenderingAllArticle();
        // Exactly one entry in RoomList, deleted or not, selects the design branch, which collects
        // everything. Any other count renders only the room with GUID currentClickRoomGUID.
        if (currentProgramData.RoomList.Count == 1)//设计
        {
            foreach (RoomDto item in currentProgramData.RoomList)
            {
                if (item == null || item.DeleteStatus == 1)
                {
                    continue;
                }
                // A texture ID is skipped when it is null, empty or "0". The same rule applies to
                // every texture ID below.
                if (item.floorTextureID != null && item.floorTextureID.Length > 0 && item.floorTextureID != "0")
                {
                    rendr_article.AllFurnitureGUIDList.Add(item.floorTextureID);
                }

                if (item.ceilingTextureID != null && item.ceilingTextureID.Length > 0 && item.ceilingTextureID != "0")
                {
                    rendr_article.AllFurnitureGUIDList.Add(item.ceilingTextureID);
                }
            }

            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 11");

            foreach (RoomProductDto item in currentProgramData.RoomProductDtoList)
            {
                if (item == null || item.DeleteStatus == 1)
                {
                    continue;
                }
                // Each live product's productID is added with no null or empty check.
                rendr_article.AllFurnitureGUIDList.Add(item.productID);
            }

            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 22");

            foreach (RoomWallDto item in currentProgramData.WallList)
            {
                if (item == null || item.DeleteStatus == 1)
                {
                    continue;
                }
                // The wall's scene object supplies the two side meshes. A side's texture is added
                // only when GetWallMeshInRoom maps that side to RoomList[0].
                GameObject GwallObj = getWallObjectByGUID(item.gUID);
                GameObject MeshA = GetSubGameObjectBySubName(GwallObj, "WallMesh_A");
                GameObject MeshB = GetSubGameObjectBySubName(GwallObj, "WallMesh_B");
                RoomDto AMeshDto = GetWallMeshInRoom(item, MeshA);
                RoomDto BMeshDto = GetWallMeshInRoom(item, MeshB);
                if (AMeshDto != null && AMeshDto.gUID == currentProgramData.RoomList[0].gUID)
                {
                    if (item.WallmeshATextureID != null && item.WallmeshATextureID.Length > 0 && item.WallmeshATextureID != "0")
                    {
                        rendr_article.AllFurnitureGUIDList.Add(item.WallmeshATextureID);
                    }
                }

                if (BMeshDto != null && BMeshDto.gUID == currentProgramData.RoomList[0].gUID)
                {
                    if (item.WallmeshBTextureID != null && item.WallmeshBTextureID.Length > 0 && item.WallmeshBTextureID != "0")
                    {
                        rendr_article.AllFurnitureGUIDList.Add(item.WallmeshBTextureID);
                    }
                }

                if (item.WallDoorList != null && item.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto item2 in item.WallDoorList)
                    {
                        if (item2 == null || item2.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // Every live door on every live wall is included in the design branch.
                        // Windows and holes contribute their doorProductID field as well.
                        rendr_article.AllFurnitureGUIDList.Add(item2.doorProductID);
                    }
                }
                if (item.WallWindowList != null && item.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto item2 in item.WallWindowList)
                    {
                        if (item2 == null || item2.DeleteStatus == 1)
                        {
                            continue;
                        }
                        rendr_article.AllFurnitureGUIDList.Add(item2.doorProductID);
                    }
                }
                if (item.WallHoleList != null && item.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto item2 in item.WallHoleList)
                    {
                        if (item2 == null || item2.DeleteStatus == 1)
                        {
                            continue;
                        }
                        rendr_article.AllFurnitureGUIDList.Add(item2.doorProductID);
                    }
                }
            }
        }
        else//户型,只渲染了房间
        {
            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 333");

            // If the clicked room cannot be found, nothing is collected and an empty list is
            // serialized.
            RoomDto roomdto = GetRoomDtoDataByGUID(currentClickRoomGUID);
            if (roomdto != null)
            {
                if (roomdto.floorTextureID != null && roomdto.floorTextureID.Length > 0 && roomdto.floorTextureID != "0")
                {
                    rendr_article.AllFurnitureGUIDList.Add(roomdto.floorTextureID);
                }

                if (roomdto.ceilingTextureID != null && roomdto.ceilingTextureID.Length > 0 && roomdto.ceilingTextureID != "0")
                {
                    rendr_article.AllFurnitureGUIDList.Add(roomdto.ceilingTextureID);
                }
                foreach (RoomWallDto item in currentProgramData.WallList)
                {
                    if (item == null || item.DeleteStatus == 1)
                    {
                        continue;
                    }
                    GameObject GwallObj = getWallObjectByGUID(item.gUID);
                    GameObject MeshA = GetSubGameObjectBySubName(GwallObj, "WallMesh_A");
                    GameObject MeshB = GetSubGameObjectBySubName(GwallObj, "WallMesh_B");
                    RoomDto AMeshDto = GetWallMeshInRoom(item, MeshA);
                    RoomDto BMeshDto = GetWallMeshInRoom(item, MeshB);
                    // Wall side textures are filtered by the room each mesh faces, not by
                    // WallGUIDList. So a wall outside the room's list can still contribute a side
                    // that faces this room.
                    if (AMeshDto != null && AMeshDto.gUID == roomdto.gUID)
                    {
                        if (item.WallmeshATextureID != null && item.WallmeshATextureID.Length > 0 && item.WallmeshATextureID != "0")
                        {
                            rendr_article.AllFurnitureGUIDList.Add(item.WallmeshATextureID);
                        }
                    }

                    if (BMeshDto != null && BMeshDto.gUID == roomdto.gUID)
                    {
                        if (item.WallmeshBTextureID != null && item.WallmeshBTextureID.Length > 0 && item.WallmeshBTextureID != "0")
                        {
                            rendr_article.AllFurnitureGUIDList.Add(item.WallmeshBTextureID);
                        }
                    }
                    // Openings, unlike side textures, are taken only from walls listed in the
                    // room's WallGUIDList.
                    if (roomdto != null && roomdto.WallGUIDList.Contains(item.gUID))
                    {
                        if (item.WallDoorList != null && item.WallDoorList.Count > 0)
                        {
                            foreach (RoomWallDoorDto item2 in item.WallDoorList)
                            {
                                if (item2 == null || item2.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                rendr_article.AllFurnitureGUIDList.Add(item2.doorProductID);
                            }
                        }
                        if (item.WallWindowList != null && item.WallWindowList.Count > 0)
                        {
                            foreach (RoomWallWindowDto item2 in item.WallWindowList)
                            {
                                if (item2 == null || item2.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                rendr_article.AllFurnitureGUIDList.Add(item2.doorProductID);
                            }
                        }
                        if (item.WallHoleList != null && item.WallHoleList.Count > 0)
                        {
                            foreach (RoomWallHoleDto item2 in item.WallHoleList)
                            {
                                if (item2 == null || item2.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                rendr_article.AllFurnitureGUIDList.Add(item2.doorProductID);
                            }
                        }

                    }
                }//foreach (RoomWallDto item
                shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 4444");

                foreach (RoomProductDto item in currentProgramData.RoomProductDtoList)
                {
                    if (item == null || item.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // Room membership is tested as a substring: RoomDtoGuid must contain the
                    // room's gUID.
                    if (item.RoomDtoGuid != null && item.RoomDtoGuid.Contains(roomdto.gUID))
                    {
                        rendr_article.AllFurnitureGUIDList.Add(item.productID);
                    }
                }
            }//if (roomdto != null)
        }
        return LitJson.JsonMapper.ToJson(rendr_article);
    }

    /// <summary>
    /// 返回某道墙上的腰线数量
    /// </summary>
    /// <param name="curWallName"></param>
    /// <param name="curWall"></param>
    /// <param name="roomName"></param>
    /// <returns></returns>
    public static List<YaoXianDto> ReturnCurWallYaoXianNum(string curWallName, RoomWallDto curWall, string roomName)
    {
        // curWallName takes precedence and is resolved through GetWallDataByGUID; curWall is used
        // only when the name is null. Returns the live entries whose RoomGUID equals roomName, or
        // an empty list when no wall is found.
        shareMethods.AddDiagnosisLogStrMessage("ReturnCurWallYaoXianNum");
        List<YaoXianDto> Dtos = new List<YaoXianDto>();
        RoomWallDto tempWallDto_Obj = null;
        if (curWallName != null)
        {
            tempWallDto_Obj = GetWallDataByGUID(curWallName);
        }
        else if (curWall != null)
        {
            tempWallDto_Obj = curWall;
        }
        if (tempWallDto_Obj != null)
        {
            foreach (var item in tempWallDto_Obj.YaoXianList)
            {
                if (item.DeleteStatus == 0 && item.RoomGUID == roomName)
                {
                    Dtos.Add(item);
                }
            }
        }
        return Dtos;
    }
    /// <summary>
    /// 检测是否墙上的腰线盒子已生成
    /// </summary>
    /// <param name="_room"></param>
    public static bool CheckYaoXianIsCreateAllWall(RoomDto _room)
    {
        // Returns false as soon as any wall of the room holds two or more live entries for this
        // room. It returns true otherwise, including when the room has no walls. Example: walls
        // with 0 and 1 entries give true.
        shareMethods.AddDiagnosisLogStrMessage("CheckYaoXianIsCreateAllWall");
        bool ret = true;
        foreach (string item in _room.WallGUIDList)
        {
            RoomWallDto ret_wall = GetWallDataByGUID(item);
            List<YaoXianDto> dtos = ShareMethods.ReturnCurWallYaoXianNum(null, ret_wall, _room.gUID);
            if (dtos.Count >= 2)
            {
                ret = false;
                break;
            }
        }
        return ret;
    }

    public static List<YaoXianDto> getGroupYaoXianDto(string groupGUID)
    {
        // The group GUID must be longer than 5 characters, or an empty list is returned. Otherwise
        // live entries with exactly this MyGroupGUID are collected across all live walls, in wall
        // order.
        shareMethods.AddDiagnosisLogStrMessage("getGroupYaoXianDto");
        List<YaoXianDto> ret = new List<YaoXianDto>();
        if (groupGUID != null && groupGUID != string.Empty && groupGUID.Length > 5)
        {
            foreach (RoomWallDto item in currentProgramData.WallList)
            {
                if (item.DeleteStatus == 1)
                {
                    continue;
                }
                if (item.YaoXianList != null && item.YaoXianList.Count > 0)
                {
                    for (int i = 0; i < item.YaoXianList.Count; i++)
                    {
                        if (item.YaoXianList[i].DeleteStatus == 0)
                        {
                            if (item.YaoXianList[i].MyGroupGUID == groupGUID)
                            {
                                ret.Add(item.YaoXianList[i]);
                            }
                        }
                    }
                }
            }
        }
        return ret;
    }
}
