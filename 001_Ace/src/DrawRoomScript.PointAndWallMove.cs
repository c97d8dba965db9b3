/*
 * Finishes point drags and applies wall drags in a 2D floor plan, working on the RoomPointDto,
 * RoomWallDto and product lists in ShareMethods.currentProgramData and on their scene objects.
 * MovePointBegin and MoveWallBegin fill customImageDic with, for each custom image on the affected
 * walls, its distance from the wall mesh's bounds corner. MovePointEnd either merges a point that
 * ends a single wall into the snap target overlapPoint, or drops it onto another wall, which it
 * splits in two. MoveWall_New shifts both ends of a wall by the drag offset unless a neighbouring
 * wall would become too short, then lets CheckWallOverlap snap it onto a nearly collinear wall.
 * DeleteOverlapWall replaces collinear overlapping walls with rebuilt ones and uses SetOldTextDic
 * to keep the finishes of the removed wall's room sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BrareNia;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 点结束拖拽操作
    /// </summary>
    public void MovePointEnd(GameObject curMovePointGObj)
    {
        // Finishes a point drag. The point's data is found by matching the scene object's name to
        // a gUID, and every wall at the point's neighbours is queued for redraw. After that, at
        // most one structural change is made: a point ending exactly one wall is merged into
        // overlapPoint, or, failing that, dropped onto another wall, which is split in two at the
        // point's projection. Once the point has been found, the queued walls are always reloaded
        // at the end.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd start ");
        if (curMovePointGObj == null)
        {
            return;
        }

        // Collects the walls whose meshes must be rebuilt; the same wall can be added more than
        // once, because neighbouring points share walls.
        var allWallChangeList = new List<RoomWallDto>();

        RoomPointDto curPoint = null;
        // Null and soft-deleted (DeleteStatus 1) entries are skipped, so a deleted point with the
        // same gUID is never picked.
        foreach (var point in ShareMethods.currentProgramData.PointList)
        {
            if (point == null || point.DeleteStatus == 1) continue;
            if (point.gUID == curMovePointGObj.name)
            {
                curPoint = point;
                break;
            }
        }
        // With no live point for this object there is nothing to update, and the method returns
        // before any redraw.
        if (curPoint == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 1 ");

        //原先端点相连的墙
        List<RoomWallDto> beginWallList = null;
        List<RoomWallDto> endWallList = null;
        // The two out lists are used separately below: walls in beginWallList get their
        // BeginPointGUID rewritten and walls in endWallList their EndPointGUID, so the list a wall
        // lands in decides which of its ends is rewired.
        ShareMethods.GetWallsByPoint(curPoint, out beginWallList, out endWallList);

        bool isChangeWallLink = true;

        //得到移动点相连的墙进行重绘
        foreach (var beginWall in beginWallList)
        {
            // A wall may hold the dragged point at either end, so whichever end is not the dragged
            // point is taken as the neighbour.
            RoomPointDto otherPoint = null;
            if (beginWall.BeginPointGUID == curPoint.gUID)
            {
                otherPoint = ShareMethods.GetPointDataByGUID(beginWall.EndPointGUID);
            }
            else
            {
                otherPoint = ShareMethods.GetPointDataByGUID(beginWall.BeginPointGUID);
            }
            // A wall whose other end has no point data is skipped instead of stopping the redraw
            // collection.
            if (otherPoint == null) continue;

            List<RoomWallDto> beginWallList1 = null;
            List<RoomWallDto> endWallList1 = null;
            // Every wall at the neighbour is queued, not only the shared one, so walls meeting the
            // shared wall at that corner are rebuilt too.
            ShareMethods.GetWallsByPoint(otherPoint, out beginWallList1, out endWallList1);
            allWallChangeList.AddRange(beginWallList1);
            allWallChangeList.AddRange(endWallList1);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 2 ");

        //拖动点的后点有墙存在吗
        foreach (var endWall in endWallList)
        {
            // Same neighbour walk as above, for the walls in endWallList.
            RoomPointDto otherPoint = null;
            if (endWall.BeginPointGUID == curPoint.gUID)
            {
                otherPoint = ShareMethods.GetPointDataByGUID(endWall.EndPointGUID);
            }
            else
            {
                otherPoint = ShareMethods.GetPointDataByGUID(endWall.BeginPointGUID);
            }

            if (otherPoint == null) continue;

            List<RoomWallDto> beginWallList1 = null;
            List<RoomWallDto> endWallList1 = null;
            ShareMethods.GetWallsByPoint(otherPoint, out beginWallList1, out endWallList1);
            allWallChangeList.AddRange(beginWallList1);
            allWallChangeList.AddRange(endWallList1);
        }


        //如果重叠 以吸附后的点为新的线的点
        if (overlapPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 3 ");
            // Plan distance between the snap target and the dragged point's stored coordinates,
            // tested against shareMathD.twoPointDis just below.
            float dis = Vector2.Distance(new Vector2((float)overlapPoint.x, (float)overlapPoint.y), new Vector2((float)curPoint.x, (float)curPoint.y));
            // The merge needs snapping to be on, the target within twoPointDis, the target to be a
            // different point, and the dragged point to end exactly one wall; a point joining two
            // or more walls is never merged here.
            if (isOverlapPoint && dis < shareMathD.twoPointDis && overlapPoint.gUID != curPoint.gUID && curPoint != null && (beginWallList.Count + endWallList.Count) == 1)
            {
                // The live wall list is walked and matched by gUID, and each matching wall is
                // repointed at overlapPoint on the end given by the list it came from.
                foreach (var wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null || wall.DeleteStatus == 1) continue;
                    foreach (RoomWallDto w1 in beginWallList)
                    {
                        if (wall.gUID == w1.gUID)
                        {
                            wall.BeginPointGUID = overlapPoint.gUID;
                        }
                    }
                    foreach (RoomWallDto w2 in endWallList)
                    {
                        if (wall.gUID == w2.gUID)
                        {
                            wall.EndPointGUID = overlapPoint.gUID;
                        }
                    }
                }

                //删除无效点
                foreach (var point in ShareMethods.currentProgramData.PointList)
                {
                    // After rewiring, no wall refers to the dragged point any more, so its data is
                    // soft-deleted and its scene object hidden.
                    if (point == null || point.DeleteStatus == 1) continue;
                    if (point.gUID == curMovePointGObj.name)
                    {
                        point.DeleteStatus = 1;
                        curMovePointGObj.SetActive(false);
                        break;
                    }
                }
                // Without this, the wall count, which is still one, would send the deleted point
                // into the wall-split branch below.
                isChangeWallLink = false;
            }

        }


        //选择墙壁与移动的点合并
        if (isChangeWallLink && (beginWallList.Count + endWallList.Count) == 1)
        {
            // Reached when no merge happened and the point still ends exactly one wall; the point
            // is then looked for on some other wall.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 4 ");
            // The point's world position is turned into a screen position and back into a ray from
            // the UI camera, so the ray passes through the point as it appears on screen.
            Vector3 mPoint = UICamera.mainCamera.WorldToScreenPoint(curMovePointGObj.transform.position);
            GameObject wallGObj = null;
            Ray ray = UICamera.mainCamera.ScreenPointToRay(mPoint);
            // RaycastAll returns every collider along the ray; the loop has no break, so the last
            // qualifying wall hit is the one kept.
            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider != null && hit.collider.CompareTag("Wall"))
                {
                    GameObject curRayObj = null;
                    // Colliders whose names contain Sprite_ or BOX belong to child objects, so
                    // their parent is taken, as its name is what gets compared with wall gUIDs.
                    if (hit.collider.name.Contains("Sprite_") || hit.collider.name.Contains("BOX"))
                    {
                        curRayObj = hit.collider.transform.parent.gameObject;
                    }
                    else
                    {
                        curRayObj = hit.collider.gameObject;
                    }
                    // A hit is accepted when its name differs from the point's attached wall; with
                    // exactly one attached wall here, this stops the dragged point's own wall from
                    // being chosen.
                    foreach (RoomWallDto beginWall in beginWallList)
                    {
                        if (curRayObj.name != beginWall.gUID)
                        {
                            wallGObj = curRayObj;
                        }
                    }
                    foreach (RoomWallDto endWall in endWallList)
                    {
                        if (curRayObj.name != endWall.gUID)
                        {
                            wallGObj = curRayObj;
                        }
                    }
                }
            }
            // When no wall collider was hit, the first other active wall is used whose perpendicular
            // foot from the point's local position exists and lies within 20.
            if (wallGObj == null)
            {
                // The search uses the point object's local position, the same coordinates the code
                // writes back into localPosition from point x and y, and skips walls attached to
                // the point by gUID.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 5 ");
                Vector2 localPos = new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y);
                foreach (var wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null || wall.DeleteStatus == 1) continue;
                    if (beginWallList.Exists(w => w.gUID == wall.gUID) || endWallList.Exists(w => w.gUID == wall.gUID)) continue;
                    RoomPointDto beginPoint, endPoint;
                    ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                    if (beginPoint != null)
                    {
                        bool isExiVerticalPoint1;
                        // For example, a perpendicular foot at (40,0) with localPos (40,15) is 15
                        // away, below 20, so that wall is taken and the search stops.
                        Vector2 tempPoint1 = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)beginPoint.x, (float)beginPoint.y),
                                new Vector2((float)endPoint.x, (float)endPoint.y), localPos, out isExiVerticalPoint1);
                        if (isExiVerticalPoint1 && Vector2.Distance(tempPoint1, localPos) < 20)
                        {
                            wallGObj = ShareMethods.GetWallGObj(wall);
                            break;
                        }
                    }
                }
            }

            // The split runs only outside room-drawing mode; _lastPoint is cleared before the wall
            // list changes.
            if (wallGObj != null && !isDrawRoom)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 6 ");
                _lastPoint = null;
                RoomPointDto beginPoint = null;
                RoomPointDto endPoint = null;
                // The target wall's data is found by the hit object's name; it is soft-deleted,
                // its object destroyed and the wall queued for the reload, while its end points
                // are kept for the two walls that replace it.
                foreach (var wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null || wall.DeleteStatus == 1) continue;
                    if (wall.gUID == wallGObj.name)
                    {
                        ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                        wall.DeleteStatus = 1;
                        GameObject.Destroy(wallGObj);
                        allWallChangeList.Add(wall);
                        break;
                    }
                }

                for (int k = 0; k < ShareMethods.currentProgramData.PointList.Count; k++)
                {
                    if (ShareMethods.currentProgramData.PointList[k] == null || ShareMethods.currentProgramData.PointList[k].DeleteStatus == 1)
                        continue;
                    // If no live wall matched wallGObj's name, beginPoint is still null and the
                    // loop makes no change.
                    if (beginPoint == null) continue;

                    if (ShareMethods.currentProgramData.PointList[k].gUID == curMovePointGObj.name)
                    {
                        bool isExiVerticalPoint;
                        // The dragged point moves onto its projection on the removed wall's line,
                        // both in the data and in its scene object, keeping the object's z.
                        Vector2 tempPoint = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)beginPoint.x, (float)beginPoint.y),
                                   new Vector2((float)endPoint.x, (float)endPoint.y), new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isExiVerticalPoint);
                        ShareMethods.currentProgramData.PointList[k].x = tempPoint.x;
                        ShareMethods.currentProgramData.PointList[k].y = tempPoint.y;
                        curMovePointGObj.transform.localPosition = new Vector3(tempPoint.x, tempPoint.y, curMovePointGObj.transform.localPosition.z);

                        //对应墙体端点关联关系  需要连接过去 由于连接过去 需要形成新的墙体
                        RoomWallDto tempWall1 = new RoomWallDto();
                        tempWall1.gUID = Guid.NewGuid().ToString();
                        tempWall1.BeginPointGUID = beginPoint.gUID;
                        // The dragged point keeps its gUID, so the one wall it already ended stays
                        // attached and the point becomes a junction of three walls.
                        tempWall1.EndPointGUID = ShareMethods.currentProgramData.PointList[k].gUID;
                        tempWall1.DeleteStatus = 0;
                        tempWall1.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(tempWall1);
                        allWallChangeList.Add(tempWall1);
                        RoomWallDto tempWall2 = new RoomWallDto();
                        tempWall2.gUID = Guid.NewGuid().ToString();
                        tempWall2.BeginPointGUID = ShareMethods.currentProgramData.PointList[k].gUID;
                        tempWall2.EndPointGUID = endPoint.gUID;
                        tempWall2.DeleteStatus = 0;
                        tempWall2.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(tempWall2);
                        allWallChangeList.Add(tempWall2);
                        break;
                    }
                }
            }
        }
        // Runs on every path once the point was found, with whatever walls were queued; the flags
        // here are true, true, whereas MoveWall_New passes false, false.
        DrawHouseImage.current.ReloadAllWall(true, true, allWallChangeList);

        ChangeWallCustomImageScale();
        // Closing-path suggestions are repainted only when DrawHouseImage has a ClosePaths value.
        if (DrawHouseImage.current.ClosePaths != null)
        {
            CustomDrawCreateObj.instance.repaintSuggestionClosingPath(DrawHouseImage.current.ClosePaths);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd end ");
    }


    /// <summary>
    /// Prepares customImageDic for a wall drag. For each custom image whose State is not 1 and
    /// whose WallGUID occurs in the dragged object's name, it stores the distance in the x-z plane
    /// between the wall child mesh's local bounds minimum and the image's stored coordinate.
    /// Example: a bounds minimum with x 0 and z 0 and a coordinate of "30_120_40" give sqrt(30² +
    /// 40²) = 50.
    /// </summary>
    public void MoveWallBegin(GameObject curMoverWallGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWallBegin start ");
        //拖动墙体开始自定义贴图
        customImageDic.Clear();
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == 1)
            {
                continue;
            }
            // Contains instead of equality, so any image whose WallGUID appears inside the object
            // name matches.
            if (curMoverWallGObj.name.Contains(item.WallGUID))
            {
                GameObject obj = CHouse3D_DragObject.current.returnWallChildObj(item.WallGUID, item.WallMeshName);
                if (obj != null)
                {
                    Vector2 beginPoint = new Vector2(obj.GetComponent<MeshFilter>().mesh.bounds.min.x, obj.GetComponent<MeshFilter>().mesh.bounds.min.z);
                    // coordinate is split on '_' into x, y and z parts; only x and z enter the
                    // distance, matching the x-z bounds corner, and float.Parse throws on a part
                    // that is not a number.
                    string[] tmp = item.coordinate.Split('_');
                    float xCoord = float.Parse(tmp[0]);
                    float yCoord = float.Parse(tmp[1]);
                    float zCoord = float.Parse(tmp[2]);
                    float dis = Vector2.Distance(beginPoint, new Vector2(xCoord, zCoord));
                    customImageDic.Add(item.gUID, dis);
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWallBegin end ");
    }


    /// <summary>
    /// Point-drag counterpart of MoveWallBegin: the same distances are recorded for custom images
    /// on every wall attached to the dragged point.
    /// </summary>
    public void MovePointBegin(GameObject curMoverPointGObj)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin start ");
        if (curMoverPointGObj == null)
        {
            return;
        }

        customImageDic.Clear();
        RoomPointDto curPoint = ShareMethods.GetPointDataByGUID(curMoverPointGObj.name);
        List<RoomWallDto> beginWallList = null;
        List<RoomWallDto> endWallList = null;
        ShareMethods.GetWallsByPoint(curPoint, out beginWallList, out endWallList);
        // Returns with customImageDic already cleared if the point or either wall list is missing.
        if (curPoint == null || beginWallList == null || endWallList == null)
        {
            return;
        }


        List<RoomWallDto> AllWallList = new List<RoomWallDto>();
        // Both lists are merged so that images on every wall meeting the point are recorded.
        AllWallList.AddRange(beginWallList);
        AllWallList.AddRange(endWallList);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin 1 ");
        foreach (var item in AllWallList)
        {
            //拖动墙体开始自定义贴图
            foreach (var item1 in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (item1.State == 1)
                {
                    continue;
                }
                // Matching uses the wall gUID containing the image's WallGUID, as in
                // MoveWallBegin; images whose child mesh cannot be found are skipped.
                if (item.gUID.Contains(item1.WallGUID))
                {
                    GameObject obj = CHouse3D_DragObject.current.returnWallChildObj(item1.WallGUID, item1.WallMeshName);
                    if (obj == null)
                    {
                        continue;
                    }
                    Vector2 beginPoint = new Vector2(obj.GetComponent<MeshFilter>().mesh.bounds.min.x, obj.GetComponent<MeshFilter>().mesh.bounds.min.z);
                    string[] tmp = item1.coordinate.Split('_');
                    float xCoord = float.Parse(tmp[0]);
                    float yCoord = float.Parse(tmp[1]);
                    float zCoord = float.Parse(tmp[2]);
                    float dis = Vector2.Distance(beginPoint, new Vector2(xCoord, zCoord));
                    customImageDic.Add(item1.gUID, dis);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin end ");
    }


    /// <summary>
    /// Saves, for each room, the finishing fields of the wall side that faces it into oldWallTex,
    /// keyed by room gUID, with oldWallTexkeyStr tracking the keys already saved. Side A uses the
    /// WallmeshA fields and side B the WallmeshB fields. The first wall recorded for a room wins;
    /// later calls for the same room change nothing.
    /// </summary>
    private void SetOldTextDic(RoomWallDto wall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic start ");
        var wall_obj = ShareMethods.getWallObjectByGUID(wall.gUID);
        // The two faces are looked up as child objects by name, then each is matched to the room
        // that GetWallMeshInRoom returns for it.
        GameObject wallMesh_A = ShareMethods.GetSubGameObjectBySubName(wall_obj, "WallMesh_A");
        GameObject wallMesh_B = ShareMethods.GetSubGameObjectBySubName(wall_obj, "WallMesh_B");

        RoomDto WallMeshA_Room = ShareMethods.GetWallMeshInRoom(wall, wallMesh_A);
        RoomDto WallMeshB_Room = ShareMethods.GetWallMeshInRoom(wall, wallMesh_B);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic 1 ");
        // A room gUID of five characters or fewer counts as no room, and that side is not saved.
        if (WallMeshA_Room != null && WallMeshA_Room.gUID.Length > 5 && !oldWallTexkeyStr.Contains(WallMeshA_Room.gUID))
        { 
            Dictionary<string, string> tempDic = new Dictionary<string, string>();
            tempDic.Add("WallmeshTextureID", wall.WallmeshATextureID);
            tempDic.Add("Wallmeshcolor", wall.WallmeshAcolor);
            tempDic.Add("WallMeshTiJiaoXianID", wall.WallMeshATiJiaoXianID);
            // Appending string.Empty turns the height values into strings for the string-to-string
            // dictionary.
            tempDic.Add("WallMeshTiJiaoXianHeight", wall.WallMeshATiJiaoXianHeight + string.Empty);
            tempDic.Add("WallMeshDingXianID", wall.WallMeshADingXianID);
            tempDic.Add("WallMeshDingXianHeight", wall.WallMeshADingXianHeight + string.Empty);
            oldWallTex.Add(WallMeshA_Room.gUID, tempDic);
            oldWallTexkeyStr.Add(WallMeshA_Room.gUID);

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic 2 ");
        if (WallMeshB_Room != null && WallMeshB_Room.gUID.Length > 5 && !oldWallTexkeyStr.Contains(WallMeshB_Room.gUID))
        {
            Dictionary<string, string> tempDic = new Dictionary<string, string>();
            tempDic.Add("WallmeshTextureID", wall.WallmeshBTextureID);
            tempDic.Add("Wallmeshcolor", wall.WallmeshBcolor);
            tempDic.Add("WallMeshTiJiaoXianID", wall.WallMeshBTiJiaoXianID);
            tempDic.Add("WallMeshTiJiaoXianHeight", wall.WallMeshBTiJiaoXianHeight + string.Empty);
            tempDic.Add("WallMeshDingXianID", wall.WallMeshBDingXianID);
            tempDic.Add("WallMeshDingXianHeight", wall.WallMeshBDingXianHeight + string.Empty);
            oldWallTex.Add(WallMeshB_Room.gUID, tempDic);
            oldWallTexkeyStr.Add(WallMeshB_Room.gUID);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic end ");
    }

    /// <summary>
    /// Applies a wall drag by moving both end points by moveDistance; the same offset is used for
    /// each, so the wall keeps its length and direction. The whole move is refused if either moved
    /// end would come within 20 of the opposite end recorded in another wall at that end. Example:
    /// begin (100,0) moved by (30,0) lands at (130,0); a neighbouring wall ending at (140,0) would
    /// be only 10 away, so nothing moves.
    /// </summary>
    public void MoveWall_New(GameObject curMoverWallGObj, Vector3 moveDistance)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New start ");
        // Any mouse-following helper object and line are removed first, even when the method then
        // returns early.
        RemoveFollowMouseGObjAndLine();

        if (curMoverWallGObj == null)
        {
            return;
        }

        var wallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        var allWallChangeList = new List<RoomWallDto>();
        // Nothing is moved or redrawn when the object name has no wall data or either end point is
        // missing.
        if (wallData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 1 ");
            RoomPointDto beginPoint, endPoint;
            ShareMethods.GetWallBeginAndEndPoint(wallData, out beginPoint, out endPoint);
            if (beginPoint != null && endPoint != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 2 ");
                bool beginPoint_can_move = true;
                // Smallest distance, in plan units, that a moved end may keep from another wall's
                // opposite end.
                float data_length = 20f;
                // Candidate positions are computed without touching the stored data, so a refused
                // move leaves every point where it was.
                float beginPointX = (float)beginPoint.x + moveDistance.x;
                float beginPointY = (float)beginPoint.y + moveDistance.y;
                List<RoomWallDto> beginWallList = null;
                List<RoomWallDto> endWallList = null;
                ShareMethods.GetWallsByPoint(beginPoint, out beginWallList, out endWallList);
                //原先端点相连的墙
                allWallChangeList.AddRange(beginWallList);
                allWallChangeList.AddRange(endWallList);
                foreach (var beginWallData in beginWallList)
                {
                    // The dragged wall is in these lists too and is skipped, since its own far end
                    // moves along with it.
                    if (beginWallData.gUID == curMoverWallGObj.name)
                    {
                        continue;
                    }
                    // Walls without a scene object are left out of the check.
                    GameObject theWallGObj = ShareMethods.GetWallGObj(beginWallData);
                    if (theWallGObj == null)
                    {
                        continue;
                    }

                    RoomPointDto secondPoint = ShareMethods.GetPointDataByGUID(beginWallData.EndPointGUID);
                    float distance = Vector2.Distance(new Vector2(beginPointX, beginPointY),
                        new Vector2((float)secondPoint.x, (float)secondPoint.y));
                    // A gap of exactly 20 also refuses the move.
                    if (Mathf.Abs(distance) <= data_length)
                    {
                        beginPoint_can_move = false;
                        break;
                    }
                }
                if (beginPoint_can_move)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 3 ");
                    foreach (var endWallData in endWallList)
                    {
                        if (endWallData.gUID == curMoverWallGObj.name)
                        {
                            continue;
                        }
                        //无法在移动后生成重叠的线段
                        GameObject theWallGObj = ShareMethods.GetWallGObj(endWallData);
                        if (theWallGObj == null)
                        {
                            continue;
                        }

                        RoomPointDto firstPoint = ShareMethods.GetPointDataByGUID(endWallData.BeginPointGUID);
                        float distance = Vector2.Distance(new Vector2(beginPointX, beginPointY),
                                 new Vector2((float)firstPoint.x, (float)firstPoint.y));
                        if (Mathf.Abs(distance) <= data_length)
                        {
                            beginPoint_can_move = false;
                            break;
                        }
                    }
                }

                // beginPoint_can_move works as the flag for the whole move: the end point is
                // checked only when the begin point passed, and any failure stops both ends.
                if (beginPoint_can_move)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 4 ");
                    float endPointX = (float)endPoint.x + moveDistance.x;
                    float endPointY = (float)endPoint.y + moveDistance.y;
                    // The lists are reused for the end point's walls, which are also queued for
                    // redraw before being checked.
                    beginWallList = null;
                    endWallList = null;
                    ShareMethods.GetWallsByPoint(endPoint, out beginWallList, out endWallList);
                    //原先端点相连的墙
                    allWallChangeList.AddRange(beginWallList);
                    allWallChangeList.AddRange(endWallList);
                    foreach (var beginWallData in beginWallList)
                    {
                        if (beginWallData.gUID == curMoverWallGObj.name)
                        {
                            continue;
                        }
                        GameObject theWallGObj = ShareMethods.GetWallGObj(beginWallData);
                        if (theWallGObj == null)
                        {
                            continue;
                        }

                        RoomPointDto secondPoint = ShareMethods.GetPointDataByGUID(beginWallData.EndPointGUID);
                        float distance = Vector2.Distance(new Vector2(endPointX, endPointY),
                            new Vector2((float)secondPoint.x, (float)secondPoint.y));
                        if (Mathf.Abs(distance) <= data_length)
                        {
                            beginPoint_can_move = false;
                            break;
                        }
                    }
                    if (beginPoint_can_move)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 5 ");
                        foreach (var endWallData in endWallList)
                        {
                            if (endWallData.gUID == curMoverWallGObj.name)
                            {
                                continue;
                            }
                            //无法在移动后生成重叠的线段
                            GameObject theWallGObj = ShareMethods.GetWallGObj(endWallData);
                            if (theWallGObj == null)
                            {
                                continue;
                            }

                            RoomPointDto firstPoint = ShareMethods.GetPointDataByGUID(endWallData.BeginPointGUID);
                            float distance = Vector2.Distance(new Vector2(endPointX, endPointY),
                                     new Vector2((float)firstPoint.x, (float)firstPoint.y));
                            if (Mathf.Abs(distance) <= data_length)
                            {
                                beginPoint_can_move = false;
                                break;
                            }
                        }
                    }
                }

                // Data points and their scene objects move together; point objects are placed at z
                // -15.
                if (beginPoint_can_move)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 6 ");
                    GameObject tempObj1 = ShareMethods.GetPointGObj(beginPoint);
                    beginPoint.x += moveDistance.x;
                    beginPoint.y += moveDistance.y;
                    if (tempObj1 != null)
                    {
                        tempObj1.transform.localPosition = new Vector3((float)beginPoint.x, (float)beginPoint.y, -15f);
                    }

                    GameObject tempObj2 = ShareMethods.GetPointGObj(endPoint);
                    endPoint.x += moveDistance.x;
                    endPoint.y += moveDistance.y;
                    if (tempObj2 != null)
                    {
                        tempObj2.transform.localPosition = new Vector3((float)endPoint.x, (float)endPoint.y, -15f);
                    }
                }

                // Runs whether or not the move happened and may pull both ends onto a nearly
                // collinear wall. After it, the dragged wall's doors and windows are refreshed,
                // its selection state is set, the queued walls are rebuilt, and doors and windows
                // on every queued wall are refreshed after the rebuild.
                CheckWallOverlap(curMoverWallGObj);
                ShareMethods.RefreshDoorAndWinLocationTo2D(wallData);
                ChooseWallSetState(curMoverWallGObj);
                DrawHouseImage.current.ReloadAllWall(false, false, allWallChangeList);

                foreach (RoomWallDto item in allWallChangeList)
                {
                    ShareMethods.RefreshDoorAndWinLocationTo2D(item);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New end ");
    }


    /// <summary>
    /// Finds live walls that are collinear with the given wall and overlap it, and replaces each
    /// such pair with the walls returned by DrawHouseImage.current.OverlapPointSortCreateWall.
    /// Products hosted on the given wall or on an overlapping wall are soft-deleted and hidden at
    /// the end, but only when at least one overlap was found.
    /// </summary>
    public void DeleteOverlapWall(GameObject curMoverWallGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall start ");
        // Products on the given wall are gathered here but deleted only if an overlap is found
        // below.
        var tempWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        var productList = new List<RoomProductDto>();
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus == 1) continue;
            if (item.wallGUID != null)
            {
                if (item.wallGUID == curMoverWallGObj.name)
                {
                    productList.Add(item);
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall 1 ");
        var redrawWallList = new List<RoomWallDto>();
        RoomPointDto fPoint = null;
        RoomPointDto sPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(tempWallData, out fPoint, out sPoint);
        if (fPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall 2 ");
            bool isAllOverlap = false;
            // The scan goes on after a match, so the given wall can overlap several walls, each
            // adding its rebuilt walls to redrawWallList.
            foreach (var item in ShareMethods.currentProgramData.WallList)
            {
                if (item.DeleteStatus != 1 && item.gUID != tempWallData.gUID)
                {
                    RoomPointDto otherFPoint = null;
                    RoomPointDto otherSPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(item, out otherFPoint, out otherSPoint);
                    if (otherFPoint != null)
                    {
                        // status 1 means both walls run along y at the same x, within
                        // overlapDifference, pairing begin with begin and end with end; status 2
                        // means the same along x. If both tests pass, status 2 is kept.
                        int status = 0;
                        if (Mathf.Abs((float)(fPoint.x - otherFPoint.x)) < overlapDifference && Mathf.Abs((float)(sPoint.x - otherSPoint.x)) < overlapDifference)
                        {
                            // The y ranges must overlap strictly. Example: (0,0)-(0,100) against
                            // (0,50)-(0,150) gives status 1, because 100 lies between 50 and 150,
                            // while (0,0)-(0,100) against (0,100)-(0,200) only touch at an end and
                            // give 0.
                            if ((fPoint.y > otherFPoint.y && fPoint.y < otherSPoint.y) ||
                                (fPoint.y < otherFPoint.y && fPoint.y > otherSPoint.y) ||
                                (sPoint.y > otherFPoint.y && sPoint.y < otherSPoint.y) ||
                                (sPoint.y < otherFPoint.y && sPoint.y > otherSPoint.y) ||
                                (otherFPoint.y > fPoint.y && otherFPoint.y < sPoint.y) ||
                                (otherFPoint.y < fPoint.y && otherFPoint.y > sPoint.y) ||
                                (otherSPoint.y > fPoint.y && otherSPoint.y < sPoint.y) ||
                                (otherSPoint.y < fPoint.y && otherSPoint.y > sPoint.y))
                            {
                                status = 1;
                            }
                        }
                        if (Mathf.Abs((float)(fPoint.y - otherFPoint.y)) < overlapDifference && Mathf.Abs((float)(sPoint.y - otherSPoint.y)) < overlapDifference)
                        {
                            if ((fPoint.x > otherFPoint.x && fPoint.x < otherSPoint.x) ||
                                (fPoint.x < otherFPoint.x && fPoint.x > otherSPoint.x) ||
                                (sPoint.x > otherFPoint.x && sPoint.x < otherSPoint.x) ||
                                (sPoint.x < otherFPoint.x && sPoint.x > otherSPoint.x) ||
                                (otherFPoint.x > fPoint.x && otherFPoint.x < sPoint.x) ||
                                (otherFPoint.x < fPoint.x && otherFPoint.x > sPoint.x) ||
                                (otherSPoint.x > fPoint.x && otherSPoint.x < sPoint.x) ||
                                (otherSPoint.x < fPoint.x && otherSPoint.x > sPoint.x))
                            {
                                status = 2;
                            }
                        }

                        if (status != 0)
                        {
                            // Products on the overlapping wall join the deletion list.
                            foreach (var product in ShareMethods.currentProgramData.RoomProductDtoList)
                            {
                                if (product.DeleteStatus == 1) continue;
                                if (product.wallGUID != null)
                                {
                                    if (product.wallGUID == item.gUID)
                                    {
                                        productList.Add(product);
                                    }
                                }
                            }

                            // The other wall's room-side finishes are saved through SetOldTextDic
                            // before both walls are soft-deleted and hidden.
                            isAllOverlap = true;
                            SetOldTextDic(item);
                            GameObject otherWallGobj = ShareMethods.GetWallGObj(item);
                            if (otherWallGobj != null)
                            {
                                otherWallGobj.SetActive(false);
                            }
                            item.DeleteStatus = 1;
                            GameObject wallGobj = ShareMethods.GetWallGObj(tempWallData);
                            if (wallGobj != null)
                            {
                                wallGobj.SetActive(false);
                            }
                            tempWallData.DeleteStatus = 1;
                            // All four end points go to OverlapPointSortCreateWall, with status
                            // telling it which axis the walls share.
                            List<RoomPointDto> pointList = new List<RoomPointDto>();
                            pointList.Add(fPoint);
                            pointList.Add(sPoint);
                            pointList.Add(otherFPoint);
                            pointList.Add(otherSPoint);
                            redrawWallList.AddRange(DrawHouseImage.current.OverlapPointSortCreateWall(pointList, status));
                        }
                    }
                }
            }
            if (isAllOverlap)
            {
                List<RoomWallDto> tempRedrawWallList = new List<RoomWallDto>();
                // Drops rebuilt walls that join the same two points as a wall already kept, in
                // either direction; for example, A→B followed by B→A keeps only A→B.
                foreach (var item in redrawWallList)
                {
                    int loopNum = 0;
                    foreach (var temItem in tempRedrawWallList)
                    {
                        if (item.BeginPointGUID == temItem.BeginPointGUID &&
                            item.EndPointGUID == temItem.EndPointGUID)
                        {
                            loopNum++;
                        }
                        else if (item.BeginPointGUID == temItem.EndPointGUID &&
                            item.EndPointGUID == temItem.BeginPointGUID)
                        {
                            loopNum++;
                        }
                    }
                    if (loopNum == 0)
                    {
                        tempRedrawWallList.Add(item);
                    }
                }

                // Only the deduplicated walls enter the program's wall list.
                ShareMethods.currentProgramData.WallList.AddRange(tempRedrawWallList);

                List<RoomWallDto> redrawWallList1 = new List<RoomWallDto>();
                // The deleted given wall is passed along with the new walls, so the reload covers
                // the removed wall as well as the new ones.
                redrawWallList1.Add(tempWallData);
                redrawWallList1.AddRange(tempRedrawWallList);
                DrawHouseImage.current.ReloadAllWall(true, true, redrawWallList1);

                // Products are soft-deleted and their 3D objects hidden; objects that cannot be
                // found are only marked in data.
                foreach (RoomProductDto item in productList)
                {
                    GameObject gobj = ShareMethods.GetProduct3DGObj(item.gUID);
                    item.DeleteStatus = 1;
                    if (gobj != null)
                    {
                        gobj.SetActive(false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall end ");
    }


    /// <summary>
    /// Snaps the dragged wall onto another wall it nearly lines up with; walls sharing a room with
    /// it are never targets. For the x case, both walls must have end x values within 20 of each
    /// other, begin x and end x must each match the other wall's within 20, and the mouse helper
    /// must be within 80 in y of its perpendicular foot on the other wall. The dragged wall's ends
    /// then take the other wall's begin x. The y case is the same with the axes swapped. Only point
    /// data and point objects change; the caller does the redraw.
    /// </summary>
    private void CheckWallOverlap(GameObject curMoverWallGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap start ");
        bool isOverlap = false;
        // The mouse helper's world position, expressed in the local space of GlobalObject.points.
        Vector3 screenPos = GlobalObject.points.transform.InverseTransformPoint(followMouseGObj.transform.position);
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(curWall, out beginPoint, out endPoint);
        if (beginPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap 1 ");
            // Collects the gUIDs of all other walls in any live room that contains the dragged
            // wall.
            List<string> wallGUIDList = new List<string>();
            foreach (var room in ShareMethods.currentProgramData.RoomList)
            {
                if (room == null || room.DeleteStatus == 1) continue;
                if (room.WallGUIDList != null)
                {
                    if (room.WallGUIDList.Contains(curMoverWallGObj.name))
                    {
                        foreach (var WallGUID in room.WallGUIDList)
                        {
                            if (!wallGUIDList.Contains(WallGUID))
                            {
                                if (WallGUID != curMoverWallGObj.name)
                                {
                                    wallGUIDList.Add(WallGUID);
                                }
                            }
                        }
                    }
                }
            }

            // range limits the coordinate differences to 20, and range*4 limits the mouse's
            // distance from the perpendicular foot to 80.
            int range = 20;
            foreach (var temWalls in ShareMethods.currentProgramData.WallList)
            {
                if (temWalls != null && temWalls.DeleteStatus != 1 && temWalls.gUID != curWall.gUID && !wallGUIDList.Contains(temWalls.gUID))
                {
                    RoomPointDto tempBeginPoint = null;
                    RoomPointDto tempEndPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(temWalls, out tempBeginPoint, out tempEndPoint);
                    if (tempBeginPoint != null && tempEndPoint != null)
                    {
                        bool isExiVerticalPoint;
                        Vector2 tempPoint = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)tempBeginPoint.x, (float)tempBeginPoint.y),
                                new Vector2((float)tempEndPoint.x, (float)tempEndPoint.y), screenPos, out isExiVerticalPoint);
                        // Example: a dragged wall at x 103 to 105 and another wall at x 100 to 100
                        // differ by 3 and 5, and with the mouse 30 from the foot in y both ends
                        // become x 100. A later matching wall in the list overrides an earlier
                        // one.
                        if (Mathf.Abs((float)(beginPoint.x - endPoint.x)) < range && Mathf.Abs((float)(tempBeginPoint.x - tempEndPoint.x)) < range &&
                            Mathf.Abs((float)(beginPoint.x - tempBeginPoint.x)) < range && Mathf.Abs((float)(endPoint.x - tempEndPoint.x)) < range && Mathf.Abs(tempPoint.y-screenPos.y)< range*4)
                        {
                            isOverlap = true;
                            beginPoint.x = tempBeginPoint.x;
                            endPoint.x = tempBeginPoint.x;
                        }
                        if (Mathf.Abs((float)(beginPoint.y - endPoint.y)) < range && Mathf.Abs((float)(tempBeginPoint.y - tempEndPoint.y)) < range &&
                            Mathf.Abs((float)(beginPoint.y - tempBeginPoint.y)) < range && Mathf.Abs((float)(endPoint.y - tempEndPoint.y)) < range && Mathf.Abs(tempPoint.x - screenPos.x) < range*4)
                        {
                            isOverlap = true;
                            beginPoint.y = tempBeginPoint.y;
                            endPoint.y = tempBeginPoint.y;
                        }
                    }
                }
            }
            // The scene objects of both end points are moved to the snapped data at z -15 only
            // when some snap happened.
            if (isOverlap)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap 2 ");
                if (beginPoint != null)
                {
                    GameObject tempObj1 = ShareMethods.GetPointGObj(beginPoint);
                    if (tempObj1 != null)
                    {
                        tempObj1.transform.localPosition = new Vector3((float)beginPoint.x, (float)beginPoint.y, -15f);
                    }
                }
                if (endPoint != null)
                {

                    GameObject tempObj2 = ShareMethods.GetPointGObj(endPoint);
                    if (tempObj2 != null)
                    {
                        tempObj2.transform.localPosition = new Vector3((float)endPoint.x, (float)endPoint.y, -15f);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap end ");
    }

}
