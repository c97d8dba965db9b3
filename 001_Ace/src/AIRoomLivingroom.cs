/*
 * Lays out a living room from an AI layout solution. The constructor finds the AI room whose GUID
 * matches and collects the live corner points of the room being added. Builder classifies the
 * room's walls by role, gathers at most one product per furniture key, then places those pieces
 * before running the floor/ceiling, ceiling-fixture, wall and curtain steps. Placement picks a
 * sofa wall first, then a TV wall reached from the sofa wall's midpoint, then an optional dining
 * wall; each piece's center comes from moving along a wall and then offsetting it. realSize values
 * are divided by 10 to match wall coordinates. Fields such as isclockwise are not declared here
 * and are shared across the helpers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客厅绘制
/// </summary>
public class AIRoomLivingroom : AIRoomBuilderBase
{
    /// <summary>
    /// 客厅绘制
    /// </summary>
    /// <param name="AIHouseDto">ai出方案</param>
    /// <param name="AIRoomGUID">房间ID</param>
    /// <param name="addRoomDto">添加的房间</param>
    /// <param name="allProducts">所有的家具模型</param>
    /// <param name="createProductIDs">所有创建的家具ID</param>
    public AIRoomLivingroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        // The inputs are stored as references, not copied, so the lists held here are the caller's
        // own objects. mCreateDefProductGUID always starts as a new empty list for each builder.
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;

        //获取对应的房间
        foreach (var item in mAIHouseDto.RoomList)
        {
            if (item != null && item.gUID == AIRoomGUID)
            {
                mAIRoomDto = item;
                break;
            }
        }

        curRoomPoints = new List<Vector2>();
        // 设置该房间内部面积List<RoomPointDto> IDList
        foreach (string item in mAddRoomDto.PointGUIDList)
        {
            RoomPointDto tempPointDto = ShareMethods.GetPointDataByGUID(item);
            if (tempPointDto == null)
            {
                continue;
            }
            if (tempPointDto.DeleteStatus == 1)
            {
                continue;
            }
            Vector2 point = new Vector2((float)tempPointDto.x, (float)tempPointDto.y);
            curRoomPoints.Add(point);
        }
    }

    /// <summary>
    /// 创建客厅
    /// </summary>
    public override void Builder()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom ");

        // The map from wall role to wall GUID is later indexed directly by CreateMainPro.
        Dictionary<AIRoomBuilderBase.DefaultWallType, string> wallTypeDic = null;

        // Only ProviderVersion 1 uses the version-1 classifier; every other value, including 0,
        // uses the version-2 one.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            wallTypeDic = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        }
        else
        {
            wallTypeDic = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom wallTypeDic end");

        // The steps run in a fixed sequence, and each log line is written only after the preceding
        // call returns. The last message logged therefore shows how far a build got before any
        // exception.
        Dictionary<string, RoomProductDto> mainPro = GetMainPro();

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom mainPro end");

        CreateMainPro(mainPro, wallTypeDic);

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro end");

        createFloorAndCeilTex();

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createFloorAndCeilTex end");

        createDiaoDingAndDiaoDeng();

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createDiaoDingAndDiaoDeng end");

        createWallPro();

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createWallPro end");

        createChuangLianPro();

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createChuangLianPro end");

    }

    /// <summary>
    /// 获取客厅主要家具 key:沙发、电视柜、电视背景墙、沙发背景墙、餐桌、餐椅、餐边柜、茶几、边桌
    /// </summary>
    /// <returns></returns>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        // Every product in the whole solution is scanned, keeping only non-null, not-deleted
        // products whose RoomDtoGuid equals this room's AI GUID. Each key takes the first matching
        // product in list order, and later matches for a filled key are ignored. The result
        // therefore holds at most one product per key, and a key is absent when nothing matched.
        Dictionary<string, RoomProductDto> mainProDic = new Dictionary<string, RoomProductDto>();

        foreach (var item in mAIHouseDto.RoomProductDtoList)
        {
            if (item == null)
            {
                continue;
            }
            if (item.DeleteStatus == 1)
            {
                continue;
            }
            if (item.RoomDtoGuid != mAIRoomGUID)
            {
                continue;
            }
            // Both category 1075 and category 10040 feed the 电视柜 key, so whichever of them appears
            // first in the list wins.
            if (item.categoryID == 1075)
            {
                //电视柜
                if (!mainProDic.ContainsKey("电视柜"))
                {
                    mainProDic.Add("电视柜", item);
                }
            }
            if (item.categoryID == 10040)
            {
                //电视柜
                if (!mainProDic.ContainsKey("电视柜"))
                {
                    mainProDic.Add("电视柜", item);
                }
            }
            // Category 7110 is tested again further down for 餐厅背景墙. The first 7110 product
            // therefore fills both the 电视背景墙 key and the 餐厅背景墙 key with the same object.
            if (item.categoryID == 7110)
            {
                //背景墙
                if (!mainProDic.ContainsKey("电视背景墙"))
                {
                    mainProDic.Add("电视背景墙", item);
                }
            }

            if (item.categoryID == 7115)
            {
                //沙发背景墙
                if (!mainProDic.ContainsKey("沙发背景墙"))
                {
                    mainProDic.Add("沙发背景墙", item);
                }
            }

            if (item.categoryID == 7110)
            {
                //背景墙
                if (!mainProDic.ContainsKey("餐厅背景墙"))
                {
                    mainProDic.Add("餐厅背景墙", item);
                }
            }

            // Categories 1115 and 1095 share the 餐椅 key, first match wins.
            if (item.categoryID == 1115)
            {
                if (!mainProDic.ContainsKey("餐椅"))
                {
                    mainProDic.Add("餐椅", item);
                }
            }

            if (item.categoryID == 1095)
            {
                if (!mainProDic.ContainsKey("餐椅"))
                {
                    mainProDic.Add("餐椅", item);
                }
            }

            if (item.categoryID == 1110)
            {
                if (!mainProDic.ContainsKey("餐桌"))
                {
                    mainProDic.Add("餐桌", item);
                }
            }

            if (item.categoryID == 1120)
            {
                if (!mainProDic.ContainsKey("餐边柜"))
                {
                    mainProDic.Add("餐边柜", item);
                }
            }

            // A sofa is filed under one of four keys by its size class. Type 0, meaning outside
            // every range, is not stored at all.
            if (item.categoryID == 1065)
            {
                //沙发
                int type = getshafaListProductModelsType(item);
                if (type == 1)
                {
                    //单人沙发
                    if (!mainProDic.ContainsKey("单人沙发"))
                    {
                        mainProDic.Add("单人沙发", item);
                    }
                }
                else if (type == 2)
                {
                    //双人沙发
                    if (!mainProDic.ContainsKey("双人沙发"))
                    {
                        mainProDic.Add("双人沙发", item);
                    }
                }
                else if (type == 3)
                {
                    //三人沙发
                    if (!mainProDic.ContainsKey("三人沙发"))
                    {
                        mainProDic.Add("三人沙发", item);
                    }
                }
                else if (type == 4)
                {
                    //L型沙发
                    if (!mainProDic.ContainsKey("L型沙发"))
                    {
                        mainProDic.Add("L型沙发", item);
                    }
                }
            }
            // Category 1070 is split by size into 边桌 (type 5) or 茶几 (type 6); type 0 is dropped.
            // Category 1020 goes straight to 边桌, so whichever of the two categories appears first
            // in the list fills that key.
            if (item.categoryID == 1070)
            {
                int type1 = getchajibianjiListProductModelsType(item);
                if (type1 == 5)
                {
                    //边几
                    if (!mainProDic.ContainsKey("边桌"))
                    {
                        mainProDic.Add("边桌", item);
                    }
                }
                if (type1 == 6)
                {
                    //茶几
                    if (!mainProDic.ContainsKey("茶几"))
                    {
                        mainProDic.Add("茶几", item);
                    }
                }
            }
            if (item.categoryID == 1020)
            {
                //边几
                if (!mainProDic.ContainsKey("边桌"))
                {
                    mainProDic.Add("边桌", item);
                }
            }
        }
        return mainProDic;
    }

    //沙发大小分类
    /// <summary>
    /// 沙发大小分类
    /// </summary>
    /// <param name="_roomPro"></param>
    /// <returns></returns>
    private int getshafaListProductModelsType(RoomProductDto _roomPro)
    {
        // realSize must be "width_height" with at least two parts. float.Parse throws on a
        // non-numeric part, and the [1] index throws when there is no underscore, so one malformed
        // product aborts the whole scan. Ranges share their edges and are tested in order, so
        // boundary values fall to the earlier class. For example, 1200_600 is type 1, while
        // 1200_850 fails the height limit of type 1 and becomes type 2. 3000_1200 fails the type-3
        // height limit and becomes type 4.
        int type = 0;
        float width = float.Parse(_roomPro.realSize.Split('_')[0]);
        float height = float.Parse(_roomPro.realSize.Split('_')[1]);

        if (width >= 600 && width <= 1200 && (height >= 400 && height <= 800))
        {
            type = 1;//单人沙发
        }
        else if (width >= 1200 && width <= 1500 && (height >= 500 && height <= 950))
        {
            type = 2;//双人沙发  
        }
        else if (width >= 1500 && width <= 3000 && (height >= 600 && height <= 1100))
        {
            type = 3;//三人沙发 
        }
        else if (width >= 3000 && width <= 4000 && (height >= 1200 && height <= 2500))
        {
            type = 4;
        }
        return type;
    }

    //茶几（边几）
    private int getchajibianjiListProductModelsType(RoomProductDto _roomPro)
    {
        // Same "width_height" parsing and failure behaviour as the sofa classifier. Width 400–750
        // with depth 400–1100 is type 5, and width 1100–1500 with depth 500–800 is type 6.
        // Anything else, such as any width between 750 and 1100, is 0. For example, 1200_600 is
        // type 6 and 500_500 is type 5.
        int type = 0;
        float width = float.Parse(_roomPro.realSize.Split('_')[0]);
        float height = float.Parse(_roomPro.realSize.Split('_')[1]);

        if (width >= 400 && width <= 750 && (height >= 400 && height <= 1100))
        {
            type = 5; //边几
        }
        else if (width >= 1100 && width <= 1500 && (height >= 500 && height <= 800))
        {
            type = 6;//茶几  
        }
        return type;
    }

    //创建家具
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<AIRoomBuilderBase.DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro begin");

        // Each of the five roles is read with the indexer, which throws KeyNotFoundException if
        // the wall-type map lacks that key.
        string zuichangqiangGuid = wallType[AIRoomBuilderBase.DefaultWallType.ZuiChangQiang];
        string linchuangqiangjinGuid = wallType[AIRoomBuilderBase.DefaultWallType.LinChuangQiang_LiChuangJin];
        string linchuangqiangyuanGuid = wallType[AIRoomBuilderBase.DefaultWallType.LinChuangQiang_LiChuangYuan];
        string menqiangGuid = wallType[AIRoomBuilderBase.DefaultWallType.MenQiang];
        string chuangqiangGuid = wallType[AIRoomBuilderBase.DefaultWallType.ChuangQiang];

        string shafaqiangGuid = null;
        string dianshiqiangGuid = null;

        BrareNia.GaiaWall zuichangqiang = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(zuichangqiangGuid);

        RoomWallDto menqiang = ShareMethods.GetWallDataByGUID(menqiangGuid);
        RoomWallDto chuangqiang = ShareMethods.GetWallDataByGUID(chuangqiangGuid);
        RoomWallDto zuichangqiangDto = ShareMethods.GetWallDataByGUID(zuichangqiangGuid);
        RoomWallDto linchuangqiangjinDto = ShareMethods.GetWallDataByGUID(linchuangqiangjinGuid);
        RoomWallDto linchuangqiangyuanDto = ShareMethods.GetWallDataByGUID(linchuangqiangyuanGuid);
        RoomWallDto shafaqiangDto = null;
        RoomWallDto dianshiqiangDto = null;
        RoomWallDto chanzhuoqiangDto = null;

        Vector2 dianShiQiangZhongxinV2 = Vector2.zero;


        // All sizes start at 0 and stay 0 when the matching piece is missing or its size fails to
        // parse. Later sums then treat a missing piece as taking no room.
        RoomProductDto dandenshafaDto = null;
        RoomProductDto bianzhuoDto = null;
        RoomProductDto diannshigui = null;
        RoomProductDto dianshiqiangbeijing = null;
        RoomProductDto shafaqiangbeijing = null;
        RoomProductDto caji = null;
        RoomProductDto canzhuo = null;
        RoomProductDto canyi = null;
        RoomProductDto canbiangui = null;
        RoomProductDto canqiangbeijing = null;

        Vector2 sbp = Vector2.zero;
        Vector2 sep = Vector2.zero;
        Vector2 shafaZhongxinV2 = Vector2.zero;
        int shafaWidthInt = 0;
        int shafaHeightInt = 0;
        int bianzhuoWidthInt = 0;
        int bianzhuoHeightInt = 0;
        int dianshiqiangbeijingHeightInt = 0;
        int shafaqiangbeijingHeightInt = 0;
        int caijiWidthInt = 0;
        int caijiHeightInt = 0;
        int diannshiguiHeightInt = 0;
        int canzhuoWidthInt = 0;
        int canzhuoHeightInt = 0;
        int canyiWidthInt = 0;
        int caniyHeightInt = 0;
        int canbianguiWidthInt = 0;
        int canbianguiHeightInt = 0;
        int canqiangbeijingeightInt = 0;

        // The four sofa checks run one after another, so if several classes exist the last one
        // wins: L型 over 三人 over 双人 over 单人. int.TryParse writes 0 on failure, so a value like
        // "2200.5_900" yields width 0 and depth 900.
        if (mainPro.ContainsKey("单人沙发"))
        {
            dandenshafaDto = mainPro["单人沙发"];
            int.TryParse(dandenshafaDto.realSize.Split('_')[0], out shafaWidthInt);
            int.TryParse(dandenshafaDto.realSize.Split('_')[1], out shafaHeightInt);
        }
        if (mainPro.ContainsKey("双人沙发"))
        {
            dandenshafaDto = mainPro["双人沙发"];
            int.TryParse(dandenshafaDto.realSize.Split('_')[0], out shafaWidthInt);
            int.TryParse(dandenshafaDto.realSize.Split('_')[1], out shafaHeightInt);
        }
        if (mainPro.ContainsKey("三人沙发"))
        {
            dandenshafaDto = mainPro["三人沙发"];
            int.TryParse(dandenshafaDto.realSize.Split('_')[0], out shafaWidthInt);
            int.TryParse(dandenshafaDto.realSize.Split('_')[1], out shafaHeightInt);
        }
        if (mainPro.ContainsKey("L型沙发"))
        {
            dandenshafaDto = mainPro["L型沙发"];
            int.TryParse(dandenshafaDto.realSize.Split('_')[0], out shafaWidthInt);
            int.TryParse(dandenshafaDto.realSize.Split('_')[1], out shafaHeightInt);
        }
        if (mainPro.ContainsKey("边桌"))
        {
            bianzhuoDto = mainPro["边桌"];
            int.TryParse(bianzhuoDto.realSize.Split('_')[0], out bianzhuoWidthInt);
            int.TryParse(bianzhuoDto.realSize.Split('_')[1], out bianzhuoHeightInt);
        }
        // For the background walls and the TV cabinet only the second part, the depth, is read.
        // These pieces are only offset away from their wall and never spaced along it.
        if (mainPro.ContainsKey("电视背景墙"))
        {
            dianshiqiangbeijing = mainPro["电视背景墙"];
            int.TryParse(dianshiqiangbeijing.realSize.Split('_')[1], out dianshiqiangbeijingHeightInt);
        }
        if (mainPro.ContainsKey("沙发背景墙"))
        {
            shafaqiangbeijing = mainPro["沙发背景墙"];
            int.TryParse(shafaqiangbeijing.realSize.Split('_')[1], out shafaqiangbeijingHeightInt);
        }
        if (mainPro.ContainsKey("茶几"))
        {
            caji = mainPro["茶几"];
            int.TryParse(caji.realSize.Split('_')[0], out caijiWidthInt);
            int.TryParse(caji.realSize.Split('_')[1], out caijiHeightInt);
        }
        if (mainPro.ContainsKey("餐桌"))
        {
            canzhuo = mainPro["餐桌"];
            int.TryParse(canzhuo.realSize.Split('_')[0], out canzhuoWidthInt);
            int.TryParse(canzhuo.realSize.Split('_')[1], out canzhuoHeightInt);
        }
        if (mainPro.ContainsKey("餐椅"))
        {
            canyi = mainPro["餐椅"];
            int.TryParse(canyi.realSize.Split('_')[0], out canyiWidthInt);
            int.TryParse(canyi.realSize.Split('_')[1], out caniyHeightInt);
        }
        if (mainPro.ContainsKey("餐边柜"))
        {
            canbiangui = mainPro["餐边柜"];
            int.TryParse(canbiangui.realSize.Split('_')[0], out canbianguiWidthInt);
            int.TryParse(canbiangui.realSize.Split('_')[1], out canbianguiHeightInt);
        }
        if (mainPro.ContainsKey("餐厅背景墙"))
        {
            canqiangbeijing = mainPro["餐厅背景墙"];
            int.TryParse(canqiangbeijing.realSize.Split('_')[1], out canqiangbeijingeightInt);
        }

        if (mainPro.ContainsKey("电视柜"))
        {
            diannshigui = mainPro["电视柜"];
            int.TryParse(diannshigui.realSize.Split('_')[1], out diannshiguiHeightInt);
        }

        // These flags are set by the size checks below and then read by the individual placement
        // blocks.
        bool isLarge = false; //墙比沙发大30CM(15CM为宫灯)
        bool isAroundCreateProduct = false; //至少一侧可以创建边桌
        bool createBianZhuoOne = false;
        bool createCaiJi = false;
        bool createCanZhuo = false;

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 1");

        // All placement depends on both linchuangqiang walls and the door wall resolving. If any
        // of the three is null, the method places nothing.
        if (linchuangqiangjinDto != null && linchuangqiangyuanDto != null && menqiang != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 2");

            //得到沙发墙guid 、 沙发中轴线 、 沙发墙两个端点数据
            GetShaFaQiangGuid(linchuangqiangjinDto, linchuangqiangyuanDto, menqiang, out shafaqiangDto, out sbp, out sep, out shafaZhongxinV2);

            //获取电视墙guid
            if (shafaqiangDto != null && chuangqiang != null && menqiang != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 3");

                GetDianShiQiangGuid(shafaqiangDto.gUID, chuangqiangGuid, sbp, sep, shafaZhongxinV2,
                    out dianshiqiangGuid, out dianshiqiangDto, out dianShiQiangZhongxinV2);
            }
            //现在还没有沙发的朝向  根据距离判断 沙发两个墙的距离是否大于4.8米 
            if (shafaqiangDto != null && dianshiqiangDto != null && chuangqiang != null && menqiang != null)
            {
                GetCanZhuoQiangGuid(sbp, sep, shafaqiangDto, dianshiqiangDto, chuangqiang, menqiang, out chanzhuoqiangDto);
                if (chanzhuoqiangDto != null && canzhuo != null)
                {
                    createCanZhuo = true;
                }
            }

            // Wall length times 10 gives the realSize units. For example, a wall of 320 becomes
            // 3200; with a 2200 sofa and two 500 side tables, the total is 3200, which is not
            // greater, so the sofa gets one side table.
            float shafaWall = Vector2.Distance(sbp, sep) * 10;
            // The branches are tested in order: room for the sofa plus a side table at each end,
            // then room for the sofa but not both tables (one table), then at most 10 spare. Each
            // later branch only sets fewer of the three flags.
            if (shafaWall > shafaWidthInt + bianzhuoWidthInt * 2)
            {
                isLarge = true;
                createBianZhuoOne = true;
                isAroundCreateProduct = true;
            }
            else if (shafaWall > shafaWidthInt && shafaWall <= shafaWidthInt + bianzhuoWidthInt * 2)
            {
                isLarge = true;
                createBianZhuoOne = true;
            }
            else if (shafaWall > shafaWidthInt && shafaWall < shafaWidthInt + 10)
            {
                isLarge = true;
            }
            // Depth check for the coffee table. For example, walls 400 apart give 4000. A 900
            // sofa, a 600 table and a 400 cabinet give 900 + 600 + 400 + 60 = 1960, which is less
            // than 4000, so the coffee table is created.
            if (Vector2.Distance(shafaZhongxinV2, dianShiQiangZhongxinV2) * 10 > shafaHeightInt + caijiHeightInt + diannshiguiHeightInt + 60)
            {
                createCaiJi = true;
            }

            //获取顺时针逆时针
            isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(zuichangqiangDto, mAddRoomDto));

            // Every sofa-side piece uses this angle. It is flipped by 180 when the point order is
            // clockwise, so one rotation rule serves both windings.
            float shafajiajiao = ShareMethods.GetWallAngle(shafaqiangDto, null);

            if (isclockwise)
            {
                shafajiajiao += 180;
            }

            Vector2 sfV2 = Vector2.zero;

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro createShafa");

            //创建沙发
            if (isLarge && dandenshafaDto != null)
            {
                Vector2 shafaV2 = Vector2.MoveTowards(sbp, sep, Vector2.Distance(sbp, sep) / 2); //沙发中心点
                if (isAroundCreateProduct && createBianZhuoOne)
                {
                    if (shafaqiangDto.EndPointGUID == chuangqiang.BeginPointGUID)
                    {
                        shafaV2 = Vector2.MoveTowards(sbp, sep, Vector2.Distance(sbp, sep) - (shafaWidthInt / 10 / 2 + bianzhuoWidthInt / 10 + 5));
                    }

                    if (shafaqiangDto.BeginPointGUID == chuangqiang.EndPointGUID)
                    {
                        shafaV2 = Vector2.MoveTowards(sep, sbp, Vector2.Distance(sbp, sep) - (shafaWidthInt / 10 / 2 + bianzhuoWidthInt / 10 + 5));
                    }
                }
                // sfV2 keeps the center on the wall line before any offset. It is the base point
                // for the side tables, the coffee table, the TV cabinet and the sofa background
                // wall.
                sfV2 = new Vector2(shafaV2.x, shafaV2.y);

                //创建沙发
                float shafaHalf = shafaHeightInt / 10 / 2;
                if (shafaqiangbeijingHeightInt > 0)
                {
                    shafaHalf += shafaqiangbeijingHeightInt / 10;
                }
                shafaV2 = GetStartPointExtendPointInRoom(shafaV2, sbp, shafaHalf);

                RoomProductDto shafaDto = createMainProDto(shafaV2, dandenshafaDto, shafajiajiao);

                createProductsOnTheMainProduct(dandenshafaDto, shafaDto);

                //创建沙发背景墙
                if (shafaqiangbeijing != null)
                {
                    //1.获取沙发前墙中心点
                    Vector2 sfbjqzhxdian = GetStartPointExtendPointInRoom(sfV2, sep, shafaqiangbeijingHeightInt / 10 / 2);

                    float shafabjqangle = ShareMethods.GetWallAngle(shafaqiangDto, null);

                    //4.创建沙发背景墙dto
                    CreateZaoXingQiangOrChuangLianDto(sfbjqzhxdian, shafaqiangbeijing, shafaqiangDto, shafabjqangle);
                }

                createMainProAroundShiPin(dandenshafaDto, shafaDto, 150);
            }
            //创建电视桌前 边桌

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create bianzhuo");
            // The first side table runs when a single table fits. Vector2.MoveTowards moves from
            // sfV2 toward sbp by sofaHalf + tableHalf, without passing sbp, so the table sits
            // beside that end of the sofa. For example, a 2200 sofa and a 500 table give 110 + 25
            // = 135. Its depth offset matches the sofa's.
            if (createBianZhuoOne && bianzhuoDto != null)
            {
                Vector2 bzV2 = Vector2.MoveTowards(sfV2, sbp, (shafaWidthInt / 10 / 2 + bianzhuoWidthInt / 10 / 2));

                float bianzhuoHalf = shafaHeightInt / 10 / 2;
                if (shafaqiangbeijingHeightInt > 0)
                {
                    bianzhuoHalf += shafaqiangbeijingHeightInt / 10;
                }
                bzV2 = GetStartPointExtendPointInRoom(bzV2, sep, bianzhuoHalf);

                RoomProductDto bianzhuo1= createMainProDto(bzV2, bianzhuoDto, shafajiajiao);

                createProductsOnTheMainProduct(bianzhuoDto, bianzhuo1);
            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create bianzhuo2");
            // The second side table, mirrored toward sep, is only placed when the wall fits the
            // sofa plus two tables.
            if (isAroundCreateProduct && bianzhuoDto != null)
            {
                Vector2 bzV2 = Vector2.MoveTowards(sfV2, sep, (shafaWidthInt / 10 / 2 + bianzhuoWidthInt / 10 / 2));
                float bianzhuoHalf = shafaHeightInt / 10 / 2; //沙发中心点到
                if (shafaqiangbeijingHeightInt > 0)
                {
                    bianzhuoHalf += shafaqiangbeijingHeightInt / 10;
                }
                bzV2 = GetStartPointExtendPointInRoom(bzV2, sep, bianzhuoHalf);

                RoomProductDto bianzhuoDto2 = createMainProDto(bzV2, bianzhuoDto, shafajiajiao);

                createProductsOnTheMainProduct(bianzhuoDto, bianzhuoDto2);
            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create caji");

            //创建茶几
            if (createCaiJi && caji != null)
            {
                Vector2 cajiV2 = Vector2.zero;

                // Example: a 900-deep sofa and a 600-deep table give 90 + 30 + 30 = 150. A
                // 120-deep sofa background wall raises this to 162.
                float cajiHalf = shafaHeightInt / 10 + 30 + caijiHeightInt / 10 / 2;//沙发中心点 + 沙发 + 30CM(最佳距离) + 茶几宽度 一半
                if (shafaqiangbeijingHeightInt > 0)
                {
                    cajiHalf += shafaqiangbeijingHeightInt / 10;
                }

                cajiV2 = GetStartPointExtendPointInRoom(sfV2, sep, cajiHalf);
                RoomProductDto cajiDto = createMainProDto(cajiV2, caji, shafajiajiao);

                createProductsOnTheMainProduct(caji, cajiDto);

                createMainProAroundShiPin(caji, cajiDto, 150);
            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create dianshigui");

            // 创建电视柜 有条件：沙发创建并且电视墙存在
            Vector2 dsgV2 = Vector2.zero;
            if (diannshigui != null && isLarge && dandenshafaDto != null && dianshiqiangDto != null)
            {
                //假如靠近墙 沙发中心点与电视桌中心点距离为1.8米 先按0.43米/人算 散坐4人 
                float dsggetV2 = Vector2.Distance(dianShiQiangZhongxinV2, shafaZhongxinV2) - dianshiqiangbeijingHeightInt / 10 - diannshiguiHeightInt / 10 / 2;

                if (shafaqiangbeijingHeightInt > 0)
                {
                    dsggetV2 += shafaqiangbeijingHeightInt / 10;
                }

                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    dsggetV2 -= 10;
                }

                dsgV2 = GetStartPointExtendPointInRoom(sfV2, sbp, dsggetV2);

                // The cabinet uses the sofa angle turned by 180. Its center dsgV2 is reused by the
                // dining blocks to decide which end of the TV wall is farther from it.
                RoomProductDto dianshiguiDto1 = createMainProDto(dsgV2, diannshigui, shafajiajiao + 180);

                //创建电视柜背景墙 有条件：沙发+电视柜
                if (dianshiqiangbeijing != null)
                {
                    //1.获取电视桌前墙中心点
                    Vector2 dsgqzhxdian = GetStartPointExtendPointInRoom(sfV2, sep, Vector2.Distance(dianShiQiangZhongxinV2, shafaZhongxinV2) - dianshiqiangbeijingHeightInt / 10 / 2);

                    //4.创建电视桌背景墙dto
                    CreateZaoXingQiangOrChuangLianDto(dsgqzhxdian, dianshiqiangbeijing, dianshiqiangDto, shafajiajiao + 180);
                }

                createProductsOnTheMainProduct(diannshigui, dianshiguiDto1);

                createMainProAroundShiPin(diannshigui, dianshiguiDto1, 150);
            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create canzhuo");

            Vector2 ctzV2 = Vector2.zero; //餐桌坐标 中心点
            //创建餐世界
            if (chanzhuoqiangDto != null && canzhuo != null && createCanZhuo && chanzhuoqiangDto != null)
            {
                Vector2 cztzhongxindian = Vector2.zero;
                // The table's width, not its depth, sets the offset from the dining wall, because
                // the table is rotated 90 degrees relative to that wall.
                float canzhuoHalf = canzhuoWidthInt / 10 / 2;

                if (canqiangbeijingeightInt > 0)
                {
                    canzhuoHalf += canqiangbeijingeightInt / 10;   //餐背景墙高度不为0 餐桌与客厅纵深的距离多加上背景墙的厚度
                }

                // When dining and TV walls are the same wall, the table goes toward the end
                // farther from the TV cabinet. It sits sideboardDepth + tableDepth/2 + 80 along
                // from that end. For example, a 450 sideboard and an 800 table give 45 + 40 + 80 =
                // 165.
                if (dianshiqiangDto.gUID == chanzhuoqiangDto.gUID) //如果在电视墙那边创建餐桌
                {
                    if (Vector2.Distance(dsgV2, dianshiqiangDto.MyBPV2()) > Vector2.Distance(dsgV2, dianshiqiangDto.MyEPV2()))
                    {
                        cztzhongxindian = Vector2.MoveTowards(chanzhuoqiangDto.MyBPV2(), chanzhuoqiangDto.MyEPV2(), (canbianguiHeightInt / 10 + canzhuoHeightInt / 10 / 2 + 80));
                    }
                    else
                    {
                        cztzhongxindian = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), (canbianguiHeightInt / 10 + canzhuoHeightInt / 10 / 2 + 80));
                    }
                }
                else
                {
                    // On any other wall, the table sits 80 past the wall's midpoint, measured from
                    // the end point toward the begin point.
                    cztzhongxindian = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(),
                          Vector2.Distance(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2()) / 2 + 80);
                }
                // ctzV2 keeps the on-wall point, so the dining background wall is offset from the
                // wall line rather than from the table's shifted center.
                ctzV2 = new Vector2(cztzhongxindian.x, cztzhongxindian.y);
                cztzhongxindian = new Vector2(cztzhongxindian.x, cztzhongxindian.y);

                cztzhongxindian = GetStartPointExtendPointInRoom(cztzhongxindian, chanzhuoqiangDto.MyEPV2(), canzhuoHalf);
                // The dining wall angle gets the same clockwise flip as the sofa, and the table is
                // turned a further 90.
                float canzhuojiajiao = ShareMethods.GetWallAngle(chanzhuoqiangDto, null);
                if (isclockwise)
                {
                    canzhuojiajiao += 180;
                }

                RoomProductDto canzhuo1 = createMainProDto(cztzhongxindian, canzhuo, canzhuojiajiao + 90);

                //创建餐厅背景墙dto
                if (canqiangbeijing != null)
                {
                    //1.获取餐桌前墙中心点
                    Vector2 dsgqzhxdian = GetStartPointExtendPointInRoom(ctzV2, chanzhuoqiangDto.MyEPV2(),
                        canqiangbeijingeightInt / 10 / 2);

                    float dsgqangle = ShareMethods.GetWallAngle(chanzhuoqiangDto, null);

                    //4.创建餐厅背景墙dto
                    CreateZaoXingQiangOrChuangLianDto(dsgqzhxdian, canqiangbeijing, chanzhuoqiangDto, dsgqangle);
                }

                createProductsOnTheMainProduct(canzhuo, canzhuo1);

                createMainProAroundShiPin(canzhuo, canzhuo1, 150);

                //创建餐椅
                if (canyi != null && chanzhuoqiangDto != null)
                {
                    AIRoomBuilderBase.TableAroundChairsType type = AIRoomBuilderBase.TableAroundChairsType.CreateLeftRight;

                    //获取判断值
                    float jiajiaopanduanzhi = Mathf.Abs((float)canzhuo1.angle % 180f);
                    if (jiajiaopanduanzhi <= 10 || jiajiaopanduanzhi >= 170)
                    {
                        type = AIRoomBuilderBase.TableAroundChairsType.CreateUpDown;
                    }
                    createTableAroundChairs(canzhuo1, canyi, type, 100, 100);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create biangui");
            //创建餐边柜
            Vector2 cbgV2 = Vector2.zero;
            // The sideboard is placed whenever a dining wall exists, even without a dining table.
            // A dining wall is only chosen after a TV wall was found, so dianshiqiangDto is set
            // here. It goes half its depth in from the wall end farther from the TV cabinet and
            // uses the sofa angle plus 90, not the dining table angle.
            if (canbiangui != null && chanzhuoqiangDto != null)
            {
                Vector2 cbgzhongxindian = Vector2.zero; //产品中心坐标

                float shiaPinHalf = canbianguiWidthInt / 10 / 2;

                if (canqiangbeijingeightInt > 0)
                {
                    shiaPinHalf += canqiangbeijingeightInt / 10;
                }

                if (Vector2.Distance(dsgV2, dianshiqiangDto.MyBPV2()) > Vector2.Distance(dsgV2, dianshiqiangDto.MyEPV2()))
                {
                    cbgzhongxindian = Vector2.MoveTowards(chanzhuoqiangDto.MyBPV2(), chanzhuoqiangDto.MyEPV2(), (canbianguiHeightInt / 10 / 2));
                }
                else
                {
                    cbgzhongxindian = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), (canbianguiHeightInt / 10 / 2));
                }

                cbgzhongxindian = new Vector2(cbgzhongxindian.x, cbgzhongxindian.y);

                cbgzhongxindian = GetStartPointExtendPointInRoom(cbgzhongxindian, chanzhuoqiangDto.MyEPV2(), shiaPinHalf);

                RoomProductDto canbianguiDto1 = createMainProDto(cbgzhongxindian, canbiangui, shafajiajiao + 90);
                createProductsOnTheMainProduct(canbiangui, canbianguiDto1);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create canzhuoqiang");
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create shafaqiang");
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create dianshiqiang");
        }
    }

    //得到沙发墙guid 、 沙发中轴线 、 沙发墙两个端点数据
    private void GetShaFaQiangGuid(RoomWallDto linchuangqiangjinDto, RoomWallDto linchuangqiangyuanDto, RoomWallDto menQiang,
        out RoomWallDto shafaqiangDto, out Vector2 shafaQiangBp, out Vector2 shafaQiangEp, out Vector2 shafazhonxin)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid start");

        // Every output starts empty. For a basicsProviderType other than 1 or 2 the method returns
        // null and zero points, and the caller then places nothing further.
        string shafaqiangGuid = null;

        shafaqiangDto = null;
        shafaQiangBp = Vector2.zero;
        shafaQiangEp = Vector2.zero;
        shafazhonxin = Vector2.zero;

        if (ShareMethods.currentProgramData.basicsProviderType == 1)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 start");

            // Type 1 rule: if the door wall is one of the two candidate walls, it becomes the sofa
            // wall. Otherwise the longer candidate is used, and a tie goes to
            // linchuangqiangjinDto.
            if (menQiang.gUID == linchuangqiangjinDto.gUID || menQiang.gUID == linchuangqiangyuanDto.gUID)
            {
                shafaqiangGuid = menQiang.gUID;
            }
            else if (linchuangqiangjinDto.WallLength() < linchuangqiangyuanDto.WallLength())
            {
                shafaqiangGuid = linchuangqiangyuanDto.gUID;
            }
            else
            {
                shafaqiangGuid = linchuangqiangjinDto.gUID;
            }

            shafaqiangDto = ShareMethods.GetWallDataByGUID(shafaqiangGuid);

            // On the door wall only the longer stretch beside the door is kept. For example, a 500
            // wall with a door at 300 and a width of 900 gives 90 in wall units. Since 300 > 200,
            // the segment runs from the begin point to 300 - 45 = 255. Without a live door the
            // segment stays at zero.
            if (shafaqiangGuid == menQiang.gUID) //重新生成沙发墙
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 a");
                double distance1 = 0.0f;
                double distance2 = 0.0f;
                Vector2 dlineBP = Vector2.zero;
                Vector2 dlineEP = Vector2.zero;
                if (menQiang.WallDoorList != null && menQiang.WallDoorList.Count > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 b");
                    foreach (var item in menQiang.WallDoorList)
                    {
                        if (item == null || item.DeleteStatus == 1)
                        {
                            continue;
                        }

                        // Only status 0 doors are measured, and the loop stops after the first
                        // one, whether or not its endpoints resolved.
                        if (item.DeleteStatus == 0)
                        {
                            RoomPointDto beginPointDto = null;
                            RoomPointDto endPointDto = null;
                            distance1 = item.distanceFromStart;

                            string[] tempString = item.originalSize.Split('_');
                            float wallwidth = float.Parse(tempString[0]) / 10.0f;

                            ShareMethods.GetWallBeginAndEndPoint(menQiang, out beginPointDto, out endPointDto);

                            if (beginPointDto != null && endPointDto != null)
                            {
                                dlineBP = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                                dlineEP = new Vector2((float)endPointDto.x, (float)endPointDto.y);

                                float wall2dis = Vector2.Distance(dlineBP, dlineEP);
                                distance2 = wall2dis - distance1;

                                if (distance1 > distance2)
                                {
                                    shafaQiangBp = dlineBP;
                                    shafaQiangEp = Vector2.MoveTowards(dlineBP, dlineEP, (float)distance1 - wallwidth / 2);
                                }
                                else
                                {
                                    shafaQiangBp = Vector2.MoveTowards(dlineBP, dlineEP, (float)distance1 + wallwidth / 2);
                                    shafaQiangEp = dlineEP;
                                }

                                float ww = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                                shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, ww / 2);
                            }

                            break; // 门不会有两个,所以直接跳出
                        }
                    }
                }
            }
            else //沙发墙为原本长墙
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 c");
                Vector2 dlineBP = Vector2.zero;
                Vector2 dlineEP = Vector2.zero;

                RoomPointDto beginPointDto = null;
                RoomPointDto endPointDto = null;

                ShareMethods.GetWallBeginAndEndPoint(shafaqiangDto, out beginPointDto, out endPointDto);

                if (beginPointDto != null && endPointDto != null)
                {
                    dlineBP = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                    dlineEP = new Vector2((float)endPointDto.x, (float)endPointDto.y);

                    shafaQiangBp = dlineBP;
                    shafaQiangEp = dlineEP;
                    float ww = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                    shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, ww / 2);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 end");
        }
        else if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 start");
            BrareNia.GaiaWall gaiamenqiang = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(menQiang.gUID);

            RoomWallDto lastWallDto = ShareMethods.GetWallDataByGUID(gaiamenqiang.GetLastWall().GUID);
            RoomWallDto nextWallDro = ShareMethods.GetWallDataByGUID(gaiamenqiang.GetNextWall().GUID);

            // If the next wall is linchuangqiangjin, the longer of the two neighbours is chosen,
            // with a tie going to the next wall. The full length of the chosen wall is used, with
            // no trimming around a door.
            if (nextWallDro.gUID == linchuangqiangjinDto.gUID || nextWallDro.gUID == linchuangqiangjinDto.gUID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 a");
                if (nextWallDro.WallLength() < lastWallDto.WallLength())
                {
                    shafaqiangGuid = lastWallDto.gUID; //gaia系统声明方式为逆时针
                }
                else
                {
                    shafaqiangGuid = nextWallDro.gUID;
                }
            }
            else if (lastWallDto.gUID == linchuangqiangyuanDto.gUID || lastWallDto.gUID == linchuangqiangyuanDto.gUID)
            {
                // In this branch the shorter neighbour is chosen: the next wall when strictly
                // shorter, otherwise the last wall, including on a tie.
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 b");
                //如果门在沙发墙上
                if (nextWallDro.WallLength() < lastWallDto.WallLength())
                {
                    shafaqiangGuid = nextWallDro.gUID;
                }
                else
                {
                    shafaqiangGuid = lastWallDto.gUID;
                }
            }
            else
            {
                // With neither neighbour matching, the longer candidate wins and a tie goes to
                // linchuangqiangyuanDto.
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 c");
                if (linchuangqiangjinDto.WallLength() > linchuangqiangyuanDto.WallLength())
                {
                    shafaqiangGuid = linchuangqiangjinDto.gUID;
                }
                else
                {
                    shafaqiangGuid = linchuangqiangyuanDto.gUID;
                }
            }

            shafaqiangDto = ShareMethods.GetWallDataByGUID(shafaqiangGuid);

            Vector2 dlineBP = Vector2.zero;
            Vector2 dlineEP = Vector2.zero;

            RoomPointDto beginPointDto = null;
            RoomPointDto endPointDto = null;

            ShareMethods.GetWallBeginAndEndPoint(shafaqiangDto, out beginPointDto, out endPointDto);

            if (beginPointDto != null && endPointDto != null)
            {
                dlineBP = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                dlineEP = new Vector2((float)endPointDto.x, (float)endPointDto.y);

                shafaQiangBp = dlineBP;
                shafaQiangEp = dlineEP;
                float wwww = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, wwww / 2);//得到沙发墙中心点坐标
            }

            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 end");
        }
    }
    //获取电视墙guid 
    private void GetDianShiQiangGuid(string shafaqiangGuid, string chuangqiangGUID, Vector2 shafaQiangBp, Vector2 shafaQiangEp, Vector2 shafazhonxin,
        out string dianshiqiangGuid, out RoomWallDto dianshiqiangDto, out Vector2 dianShiQiangZhongxinV2)
    {
        //1.遍历除了沙发墙，除了窗墙的所有墙
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid start");

        bool cirtle = false;
        bool isVertical = false;    //假设 是竖墙
        dianshiqiangGuid = null;
        dianshiqiangDto = null;
        dianShiQiangZhongxinV2 = Vector2.zero;

        RoomWallDto shafaqiangDto1 = ShareMethods.GetWallDataByGUID(shafaqiangGuid);
        // Walls are split into two orientation classes by their absolute, truncated angle. Below
        // 45, strictly between 135 and 225, or above 315 sets the flag. For example, 10 and 200
        // set it, while 45, 90 and 300 do not.
        int jiajiao = Mathf.Abs((int)ShareMethods.GetWallAngle(shafaqiangDto1, null));
        if ((jiajiao < 45) || (jiajiao < 225 && jiajiao > 135) || (jiajiao > 315))
        {
            isVertical = true;
        }

        // Walls are scanned in WallGUIDList order, skipping the sofa wall, the chuangqiang wall,
        // deleted walls and walls with unresolved endpoints. Only walls in the same orientation
        // class as the sofa wall are tried. The first one for which GetVerticalIntersectionPoint
        // reports true from the sofa midpoint wins, and the loop stops there.
        foreach (var item in mAddRoomDto.WallGUIDList)
        {
            //排除沙发墙和窗墙
            if (item == shafaqiangGuid || item == chuangqiangGUID)
            {
                continue;
            }

            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(item);

            if (wallDto == null || wallDto.DeleteStatus == 1)
            {
                continue;
            }

            RoomPointDto wallBeginPoint = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
            RoomPointDto wallEndPoint = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);

            if (wallBeginPoint == null || wallEndPoint == null)
            {
                continue;
            }

            Vector2 begin = new Vector2((float)wallBeginPoint.x, (float)wallBeginPoint.y);
            Vector2 end = new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);

            bool isVertical1 = false;   //假设 是竖墙
            RoomWallDto curretnQiang = ShareMethods.GetWallDataByGUID(item);
            int jiajiao1 = Mathf.Abs((int)ShareMethods.GetWallAngle(curretnQiang, null));
            if ((jiajiao1 < 45) || (jiajiao1 < 225 && jiajiao1 > 135) || (jiajiao1 > 315))
            {
                isVertical1 = true;
            }


            if (isVertical && isVertical1)
            {
                //竖墙
                Vector2 temp = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin, end, shafazhonxin, out cirtle);
                if (cirtle)
                {
                    dianshiqiangDto = ShareMethods.GetWallDataByGUID(item);
                    dianshiqiangGuid = (item);
                    dianShiQiangZhongxinV2 = (temp);

                    // The intersection is recomputed from the wall's own MyBPV2/MyEPV2 endpoints,
                    // and that result replaces the point found from the looked-up point records.
                    Vector2 temp1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                                dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out cirtle);
                    dianShiQiangZhongxinV2 = temp1;
                    break;
                }
            }
            else if (!isVertical && !isVertical1)
            {
                //横墙
                Vector2 temp = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin, end, shafazhonxin, out cirtle);
                if (cirtle)
                {
                    dianshiqiangDto = ShareMethods.GetWallDataByGUID(item);
                    dianshiqiangGuid = shafaqiangDto1.gUID;
                    dianShiQiangZhongxinV2 = temp;

                    Vector2 temp1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                                dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out cirtle);
                    dianShiQiangZhongxinV2 = temp1;
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid end");
    }
    private void GetCanZhuoQiangGuid(Vector2 shafaBP, Vector2 shafaEP, RoomWallDto shafaqiangDto, RoomWallDto dianshiqiangDto, RoomWallDto chuangqiangDto,
        RoomWallDto menqiangDto, out RoomWallDto chanzhuoqiangDto)
    {
        chanzhuoqiangDto = null;
        // shafaDis is the sofa segment's length, which is trimmed beside the door when the sofa
        // wall is the door wall.
        float shafaDis = Vector2.Distance(shafaBP, shafaEP);
        // When both the sofa segment and the TV wall exceed 500, the TV wall becomes the dining
        // wall. The exception is a sofa segment longer than the TV wall while the sofa wall is the
        // door wall; then none is chosen. For example, 600 against 550 on a non-door wall picks
        // the TV wall, and 520 against 600 always does.
        if (shafaDis > 500 && dianshiqiangDto.WallLength() > 500)
        {
            if (shafaDis > dianshiqiangDto.WallLength())
            {
                if (shafaqiangDto.gUID != menqiangDto.gUID)
                {
                    chanzhuoqiangDto = dianshiqiangDto;
                }
            }
            else
            {
                chanzhuoqiangDto = dianshiqiangDto;
            }
        }
        else
        {
            // Otherwise a wall joined end-to-begin or begin-to-end with the sofa wall and longer
            // than 300 qualifies. The loop does not stop at a match, so the last qualifying wall
            // in list order is returned, and null if none qualifies.
            foreach (var item in mAddRoomDto.WallGUIDList)
            {
                if (item == shafaqiangDto.gUID || item == chuangqiangDto.gUID || item == dianshiqiangDto.gUID)
                {
                    continue;
                }

                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(item);
                //由原来的沙发墙绘制
                if (shafaqiangDto.EndPointGUID == wallDto.BeginPointGUID || shafaqiangDto.BeginPointGUID == wallDto.EndPointGUID)
                {
                    if (wallDto.WallLength() > 300)
                    {
                        chanzhuoqiangDto = wallDto;
                    }
                }
            }
        }
    }
}
