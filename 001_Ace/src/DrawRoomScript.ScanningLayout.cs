/*
 * Collects the product IDs a house layout uses, and turns scanned floor-plan JSON into the points,
 * walls, doors and windows of the current program. addHouseLayoutProductIDToList walks rooms, room
 * walls, all walls, placed products and sub textures, and fills
 * ShareMethods.currentProgramData.houseLayoutProIDs. CreateHouselayoutSolutionByScanningJson
 * parses the scan, flips and recentres its points around the GetScaningPointCenter midpoint,
 * scales them, appends program points and walls, draws them, and then hangs each opening on the
 * first wall whose segment holds both its ends. clearOpenCVData empties those same program lists
 * and the matching scene children, because the import only appends to them. The three scan lookup
 * helpers take a ScanningDto, not the V2 DTO the import parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;




using Newtonsoft.Json;

using Mono.Data.Sqlite;

using System.Drawing.Drawing2D;
using UnityEngine.EventSystems;

public partial class DrawRoomScript : MonoBehaviour
{

    /// <summary>
    /// Rebuilds houseLayoutProIDs as a duplicate-free list of every product used by rooms, walls,
    /// openings, placed products and sub textures. Entries with DeleteStatus 1 are skipped, and
    /// null, empty or "0" IDs count as no product. When isSaveProgram is false, most IDs are also
    /// passed to createProToUsed. The column trim, column texture, column waist line and sub
    /// texture IDs are only listed.
    /// </summary>
    private void addHouseLayoutProductIDToList(bool isSaveProgram) {
        ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList  statr  isSaveProgram =" + isSaveProgram);
        // Clearing first means a product removed since the last call does not stay in the list.
        ShareMethods.currentProgramData.houseLayoutProIDs.Clear();

        // Wall finishes, trims and waist lines are reached only through a live room's
        // WallGUIDList, so a wall that no live room lists adds none of them. Its doors, windows
        // and holes are still taken in the later pass over WallList.
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)  //加载地板砖，地板尺线
        {
            // A null or deleted room is skipped whole: its ceiling, its floor, its BoDaXian
            // entries and every wall it lists.
            if (roomDto == null || roomDto.DeleteStatus == 1) { continue; }
            //加载 Ceiling FloorTex
            if (roomDto.CeilingTex != null && roomDto.CeilingTex.ProductID != null && roomDto.CeilingTex.ProductID != string.Empty && roomDto.CeilingTex.ProductID != "0")
            {
                // List.Contains is a linear scan, so each check costs the length of the list so
                // far. Every Add in this method sits behind such a check, and that is what keeps
                // the list free of duplicates.
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomDto.CeilingTex.ProductID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomDto.CeilingTex.ProductID);
                }

                if (!isSaveProgram)
                {
                    ShareMethods.shareMethods.createProToUsed(roomDto.CeilingTex.ProductID);
                }
            }
            if (roomDto.FloorTex != null && roomDto.FloorTex.ProductID != null && roomDto.FloorTex.ProductID != string.Empty && roomDto.FloorTex.ProductID != "0")
            {
                if (!isSaveProgram)
                {
                    ShareMethods.shareMethods.createProToUsed(roomDto.FloorTex.ProductID);
                }
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomDto.FloorTex.ProductID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomDto.FloorTex.ProductID);
                }
            }
            //加载Ceiling Floor LeftBoxDto  RightBoxDto  3Dble 碧蜡线 
            if (roomDto.BoDaXianList != null && roomDto.BoDaXianList.Count > 0)
            {
                // BoDaXianTex is read without a null test, so every live entry here needs one. Its
                // FloorTex, by contrast, may be null.
                foreach (BoDaXianDto Ddto in roomDto.BoDaXianList)
                {
                    if (Ddto == null || Ddto.DeleteStatus == 1) { continue; }
                    if (Ddto.BoDaXianTex.ProductID != null && Ddto.BoDaXianTex.ProductID != string.Empty && Ddto.BoDaXianTex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(Ddto.BoDaXianTex.ProductID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(Ddto.BoDaXianTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(Ddto.BoDaXianTex.ProductID);
                        }
                    }
                    // One BoDaXian entry can add two products: its own texture and its floor
                    // texture.
                    if (Ddto.FloorTex != null && Ddto.FloorTex.ProductID != null && Ddto.FloorTex.ProductID != string.Empty && Ddto.FloorTex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(Ddto.FloorTex.ProductID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(Ddto.FloorTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(Ddto.FloorTex.ProductID);
                        }
                    }
                }

            }
            ///上面 只遍历 处理 房间地面 和地板砖                                         
            foreach (string wallGUID in roomDto.WallGUIDList)
            {
                // WallGUIDList is iterated without a null test, so every live room needs a list. A
                // GUID that matches no wall is skipped, and the wall's own DeleteStatus is not
                // checked on this path.
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (wallDto == null) { continue; }
                ///获取墙面是A还是B面贴图。
                RoomDto room1 = null;
                RoomDto room2 = null;
                // The code below treats room1 as the room on the wall's A side and room2 as the
                // room on its B side.
                ShareMethods.Get2DWallMeshInRoom(wallDto, out room1, out room2);
                // 0 means this room owns neither side of the wall, and then none of the wall
                // finishes or trims below are collected for it. A wall shared by two rooms
                // contributes its A side through one room and its B side through the other.
                int checkWallMesh = 0; //1 = A ,2 = B  
                // The A test runs first, so a wall whose two out rooms are both this room counts
                // as side A only. Example: room1 and room2 both equal to roomDto give
                // checkWallMesh 1, and the B texture and trims are never read for it.
                if (room1 != null && room1.gUID == roomDto.gUID)
                {
                    checkWallMesh = 1;
                }
                else if (room2 != null && room2.gUID == roomDto.gUID)
                {
                    checkWallMesh = 2;
                }

                ///不是房间的墙面，在房间的内侧。
                if (checkWallMesh == 1)
                {
                    // Side A can add three IDs: the A texture, WallMeshATiJiaoXianID and
                    // WallMeshADingXianID. Side B mirrors these with the B fields.
                    if (wallDto.WallMeshATex != null && wallDto.WallMeshATex.ProductID != null && wallDto.WallMeshATex.ProductID != string.Empty && wallDto.WallMeshATex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(wallDto.WallMeshATex.ProductID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wallDto.WallMeshATex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wallDto.WallMeshATex.ProductID);
                        }
                    }
                    if (wallDto.WallMeshATiJiaoXianID != null && wallDto.WallMeshATiJiaoXianID != string.Empty && wallDto.WallMeshATiJiaoXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(wallDto.WallMeshATiJiaoXianID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wallDto.WallMeshATiJiaoXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wallDto.WallMeshATiJiaoXianID);
                        }
                    }
                    if (wallDto.WallMeshADingXianID != null && wallDto.WallMeshADingXianID != string.Empty && wallDto.WallMeshADingXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(wallDto.WallMeshADingXianID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wallDto.WallMeshADingXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wallDto.WallMeshADingXianID);
                        }
                    }

                }
                else if (checkWallMesh == 2)
                {
                    if (wallDto.WallMeshBTex != null && wallDto.WallMeshBTex.ProductID != null && wallDto.WallMeshBTex.ProductID != string.Empty && wallDto.WallMeshBTex.ProductID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(wallDto.WallMeshBTex.ProductID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wallDto.WallMeshBTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wallDto.WallMeshBTex.ProductID);
                        }
                    }
                    if (wallDto.WallMeshBTiJiaoXianID != null && wallDto.WallMeshBTiJiaoXianID != string.Empty && wallDto.WallMeshBTiJiaoXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(wallDto.WallMeshBTiJiaoXianID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wallDto.WallMeshBTiJiaoXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wallDto.WallMeshBTiJiaoXianID);
                        }
                    }
                    if (wallDto.WallMeshBDingXianID != null && wallDto.WallMeshBDingXianID != string.Empty && wallDto.WallMeshBDingXianID != "0")
                    {
                        if (!isSaveProgram)
                        {
                            ShareMethods.shareMethods.createProToUsed(wallDto.WallMeshBDingXianID);
                        }
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wallDto.WallMeshBDingXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wallDto.WallMeshBDingXianID);
                        }
                    }

                }
                // Waist lines are scanned on every wall, but with checkWallMesh 0 neither branch
                // matches. WallMeshName and YaoXianTex are used without null tests, so each live
                // waist line needs both.
                if (wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoXianDto in wallDto.YaoXianList)
                    {
                        if (yaoXianDto == null || yaoXianDto.DeleteStatus == 1) { continue; }

                        // A waist line is taken only when its WallMeshName, compared
                        // case-insensitively, names the side that faces this room.
                        if (yaoXianDto.WallMeshName.ToLower() == "a" && checkWallMesh == 1)
                        {
                            if (yaoXianDto.YaoXianTex.ProductID != null && yaoXianDto.YaoXianTex.ProductID != string.Empty && yaoXianDto.YaoXianTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(yaoXianDto.YaoXianTex.ProductID);
                                }
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yaoXianDto.YaoXianTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yaoXianDto.YaoXianTex.ProductID);
                                }
                            }
                            // A matching waist line can add two products: its own texture and the
                            // wall texture stored on it.
                            if (yaoXianDto.WallTex != null && yaoXianDto.WallTex.ProductID != null && yaoXianDto.WallTex.ProductID != string.Empty && yaoXianDto.WallTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(yaoXianDto.WallTex.ProductID);
                                }
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yaoXianDto.WallTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yaoXianDto.WallTex.ProductID);
                                }
                            }

                        }
                        else if (yaoXianDto.WallMeshName.ToLower() == "b" && checkWallMesh == 2)
                        {
                            if (yaoXianDto.YaoXianTex.ProductID != null && yaoXianDto.YaoXianTex.ProductID != string.Empty && yaoXianDto.YaoXianTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(yaoXianDto.YaoXianTex.ProductID);
                                }
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yaoXianDto.YaoXianTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yaoXianDto.YaoXianTex.ProductID);
                                }
                            }
                            if (yaoXianDto.WallTex != null && yaoXianDto.WallTex.ProductID != null && yaoXianDto.WallTex.ProductID != string.Empty && yaoXianDto.WallTex.ProductID != "0")
                            {
                                if (!isSaveProgram)
                                {
                                    ShareMethods.shareMethods.createProToUsed(yaoXianDto.WallTex.ProductID);
                                }
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yaoXianDto.WallTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yaoXianDto.WallTex.ProductID);
                                }
                            }
                        }

                    }
                }

            }////End foreach (string wallGUID in roomDto.WallGUIDList)


        }////End生成全局墙面砖，柱子砖，以及腰线  pro ID list
        /// 下面 遍历 处理墙面相关（门，窗，洞）
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            // This pass covers the program's whole WallList rather than room walls, so openings on
            // a wall count even when no room owns either side of it.
            if (wallDto == null || wallDto.DeleteStatus == 1) { continue; }
            //门 窗 洞

            if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto doorDto in wallDto.WallDoorList)
                {

                    if (doorDto == null || doorDto.DeleteStatus == 1) { continue; }

                    // Door, window and hole IDs are left out only when null or empty. An ID of "0"
                    // is listed here, unlike in the other sections.
                    if (!string.IsNullOrEmpty(doorDto.doorProductID))
                    {
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(doorDto.doorProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(doorDto.doorProductID);
                        }
                    }
                    // This test does not depend on the ID check above, so createProToUsed runs for
                    // every live door, including one whose doorProductID is null or empty.
                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(doorDto.doorProductID);
                    }
                }
            }
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto winDto in wallDto.WallWindowList)
                {
                    if (winDto == null || winDto.DeleteStatus == 1) { continue; }
                    // Windows and holes keep their product in a field also named doorProductID,
                    // and follow the same rules as doors.
                    if (!string.IsNullOrEmpty(winDto.doorProductID))
                    {
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(winDto.doorProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(winDto.doorProductID);
                        }
                    }
                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(winDto.doorProductID);
                    }
                }
            }
            if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
            {
                foreach (RoomWallHoleDto holeDto in wallDto.WallHoleList)
                {
                    if (holeDto == null || holeDto.DeleteStatus == 1) { continue; }
                    if (!string.IsNullOrEmpty(holeDto.doorProductID))
                    {
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(holeDto.doorProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(holeDto.doorProductID);
                        }
                    }
                    if (!isSaveProgram)
                    {
                        ShareMethods.shareMethods.createProToUsed(holeDto.doorProductID);
                    }
                }
            }
        } ////End  遍历墙面相关（门，窗，洞）            

        /////////////////////////下面 遍历生成地面包的物体/////////////////////
        foreach (RoomProductDto produDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (produDto == null || produDto.DeleteStatus == 1) { continue; }
            // The column IDs and column waist lines below are only examined inside this test, so a
            // product whose own productID is empty or "0" adds none of them.
            if (produDto.productID != null && produDto.productID != string.Empty && produDto.productID != "0")
            {
                if (!isSaveProgram)
                {
                    ShareMethods.shareMethods.createProToUsed(produDto.productID);
                }
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(produDto.productID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(produDto.productID);
                }
                ///生成柱子的各种砖块。

                if (produDto.zhuZiDingXianID != null && produDto.zhuZiDingXianID != string.Empty && produDto.zhuZiDingXianID != "0")
                {
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(produDto.zhuZiDingXianID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(produDto.zhuZiDingXianID);
                    }
                }
                if (produDto.zhuZiTiJiaoXianID != null && produDto.zhuZiTiJiaoXianID != string.Empty && produDto.zhuZiTiJiaoXianID != "0")
                {
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(produDto.zhuZiTiJiaoXianID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(produDto.zhuZiTiJiaoXianID);
                    }
                }
                if (produDto.liangZhuTexProID != null && produDto.liangZhuTexProID != string.Empty && produDto.liangZhuTexProID != "0")
                {

                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(produDto.liangZhuTexProID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(produDto.liangZhuTexProID);
                    }
                }
                if (produDto.zhuZiYaoXianList != null && produDto.zhuZiYaoXianList.Count > 0)
                {
                    // For each live column waist line, YaoXianTex is read without a null test,
                    // while WallTex may be null.
                    foreach (YaoXianDto ddto in produDto.zhuZiYaoXianList)
                    {
                        // Here any DeleteStatus other than 0 skips the entry, while the other
                        // loops skip only status 1.
                        if (ddto == null || ddto.DeleteStatus != 0) { continue; }
                        if (ddto.YaoXianTex.ProductID != null && ddto.YaoXianTex.ProductID != string.Empty && ddto.YaoXianTex.ProductID != "0")
                        {
                            if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(ddto.YaoXianTex.ProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(ddto.YaoXianTex.ProductID);
                            }
                        }
                        if (ddto.WallTex != null && ddto.WallTex.ProductID != null && ddto.WallTex.ProductID != string.Empty && ddto.WallTex.ProductID != "0")
                        {
                            if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(ddto.WallTex.ProductID))
                            {
                                ShareMethods.currentProgramData.houseLayoutProIDs.Add(ddto.WallTex.ProductID);
                            }
                        }
                    }

                }
            }
        }////End 遍历生成地面包的物体
        //生成饰品的各种砖块。
        foreach (RoomProductSubTexture roomProSubTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            // roomProSubTexs is iterated without a null test, as are RoomList, WallList and
            // RoomProductDtoList above, so all four lists must exist.
            if (roomProSubTex == null || roomProSubTex.DeleteStatus == 1) { continue; }

            //如果是模拟地形的石子路不上传。
            if (roomProSubTex.categoryID == 22270 && string.IsNullOrEmpty(roomProSubTex.GuiZaoNiTuAnImageURL))
            {
                // Only category 22270 with no image URL is skipped here. The same category with a
                // URL goes on and is listed.
                continue;
            }

            if (roomProSubTex.productID != null && roomProSubTex.productID != string.Empty && roomProSubTex.productID != "0")
            {
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(roomProSubTex.productID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(roomProSubTex.productID);
                }
            }
        }





        ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList  end");

    }


    #region 生成户型方案
    /// <summary>
    /// 获取点表点
    /// </summary>
    /// <param name="scaningDto"></param>
    /// <param name="guid"></param>
    /// <returns></returns>
    private ScanningPointDto GetScanningPointDtoByGUID(ScanningDto scaningDto, string guid)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointDtoByGUID  start");
        ScanningPointDto pDto = null;
        // Every point is compared, with no early exit, so when several points share the GUID the
        // last one wins. With no match the result stays null, and PointList must be non-null.
        foreach (ScanningPointDto point in scaningDto.PointList)
        {
            if (point.gUID == guid)
            {
                pDto = point;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointDtoByGUID  end");
        return pDto;

    }


    /// <summary>
    /// 获取墙段表已使用的点表点个数
    /// </summary>
    /// <param name="scaningDto"></param>
    /// <param name="pointGUID"></param>
    /// <returns></returns>
    private int GetScanningPointUsedWallNum(ScanningDto scaningDto, string pointGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWallNum  start");
        int num = 0;
        // A wall is counted once when either end uses the point, so a wall whose two ends are both
        // this point still adds 1. Example: a corner shared by two walls gives 2, and a free end
        // gives 1.
        foreach (ScanningWallDto wall in scaningDto.WallList)
        {

            // GUIDs are compared with string ==, which is ordinal and case-sensitive. The same
            // holds in the other two lookups.
            if (wall.BeginPointGUID == pointGUID || wall.EndPointGUID == pointGUID)
            {
                num++;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWallNum  end");
        return num;

    }
    /// <summary>
    /// 获取墙段表已使用的点表点对应的墙段
    /// </summary>
    /// <param name="scaningDto"></param>
    /// <param name="pointGUID"></param>
    /// <returns></returns>
    private List<ScanningWallDto> GetScanningPointUsedWall(ScanningDto scaningDto, string pointGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  start");
        List<ScanningWallDto> walls = new List<ScanningWallDto>();
        // This uses the same endpoint test as GetScanningPointUsedWallNum, so for the same input
        // the list's Count equals that method's number. Each call returns a new list in WallList
        // order.
        foreach (ScanningWallDto wall in scaningDto.WallList)
        {

            if (wall.BeginPointGUID == pointGUID || wall.EndPointGUID == pointGUID)
            {
                walls.Add(wall);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetScanningPointUsedWall  end");
        return walls;

    }


    //把当前的interiordat数据清除
    public void clearOpenCVData()
    {
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  start");


        // Only the point, wall and room lists are emptied. Products, sub textures and the rest of
        // the program data stay as they are.
        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.PointList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  1");
        //清除原有的墙体
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            // Unity's Destroy takes effect after the current frame, so childCount and the GetChild
            // indexes stay fixed during this loop and no child is skipped.
            GameObject obj = GlobalObject.lines.transform.GetChild(i).gameObject;
            // Only children with names longer than 20 characters are removed. Objects with shorter
            // names under the same parent stay, and the same rule is used for the point and floor
            // parents below.
            if (obj.name.Length > 20)
            {
                GameObject.Destroy(obj);
                obj = null;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  2");
        //清除原有的端点
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject obj = GlobalObject.points.transform.GetChild(i).gameObject;
            // DefGObj_horizontalLine is longer than 20 characters but is kept by this extra name
            // check.
            if (obj.name.Length > 20 && obj.name != "DefGObj_horizontalLine")
            {
                GameObject.Destroy(obj);
                obj = null;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  3");
        //清除原有的地面
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject obj = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (obj.name.Length > 20)
            {
                GameObject.Destroy(obj);
                obj = null;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearOpenCVData  edn");

    }

    /// <summary>
    /// 使用扫描的数据生成户型方案
    /// </summary>
    /// <param name="scanningJson"></param>
    public void CreateHouselayoutSolutionByScanningJson(string scanningJson)
    {
        ScanningDtoV2 myDto = null;
        try
        {

            // The fields used below are read without null tests: PointList, WallList,
            // DoorWindowList and rulerperPixel. A parsed object therefore needs all three lists.
            myDto = JsonConvert.DeserializeObject<ScanningDtoV2>(scanningJson);
        }
        catch (Exception e)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHouselayoutSolutionByScanningJson error = " + e.Message);
            /////共用一个函数－输出toast
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据读取失败 : " + e.Message, 0);
            // On a parse error the method returns before EndDrawRoom and before the loading state
            // is reset.
            return;
        }
        // A JSON of null yields a null DTO. Then nothing is built, but the draw is still ended
        // below.
        if (myDto != null)
        {
            //////(原始数据都是正,不用管原始数据，换算成内部数据就是上下相反(最开始是左上和右下点),加上负号)
            foreach (ScanningPointDtoV2 point in myDto.PointList)
            {
                // The y flip runs before the centre is taken, so the centre and every later
                // coordinate are in the flipped frame.
                point.y = -point.y;
            }
            //计算中心点
            Vector2 center = this.GetScaningPointCenter(myDto.PointList);
            ///////////////取最小的比率//////////
            float scale = (float)ShareMethods.currentProgramData.Scale;
            // The ratio depends on which side of the program Scale rulerperPixel falls. Below it,
            // scale = rulerperPixel / Scale, e.g. 5 / 10 = 0.5, so the offsets below are doubled.
            // At or above it, scale = rulerperPixel / 2, e.g. 8 / 2 = 4, so the offsets are
            // quartered. rulerperPixel must be positive: at 0 both branches give scale 0, and
            // every point becomes infinite or NaN.
            if (myDto.rulerperPixel < scale)
            {
                scale = myDto.rulerperPixel / scale;
            }
            else
            {
                ///有问题要除以一个符合图片大小的值，目前是2.
                scale = myDto.rulerperPixel / 2f;
            }
            ///使用最小比率，会有最小的误差。20160831

            ////生成点，重新计算点，使得room的点表围成的图片在屏幕中间。
            foreach (ScanningPointDtoV2 point in myDto.PointList)
            {
                // Each point is shifted so the bounding box centre lands on the origin, then
                // divided by scale. Example: centre (100, -50), point (120, -40) and scale 0.5
                // give (40, 20). The plan y passes through the Vector3's z and is written back to
                // point.y, so the scan DTOs are changed in place.
                Vector3 vint = new Vector3((float)(point.x - center.x) / scale, 0f, (float)(point.y - center.y) / scale);
                point.x = vint.x;
                point.y = vint.z;

                // The program point is built from the scan point that has already been shifted and
                // scaled, so it gets the final plan coordinates.
                RoomPointDto myPointDto = RoomPointDto.CreatePointByScaningPoint(point);
                // Points and walls are appended, not replaced, so anything left in these lists
                // from earlier stays unless clearOpenCVData ran first.
                ShareMethods.currentProgramData.PointList.Add(myPointDto);
            }

            foreach (ScanningWallDtoV2 wall in myDto.WallList)
            {
                ///_BP etc: BeginPointGUID       
                RoomWallDto wallDto = RoomWallDto.CreateWallByStartAndEndPointGUID(wall.BeginPointGUID, wall.EndPointGUID);
                // A program wall is made from the scanned wall's two endpoint GUIDs. The opening
                // search below resolves those GUIDs with GetPointDataByGUID and passes over a wall
                // whose ends do not resolve.
                ShareMethods.currentProgramData.WallList.Add(wallDto);
            }
            // Drawing needs both points and walls. With either list empty, the data is still
            // stored but nothing is drawn.
            if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
            {

                foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
                {
                    // Here the plan y goes into the Vector3's y, with z set to 0, unlike the x–z
                    // vector used for scaling above.
                    DrawHouseImage.current.CreatePointGObj(pointDto, new Vector3((float)pointDto.x, (float)pointDto.y, 0f), true);
                }

                //通过端点创建墙体
                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            }

            //计算门，窗位置
            foreach (ScanningWallDtoV2 f_wall in myDto.DoorWindowList)
            {
                RoomWallDto wallDto = null;
                //把门或者窗放入相应的墙端
                RoomPointDto BP = ShareMethods.GetPointDataByGUID(f_wall.BeginPointGUID);
                RoomPointDto EP = ShareMethods.GetPointDataByGUID(f_wall.EndPointGUID);
                // An opening is skipped when either of its endpoint GUIDs resolves to no point.
                if (BP == null || EP == null) { continue; }
                // wzSub and chSize keep these defaults only when no host wall is found, and in
                // that case the opening is dropped.
                double wzSub = 0f;
                //识别出数据的大小
                int chSize = 0;
                // The first wall whose segment contains both endpoints of the opening hosts it,
                // and the loop stops there, so with overlapping walls the list order decides. An
                // opening with no such wall is dropped without a message.
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {

                    // shareMathD.CheckPointInSegment is called once for each end of the opening,
                    // and a host wall needs both calls to pass. So an opening whose ends fall on
                    // two different walls matches neither.
                    RoomPointDto BPoint = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
                    RoomPointDto EPoint = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
                    if (BPoint == null || EPoint == null) { continue; }
                    //AL_Math - 判定点是否位于某个线段上即在线段上
                    if (shareMathD.CheckPointInSegment(BPoint.MyV2(), EPoint.MyV2(), BP.MyV2()) && shareMathD.CheckPointInSegment(BPoint.MyV2(), EPoint.MyV2(), EP.MyV2()))
                    {
                        wallDto = wall;

                        //识别计算出距离原点的距离
                        Vector2 center2 = shareMathD.GetCenterPoint(BP.MyV2(), EP.MyV2());
                        // wzSub is the distance from the host wall's begin point to the opening's
                        // midpoint, and chSize is the opening length times 10, floored. Example:
                        // wall begin (0, 0) with opening ends (2, 0) and (4, 0) gives midpoint (3,
                        // 0), wzSub 3 and chSize 20.
                        wzSub = Vector2.Distance(center2, BPoint.MyV2());
                        chSize = Mathf.FloorToInt(Vector2.Distance(BP.MyV2(), EP.MyV2()) * 10);
                        break;
                    }
                }
                if (wallDto != null)
                {

                    // The lists are created before any Add, so a host wall built from scan data
                    // carries no null opening lists into the drawing call below.
                    if (wallDto.WallDoorList == null)
                    {
                        wallDto.WallDoorList = new List<RoomWallDoorDto>();
                    }
                    if (wallDto.WallWindowList == null)
                    {
                        wallDto.WallWindowList = new List<RoomWallWindowDto>();
                    }
                    if (wallDto.WallHoleList == null)
                    {
                        wallDto.WallHoleList = new List<RoomWallHoleDto>();
                    }

                    // Both window types become one window record. chinfo is "<chSize>_200_1500",
                    // e.g. "15_200_1500", and the angle is always 90. Only window and door types
                    // add anything; any other type leaves the host wall with just the lists
                    // initialised above.
                    if (f_wall.Type == "窗" || f_wall.Type == "飘窗")
                    {
                        string chinfo = chSize + "_200_1500";
                        double winWzg = 90d;

                        // The Type is rewritten on the scan DTO itself, so a 飘窗 entry reads as 窗
                        // from here on, and the door test below cannot match it.
                        f_wall.Type = "窗";///2017.6.30 窗增加 飘窗显示加 -需要防止上传数量不对

                        RoomWallWindowDto winDto = RoomWallWindowDto.CreateWinByScaningData(wallDto.gUID, f_wall.Type, wzSub, chinfo, winWzg);
                        // The window record is added to its host wall before its 2D object is
                        // created, and the creation call gets a null door together with this
                        // window.
                        wallDto.WallWindowList.Add(winDto);

                        //生成门窗

                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(wallDto, null, winDto);

                    }
                    // Door types keep their own Type text, unlike windows. chinfo is
                    // "<chSize>_200_2200".
                    if (f_wall.Type == "门" || f_wall.Type == "入户门")
                    {
                        String chinfo = chSize + "_200_2200";
                        RoomWallDoorDto doorDto = RoomWallDoorDto.CreateDoorByScaningData(wallDto.gUID, f_wall.Type, wzSub, chinfo);
                        // The door is likewise added to its host wall before its 2D object is
                        // created, with a null window passed to the creation call.
                        wallDto.WallDoorList.Add(doorDto);

                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(wallDto, doorDto, null);

                    }

                }


            }
        }

        //设一下临时中心点，  3D场景载入后，第一时间因为没有中心点，而生成3d的户型。失败
        ShareMethods.Goto3DSetHouseCenterPoint(null);

        this.EndDrawRoom();

        // The 2D undo flag and the loading reset come only after EndDrawRoom. Every path reaches
        // them except the parse error, which returns early.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CUserInterface.fnSetLoading("0");

    }
    /// <summary>
    /// 获取户型感知点中心
    /// </summary>
    /// <param name="PointList"></param>
    private Vector2 GetScaningPointCenter(List<ScanningPointDtoV2> PointList)
    {
        // isFirst seeds all four bounds from the first point, so coordinates are never compared
        // against the initial zeros. An empty list leaves every bound at 0, and the method returns
        // (0, 0).
        bool isFirst = true;
        float minX = 0;
        float minY = 0;
        float maxX = 0;
        float maxY = 0;

        foreach (ScanningPointDtoV2 point in PointList)
        {
            /////获取最大最小点（实际上要根据地形读取中心点 所有房间的取最大置）
            if (isFirst)
            {
                isFirst = false;
                minX = (float)point.x;
                minY = (float)point.y;
                maxX = (float)point.x;
                maxY = (float)point.y;
            }
            if (minX > (float)point.x)
            {
                minX = (float)point.x;
            }
            if (minY > (float)point.y)
            {
                minY = (float)point.y;
            }

            if (maxX < (float)point.x)
            {
                maxX = (float)point.x;
            }
            if (maxY < (float)point.y)
            {
                maxY = (float)point.y;
            }

        }
        // The centre is the midpoint of the bounding box, not the average of the points. Example:
        // points (-4, 2), (6, -8) and (0, 0) give min (-4, -8), max (6, 2) and centre (1, -3).
        float centerX = minX + (maxX - minX) / 2f;
        float centerY = minY + (maxY - minY) / 2f;
        Vector2 myC = new Vector2(centerX, centerY);
        return myC;
    }
    #endregion
}
