/*
 * Lays out one room of an AI-generated house layout as a meeting room: it places a table, seats
 * around it and an optional product on the projection wall, using wall roles chosen from the
 * room's outline. The constructor caches the layout, the source room and the target room's live
 * corner points. Builder resolves the wall roles by provider version, collects one product per key
 * with GetMainPro, places them in CreateMainPro, then runs the base floor, ceiling, wall and
 * curtain steps. GetHuiYiZhuoPos supplies the far end of the table axis. CreateMainPro sets the
 * shared isclockwise field from the outline's winding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Data.SqlClient;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using DilitechUnityShare;
using BrareNia;

public class AIRoomMeeting : AIRoomBuilderBase
{

    /// <summary>
    /// Stores the inputs in base-class fields. mAIRoomDto becomes the first non-null room in the
    /// layout whose gUID equals AIRoomGUID. If no room matches, this constructor does not assign
    /// it.
    /// </summary>
    public AIRoomMeeting(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;

        foreach (var item in mAIHouseDto.RoomList)
        {
            if (item != null && item.gUID == AIRoomGUID)
            {
                mAIRoomDto = item;
                break;
            }
        }
        // curRoomPoints keeps the target room's corners in PointGUIDList order. It skips points
        // that cannot be resolved or have DeleteStatus 1, so it can hold fewer entries than there
        // are GUIDs.
        curRoomPoints = new List<Vector2>();

        foreach (var item in mAddRoomDto.PointGUIDList)
        {
            var pointDto = ShareMethods.GetPointDataByGUID(item);
            if (pointDto == null || pointDto.DeleteStatus == 1)
                continue;
            var point = new Vector2((float)pointDto.x, (float)pointDto.y);
            curRoomPoints.Add(point);
        }
    }

    /// <summary>
    /// Wall roles must be resolved before CreateMainPro, because CreateMainPro reads them by key.
    /// Provider version 1 uses one rule and every other version uses the second. Main products are
    /// placed before the finishing steps at the end run.
    /// </summary>
    public override void Builder()
    {
        Dictionary<DefaultWallType, string> defaultWallInfo = null;
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
            defaultWallInfo = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        else
            defaultWallInfo = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);

        Dictionary<string, RoomProductDto> mainPro = GetMainPro();

        CreateMainPro(mainPro, defaultWallInfo);

        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
       
    }

   

    #region 找主要产品

    /// <summary>
    /// Only live products of the source room count: not null, DeleteStatus not 1, and RoomDtoGuid
    /// equal to mAIRoomGUID. Each key keeps its first match, and a key is absent when nothing
    /// matches, so callers test ContainsKey. The first pass fills 会议桌 from category 9042 or 1154,
    /// 会议椅 from 9037 and 投影墙 from 7395. The later passes fill 会议椅 only if it is still empty, so
    /// chair priority is 9037, 9038, 1158, 9039, 1156 whatever the list order. Example: a 1158
    /// listed before a 9038 yields the 9038.
    /// </summary>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        Dictionary<string, RoomProductDto> mainPro = new Dictionary<string, RoomProductDto>();

        //找会议椅子
        foreach (var item in mAIHouseDto.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1) continue;
            if (item.RoomDtoGuid != mAIRoomGUID) continue;

            if ((item.categoryID == 9042 || item.categoryID == 1154) && !mainPro.ContainsKey("会议桌"))
                mainPro.Add("会议桌", item);
            if (item.categoryID == 9037 && !mainPro.ContainsKey("会议椅"))
                mainPro.Add("会议椅", item);
            if (item.categoryID == 7395 && !mainPro.ContainsKey("投影墙"))
                mainPro.Add("投影墙", item);

        }

        foreach (var item in mAIHouseDto.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1) continue;
            if (item.RoomDtoGuid != mAIRoomGUID) continue;

            if (item.categoryID == 9038 && !mainPro.ContainsKey("会议椅"))
                mainPro.Add("会议椅", item);
        }

        foreach (var item in mAIHouseDto.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1) continue;
            if (item.RoomDtoGuid != mAIRoomGUID) continue;

            if (item.categoryID == 1158 && !mainPro.ContainsKey("会议椅"))
                mainPro.Add("会议椅", item);
        }

        foreach (var item in mAIHouseDto.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1) continue;
            if (item.RoomDtoGuid != mAIRoomGUID) continue;

            if (item.categoryID == 9039 && !mainPro.ContainsKey("会议椅"))
                mainPro.Add("会议椅", item);
        }

        foreach (var item in mAIHouseDto.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1) continue;
            if (item.RoomDtoGuid != mAIRoomGUID) continue;

            if (item.categoryID == 1156 && !mainPro.ContainsKey("会议椅"))
                mainPro.Add("会议椅", item);
        }

        return mainPro;
    }

    #endregion

    #region 创建

    /// <summary>
    /// Every DefaultWallType read below must be present in wallType, because the Dictionary indexer
    /// throws KeyNotFoundException for a missing key.
    /// </summary>
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro begin");

        string tuanZhiWall = wallType[DefaultWallType.ZuiChangQiang];
        string dangTuanZhiWal = wallType[DefaultWallType.LinChuangQiang_LiChuangJin];
        string dangTuanYuanzhiWal = wallType[DefaultWallType.LinChuangQiang_LiChuangYuan];
        string menQiang = wallType[DefaultWallType.MenQiang];
        string chuangQiang = wallType[DefaultWallType.ChuangQiang];
        string dangMenQiang = wallType[DefaultWallType.LinMenQiang_LiMenJin];
        string dangMenyuanQiang = wallType[DefaultWallType.LinMenQiang_LiMenYuan];

        GaiaWall tuanZhiGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(tuanZhiWall);


        RoomWallDto menQiangDto = ShareMethods.GetWallDataByGUID(menQiang);
        RoomWallDto chuangQiangDto = ShareMethods.GetWallDataByGUID(chuangQiang);
        RoomWallDto tuanZhiWallDto = ShareMethods.GetWallDataByGUID(tuanZhiWall);
        RoomWallDto dangTuanZhiWallDto = ShareMethods.GetWallDataByGUID(dangTuanZhiWal);
        RoomWallDto dangTuanyuanZhiWallDto = ShareMethods.GetWallDataByGUID(dangTuanYuanzhiWal);
        RoomWallDto dangMenZhiWallDto = ShareMethods.GetWallDataByGUID(dangMenQiang);
        RoomWallDto dangMenYuanZhiWallDto = ShareMethods.GetWallDataByGUID(dangMenyuanQiang);

        // The wall that carries the projection product and anchors the table axis is picked from
        // the two walls adjacent to the door wall. If one of them is the window wall, the other is
        // taken; otherwise the longer one is taken. The value first loaded for the ChuangQiang
        // role is therefore always replaced. Example: neighbours of length 300 and 450, neither
        // the window wall, give the 450 wall.
        if (dangMenZhiWallDto.gUID == chuangQiang)
            chuangQiangDto = dangMenYuanZhiWallDto;
        else if (dangMenYuanZhiWallDto.gUID == chuangQiang)
            chuangQiangDto = dangMenZhiWallDto;
        else
        {
            if (dangMenZhiWallDto.WallLength() > dangMenYuanZhiWallDto.WallLength())
                chuangQiangDto = dangMenZhiWallDto;
            else
                chuangQiangDto = dangMenYuanZhiWallDto;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 11");


        float roomHeight = 0;
        Vector2 roomCenter = ShareMethods.GetRoomCenter(mAddRoomDto, out roomHeight);

        RoomProductDto huiyiZhuo = null;
        RoomProductDto huiyiyi = null;
        RoomProductDto touyingqiang = null;

        int huiyizhuoChangkuan = 0;
        int huiyizhuoChanggao = 0;

        int huiyiQiChangkuan = 0;
        int huiyiqiChanggao = 0;

        int touyingQiangChangkuan = 0;
        int touyingqiangChanngao = 0;

        if (mainPro.ContainsKey("会议桌"))
        {
            huiyiZhuo = mainPro["会议桌"];
            // realSize must contain at least one underscore. Its first part fills the ...Changkuan
            // value and its second the ...Changgao value, so "2400_1200_750" gives 2400 and 1200.
            // A part that is not an integer leaves 0.
            int.TryParse(huiyiZhuo.realSize.Split('_')[0], out huiyizhuoChangkuan);
            int.TryParse(huiyiZhuo.realSize.Split('_')[1], out huiyizhuoChanggao);
        }

        if (mainPro.ContainsKey("会议椅"))
        {
            huiyiyi = mainPro["会议椅"];
            int.TryParse(huiyiyi.realSize.Split('_')[0], out huiyiQiChangkuan);
            int.TryParse(huiyiyi.realSize.Split('_')[1], out huiyiqiChanggao);
        }
        if (mainPro.ContainsKey("投影墙"))
        {
            touyingqiang = mainPro["投影墙"];
            int.TryParse(touyingqiang.realSize.Split('_')[0], out touyingQiangChangkuan);
            int.TryParse(touyingqiang.realSize.Split('_')[1], out touyingqiangChanngao);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 222");

        bool isTwoSide = false;
        Vector2 twoSideCenter = Vector2.zero;
        Vector2 touyingqiangCenter = Vector2.zero;
        // isclockwise is the winding of the point list built from the ZuiChangQiang wall and the
        // room. Below, it decides whether the projection product's angle is turned by 180 degrees.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(tuanZhiWallDto, mAddRoomDto));

        if (chuangQiangDto != null && huiyiZhuo != null)
        {
            // The two-sided layout needs the chosen wall to be longer than the table's second size
            // plus twice the chair's second size, each divided by 10 with integer division.
            // Example: a table of 1200 and a chair of 505 give 120 + 50*2 = 220, so a wall of 250
            // qualifies and one of 200 does not.
            if (chuangQiangDto.WallLength() > huiyizhuoChanggao / 10 + huiyiqiChanggao / 10 * 2)
            {
                // touyingqiangCenter is the chosen wall's midpoint, reached by moving half the
                // wall length from its begin point toward its end point.
                touyingqiangCenter = Vector2.MoveTowards(chuangQiangDto.MyBPV2(), chuangQiangDto.MyEPV2(), chuangQiangDto.WallLength() / 2);
                Vector2 huiyiqiang = Vector2.zero;
                GetHuiYiZhuoPos(chuangQiangDto, chuangQiang, touyingqiangCenter, out huiyiqiang);
                // The table centre is halfway between that midpoint and the foot point on the
                // facing wall. If GetHuiYiZhuoPos finds no facing wall, that foot point is
                // Vector2.zero.
                twoSideCenter = Vector2.MoveTowards(touyingqiangCenter, huiyiqiang, Vector2.Distance(touyingqiangCenter, huiyiqiang) / 2);
                isTwoSide = true;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 33");
        }

        if (isTwoSide && huiyiZhuo != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 44");
            float angle = ShareMethods.GetWallAngle(chuangQiangDto);
            RoomProductDto huiyiZhuoDto = createMainProDto(twoSideCenter, huiyiZhuo, angle + 90);
            if (touyingqiang != null)
            {
                // The projection product sits at the wall midpoint with an extension distance of
                // 0. It takes the wall angle, turned by 180 on clockwise outlines, while the table
                // is set at the wall angle plus 90.
                Vector2 touyingPos = GetStartPointExtendPointInRoom(touyingqiangCenter, chuangQiangDto.MyEPV2(), 0);
                float roomTouYingAngle = angle;
                if (isclockwise)
                    roomTouYingAngle = angle + 180;
                CreateZaoXingQiangOrChuangLianDto(touyingPos, touyingqiang, chuangQiangDto, roomTouYingAngle);
            }
            createProductsOnTheMainProduct(huiyiZhuo, huiyiZhuoDto);
            createMainProAroundShiPin(huiyiZhuo, huiyiZhuoDto, 500);

            TableAroundChairsType huiyiQiCreateType = TableAroundChairsType.CreateLeftRight;
            // Seats go above and below the table when its angle modulo 180, taken as an absolute
            // value, is 10 or less or from 170 up; otherwise they go left and right. Example: an
            // angle of 95 gives left and right, and 185 gives 5, so up and down.
            float tableAngle = Mathf.Abs((float)huiyiZhuoDto.angle % 180);
            if (tableAngle <= 10 || (tableAngle >= 170 && tableAngle <= 190))
                huiyiQiCreateType = TableAroundChairsType.CreateUpDown;

            createTableAroundChairs(huiyiZhuoDto, huiyiyi, huiyiQiCreateType, 100, 100);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro end");
    }

    /// <summary>
    /// Classes a wall as side when its absolute angle, cut to an int, is below 45, strictly between
    /// 135 and 225, or above 315. Example: -170 gives 170, which is side; 90 is not. Only walls of
    /// the same class as the given wall are tested, and the given wall itself is skipped. The first
    /// wall in WallGUIDList order that the perpendicular from touyingqiangzhomngxin meets supplies
    /// its foot point as huiyiqiangV2; otherwise it stays Vector2.zero.
    /// </summary>
    private void GetHuiYiZhuoPos(RoomWallDto touyingqiang, string chuangqiangGUID, Vector2 touyingqiangzhomngxin, out Vector2 huiyiqiangV2)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting GetHuiYiZhuoPos begin");
        bool isJiaoDian = false;
        bool isSide = false;
        huiyiqiangV2 = Vector2.zero;

        RoomWallDto huiyiqiangWall = null;

        RoomWallDto touyingQiang1 = ShareMethods.GetWallDataByGUID(touyingqiang.gUID);
        int touYingQiangAngle1 = Mathf.Abs((int)ShareMethods.GetWallAngle(touyingQiang1));
        if (touYingQiangAngle1 < 45 || ((touYingQiangAngle1 < 225 && touYingQiangAngle1 > 135) || touYingQiangAngle1 > 315))
        {
            isSide = true;
        }


        foreach (var item in mAddRoomDto.WallGUIDList)
        {
            if (item != touyingqiang.gUID)
            {
                var wallDto = ShareMethods.GetWallDataByGUID(item);
                // Walls that cannot be resolved, are deleted, or lack either end point are skipped
                // rather than ending the search.
                if (wallDto == null || wallDto.DeleteStatus == 1)
                    continue;

                RoomPointDto pointDtoBegin = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
                RoomPointDto pointDtoEnd = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);

                if (pointDtoBegin == null || pointDtoEnd == null)
                    continue;
                Vector2 pointBegin = new Vector2((float)pointDtoBegin.x, (float)pointDtoBegin.y);
                Vector2 pointEnd = new Vector2((float)pointDtoEnd.x, (float)pointDtoEnd.y);

                bool itemIsSide = false;
                RoomWallDto touyingQiang = ShareMethods.GetWallDataByGUID(item);
                int touYingQiangAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(touyingQiang));
                if (touYingQiangAngle < 45 || ((touYingQiangAngle < 225 && touYingQiangAngle > 135) || touYingQiangAngle > 315))
                {
                    itemIsSide = true;
                }

                // Matching the class means that, in a rectangular room, only the wall parallel to
                // the given one can be picked.
                if (isSide && itemIsSide)
                {
                    Vector2 jiaodianP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(pointBegin, pointEnd, touyingqiangzhomngxin, out isJiaoDian);
                    if (isJiaoDian)
                    {
                        huiyiqiangWall = ShareMethods.GetWallDataByGUID(item);
                        Vector2 huiyiqiangCenter = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(huiyiqiangWall.MyBPV2(), huiyiqiangWall.MyEPV2(), touyingqiangzhomngxin, out isJiaoDian);
                        huiyiqiangV2 = huiyiqiangCenter;
                        break;
                    }
                }
                else if (!isSide && !itemIsSide)
                {
                    Vector2 jiaodianP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(pointBegin, pointEnd, touyingqiangzhomngxin, out isJiaoDian);
                    if (isJiaoDian)
                    {
                        huiyiqiangWall = ShareMethods.GetWallDataByGUID(item);
                        Vector2 huiyiqiangCenter = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(huiyiqiangWall.MyBPV2(), huiyiqiangWall.MyEPV2(), touyingqiangzhomngxin, out isJiaoDian);
                        huiyiqiangV2 = huiyiqiangCenter;
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting GetHuiYiZhuoPos end");
    }
    #endregion

}
