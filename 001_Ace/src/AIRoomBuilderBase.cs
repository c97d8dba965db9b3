/*
 * Copies the furniture of a stored template room, which sits inside its own plan, into a room of
 * the current design. Each copy is placed by geometry, not by fixed coordinates: scaled from the
 * room centre, kept relative to an equivalent wall, kept relative to a main product, or arranged
 * around a table. Every copy goes through NewDto and then Place, which gives it a fresh GUID,
 * clears its links, adds it to the current plan and room, and asks for its 2D and 3D objects.
 * mCreateDefProductGUID is the shared set of template products already copied, and every later
 * step skips what is in it, so a subclass's Builder must place its main furniture before the
 * floor, ceiling fixture, wall and curtain steps run. Wall roles are worked out separately for the
 * template room and the design room, so a wall-mounted item lands on the wall that plays the same
 * role.
 */
using System;
using System.Collections.Generic;
using Dest.Math;
using UnityEngine;

/// <summary>
/// 智能房间排布的基类: AIRoomLivingroom / AIRoomMeeting / AIRoomRestaurant 继承它,
/// 构造时填好下面的字段, Builder() 排布主家具后依次调用地面天花、吊顶吊灯、墙面产品、窗帘这几步.
/// 智能房间(mAIRoomDto, 在方案 mAIHouseDto 里)的产品复制到设计的房间(mAddRoomDto): 新的GUID, 放在这个房间,
/// 加进 ShareMethods.currentProgramData 并在2D(3D视图时也在3D)生成物体; 复制过的智能房间产品记在 mCreateDefProductGUID,
/// 用上的产品ID记在 mCreateProductIDs. 坐标为户型单位(厘米), realSize 为毫米; 角度 a 的产品正面朝 (sin a, -cos a).
/// </summary>
public abstract class AIRoomBuilderBase
{
    /// <summary>房间里各墙的角色</summary>
    public enum DefaultWallType
    {
        /// <summary>
        /// GetDefWallType gives every value below a key, set to null when the room has no wall in
        /// that role; the two Lin pairs are only filled together with their ChuangQiang or MenQiang
        /// wall.
        /// </summary>
        ZuiChangQiang,
        LinChuangQiang_LiChuangJin,
        LinChuangQiang_LiChuangYuan,
        MenQiang,
        ChuangQiang,
        LinMenQiang_LiMenJin,
        LinMenQiang_LiMenYuan,
    }

    /// <summary>桌子周围椅子的摆法</summary>
    public enum TableAroundChairsType
    {
        /// <summary>
        /// In createTableAroundChairs, CreateLeftRight puts the chairs out along plan x and
        /// CreateUpDown puts them out along plan y.
        /// </summary>
        CreateLeftRight,
        CreateUpDown,
    }

    /// <summary>
    /// Plan that holds the template room; the template's points, walls and products are all read
    /// from its lists, never from the current design.
    /// </summary>
    protected HouseLayoutSolutionDto mAIHouseDto;
    /// <summary>
    /// Design room that receives the copies; Place assigns every new product to it.
    /// </summary>
    protected RoomDto mAddRoomDto;
    /// <summary>
    /// When this is null, createFloorAndCeilTex, createWallPro and createChuangLianPro return at
    /// once and AIRoomPoints is empty.
    /// </summary>
    protected RoomDto mAIRoomDto;
    /// <summary>
    /// Catalogue searched by Product; a copy whose product ID is not in it is still added to the
    /// plan and room, but gets no 2D or 3D object.
    /// </summary>
    protected List<Products> mAllProducts;
    /// <summary>
    /// IDs of catalogue products put to use; UseProduct checks Contains first, so each ID appears
    /// once.
    /// </summary>
    protected List<string> mCreateProductIDs;
    /// <summary>
    /// GUIDs of template products already copied, added by Place and checked by IsPlaced; a source
    /// copied several times, such as a chair, is added each time.
    /// </summary>
    protected List<string> mCreateDefProductGUID;
    /// <summary>
    /// AIRoomProducts matches this against each product's RoomDtoGuid to pick the template room's
    /// products.
    /// </summary>
    protected string mAIRoomGUID;
    /// <summary>
    /// Outline of the design room, used by Inward to choose the normal that points into the room
    /// and by Bounds to scale ceiling items.
    /// </summary>
    protected List<Vector2> curRoomPoints;
    protected bool isclockwise;

    public abstract void Builder();

    /// <summary>
    /// 手绘方案的墙角色: 最长墙; 有窗的墙(第一扇窗)和它两侧的墙(窗离哪一端近, 那一端的墙为"离窗近"); 有门的墙和它两侧的墙同理.
    /// 每个角色都有键, 没有的为 null.
    /// </summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion1(RoomDto room)
    {
        // Walls and points are read from the current design, so room must belong to it; a template
        // room needs GetDefWallType with mAIHouseDto, as createWallPro does.
        return GetDefWallType(room, ShareMethods.currentProgramData);
    }

    /// <summary>
    /// 精确绘图方案的墙角色: its walls, doors and windows are kept in the same DTOs, so the roles are found the same way.
    /// </summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion2(RoomDto room)
    {
        return GetDefWallType(room, ShareMethods.currentProgramData);
    }

    /// <summary>
    /// 地面与天花: 智能房间有的地面、天花贴图(产品)给这个房间
    /// </summary>
    protected void createFloorAndCeilTex()
    {
        if (mAIRoomDto == null)
        {
            return;
        }
        // The floor and ceiling objects are built by this shared asset loader, the same one Place
        // uses for products.
        DownloadAndCreateAssect assect = DownloadAndCreateAssect.downloadAndCreateAssect;
        if (!string.IsNullOrEmpty(mAIRoomDto.floorTextureID))
        {
            mAddRoomDto.floorTextureID = mAIRoomDto.floorTextureID;
            mAddRoomDto.FloorTex = mAIRoomDto.FloorTex.Clone();
            mAddRoomDto.FloorTex.ProductID = mAddRoomDto.floorTextureID;
            // UseProduct records the ID even when the catalogue has no such product, so the ID is
            // never reported as unused.
            Products floor = UseProduct(mAddRoomDto.floorTextureID);
            if (floor != null)
            {
                // The floor is always drawn in 2D; its 3D box is only started as a coroutine while
                // the 3D view is shown.
                assect.CreateFloorLoadingBoxIn2D(mAddRoomDto, floor);
                if (ShareMethods.is3D)
                {
                    assect.StartCoroutine(assect.CreateFloorLoadingBox(mAddRoomDto, floor));
                }
            }
        }
        if (!string.IsNullOrEmpty(mAIRoomDto.ceilingTextureID))
        {
            mAddRoomDto.ceilingTextureID = mAIRoomDto.ceilingTextureID;
            mAddRoomDto.CeilingTex = mAIRoomDto.CeilingTex.Clone();
            mAddRoomDto.CeilingTex.ProductID = mAddRoomDto.ceilingTextureID;
            mAddRoomDto.ceilingTextureColor = mAIRoomDto.ceilingTextureColor;
            Products ceiling = UseProduct(mAddRoomDto.ceilingTextureID);
            // The ceiling has no 2D object; outside the 3D view only its IDs, texture and colour
            // are copied.
            if (ceiling != null && ShareMethods.is3D)
            {
                assect.StartCoroutine(assect.CreateCellingLoadingBox(mAddRoomDto, ceiling));
            }
        }
    }

    /// <summary>
    /// 吊顶与吊灯: 智能房间的吊顶、吊灯放在这个房间里相应的位置(相对房间中心, 按两个房间的长宽缩放), 高度不变
    /// </summary>
    protected void createDiaoDingAndDiaoDeng()
    {
        Vector2 aiMin, aiMax, min, max;
        // Bounding boxes of both outlines in plan centimetres; the ceiling items keep their offset
        // from the centre, scaled by the ratio of the boxes.
        Bounds(AIRoomPoints(), out aiMin, out aiMax);
        Bounds(curRoomPoints, out min, out max);
        foreach (RoomProductDto item in AIRoomProducts())
        {
            Products pro = Product(item.productID);
            // Only unplaced products whose catalogue sort is a ceiling or a ceiling lamp are
            // handled here; unknown products are skipped.
            if (IsPlaced(item) || pro == null || (pro.proSort != ProduceSortList.defaultDiaoDing && pro.proSort != ProduceSortList.defaultDiaoDengID))
            {
                continue;
            }
            Vector2 offset = Pos(item) - (aiMin + aiMax) / 2;
            Vector2 aiSize = aiMax - aiMin, size = max - min;
            // Example: a template box 0..400 by 0..300 has its centre at (200,150), so an item at
            // (300,150) has offset (100,0); a design box 0..600 by 0..500 gives (150,0), placed at
            // (300,250)+(150,0)=(450,250). An axis of zero size gives offset 0.
            offset = new Vector2(aiSize.x > 0 ? offset.x * size.x / aiSize.x : 0, aiSize.y > 0 ? offset.y * size.y / aiSize.y : 0);
            // The angle is kept, and createMainProDto marks the source as placed, so later steps
            // skip it.
            createMainProDto((min + max) / 2 + offset, item, (float)item.angle);
        }
    }

    /// <summary>
    /// 墙面产品: 智能房间里挂在墙上(离地)还没摆的产品, 放到这个房间里同一角色的墙上: 离墙中点与离墙的距离不变(在墙内), 对墙的朝向不变
    /// </summary>
    protected void createWallPro()
    {
        if (mAIRoomDto == null)
        {
            return;
        }
        // Roles are computed for both rooms, each against its own plan, so a role can map a
        // template wall to a design wall.
        Dictionary<DefaultWallType, string> aiRoles = GetDefWallType(mAIRoomDto, mAIHouseDto);
        Dictionary<DefaultWallType, string> roles = GetDefWallType(mAddRoomDto, ShareMethods.currentProgramData);
        foreach (RoomProductDto item in AIRoomProducts())
        {
            Products pro = Product(item.productID);
            // Skipped: already placed, standing on the floor (marginFloor not above 0), resting on
            // another product, curtains (left for createChuangLianPro), and ceilings and ceiling
            // lamps (handled by createDiaoDingAndDiaoDeng).
            if (IsPlaced(item) || item.marginFloor <= 0 || !string.IsNullOrEmpty(item.UpProductGUID) || IsChuangLian(item, aiRoles)
                || (pro != null && (pro.proSort == ProduceSortList.defaultDiaoDing || pro.proSort == ProduceSortList.defaultDiaoDengID)))
            {
                continue;
            }
            // The item belongs to whichever template wall is nearest to its position.
            RoomWallDto aiWall = NearestWall(mAIRoomDto, mAIHouseDto, Pos(item));
            string wallGUID = null;
            // Roles are tried in this order and the first match wins, so a window wall that is
            // also the longest wall maps through ChuangQiang.
            foreach (DefaultWallType role in new[] { DefaultWallType.ChuangQiang, DefaultWallType.MenQiang, DefaultWallType.LinChuangQiang_LiChuangJin,
                DefaultWallType.LinChuangQiang_LiChuangYuan, DefaultWallType.LinMenQiang_LiMenJin, DefaultWallType.LinMenQiang_LiMenYuan, DefaultWallType.ZuiChangQiang })
            {
                // Every role key exists, so the indexer never throws; a role with no wall holds
                // null and matches nothing.
                if (wallGUID == null && aiWall != null && aiRoles[role] == aiWall.gUID)
                {
                    wallGUID = roles[role];
                }
            }
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
            // When no design wall is found for the role, the product is left uncopied.
            if (wall == null)
            {
                continue;
            }
            Vector2 aiB = Point(mAIHouseDto, aiWall.BeginPointGUID), aiE = Point(mAIHouseDto, aiWall.EndPointGUID);
            // Both normals point into their own rooms, so offsets measured against one wall can be
            // rebuilt against the other.
            Vector2 aiIn = Inward(aiB, aiE, AIRoomPoints()), wallIn = Inward(wall.MyBPV2(), wall.MyEPV2(), curRoomPoints);
            // Offset of the item from the template wall's midpoint; its dot with aiIn is the
            // distance off the wall, and its dot with Along(aiIn) is the position along it.
            Vector2 relative = Pos(item) - (aiB + aiE) / 2;
            // Size is in millimetres, so /20 gives half the length in centimetres. Example: a 300
            // cm wall and a 1200 mm item give half = 150 - 60 = 90, so the item's centre stays
            // within 90 cm of the midpoint and the item stays on the wall.
            float half = Mathf.Max(0, wall.WallLength() / 2 - Size(item)[0] / 20);
            float along = Mathf.Clamp(Vector2.Dot(relative, Along(aiIn)), -half, half);
            // Along is measured from the inward normal, not from the wall's begin-to-end order, so
            // left and right within the room are kept whichever way each wall was drawn.
            Vector2 pos = (wall.MyBPV2() + wall.MyEPV2()) / 2 + Along(wallIn) * along + wallIn * Vector2.Dot(relative, aiIn);
            // The angle relative to the wall is kept. Example: template inward (1,0) has Facing 90
            // and the item angle 90 faces into the room; design inward (0,1) has Facing 180,
            // giving 90-90+180=180, which faces (0,1), again into the room.
            createMainProDto(pos, item, (float)item.angle - Facing(aiIn) + Facing(wallIn)).wallGUID = wall.gUID;
        }
    }

    /// <summary>
    /// 窗帘: 智能房间挂在窗前的产品, 挂在这个房间窗墙的每一扇窗前, 面向房间
    /// </summary>
    protected void createChuangLianPro()
    {
        if (mAIRoomDto == null)
        {
            return;
        }
        Dictionary<DefaultWallType, string> aiRoles = GetDefWallType(mAIRoomDto, mAIHouseDto);
        // The curtain goes on the design room's window wall only; windows on other walls get none.
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(GetDefWallType(mAddRoomDto, ShareMethods.currentProgramData)[DefaultWallType.ChuangQiang]);
        // The first unplaced curtain in the template is used for every window.
        RoomProductDto curtain = AIRoomProducts().Find(item => !IsPlaced(item) && IsChuangLian(item, aiRoles));
        if (wall == null || curtain == null)
        {
            return;
        }
        Vector2 inward = Inward(wall.MyBPV2(), wall.MyEPV2(), curRoomPoints);
        foreach (RoomWallWindowDto window in wall.WallWindowList)
        {
            if (window != null && window.DeleteStatus != 1)
            {
                // MoveTowards walks distanceFromStart from the wall's begin point and stops at its
                // end point if the distance is longer.
                Vector2 at = Vector2.MoveTowards(wall.MyBPV2(), wall.MyEPV2(), (float)window.distanceFromStart);
                // Moved into the room by half the curtain's depth (Size[1] in mm /20 gives cm) so
                // that its back touches the wall, and turned to face the room.
                CreateZaoXingQiangOrChuangLianDto(at + inward * Size(curtain)[1] / 20, curtain, wall, Facing(inward));
            }
        }
    }

    /// <summary>
    /// 复制一个智能房间产品到这个房间: pos 处, angle 角度; 没有产品时为 null
    /// </summary>
    protected RoomProductDto createMainProDto(Vector2 pos, RoomProductDto srcPro, float angle)
    {
        // A null source gives null and leaves the plan unchanged.
        return srcPro == null ? null : Place(NewDto(pos, srcPro, angle), srcPro);
    }

    /// <summary>
    /// 主产品上面的产品(智能房间里 UpProductGUID 为主产品的): 相对主产品的位置与角度不变, 放在复制的主产品上
    /// </summary>
    protected void createProductsOnTheMainProduct(RoomProductDto srcMainPro, RoomProductDto mainProDto)
    {
        if (srcMainPro == null || mainProDto == null)
        {
            return;
        }
        foreach (RoomProductDto item in AIRoomProducts())
        {
            // Matches by the template main product's GUID and does not check IsPlaced, so each
            // call copies the items on it again.
            if (item.UpProductGUID == srcMainPro.gUID)
            {
                RoomProductDto onDto = CopyRelative(item, srcMainPro, mainProDto);
                // createMainProDto cleared the link, so the copy is attached to the new main
                // product here.
                onDto.UpProductGUID = mainProDto.gUID;
                // OnProductsGUID grows as a comma-joined GUID list, with no leading comma when it
                // starts empty.
                mainProDto.OnProductsGUID = string.IsNullOrEmpty(mainProDto.OnProductsGUID) ? onDto.gUID : mainProDto.OnProductsGUID + "," + onDto.gUID;
            }
        }
    }

    /// <summary>
    /// 主产品周围的饰品: 智能房间里还没摆的饰品, 离主产品不过 margin(毫米)的, 相对主产品的位置与角度不变
    /// </summary>
    protected void createMainProAroundShiPin(RoomProductDto srcMainPro, RoomProductDto mainProDto, int margin)
    {
        if (srcMainPro == null || mainProDto == null)
        {
            return;
        }
        float[] mainSize = Size(srcMainPro);
        foreach (RoomProductDto item in AIRoomProducts())
        {
            Products pro = Product(item.productID);
            if (IsPlaced(item) || !string.IsNullOrEmpty(item.UpProductGUID) || pro == null || pro.proSort != ProduceSortList.defaultShiPinID)
            {
                continue;
            }
            // 在主产品自己的方向上(长沿 x): 两者的边相距不过 margin
            Vector2 local = Rotate(Pos(item) - Pos(srcMainPro), -(float)srcMainPro.angle);
            // margin is in mm, so /10 gives cm, plus half the item's larger side. Example: a main
            // product 2000x900 mm, margin 300 and an item 400x200 give reach 30+20=50, so the item
            // is taken when |x| ≤ 150 and |y| ≤ 95 cm in the main product's frame.
            float reach = margin / 10f + Mathf.Max(Size(item)[0], Size(item)[1]) / 20;
            if (Mathf.Abs(local.x) <= mainSize[0] / 20 + reach && Mathf.Abs(local.y) <= mainSize[1] / 20 + reach)
            {
                // The copy keeps its offset and turn relative to the main product; its GUID joins
                // the placed set, so a second main product cannot take it.
                CopyRelative(item, srcMainPro, mainProDto);
            }
        }
    }

    /// <summary>
    /// 造型墙或窗帘: 靠在 wall 上, 长度不超过墙长
    /// </summary>
    protected RoomProductDto CreateZaoXingQiangOrChuangLianDto(Vector2 pos, RoomProductDto srcPro, RoomWallDto wall, float angle)
    {
        if (srcPro == null || wall == null)
        {
            return null;
        }
        RoomProductDto dto = NewDto(pos, srcPro, angle);
        string[] size = srcPro.realSize.Split('_');
        // Wall length is in cm and realSize in mm, hence the *10. Example: a 250 cm wall and a
        // 3000 mm item give a realSize that starts "2500", with the other parts left as they were.
        if (Size(srcPro)[0] > wall.WallLength() * 10)
        {
            size[0] = ((int)(wall.WallLength() * 10)).ToString();
            dto.realSize = string.Join("_", size);
        }
        // Set after NewDto, which clears wallGUID.
        dto.wallGUID = wall.gUID;
        return Place(dto, srcPro);
    }

    /// <summary>
    /// 从墙上的点 point 垂直于墙(point 到 wallPoint 为墙的方向)往房间里走 distance
    /// </summary>
    protected Vector2 GetStartPointExtendPointInRoom(Vector2 point, Vector2 wallPoint, float distance)
    {
        // Equal points give no wall direction, so the point is returned unmoved; otherwise Inward
        // picks the normal that points into curRoomPoints.
        return point == wallPoint ? point : point + Inward(point, wallPoint, curRoomPoints) * distance;
    }

    /// <summary>
    /// 桌子的长边两侧各摆一排椅子(CreateUpDown: 桌子沿 x, 椅子在上下; CreateLeftRight: 桌子沿 y, 椅子在左右), 面向桌子:
    /// 每排椅子数为桌长两端各留 tableMargin 后能摆下的(椅子间隔 chairMargin, 毫米), 至少一把, 居中
    /// </summary>
    protected void createTableAroundChairs(RoomProductDto tableDto, RoomProductDto chairPro, TableAroundChairsType type, int tableMargin, int chairMargin)
    {
        if (tableDto == null || chairPro == null)
        {
            return;
        }
        float[] table = Size(tableDto), chair = Size(chairPro);
        // n chairs need n widths and n-1 gaps, hence the added chairMargin. Example: a 2000 mm
        // table, tableMargin 200, chairMargin 100 and a 450 mm chair give (2000-400+100)/550 =
        // 3.09, so 3 chairs; never fewer than 1.
        int count = Mathf.Max(1, (int)((table[0] - 2 * tableMargin + chairMargin) / (chair[0] + chairMargin)));
        // side takes the values -1 and +1, one row on each long side.
        for (int side = -1; side <= 1; side += 2)
        {
            Vector2 outward = type == TableAroundChairsType.CreateUpDown ? new Vector2(0, side) : new Vector2(side, 0);
            // Unit axis across outward, positive, along which a row spreads.
            Vector2 along = new Vector2(Mathf.Abs(outward.y), Mathf.Abs(outward.x));
            for (int i = 0; i < count; i++)
            {
                // For 3 chairs, i-(count-1)/2 gives -1, 0, 1 steps of (chair + gap) cm around the
                // table centre; each row is pushed out by half the table depth plus half the chair
                // depth, so the edges meet. Plan axes are used, not the table's angle.
                Vector2 pos = Pos(tableDto) + along * (i - (count - 1) / 2f) * (chair[0] + chairMargin) / 10 + outward * (table[1] + chair[1]) / 20;
                // Each chair faces back toward the table; every chair is a fresh copy of the same
                // source.
                createMainProDto(pos, chairPro, Facing(-outward));
            }
        }
    }

    #region 智能房间与设计的数据

    /// <summary>房间的墙角色(见 GetDefWallTypeByHouseProviderVersion1), 墙和点取自方案 house</summary>
    static Dictionary<DefaultWallType, string> GetDefWallType(RoomDto room, HouseLayoutSolutionDto house)
    {
        Dictionary<DefaultWallType, string> roles = new Dictionary<DefaultWallType, string>();
        foreach (DefaultWallType role in Enum.GetValues(typeof(DefaultWallType)))
        {
            // Every role starts as null so callers can index any key without checking.
            roles[role] = null;
        }
        List<RoomWallDto> walls = Walls(room, house);
        // The comparison is strict, so among equal lengths the first wall in house.WallList stays
        // ZuiChangQiang.
        float longest = -1;
        foreach (RoomWallDto wall in walls)
        {
            float length = Vector2.Distance(Point(house, wall.BeginPointGUID), Point(house, wall.EndPointGUID));
            if (length > longest)
            {
                longest = length;
                roles[DefaultWallType.ZuiChangQiang] = wall.gUID;
            }
            // The first window on the wall that is not deleted; a wall with no list counts as
            // windowless.
            RoomWallWindowDto window = wall.WallWindowList == null ? null : wall.WallWindowList.Find(w => w != null && w.DeleteStatus != 1);
            // Only the first wall with a window, in WallList order, becomes ChuangQiang.
            if (window != null && roles[DefaultWallType.ChuangQiang] == null)
            {
                roles[DefaultWallType.ChuangQiang] = wall.gUID;
                // Example: a wall 400 long with its window at 120 has the window nearer the begin
                // point, so the wall touching the begin point becomes LiChuangJin and the one at
                // the end LiChuangYuan.
                SetSideWalls(roles, walls, wall, window.distanceFromStart <= length / 2, DefaultWallType.LinChuangQiang_LiChuangJin, DefaultWallType.LinChuangQiang_LiChuangYuan);
            }
            RoomWallDoorDto door = wall.WallDoorList == null ? null : wall.WallDoorList.Find(d => d != null && d.DeleteStatus != 1);
            if (door != null && roles[DefaultWallType.MenQiang] == null)
            {
                roles[DefaultWallType.MenQiang] = wall.gUID;
                SetSideWalls(roles, walls, wall, door.distanceFromStart <= length / 2, DefaultWallType.LinMenQiang_LiMenJin, DefaultWallType.LinMenQiang_LiMenYuan);
            }
        }
        return roles;
    }

    /// <summary>wall 两侧的墙: 起点一侧(nearBegin 时为近)与终点一侧</summary>
    static void SetSideWalls(Dictionary<DefaultWallType, string> roles, List<RoomWallDto> walls, RoomWallDto wall, bool nearBegin, DefaultWallType near, DefaultWallType far)
    {
        // Walls can be drawn either way, so a neighbour is the wall sharing either of its ends
        // with this wall's begin point (or end point for next).
        RoomWallDto last = walls.Find(w => w != wall && (w.EndPointGUID == wall.BeginPointGUID || w.BeginPointGUID == wall.BeginPointGUID));
        RoomWallDto next = walls.Find(w => w != wall && (w.BeginPointGUID == wall.EndPointGUID || w.EndPointGUID == wall.EndPointGUID));
        // A missing neighbour leaves that role null.
        roles[near] = nearBegin ? (last == null ? null : last.gUID) : (next == null ? null : next.gUID);
        roles[far] = nearBegin ? (next == null ? null : next.gUID) : (last == null ? null : last.gUID);
    }

    static List<RoomWallDto> Walls(RoomDto room, HouseLayoutSolutionDto house)
    {
        // Null and deleted walls are dropped; the order follows house.WallList, which decides ties
        // elsewhere.
        return house.WallList.FindAll(w => w != null && w.DeleteStatus != 1 && room.WallGUIDList.Contains(w.gUID));
    }

    static Vector2 Point(HouseLayoutSolutionDto house, string guid)
    {
        RoomPointDto point = house.PointList.Find(p => p != null && p.gUID == guid);
        // A missing point gives the origin.
        return point == null ? Vector2.zero : new Vector2((float)point.x, (float)point.y);
    }

    /// <summary>离 pos 最近的房间墙</summary>
    static RoomWallDto NearestWall(RoomDto room, HouseLayoutSolutionDto house, Vector2 pos)
    {
        RoomWallDto nearest = null;
        float distance = float.MaxValue;
        foreach (RoomWallDto wall in Walls(room, house))
        {
            // The wall with the smallest GetMinDistance to pos wins, and the first one is kept on
            // ties; a room with no walls gives null.
            float d = DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(Point(house, wall.BeginPointGUID), Point(house, wall.EndPointGUID), pos);
            if (d < distance)
            {
                distance = d;
                nearest = wall;
            }
        }
        return nearest;
    }

    /// <summary>窗帘: 智能房间里靠着窗墙、在一扇窗前的产品</summary>
    bool IsChuangLian(RoomProductDto item, Dictionary<DefaultWallType, string> aiRoles)
    {
        RoomWallDto wall = NearestWall(mAIRoomDto, mAIHouseDto, Pos(item));
        if (wall == null || wall.gUID != aiRoles[DefaultWallType.ChuangQiang])
        {
            return false;
        }
        Vector2 b = Point(mAIHouseDto, wall.BeginPointGUID), e = Point(mAIHouseDto, wall.EndPointGUID);
        // Distance of the item from the wall's begin point, measured along the wall.
        float along = Vector2.Dot(Pos(item) - b, (e - b).normalized);
        // An item counts as a curtain when it lies within half a window's length (realSize mm /20)
        // of that window's distanceFromStart. Example: a 1500 mm window at 200 accepts 125 to 275.
        return wall.WallWindowList.Exists(w => w != null && w.DeleteStatus != 1 && Mathf.Abs(along - (float)w.distanceFromStart) <= SizeOf(w.realSize)[0] / 20);
    }

    List<RoomProductDto> AIRoomProducts()
    {
        // Built fresh on each call from the template plan; copies go into the current design, so
        // this list is never changed by placing.
        return mAIHouseDto.RoomProductDtoList.FindAll(p => p != null && p.DeleteStatus != 1 && p.RoomDtoGuid == mAIRoomGUID);
    }

    List<Vector2> AIRoomPoints()
    {
        return mAIRoomDto == null ? new List<Vector2>() : mAIRoomDto.PointGUIDList.ConvertAll(guid => Point(mAIHouseDto, guid));
    }

    bool IsPlaced(RoomProductDto item)
    {
        // Checks source GUIDs, not the GUIDs of copies.
        return mCreateDefProductGUID.Contains(item.gUID);
    }

    Products Product(string id)
    {
        // First product with the ID, or null.
        return mAllProducts.Find(p => p.ID == id);
    }

    /// <summary>记下用上的产品ID, 返回产品</summary>
    Products UseProduct(string id)
    {
        // Keeps mCreateProductIDs free of duplicates.
        if (!mCreateProductIDs.Contains(id))
        {
            mCreateProductIDs.Add(id);
        }
        return Product(id);
    }

    RoomProductDto NewDto(Vector2 pos, RoomProductDto srcPro, float angle)
    {
        // The clone keeps size, product and category; the fields below make it a new, unlinked
        // product.
        RoomProductDto dto = srcPro.Clone();
        dto.id = "0";
        dto.gUID = Guid.NewGuid().ToString();
        // Written as "x_y", the form Pos reads back.
        dto.coordinate = pos.x + "_" + pos.y;
        // Maps any angle into [0,360): -90 gives (-90+360)%360 = 270, and 450 gives 90.
        dto.angle = (angle % 360 + 360) % 360;
        dto.DeleteStatus = 0;
        // Links to other products, groups and walls would point at template objects, so all are
        // cleared; callers set the ones they need after this.
        dto.UpProductGUID = string.Empty;
        dto.OnProductsGUID = string.Empty;
        dto.GroupGUID = string.Empty;
        dto.wallGUID = string.Empty;
        return dto;
    }

    /// <summary>产品加进设计、放进这个房间, 生成2D(3D视图时也在3D)的物体</summary>
    RoomProductDto Place(RoomProductDto dto, RoomProductDto srcPro)
    {
        // The copy joins the plan before being put in the room and given objects.
        ShareMethods.currentProgramData.RoomProductDtoList.Add(dto);
        CHouse2D.cHouse2D.SetProductInRoomByGUID(dto.gUID, mAddRoomDto.gUID);
        // The source, not the copy, is marked, so later steps skip that template product.
        mCreateDefProductGUID.Add(srcPro.gUID);
        Products pro = UseProduct(dto.productID);
        if (pro != null)
        {
            // Categories shown only in 3D get no 2D object.
            if (!ShareMethods.shareMethods.isOnlyCreateIn3D(dto.categoryID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(dto, pro);
            }
            if (ShareMethods.is3D)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(dto, pro);
            }
        }
        return dto;
    }

    /// <summary>item 相对 srcMainPro 的位置与角度, 放到 mainProDto 旁</summary>
    RoomProductDto CopyRelative(RoomProductDto item, RoomProductDto srcMainPro, RoomProductDto mainProDto)
    {
        // Example: a template main product at 0° whose copy stands at 90° gives turn 90, so an
        // item at offset (50,0) goes to offset (0,50) with its angle raised by 90.
        float turn = (float)(mainProDto.angle - srcMainPro.angle);
        return createMainProDto(Pos(mainProDto) + Rotate(Pos(item) - Pos(srcMainPro), turn), item, (float)item.angle + turn);
    }

    #endregion

    #region 几何

    static Vector2 Pos(RoomProductDto dto)
    {
        // Reads the "x_y" coordinate string; the parse uses the current culture.
        string[] xy = dto.coordinate.Split('_');
        return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
    }

    /// <summary>realSize 长_宽_高(毫米), 缺的为0</summary>
    static float[] Size(RoomProductDto dto)
    {
        return SizeOf(dto.realSize);
    }

    static float[] SizeOf(string realSize)
    {
        // A null size gives all zeros, and missing or unreadable parts stay 0. Example: "1800_900"
        // gives [1800, 900, 0].
        string[] parts = (realSize ?? string.Empty).Split('_');
        float[] size = new float[3];
        for (int i = 0; i < 3 && i < parts.Length; i++)
        {
            float.TryParse(parts[i], out size[i]);
        }
        return size;
    }

    static Vector2 Rotate(Vector2 v, float degrees)
    {
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad), sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        // Anticlockwise rotation in plan coordinates.
        return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
    }

    /// <summary>正面朝 front 的产品的角度</summary>
    static float Facing(Vector2 front)
    {
        // Inverse of front = (sin a, -cos a): front (0,-1) gives 0 and front (1,0) gives 90; +360
        // then %360 keeps the result in [0,360).
        return (Mathf.Atan2(front.x, -front.y) * Mathf.Rad2Deg + 360) % 360;
    }

    /// <summary>沿墙的方向: inward 转 90 度</summary>
    static Vector2 Along(Vector2 inward)
    {
        // Turns inward 90° anticlockwise, so along is the same side of the normal in every room.
        return new Vector2(-inward.y, inward.x);
    }

    /// <summary>a 到 b 的墙上指向房间 polygon 里的单位法向</summary>
    static Vector2 Inward(Vector2 a, Vector2 b, List<Vector2> polygon)
    {
        // Unit normal to the left of a→b; one unit past the midpoint is tested, and the flipped
        // normal is used when that point is outside the polygon. With fewer than 3 points the left
        // normal is kept.
        Vector2 normal = new Vector2(a.y - b.y, b.x - a.x).normalized;
        return polygon.Count < 3 || new Polygon2(polygon.ToArray()).ContainsSimple((a + b) / 2 + normal) ? normal : -normal;
    }

    static void Bounds(List<Vector2> points, out Vector2 min, out Vector2 max)
    {
        // An empty list gives zero for both min and max.
        min = points.Count > 0 ? points[0] : Vector2.zero;
        max = min;
        foreach (Vector2 p in points)
        {
            min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
            max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
        }
    }

    #endregion
}
