/*
 * Lays out one room of an AI-generated house layout as a dining room. It places a table with
 * chairs and an optional back-wall product along the ZuiChangQiang wall, and puts the cabinet
 * product on a wall next to it when that wall is long enough. The constructor and Builder follow
 * the same sequence as the meeting builder: cache inputs and live corner points, resolve wall
 * roles by provider version, run GetMainPro and CreateMainPro, then the base finishing steps.
 * CreateMainPro sets the shared isclockwise field, and on clockwise outlines every angle it
 * computes is turned by 180 degrees.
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

/// <summary>
/// 餐厅
/// 主要排布：餐桌+餐椅
/// 餐桌➕餐面柜
/// </summary>
public class AIRoomRestaurant : AIRoomBuilderBase
{
    /// <summary>
    /// Resolves mAIRoomDto as the first non-null layout room with a matching gUID. curRoomPoints
    /// leaves out corner points that cannot be resolved or are marked deleted.
    /// </summary>
    public AIRoomRestaurant(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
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
    /// <summary>
    /// A single pass over the source room's live products (not null, DeleteStatus not 1, matching
    /// RoomDtoGuid). The first product of category 1110, 1115, 1120 or 7110 fills 餐桌, 餐椅, 餐边柜 or
    /// 餐厅背景墙 respectively. Later duplicates and other categories are ignored, and a missing key
    /// means no such product was found.
    /// </summary>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        Dictionary<string, RoomProductDto> mainPro = new Dictionary<string, RoomProductDto>();

        foreach (var item in mAIHouseDto.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1) continue;
            if (item.RoomDtoGuid != mAIRoomGUID) continue;

            if (item.categoryID == 1110 && !mainPro.ContainsKey("餐桌"))
                mainPro.Add("餐桌", item);
            if (item.categoryID == 1115 && !mainPro.ContainsKey("餐椅"))
                mainPro.Add("餐椅", item);
            if (item.categoryID == 1120 && !mainPro.ContainsKey("餐边柜"))
                mainPro.Add("餐边柜", item);
            if (item.categoryID == 7110 && !mainPro.ContainsKey("餐厅背景墙"))
                mainPro.Add("餐厅背景墙", item);


        }

        return mainPro;
    }
    #region 创建

    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro begin");

        string tuanZhiWall = wallType[DefaultWallType.ZuiChangQiang];
        RoomWallDto tuanZhiWallDto = ShareMethods.GetWallDataByGUID(tuanZhiWall);
        RoomPointDto roomTuanzhiBeginPoint = null;
        RoomPointDto roomTuanzhiEndPoint = null;

        ShareMethods.GetWallBeginAndEndPoint(tuanZhiWallDto, out roomTuanzhiBeginPoint, out roomTuanzhiEndPoint);

        Vector2 roomTuanzhiBeginPointV2 = new Vector2((float)roomTuanzhiBeginPoint.x, (float)roomTuanzhiBeginPoint.y);
        Vector2 roomTuanzhiEndPointV2 = new Vector2((float)roomTuanzhiEndPoint.x, (float)roomTuanzhiEndPoint.y);
        GaiaWall tuanZhiGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(tuanZhiWall);

        // The wall length is scaled by 10 so that it can be compared directly with realSize
        // numbers. Example: a wall from (0,0) to (400,0) gives 4000.
        float tuanzhiWallLength = Vector2.Distance(roomTuanzhiBeginPointV2, roomTuanzhiEndPointV2) * 10;

        RoomProductDto canzhuo = null;
        RoomProductDto canbianguigui = null;
        RoomProductDto canyi = null;
        RoomProductDto canthingbacjgiground = null;

        int canzhuo_chankuan = 0;
        int canzhuo_changize = 0;

        int canbianguigui_changkuan = 0;
        int canbianguigui_changgao = 0;

        int canyi_changkuan = 0;
        int canyi_changgao = 0;

        int canthingbackgiground_changgao = 0;

        if (mainPro.ContainsKey("餐桌"))
        {
            canzhuo = mainPro["餐桌"];
            // Each size is the first or second underscore-separated part of realSize. A key that
            // is absent leaves its sizes at 0, and the back-wall product only needs its second
            // part.
            int.TryParse(canzhuo.realSize.Split('_')[0], out canzhuo_chankuan);
            int.TryParse(canzhuo.realSize.Split('_')[1], out canzhuo_changize);
        }
        if (mainPro.ContainsKey("餐椅"))
        {
            canyi = mainPro["餐椅"];
            int.TryParse(canyi.realSize.Split('_')[0], out canyi_changkuan);
            int.TryParse(canyi.realSize.Split('_')[1], out canyi_changgao);
        }

        if (mainPro.ContainsKey("餐边柜"))
        {
            canbianguigui = mainPro["餐边柜"];
            int.TryParse(canbianguigui.realSize.Split('_')[0], out canbianguigui_changkuan);
            int.TryParse(canbianguigui.realSize.Split('_')[1], out canbianguigui_changgao);
        }
        if (mainPro.ContainsKey("餐厅背景墙"))
        {
            canthingbacjgiground = mainPro["餐厅背景墙"];
            int.TryParse(canthingbacjgiground.realSize.Split('_')[1], out canthingbackgiground_changgao);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 111");

        RoomWallDto lastWallDto = null;
        GaiaWall lastWall = null;
        RoomWallDto NextWallDto = null;
        GaiaWall NextWall = null;
        // The walls before and after the longest wall come from its GaiaWall when one exists;
        // otherwise ShareMethods finds them from the room's wall list.
        if (tuanZhiGaiaWall != null)
        {
            lastWall = tuanZhiGaiaWall.GetLastWall();
            NextWall = tuanZhiGaiaWall.GetNextWall();
            lastWallDto = ShareMethods.GetWallDataByGUID(lastWall.GUID);
            NextWallDto = ShareMethods.GetWallDataByGUID(NextWall.GUID);
        }
        else
        {
            lastWallDto = ShareMethods.shareMethods.GetLastWall(mAddRoomDto, tuanZhiWallDto);
            NextWallDto = ShareMethods.shareMethods.GetNextWall(mAddRoomDto, tuanZhiWallDto);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 222");

        //餐边柜环境判断
        bool isDangtuanzhiWallShitYicang = false;
        bool isDangtuanyuanzhiWallShitYicang = false;
        // The cabinet goes on the wall before the longest wall if that wall, scaled by 10, is at
        // least the cabinet's first size; failing that, it goes on the wall after, so at most one
        // flag is set. Example: a cabinet of 1000 fails a previous wall of 80 (800) and fits a
        // next wall of 120 (1200).
        if (lastWallDto.WallLength() * 10 >= canbianguigui_changkuan)
            isDangtuanzhiWallShitYicang = true;
        else if (NextWallDto.WallLength() * 10 >= canbianguigui_changkuan)
        {
            isDangtuanyuanzhiWallShitYicang = true;
        }

        bool isMainProHs = false;
        // The longest wall must hold the table's first size, the cabinet's second size, two chair
        // second sizes and 60. Example: 1600 + 450 + 2*500 + 60 = 3110, so the wall must be at
        // least 311 long.
        if ((tuanzhiWallLength) >= (canzhuo_chankuan + canbianguigui_changgao + canyi_changgao * 2 + 60))
        {
            isMainProHs = true;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 333");

        Vector2 zhuoziPos = Vector2.zero;
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(tuanZhiWallDto, mAddRoomDto));

        float angle = ShareMethods.GetWallAngle(tuanZhiWallDto);
        if (isclockwise)
            angle += 180;

        if (isMainProHs)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 444");
            // The table anchor starts at the wall midpoint and moves along the wall, away from the
            // cabinet's side, by the table's second size /10 /2 with integer division. Example:
            // 800 gives 40. It moves toward the begin point when the cabinet uses the next wall,
            // and toward the end point when it uses the previous wall.
            Vector2 zhongdian1 = Vector2.MoveTowards(roomTuanzhiBeginPointV2, roomTuanzhiEndPointV2, Vector2.Distance(roomTuanzhiBeginPointV2, roomTuanzhiEndPointV2) / 2);
            if (isDangtuanyuanzhiWallShitYicang)
                zhongdian1 = Vector2.MoveTowards(zhongdian1, roomTuanzhiBeginPointV2, canzhuo_changize / 10 / 2);
            else if (isDangtuanzhiWallShitYicang)
                zhongdian1 = Vector2.MoveTowards(zhongdian1, roomTuanzhiEndPointV2, canzhuo_changize / 10 / 2);
            zhuoziPos = new Vector2(zhongdian1.x, zhongdian1.y);

            // The offset is half the table's first size /10, plus the back-wall product's second
            // size /10 when that size is positive. Example: 1600 and 200 give 80 + 20 = 100. It is
            // applied through GetStartPointExtendPointInRoom relative to the wall's begin point.
            float dis_beginTo_zhuoziPos = canzhuo_chankuan / 10 / 2;
            if (canthingbackgiground_changgao > 0)
                dis_beginTo_zhuoziPos += canthingbackgiground_changgao / 10;

            zhongdian1 = GetStartPointExtendPointInRoom(zhongdian1, roomTuanzhiBeginPointV2, dis_beginTo_zhuoziPos);

            RoomProductDto zhuozibizhiDto = createMainProDto(zhongdian1, canzhuo, angle + 90);
            if (canthingbacjgiground != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 888");
                Vector2 thongdian2 = Vector2.zero;
                // The back-wall product starts from the table anchor before the offset and is
                // moved by half its own second size /10, so it sits between the wall and the
                // table.
                thongdian2 = GetStartPointExtendPointInRoom(zhuoziPos, roomTuanzhiBeginPointV2, canthingbackgiground_changgao / 10 / 2);
                CreateZaoXingQiangOrChuangLianDto(thongdian2, canthingbacjgiground, tuanZhiWallDto, angle);
            }
            createProductsOnTheMainProduct(canzhuo, zhuozibizhiDto);
            createMainProAroundShiPin(canzhuo, zhuozibizhiDto, 150);

            if (canyi != null && tuanZhiWallDto != null && zhuozibizhiDto != null)
            {
                TableAroundChairsType canyiCreateType = TableAroundChairsType.CreateLeftRight;
                float tableAngle = Mathf.Abs((float)zhuozibizhiDto.angle % 180);
                // Here an angle modulo 180 of 10 or less, or of 170 and above, puts the chairs
                // above and below; otherwise they go left and right.
                if (tableAngle <= 10 || (tableAngle >= 170))
                    canyiCreateType = TableAroundChairsType.CreateUpDown;
                createTableAroundChairs(zhuozibizhiDto, canyi, canyiCreateType, 100, 100);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 555");
        }

        // On the previous wall, the cabinet starts at the longest wall's begin point and moves
        // along that wall by half its second size /10. It is then offset by half its first size
        // /10 and takes the previous wall's angle.
        if (isDangtuanzhiWallShitYicang)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 666");
            float lastWallAngle = ShareMethods.GetWallAngle(lastWallDto);
            if (isclockwise)
                lastWallAngle += 180;

            Vector2 guigui_pos = Vector2.MoveTowards(roomTuanzhiBeginPointV2, roomTuanzhiEndPointV2, canbianguigui_changgao / 10 / 2);
            guigui_pos = GetStartPointExtendPointInRoom(guigui_pos, roomTuanzhiEndPointV2, canbianguigui_changkuan / 10 / 2);
            RoomProductDto guiguiDto = createMainProDto(guigui_pos, canbianguigui, lastWallAngle);
            createMainProAroundShiPin(canbianguigui, guiguiDto, 150);

        }
        // This mirrors the previous-wall case from the longest wall's end point, using the next
        // wall's angle.
        if (isDangtuanyuanzhiWallShitYicang)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 777");
            float NextWallAngle = ShareMethods.GetWallAngle(NextWallDto);
            if (isclockwise)
                NextWallAngle += 180;
            Vector2 guigui_pos = Vector2.MoveTowards(roomTuanzhiEndPointV2, roomTuanzhiBeginPointV2, canbianguigui_changgao / 10 / 2);
            guigui_pos = GetStartPointExtendPointInRoom(guigui_pos, roomTuanzhiBeginPointV2, canbianguigui_changkuan / 10 / 2);
            RoomProductDto guiguiDto = createMainProDto(guigui_pos, canbianguigui, NextWallAngle);
            createMainProAroundShiPin(canbianguigui, guiguiDto, 150);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro end");
    }
    #endregion
}
