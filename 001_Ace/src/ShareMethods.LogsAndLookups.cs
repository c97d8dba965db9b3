/*
 * Static state and helpers shared by the design scene. currentProgramData is the single data
 * source: points hold coordinates, walls join two points by GUID, rooms list wall and point GUIDs,
 * and products and groups refer to each other by GUID. Lookups scan these lists linearly and
 * return the first match, some filtering DeleteStatus 1 and some not. Scene objects are found by
 * name under the GlobalObject and CHouse3D parents using the same GUIDs. Geometry helpers build
 * wall outlines, ray-cast to find rooms and rebuild floor meshes. Group helpers keep product
 * coordinates relative to their group node. Logging writes only when diagnosis is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// ShareMethods members the home scene calls; the rest of the class stands in ShareMethods.cs and
/// ShareMethods.DiatomMudAndTextures.cs.
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 当前方案
    /// </summary>
    public static HouseLayoutSolutionDto currentProgramData = new HouseLayoutSolutionDto();

    /// <summary>
    /// 当前是否3D视图
    /// </summary>
    public static bool is3D;

    /// <summary>
    /// 当前设备类型, 由运行平台决定
    /// </summary>
    public static MyDeviceType curDeviceType
    {
        get
        {
            // Maps the running platform, including the editors, to a device type. Any platform not
            // listed maps to None.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return MyDeviceType.Windows;
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor:
                    return MyDeviceType.MacOS;
                case RuntimePlatform.IPhonePlayer:
                    // On iOS, tablets and phones are told apart only by whether
                    // SystemInfo.deviceModel starts with "iPad".
                    return SystemInfo.deviceModel.StartsWith("iPad") ? MyDeviceType.iPad : MyDeviceType.iPhone;
                case RuntimePlatform.Android:
                    return MyDeviceType.Android;
                default:
                    return MyDeviceType.None;
            }
        }
    }

    /// <summary>
    /// 下载文件的本地地址(file://): 数据目录下, 有产品ID时放在以其命名的文件夹中
    /// </summary>
    public static string ReturnChoosePath(string url, string productID)
    {
        return "file://" + Path.Combine(Application.persistentDataPath, productID, Path.GetFileName(url));
    }

    /// <summary>
    /// 创建文件, 写入字节
    /// </summary>
    /// <param name="path">文件位置</param>
    /// <param name="info">要写入的内容</param>
    /// <param name="length">写入的长度</param>
    public static void CreateAssetsFile(string path, byte[] info, int length)
    {
        // FileStream does not create missing folders, so the parent folder is created first. A
        // bare file name has an empty directory part and skips this step.
        string pathOnly = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(pathOnly) && !Directory.Exists(pathOnly))
        {
            Directory.CreateDirectory(pathOnly);
        }
        // FileMode.Create truncates an existing file. Only the first length bytes of info are
        // written, so length must not exceed info.Length.
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            stream.Write(info, 0, length);
        }
    }
}

/// <summary>
/// 设计场景(场景1)用到的共享成员: 日志, 当前方案中点/墙/房间/产品的查找, 墙体轮廓与房间判断, 2D地面网格.
/// </summary>
public partial class ShareMethods
{
    /// <summary>
    /// Set by Awake when the scene component wakes, or by the getter when none exists yet.
    /// </summary>
    private static ShareMethods mShareMethods;

    /// <summary>
    /// 共享实例: 场景中的ShareMethods组件, 场景中没有时建一个
    /// </summary>
    public static ShareMethods shareMethods
    {
        get
        {
            // With no woken component, the getter builds a new GameObject. A component waking
            // later overwrites the reference in Awake, so the last one to wake is the one held.
            if (mShareMethods == null)
            {
                mShareMethods = new GameObject("ShareMethods").AddComponent<ShareMethods>();
            }
            return mShareMethods;
        }
    }

    void Awake()
    {
        mShareMethods = this;
    }

    #region 静态字段
    /// <summary>
    /// 2D户型坐标(厘米)与3D坐标(米)的比例
    /// </summary>
    public static float exceptNum = 100f;
    /// <summary>
    /// 毫米与户型坐标(厘米)的比例
    /// </summary>
    public static float furnitureScale = 10f;
    /// <summary>
    /// 默认墙厚(厘米)
    /// </summary>
    public static float lineWidth = 24f;
    /// <summary>
    /// 参考屏幕尺寸
    /// </summary>
    public static float iOSDefScreenWidth = 1024f;
    public static float iOSDefScreenHeight = 768f;
    /// <summary>
    /// 当前选中房间
    /// </summary>
    public static string currentClickRoomGUID = string.Empty;
    /// <summary>
    /// 当前选中房间的点位GUID(逗号连接)
    /// </summary>
    public static string currentClickRoomPoints;
    /// <summary>
    /// 新地砖产品的起始ID, 大于它的地砖重算2D平铺
    /// </summary>
    public static int newDizhuanID = 0;
    public static bool isNewDrawHouseCode = false;
    public static bool isDragWallandPoint = false;
    public static bool isMoveProduct = false;
    /// <summary>
    /// 两次点击算作同一位置的距离
    /// </summary>
    public static float tapPointDistanceNum = 10f;
    public static int my2DProductAmount = 0;
    public static int my2DProductTheCurrentLoad = 0;
    public static int my3DProductTheCurrentLoad = 0;
    public static float defFloorUVScale = 1f;
    public static float useMemoryInPadValue = 0f;
    public static float maxMemory = 600f;
    public static GameObject curClickLight;
    public static List<GameObject> overlapProductList = new List<GameObject>();
    public static Dictionary<string, Material> loadedMaterial = new Dictionary<string, Material>();
    #endregion

    #region 实例字段
    public Material furnitureDefMat;
    public Material lvZhiMat;
    public Material buXiuGangMat;
    public Material BoLiMat;
    [HideInInspector]
    public float puManGuiZaoNiScale = 1f;
    [HideInInspector]
    public bool isPauseUnity = false;
    [HideInInspector]
    public bool isAddProductGroup = false;
    [HideInInspector]
    public bool isMeasuringDistance = false;
    [HideInInspector]
    public string curTextureQuality = "High";
    [HideInInspector]
    public Color currentClickGroupColor = new Color(0.5f, 0.8f, 1f);
    [HideInInspector]
    public List<GameObject> currentGroupObjs = new List<GameObject>();
    [HideInInspector]
    public Dictionary<string, Products> willDownloadedShiPin = new Dictionary<string, Products>();
    [HideInInspector]
    public Dictionary<string, Texture2D> textureAssetDic = new Dictionary<string, Texture2D>();
    [HideInInspector]
    public Dictionary<string, GameObject> loaderObjectDic = new Dictionary<string, GameObject>();
    [HideInInspector]
    public List<ProductPriceOptionDetails> changeColorPriceOptionDetailsList = new List<ProductPriceOptionDetails>();
    [HideInInspector]
    public List<Products> changeColorPriceList = new List<Products>();
    #endregion

    #region 日志
    /// <summary>
    /// Off by default: every log method below writes nothing until SetDiagnosis(true, ...) is
    /// called.
    /// </summary>
    private bool isOpenDiagnosis = false;
    private string diagnosisFolderName = "Diagnosis";

    private string LogFolder()
    {
        // Recomputed on each call so a folder name set later through SetDiagnosis takes effect for
        // all following writes and deletes.
        return Path.Combine(Application.persistentDataPath, diagnosisFolderName);
    }

    /// <summary>
    /// 诊断开关与日志目录
    /// </summary>
    public void SetDiagnosis(bool isOpen, string folderName)
    {
        isOpenDiagnosis = isOpen;
        // A null or empty folderName keeps the current folder, so SetDiagnosis(false, null) only
        // switches logging off.
        if (!string.IsNullOrEmpty(folderName))
        {
            diagnosisFolderName = folderName;
        }
    }

    /// <summary>
    /// 写一行日志(诊断打开时写入日志文件)
    /// </summary>
    public void AddLogStrMessage(string message)
    {
        if (!isOpenDiagnosis)
        {
            return;
        }
        // CreateDirectory does nothing if the folder exists, so it is safe to repeat per line.
        // Each message opens, appends to and closes u3dlog.txt, prefixed with local time such as
        // "14:03:07.512 ".
        Directory.CreateDirectory(LogFolder());
        File.AppendAllText(Path.Combine(LogFolder(), "u3dlog.txt"), DateTime.Now.ToString("HH:mm:ss.fff") + " " + message + Environment.NewLine);
    }

    public void AddDiagnosisLogStrMessage(string message)
    {
        AddLogStrMessage(message);
    }

    public void AddDiagnosisBeginLog(string callingJson, string callingParams, string targetFunc, string targetOS)
    {
        // Written as "begin <targetOS>.<targetFunc> <callingParams> <callingJson>".
        AddLogStrMessage("begin " + targetOS + "." + targetFunc + " " + callingParams + " " + callingJson);
    }

    public void AddDiagnosisEndLog(string callingJson, string callingParams, string targetFunc, string targetOS, string returnJson, string outputParams, bool isSuccess, string errorMessage, string errorType)
    {
        // The end line holds the success flag, output params, error type and message. callingJson
        // and returnJson are not written.
        AddLogStrMessage("end " + targetOS + "." + targetFunc + " success=" + isSuccess + " " + outputParams + " " + errorType + " " + errorMessage);
    }

    /// <summary>
    /// 删除日志文件
    /// </summary>
    public void DeleteLogFile()
    {
        // Builds the path the same way as AddLogStrMessage, so it targets the current folder
        // whether or not diagnosis is on.
        DeleteAssetsFile(Path.Combine(LogFolder(), "u3dlog.txt"));
    }

    /// <summary>
    /// 记录当前方案数据(诊断打开时写入日志目录)
    /// </summary>
    public void writeCurHouseLayoutData()
    {
        if (isOpenDiagnosis)
        {
            // The whole current solution is serialized with LitJson into houseLayout.txt in the
            // diagnosis folder.
            CreateU3dLogFile(Path.Combine(LogFolder(), "houseLayout.txt"), JsonMapper.ToJson(currentProgramData), 0);
        }
    }

    public IEnumerator writeCurHouseLayoutDataJsonStr()
    {
        // When run as a coroutine, the write waits one frame, so changes made later in the same
        // frame are in the snapshot.
        yield return null;
        writeCurHouseLayoutData();
    }
    #endregion

    #region 平台
    public static bool CheckPlatformIsiOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }
    #endregion

    #region 数据查找
    public static RoomPointDto GetPointDataByGUID(string guid)
    {
        // Returns the first point with this GUID, including points marked deleted. Returns null
        // when none matches.
        foreach (RoomPointDto item in currentProgramData.PointList)
        {
            if (item != null && item.gUID == guid)
            {
                return item;
            }
        }
        return null;
    }

    public static RoomWallDto GetWallDataByGUID(string guid)
    {
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            if (item != null && item.gUID == guid)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 撤销恢复时按GUID取墙(含已删除的墙)
    /// </summary>
    public static RoomWallDto GetWallDataByGUID_UndoAndRedo(string guid)
    {
        // GetWallDataByGUID does not filter by DeleteStatus, so walls marked deleted are found
        // here too.
        return GetWallDataByGUID(guid);
    }

    /// <summary>
    /// 按GUID取房间; 选中的房间(currentChooseRoom)是地面物体, 以它的名字(房间GUID_myFloor)也能取到
    /// </summary>
    public static RoomDto GetRoomDtoDataByGUID(string guid)
    {
        foreach (RoomDto item in currentProgramData.RoomList)
        {
            // Both the room GUID and the floor object name match. For example, "r1" and
            // "r1_myFloor" both return room r1.
            if (item != null && (item.gUID == guid || item.gUID + "_myFloor" == guid))
            {
                return item;
            }
        }
        return null;
    }

    public static RoomProductDto GetProductDataByGUID(string guid)
    {
        foreach (RoomProductDto item in currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.gUID == guid)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 墙的起点和终点
    /// </summary>
    public static void GetWallBeginAndEndPoint(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        // Both outs start null. A null wall, or a GUID that matches no point, leaves that end
        // null, so callers test each end separately.
        beginPoint = null;
        endPoint = null;
        if (wall == null)
        {
            return;
        }
        beginPoint = GetPointDataByGUID(wall.BeginPointGUID);
        endPoint = GetPointDataByGUID(wall.EndPointGUID);
    }

    public static void GetWallBeginAndEndPoint_UndoAndRedo(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
    }

    /// <summary>
    /// 以beginPoint为起点, endPoint为终点的墙
    /// </summary>
    public static void GetWallBeginAndEndPointByWall(out RoomWallDto wall, RoomPointDto beginPoint, RoomPointDto endPoint)
    {
        wall = null;
        if (beginPoint == null || endPoint == null)
        {
            return;
        }
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            // Direction matters: a wall running from endPoint to beginPoint is not returned.
            // Deleted walls are skipped, and the first match wins.
            if (item != null && item.DeleteStatus != 1 && item.BeginPointGUID == beginPoint.gUID && item.EndPointGUID == endPoint.gUID)
            {
                wall = item;
                return;
            }
        }
    }

    /// <summary>
    /// 以point为终点的墙的起点(画线时的上一个点)
    /// </summary>
    public static void GetWallBeginPointByEndPoint(RoomPointDto point, out RoomPointDto beginPoint)
    {
        beginPoint = null;
        if (point == null)
        {
            return;
        }
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            // The first non-deleted wall ending at point decides. If several walls end there, the
            // rest are ignored.
            if (item != null && item.DeleteStatus != 1 && item.EndPointGUID == point.gUID)
            {
                beginPoint = GetPointDataByGUID(item.BeginPointGUID);
                return;
            }
        }
    }

    /// <summary>
    /// 墙上point之外的另一端点
    /// </summary>
    public static void GetWallAndFindAnotherPoint(RoomWallDto wall, RoomPointDto point, out RoomPointDto anotherPoint)
    {
        anotherPoint = null;
        if (wall == null || point == null)
        {
            return;
        }
        // If point is neither end of the wall, the begin point is returned.
        anotherPoint = GetPointDataByGUID(wall.BeginPointGUID == point.gUID ? wall.EndPointGUID : wall.BeginPointGUID);
    }

    /// <summary>
    /// 以point为起点的墙和以point为终点的墙(不含已删除)
    /// </summary>
    public static void GetWallsByPoint(RoomPointDto point, out List<RoomWallDto> beginWalls, out List<RoomWallDto> endWalls)
    {
        beginWalls = new List<RoomWallDto>();
        endWalls = new List<RoomWallDto>();
        if (point == null)
        {
            return;
        }
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }
            // A wall that begins and ends at the same point goes only into beginWalls, because of
            // the else.
            if (item.BeginPointGUID == point.gUID)
            {
                beginWalls.Add(item);
            }
            else if (item.EndPointGUID == point.gUID)
            {
                endWalls.Add(item);
            }
        }
    }

    /// <summary>
    /// 与point相连的所有墙
    /// </summary>
    public static List<RoomWallDto> GetPointAllRelationWalls(RoomPointDto point)
    {
        List<RoomWallDto> beginWalls, endWalls;
        GetWallsByPoint(point, out beginWalls, out endWalls);
        // The begin-wall list itself is extended and returned, so begin walls come first, then end
        // walls.
        beginWalls.AddRange(endWalls);
        return beginWalls;
    }

    /// <summary>
    /// 与point通过墙相连的点
    /// </summary>
    public static void GetDragPointObtainOtherPoint(RoomPointDto point, out List<RoomPointDto> otherPoints)
    {
        otherPoints = new List<RoomPointDto>();
        foreach (RoomWallDto item in GetPointAllRelationWalls(point))
        {
            RoomPointDto other;
            GetWallAndFindAnotherPoint(item, point, out other);
            // Deleted neighbours are skipped. A neighbour reached by two walls is listed once.
            if (other != null && other.DeleteStatus != 1 && !otherPoints.Contains(other))
            {
                otherPoints.Add(other);
            }
        }
    }

    /// <summary>
    /// point上的墙按另一端点绕point的角度排列
    /// </summary>
    public static List<RoomWallDto> GetOrderlyArrange(RoomPointDto point, List<RoomWallDto> beginWalls, List<RoomWallDto> endWalls)
    {
        List<RoomWallDto> walls = new List<RoomWallDto>(beginWalls);
        walls.AddRange(endWalls);
        // Sorted by Atan2 angle from -π to π, which is counter-clockwise starting just past the
        // negative x direction. For example, neighbours south, east, north and west come out in
        // that order. A wall with a missing far end sorts as angle 0.
        walls.Sort((a, b) => WallAngleAtPoint(a, point).CompareTo(WallAngleAtPoint(b, point)));
        return walls;
    }

    private static float WallAngleAtPoint(RoomWallDto wall, RoomPointDto point)
    {
        RoomPointDto other;
        GetWallAndFindAnotherPoint(wall, point, out other);
        if (other == null)
        {
            return 0f;
        }
        return Mathf.Atan2((float)(other.y - point.y), (float)(other.x - point.x));
    }

    /// <summary>
    /// 墙的角度(度), wall为空时按wallGUID查找
    /// </summary>
    public static float GetWallAngle(RoomWallDto wall, string wallGUID = null)
    {
        if (wall == null)
        {
            wall = GetWallDataByGUID(wallGUID);
        }
        RoomPointDto b, e;
        GetWallBeginAndEndPoint(wall, out b, out e);
        if (b == null || e == null)
        {
            return 0f;
        }
        // The angle is measured from the begin point toward the end point. A missing wall or end
        // point gives 0.
        return DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)b.x, (float)b.y), new Vector2((float)e.x, (float)e.y));
    }

    /// <summary>
    /// 墙上距起点distance处的点
    /// </summary>
    public static Vector2 GetDisStartPointLocation(string wallGUID, double distance)
    {
        RoomPointDto b, e;
        GetWallBeginAndEndPoint(GetWallDataByGUID(wallGUID), out b, out e);
        if (b == null || e == null)
        {
            return Vector2.zero;
        }
        Vector2 bv = new Vector2((float)b.x, (float)b.y);
        Vector2 ev = new Vector2((float)e.x, (float)e.y);
        // Walks distance along the begin-to-end direction with no clamping. For example, begin
        // (0,0), end (300,0), distance 100 gives (100,0), and 400 gives (400,0), past the end. A
        // zero-length wall returns the begin point.
        return bv + (ev - bv).normalized * (float)distance;
    }

    public static void GetDoorInWall(string guid, out RoomWallDto wall, out RoomWallDoorDto door)
    {
        wall = null;
        door = null;
        // Searches every wall and door, deleted ones included. The first match sets both outs; no
        // match leaves both null. The window and hole searches below work the same way.
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            foreach (RoomWallDoorDto d in item.WallDoorList)
            {
                if (d != null && d.gUID == guid)
                {
                    wall = item;
                    door = d;
                    return;
                }
            }
        }
    }

    public static void GetWindowInWall(string guid, out RoomWallDto wall, out RoomWallWindowDto window)
    {
        wall = null;
        window = null;
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            foreach (RoomWallWindowDto w in item.WallWindowList)
            {
                if (w != null && w.gUID == guid)
                {
                    wall = item;
                    window = w;
                    return;
                }
            }
        }
    }

    public static void GetHoleInWall(string guid, out RoomWallDto wall, out RoomWallHoleDto hole)
    {
        wall = null;
        hole = null;
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            foreach (RoomWallHoleDto h in item.WallHoleList)
            {
                if (h != null && h.gUID == guid)
                {
                    wall = item;
                    hole = h;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 包含这面墙的房间
    /// </summary>
    public static List<RoomDto> GetWallInRoom(string wallGUID)
    {
        List<RoomDto> rooms = new List<RoomDto>();
        foreach (RoomDto item in currentProgramData.RoomList)
        {
            // Lists every non-deleted room whose WallGUIDList holds the GUID. A wall between two
            // rooms returns both, which Get2DWallMeshInRoom relies on.
            if (item != null && item.DeleteStatus != 1 && item.WallGUIDList.Contains(wallGUID))
            {
                rooms.Add(item);
            }
        }
        return rooms;
    }

    /// <summary>
    /// 这面墙是否属于某个房间
    /// </summary>
    public static bool GetWallInRoomInter(string wallGUID)
    {
        return GetWallInRoom(wallGUID).Count > 0;
    }

    /// <summary>
    /// 这个点是否属于某个房间
    /// </summary>
    public static bool GetPointInRoomInter(string pointGUID)
    {
        foreach (RoomDto item in currentProgramData.RoomList)
        {
            // Membership comes from the room's PointGUIDList only; point positions are not
            // checked.
            if (item != null && item.DeleteStatus != 1 && item.PointGUIDList.Contains(pointGUID))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 这些点(和墙)是否正好是房间room的点(和墙). Given points alone, the room whose wall was split or joined (one corner more or
    /// less, lying on its own wall) is still that room, so it keeps its name, type, style and height, unless another room has
    /// exactly these points.
    /// </summary>
    public static bool WhetherTheCurrentRoom(List<RoomPointDto> points, List<RoomWallDto> walls, RoomDto room)
    {
        if (SameRoomPoints(points, walls, room))
        {
            return true;
        }
        // The fallback runs only when no wall list is given, and only when the point counts differ
        // by exactly one.
        if (walls != null || room == null || points == null || points.Contains(null) || Mathf.Abs(points.Count - room.PointGUIDList.Count) != 1)
        {
            return false;
        }
        List<string> guids = points.ConvertAll(p => p.gUID);
        List<string> more = guids.Count > room.PointGUIDList.Count ? guids : room.PointGUIDList;
        List<string> less = more == guids ? room.PointGUIDList : guids;
        // extra holds the points of the longer list missing from the shorter one. There must be
        // exactly one, and every point of the shorter list must be in the longer. For example,
        // room {A,B,C,D} against points {A,B,E,C,D} gives extra E.
        List<string> extra = more.FindAll(g => !less.Contains(g));
        if (extra.Count != 1 || !less.TrueForAll(more.Contains))
        {
            return false;
        }
        int i = more.IndexOf(extra[0]);
        // The extra point's neighbours come from its place in the longer list, wrapping at both
        // ends. E at index 2 of five gives before = index 1 (B) and after = index 3 (C); at index
        // 0 the before is the last point.
        RoomPointDto before = GetPointDataByGUID(more[(i + more.Count - 1) % more.Count]), corner = GetPointDataByGUID(extra[0]), after = GetPointDataByGUID(more[(i + 1) % more.Count]);
        // The extra point must lie within 0.5 of the straight line between its neighbours. That
        // makes it a split point on an existing wall, not a new bend.
        if (before == null || corner == null || after == null || DistanceToSegment(new Vector2((float)corner.x, (float)corner.y), new Vector2((float)before.x, (float)before.y), new Vector2((float)after.x, (float)after.y)) >= 0.5f)
        {
            return false;
        }
        // Even when the split test passes, another room with exactly these points takes precedence
        // and the answer is false.
        return !currentProgramData.RoomList.Exists(r => r != room && SameRoomPoints(points, null, r));
    }

    private static bool SameRoomPoints(List<RoomPointDto> points, List<RoomWallDto> walls, RoomDto room)
    {
        // Order is ignored: same count, and every given point's GUID is in the room.
        if (room == null || points == null || points.Count == 0 || points.Count != room.PointGUIDList.Count)
        {
            return false;
        }
        foreach (RoomPointDto p in points)
        {
            if (p == null || !room.PointGUIDList.Contains(p.gUID))
            {
                return false;
            }
        }
        // A null walls list compares points only. Otherwise the wall GUIDs must match the room's
        // list in the same way.
        if (walls != null)
        {
            if (walls.Count != room.WallGUIDList.Count)
            {
                return false;
            }
            foreach (RoomWallDto w in walls)
            {
                if (w == null || !room.WallGUIDList.Contains(w.gUID))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 含这些点最多的房间
    /// </summary>
    public static string GetPointWhetherTheCurrentRoom(List<RoomPointDto> points)
    {
        // Counts how many of the points each non-deleted room contains. A strictly larger count is
        // needed to replace the leader, so on a tie the earlier room wins. Returns empty when no
        // room holds any of them.
        string roomGUID = string.Empty;
        int max = 0;
        foreach (RoomDto item in currentProgramData.RoomList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }
            int count = 0;
            foreach (RoomPointDto p in points)
            {
                if (p != null && item.PointGUIDList.Contains(p.gUID))
                {
                    count++;
                }
            }
            if (count > max)
            {
                max = count;
                roomGUID = item.gUID;
            }
        }
        return roomGUID;
    }

    /// <summary>
    /// 位置所在的房间
    /// </summary>
    public static string GetLoactionInRoomInside(Vector2 location)
    {
        foreach (RoomDto item in currentProgramData.RoomList)
        {
            // Returns the first non-deleted room whose walls enclose the location, in RoomList
            // order when rooms overlap. Empty when the location is in no room.
            if (item != null && item.DeleteStatus != 1 && !TriangleInPolygonOuterOther(item.WallGUIDList, location))
            {
                return item.gUID;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 房间的全部墙
    /// </summary>
    public List<RoomWallDto> getCurrentRoomAllWallData(RoomDto room)
    {
        List<RoomWallDto> walls = new List<RoomWallDto>();
        if (room == null)
        {
            return walls;
        }
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto wall = GetWallDataByGUID(guid);
            // Keeps the room's wall order and drops walls that are missing or deleted.
            if (wall != null && wall.DeleteStatus != 1)
            {
                walls.Add(wall);
            }
        }
        return walls;
    }

    public static bool CurrentHouseIsHaveWall()
    {
        foreach (RoomWallDto item in currentProgramData.WallList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 房间高度(米): 手绘方案(ProviderVersion 1)全屋一个层高; 其它方案用房间的高度(毫米, 读取方案时由层高填入), 未设置时用方案层高
    /// </summary>
    public static float returnRoomHeight(RoomDto room)
    {
        // Manual plans (ProviderVersion 1), a null room, or a RoomHeight of 0 or less fall back to
        // houseHeight. For example, RoomHeight 2800 gives 2.8.
        if (currentProgramData.ProviderVersion != 1 && room != null && room.RoomHeight > 0)
        {
            return room.RoomHeight / 1000f;
        }
        return (float)currentProgramData.houseHeight;
    }

    public string getBoDaXianInRoomByBoDaXianGUID(string guid)
    {
        foreach (RoomDto item in currentProgramData.RoomList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }
            foreach (BoDaXianDto b in item.BoDaXianList)
            {
                if (b != null && b.GUID == guid)
                {
                    return item.gUID;
                }
            }
        }
        return string.Empty;
    }

    public static LightDto getLightByName(RoomDto room, string name)
    {
        if (room != null)
        {
            foreach (LightDto item in room.addLightList)
            {
                // The light's productGUID is compared with name.
                if (item != null && item.productGUID == name)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 墙上门窗洞的面积(平方米), 尺寸"宽_厚_高"(毫米)
    /// </summary>
    public static float GetWinDoorHoleAreaInWall(RoomWallDto wall)
    {
        float area = 0f;
        if (wall == null)
        {
            return area;
        }
        foreach (RoomWallDoorDto d in wall.WallDoorList)
        {
            // Openings marked deleted do not count, and the three lists are summed.
            if (d != null && d.DeleteStatus != 1) area += SizeArea(d.realSize);
        }
        foreach (RoomWallWindowDto w in wall.WallWindowList)
        {
            if (w != null && w.DeleteStatus != 1) area += SizeArea(w.realSize);
        }
        foreach (RoomWallHoleDto h in wall.WallHoleList)
        {
            if (h != null && h.DeleteStatus != 1) area += SizeArea(h.realSize);
        }
        return area;
    }

    private static float SizeArea(string size)
    {
        if (string.IsNullOrEmpty(size))
        {
            return 0f;
        }
        // For example, "900_240_2100" gives 900 × 2100 / 1000000 = 1.89 m². The middle field is
        // thickness and is skipped. Fewer than three fields, or unparsable ones, give 0.
        string[] s = size.Split('_');
        float w, h;
        if (s.Length < 3 || !float.TryParse(s[0], out w) || !float.TryParse(s[2], out h))
        {
            return 0f;
        }
        return w * h / 1000000f;
    }
    #endregion

    #region 组合与产品
    public HouseGroupProduct GetHouseGroupProductByGUID(string guid)
    {
        foreach (HouseGroupProduct item in currentProgramData.groupProductList)
        {
            if (item != null && item.GUID == guid)
            {
                return item;
            }
        }
        return null;
    }

    public HouseProAround getHouseAroundByGUID(string guid)
    {
        foreach (HouseProAround item in currentProgramData.proAroundList)
        {
            if (item != null && item.GUID == guid)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 组合直接包含的产品
    /// </summary>
    public List<string> GetGroupSubProduct(HouseGroupProduct group)
    {
        List<string> ids = new List<string>();
        if (group != null && !string.IsNullOrEmpty(group.Products))
        {
            // Products is a comma-joined GUID list. Empty parts from ",," or a trailing comma are
            // dropped.
            foreach (string s in group.Products.Split(','))
            {
                if (s.Length > 0)
                {
                    ids.Add(s);
                }
            }
        }
        return ids;
    }

    /// <summary>
    /// 组合的下级组合
    /// </summary>
    public List<HouseGroupProduct> GetGroupSubGroups(HouseGroupProduct group)
    {
        List<HouseGroupProduct> groups = new List<HouseGroupProduct>();
        if (group == null)
        {
            return groups;
        }
        foreach (HouseGroupProduct item in currentProgramData.groupProductList)
        {
            // Direct children only, matched by ParentGUID; deleted groups are skipped.
            if (item != null && item.DeleteStatus != 1 && item.ParentGUID == group.GUID)
            {
                groups.Add(item);
            }
        }
        return groups;
    }

    /// <summary>
    /// 组合及其各级下级组合的全部产品
    /// </summary>
    public List<string> GetGroupAllSubProduct(HouseGroupProduct group)
    {
        List<string> ids = GetGroupSubProduct(group);
        foreach (HouseGroupProduct sub in GetGroupSubGroups(group))
        {
            // Walks every level below: the group's own products first, then each sub-group's in
            // list order.
            ids.AddRange(GetGroupAllSubProduct(sub));
        }
        return ids;
    }

    /// <summary>
    /// 产品所在的组合和它的最上级组合
    /// </summary>
    public void GetProductInGroupAndLevel1Group(string productGUID, out HouseGroupProduct group, out HouseGroupProduct level1Group)
    {
        group = null;
        level1Group = null;
        foreach (HouseGroupProduct item in currentProgramData.groupProductList)
        {
            // The product's own group is the first non-deleted group whose Products lists it.
            if (item != null && item.DeleteStatus != 1 && GetGroupSubProduct(item).Contains(productGUID))
            {
                group = item;
                break;
            }
        }
        level1Group = group;
        // Climbs ParentGUID until a group has no parent, the parent is missing, or the parent is
        // itself. For example, a product in C, with C under B and B under A, gives group C and
        // level1Group A. No group leaves both null.
        while (level1Group != null && !string.IsNullOrEmpty(level1Group.ParentGUID))
        {
            HouseGroupProduct parent = GetHouseGroupProductByGUID(level1Group.ParentGUID);
            if (parent == null || parent == level1Group)
            {
                break;
            }
            level1Group = parent;
        }
    }

    /// <summary>
    /// 是否是环绕的主产品
    /// </summary>
    public bool isproAroundProdut(RoomProductDto product)
    {
        foreach (HouseProAround item in currentProgramData.proAroundList)
        {
            if (item != null && item.DeleteStatus != 1 && product != null && item.MainProductGUID == product.gUID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否是环绕的子产品, 带出主产品的角度
    /// </summary>
    public bool isAroundProductByData(RoomProductDto product, out double aroundRadian)
    {
        aroundRadian = 0;
        foreach (HouseProAround item in currentProgramData.proAroundList)
        {
            // SubProGUIDs is searched as a string, so a GUID anywhere inside it matches.
            if (item != null && item.DeleteStatus != 1 && product != null && !string.IsNullOrEmpty(item.SubProGUIDs) && item.SubProGUIDs.Contains(product.gUID))
            {
                RoomProductDto main = GetProductDataByGUID(item.MainProductGUID);
                if (main != null)
                {
                    // aroundRadian takes the main product's angle. If the main product is missing
                    // it stays 0, but the answer is still true.
                    aroundRadian = main.angle;
                }
                return true;
            }
        }
        return false;
    }

    public GameObject getGroupNodeObjIn2D(string guid)
    {
        return GetSubGameObjectBySubName(GlobalObject.houseAnchor, guid);
    }

    public GameObject getGroupNodeObjIn3D(string guid)
    {
        return GetSubGameObjectBySubName(GlobalObject.furniturePanel, guid);
    }

    public Vector2 getCenterByPoints(List<Vector2> points)
    {
        Vector2 sum = Vector2.zero;
        if (points == null || points.Count == 0)
        {
            return sum;
        }
        foreach (Vector2 p in points)
        {
            sum += p;
        }
        // This is the plain average of the points, not the area centroid. An empty or null list
        // gives (0,0).
        return sum / points.Count;
    }

    public void set3DCameraTBOrbitEnabled(bool isEnabled)
    {
        TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        if (orbit != null)
        {
            orbit.enabled = isEnabled;
        }
    }
    #endregion

    #region 场景物体查找
    /// <summary>
    /// parent下(含各级子物体, 含未激活的)名为subName的物体
    /// </summary>
    public static GameObject GetSubGameObjectBySubName(GameObject parent, string subName)
    {
        if (parent == null)
        {
            return null;
        }
        // Depth-first: each child's whole subtree is searched before the next sibling. Transform
        // children include inactive objects, so hidden ones are found. The first name match wins,
        // and a null parent gives null.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            if (child.name == subName)
            {
                return child;
            }
            GameObject sub = GetSubGameObjectBySubName(child, subName);
            if (sub != null)
            {
                return sub;
            }
        }
        return null;
    }

    private static GameObject GetChildByName(GameObject parent, string name)
    {
        // Direct children only. Points, walls and floors sit one level under their layers, so no
        // recursion is needed.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// 2D端点物体(端点层下以GUID命名)
    /// </summary>
    public static GameObject GetPointGObj(RoomPointDto point)
    {
        return point == null ? null : GetChildByName(GlobalObject.points, point.gUID);
    }

    /// <summary>
    /// 2D墙物体(墙体层下以GUID命名)
    /// </summary>
    public static GameObject GetWallGObj(RoomWallDto wall)
    {
        return wall == null ? null : GetChildByName(GlobalObject.lines, wall.gUID);
    }

    /// <summary>
    /// 2D地面物体(房间GUID_myFloor)
    /// </summary>
    public static GameObject GetFloorGObj(string roomGUID)
    {
        // Floor objects are named room GUID + "_myFloor", the same suffix GetRoomDtoDataByGUID
        // accepts.
        return GetChildByName(GlobalObject.flools, roomGUID + "_myFloor");
    }

    /// <summary>
    /// 3D墙物体
    /// </summary>
    public static GameObject getWallObjectByGUID(string wallGUID)
    {
        if (string.IsNullOrEmpty(wallGUID))
        {
            return null;
        }
        foreach (GameObject item in CHouse3D.all3DWallParent)
        {
            // Matched by name containing the GUID, not equality, so longer 3D wall names still
            // match. The first object in list order wins.
            if (item != null && item.name.Contains(wallGUID))
            {
                return item;
            }
        }
        return null;
    }

    public static GameObject GetWall3DGObj(RoomWallDto wall)
    {
        return wall == null ? null : getWallObjectByGUID(wall.gUID);
    }

    /// <summary>
    /// 房间的3D吊顶和3D地面
    /// </summary>
    public static void GetRoom3DCeilAnd3DFloorByRoomGUID(string roomGUID, out GameObject ceil, out GameObject floor)
    {
        ceil = null;
        floor = null;
        // The ceiling and floor are matched separately by name containing the room GUID. A missing
        // one stays null.
        foreach (GameObject item in CHouse3D.all3DCeilingParent)
        {
            if (item != null && item.name.Contains(roomGUID))
            {
                ceil = item;
                break;
            }
        }
        foreach (GameObject item in CHouse3D.all3DFloorParent)
        {
            if (item != null && item.name.Contains(roomGUID))
            {
                floor = item;
                break;
            }
        }
    }

    /// <summary>
    /// 2D产品物体(户型锚点下以GUID命名)
    /// </summary>
    public static GameObject GetProductGObj(string guid)
    {
        return GetSubGameObjectBySubName(GlobalObject.houseAnchor, guid);
    }

    /// <summary>
    /// 3D产品物体(家具层下以GUID命名)
    /// </summary>
    public static GameObject GetProduct3DGObj(string guid)
    {
        //门窗洞的3D物体(GUID_3D)在3D墙下
        if (guid != null && guid.EndsWith("_3D"))
        {
            return GetWinAndDoor3DGObj(guid);
        }
        return GetSubGameObjectBySubName(GlobalObject.furniturePanel, guid);
    }

    /// <summary>
    /// 门窗洞物体: 2D以GUID命名在户型锚点下, 3D以GUID_3D命名
    /// </summary>
    public static GameObject GetWinAndDoor2DGObj(string name)
    {
        if (name != null && name.EndsWith("_3D"))
        {
            //藏起来的(删除或撤销了的)也找得到: 撤销再显示它
            return GetSubGameObjectBySubName(CHouse3D.cHouse3D.gameObject, name);
        }
        return GetSubGameObjectBySubName(GlobalObject.houseAnchor, name);
    }

    public static GameObject GetWinAndDoor3DGObj(string guid)
    {
        // GameObject.Find sees only active objects. "_3D" is appended unless the name already ends
        // with it.
        return GameObject.Find(guid != null && guid.EndsWith("_3D") ? guid : guid + "_3D");
    }

    /// <summary>
    /// 去掉已销毁的3D墙
    /// </summary>
    public static void clearNullWallObject()
    {
        // Unity's overloaded == treats destroyed objects as null, so this removes walls destroyed
        // since they were listed.
        CHouse3D.all3DWallParent.RemoveAll(item => item == null);
    }

    /// <summary>
    /// 显示或隐藏2D房间端点
    /// </summary>
    public static void showOrHidden2DRoomPoint(bool isShow)
    {
        // Deleted points are skipped. Only the UISprite is toggled, so the point objects stay
        // active and can still be found by name.
        foreach (RoomPointDto item in currentProgramData.PointList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }
            GameObject go = GetPointGObj(item);
            if (go != null)
            {
                UISprite sprite = go.GetComponent<UISprite>();
                if (sprite != null)
                {
                    sprite.enabled = isShow;
                }
            }
        }
    }
    #endregion

    #region 墙体轮廓与房间判断
    /// <summary>
    /// 墙的2D轮廓: 起点A侧角点, (起点连接多于两面墙时的起点), 起点B侧角点, 终点B侧角点, (终点), 终点A侧角点.
    /// A侧为起点到终点方向的左侧. 角点取与相邻墙边线的交点. frontVertex为A侧两角点, behindVertex为B侧两角点.
    /// </summary>
    public static List<Vector2> GetWallVertexs(RoomWallDto wall, out List<Vector2> frontVertex, out List<Vector2> behindVertex)
    {
        List<Vector2> vertexs = new List<Vector2>();
        frontVertex = null;
        behindVertex = null;
        RoomPointDto b, e;
        GetWallBeginAndEndPoint(wall, out b, out e);
        if (b == null || e == null)
        {
            return vertexs;
        }
        Vector2 bv = new Vector2((float)b.x, (float)b.y);
        Vector2 ev = new Vector2((float)e.x, (float)e.y);
        // A wall shorter than 0.001, or one with a missing end, returns an empty list and leaves
        // both outs null.
        if (Vector2.Distance(bv, ev) < 0.001f)
        {
            return vertexs;
        }
        Vector2 dir = (ev - bv).normalized;
        // Half the wall thickness on each side. For example, 24 gives 12.
        float half = (float)wall.thickness / 2f;
        List<RoomWallDto> beginOthers = GetPointAllRelationWalls(b);
        // The wall itself is removed so only its neighbours at each end shape the corners.
        beginOthers.Remove(wall);
        List<RoomWallDto> endOthers = GetPointAllRelationWalls(e);
        endOthers.Remove(wall);

        Vector2 beginA = WallCorner(b, dir, half, beginOthers, true);
        Vector2 beginB = WallCorner(b, dir, half, beginOthers, false);
        // At the end point the direction is reversed, so the left side seen from the end is the B
        // side. That is why endB uses isLeft true and endA uses false.
        Vector2 endB = WallCorner(e, -dir, half, endOthers, true);
        Vector2 endA = WallCorner(e, -dir, half, endOthers, false);

        vertexs.Add(beginA);
        // With two or more neighbours at an end, the point itself sits between that end's two
        // corners, so the outline bends at the joint. With one or none, the corners connect
        // directly.
        if (beginOthers.Count > 1)
        {
            vertexs.Add(bv);
        }
        vertexs.Add(beginB);
        vertexs.Add(endB);
        if (endOthers.Count > 1)
        {
            vertexs.Add(ev);
        }
        vertexs.Add(endA);
        frontVertex = new List<Vector2> { beginA, endA };
        behindVertex = new List<Vector2> { beginB, endB };
        return vertexs;
    }

    /// <summary>
    /// 从point沿dir出发的墙在左侧(isLeft)或右侧的角点: 与逆时针(左)或顺时针(右)方向最近的相邻墙边线相交
    /// </summary>
    private static Vector2 WallCorner(RoomPointDto point, Vector2 dir, float half, List<RoomWallDto> others, bool isLeft)
    {
        Vector2 p = new Vector2((float)point.x, (float)point.y);
        Vector2 normal = new Vector2(-dir.y, dir.x);
        // The plain square end, offset by the half thickness along the normal. It is used when
        // there is no neighbour, the neighbour is parallel, or the corner would spike.
        Vector2 square = isLeft ? p + normal * half : p - normal * half;
        float best = float.MaxValue;
        Vector2 otherDir = Vector2.zero;
        float otherHalf = 0f;
        foreach (RoomWallDto item in others)
        {
            RoomPointDto o;
            GetWallAndFindAnotherPoint(item, point, out o);
            if (o == null)
            {
                continue;
            }
            Vector2 d = new Vector2((float)o.x, (float)o.y) - p;
            if (d.sqrMagnitude < 0.000001f)
            {
                continue;
            }
            d = d.normalized;
            // The signed turn from dir to the neighbour is mapped to (0, 2π], counter-clockwise.
            // The right side mirrors it to 2π − angle, so the smallest value is the nearest
            // neighbour on that side. For example, dir east and neighbour north give π/2 on the
            // left and 3π/2 on the right.
            float angle = Mathf.Atan2(dir.x * d.y - dir.y * d.x, Vector2.Dot(dir, d));
            if (angle <= 0f)
            {
                angle += 2f * Mathf.PI;
            }
            if (!isLeft)
            {
                angle = 2f * Mathf.PI - angle;
            }
            if (angle < best)
            {
                best = angle;
                otherDir = d;
                otherHalf = (float)item.thickness / 2f;
            }
        }
        if (best == float.MaxValue)
        {
            return square;
        }
        Vector2 otherNormal = new Vector2(-otherDir.y, otherDir.x);
        // This is the neighbour's edge facing this side. For the left side it is the neighbour's
        // right edge, offset by its own half thickness.
        Vector2 otherStart = isLeft ? p - otherNormal * otherHalf : p + otherNormal * otherHalf;
        float cross = dir.x * otherDir.y - dir.y * otherDir.x;
        // With unit directions, a cross below 0.01 means the walls are within about half a degree
        // of parallel. No stable intersection exists there, so the square end is used.
        if (Mathf.Abs(cross) < 0.01f)
        {
            return square;
        }
        Vector2 diff = otherStart - square;
        // Solves for t where square + dir·t meets the neighbour's edge line. For example, wall
        // east and neighbour north, both 24 thick, left side: square = p+(0,12), the edge runs
        // along x = p.x+12, and the corner is p+(12,12).
        float t = (diff.x * otherDir.y - diff.y * otherDir.x) / cross;
        Vector2 corner = square + dir * t;
        // Corners farther than 5 times the larger half thickness from the point fall back to the
        // square end, which caps spikes at sharp angles. Two 24-thick walls give a limit of 60.
        if (Vector2.Distance(corner, p) > 5f * Mathf.Max(half, otherHalf))
        {
            return square;
        }
        return corner;
    }

    /// <summary>
    /// 墙两侧的房间: A侧(起点到终点方向左侧)和B侧
    /// </summary>
    public static void Get2DWallMeshInRoom(RoomWallDto wall, out RoomDto roomA, out RoomDto roomB)
    {
        roomA = null;
        roomB = null;
        RoomPointDto b, e;
        GetWallBeginAndEndPoint(wall, out b, out e);
        if (b == null || e == null)
        {
            return;
        }
        Vector2 bv = new Vector2((float)b.x, (float)b.y);
        Vector2 ev = new Vector2((float)e.x, (float)e.y);
        Vector2 dir = (ev - bv).normalized;
        // The probe points sit 1 unit past each wall face at the midpoint. For example, thickness
        // 24 puts them 13 from the centre line.
        Vector2 normal = new Vector2(-dir.y, dir.x) * ((float)wall.thickness / 2f + 1f);
        Vector2 center = (bv + ev) / 2f;
        foreach (RoomDto item in GetWallInRoom(wall.gUID))
        {
            // A room enclosing the A-side probe becomes roomA; otherwise, one enclosing the B side
            // becomes roomB. If several rooms qualify, the last one wins.
            if (!TriangleInPolygonOuterOther(item.WallGUIDList, center + normal))
            {
                roomA = item;
            }
            else if (!TriangleInPolygonOuterOther(item.WallGUIDList, center - normal))
            {
                roomB = item;
            }
        }
    }

    /// <summary>
    /// 墙面(WallMesh_A/WallMesh_B)朝向的房间
    /// </summary>
    public static RoomDto GetWallMeshInRoom(RoomWallDto wall, GameObject wallMesh)
    {
        RoomDto roomA, roomB;
        Get2DWallMeshInRoom(wall, out roomA, out roomB);
        // Names ending in "B" map to roomB; everything else, a null mesh included, maps to roomA.
        if (wallMesh != null && wallMesh.name.EndsWith("B"))
        {
            return roomB;
        }
        return roomA;
    }

    /// <summary>
    /// 点是否在这些墙围成的区域之外(射线法, 墙不需有序)
    /// </summary>
    public static bool TriangleInPolygonOuterOther(List<string> wallGUIDList, Vector2 point)
    {
        bool inside = false;
        if (wallGUIDList == null)
        {
            // A null list counts as outside.
            return true;
        }
        foreach (string guid in wallGUIDList)
        {
            RoomPointDto b, e;
            GetWallBeginAndEndPoint(GetWallDataByGUID(guid), out b, out e);
            if (b == null || e == null)
            {
                continue;
            }
            // Even-odd ray cast toward +x. Each wall straddling point.y whose crossing lies right
            // of the point flips inside. The strict > on y counts a shared end point only once.
            // Each wall is tested alone, so order and direction do not matter. A point inside a
            // square crosses one edge and returns false.
            if (((b.y > point.y) != (e.y > point.y)) &&
                point.x < (e.x - b.x) * (point.y - b.y) / (e.y - b.y) + b.x)
            {
                inside = !inside;
            }
        }
        return !inside;
    }

    public static bool TriangleInPolygonOuter(List<string> wallGUIDList, Vector2 point)
    {
        return TriangleInPolygonOuterOther(wallGUIDList, point);
    }

    /// <summary>
    /// 同TriangleInPolygonOuterOther, 但落在墙线上的点算在区域内
    /// </summary>
    public static bool TriangleInPolygonOuterOther_lantavia(List<string> wallGUIDList, Vector2 point)
    {
        // Any wall line within 0.5 of the point makes it count as inside. Otherwise the plain ray
        // cast decides.
        foreach (string guid in wallGUIDList)
        {
            RoomPointDto b, e;
            GetWallBeginAndEndPoint(GetWallDataByGUID(guid), out b, out e);
            if (b != null && e != null && DistanceToSegment(point, new Vector2((float)b.x, (float)b.y), new Vector2((float)e.x, (float)e.y)) < 0.5f)
            {
                return false;
            }
        }
        return TriangleInPolygonOuterOther(wallGUIDList, point);
    }

    private static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        // The projection is clamped to the segment's ends, so distance beyond an end is measured
        // to that end. A zero-length segment measures to a.
        float t = ab.sqrMagnitude < 0.000001f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
        return Vector2.Distance(p, a + ab * t);
    }

    /// <summary>
    /// 点(取x,y)是否在多边形之外
    /// </summary>
    public static bool isInPolygonOuterByVecs(List<Vector2> polygon, Vector3 point)
    {
        bool inside = false;
        // j trails i, so the closing edge from the last vertex back to the first is included. The
        // point's z is ignored.
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            Vector2 a = polygon[i];
            Vector2 b = polygon[j];
            if (((a.y > point.y) != (b.y > point.y)) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return !inside;
    }

    /// <summary>
    /// 从startWall开始沿房间的墙依次取点
    /// </summary>
    public static Vector2[] CompositionRoomOrderPointList(RoomWallDto startWall, RoomDto room)
    {
        List<Vector2> points = new List<Vector2>();
        if (startWall == null || room == null)
        {
            return points.ToArray();
        }
        List<RoomWallDto> walls = new List<RoomWallDto>();
        // The start wall is left out, and other walls are removed as they are walked, so each is
        // used once and the loop ends.
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto w = GetWallDataByGUID(guid);
            if (w != null && w != startWall)
            {
                walls.Add(w);
            }
        }
        RoomPointDto cur = GetPointDataByGUID(startWall.BeginPointGUID);
        RoomPointDto next = GetPointDataByGUID(startWall.EndPointGUID);
        while (cur != null)
        {
            points.Add(new Vector2((float)cur.x, (float)cur.y));
            if (next == null)
            {
                break;
            }
            RoomWallDto found = null;
            foreach (RoomWallDto w in walls)
            {
                // The first remaining wall touching next is taken, in WallGUIDList order. Where
                // more than two room walls meet, that order decides the path.
                if (w.BeginPointGUID == next.gUID || w.EndPointGUID == next.gUID)
                {
                    found = w;
                    break;
                }
            }
            cur = next;
            // When no wall continues, the current point is added and the walk stops. For a square
            // ABCD with walls AB, BC, CD, DA and start AB, the output is A, B, C, D, A, so a
            // closed room repeats its first point.
            if (found == null)
            {
                points.Add(new Vector2((float)cur.x, (float)cur.y));
                break;
            }
            walls.Remove(found);
            // If the far end is missing, next becomes null and the next pass adds cur and stops.
            GetWallAndFindAnotherPoint(found, cur, out next);
        }
        return points.ToArray();
    }
    #endregion

    #region 2D网格
    public static Mesh DrawMesh(Vector3[] vertices, Vector2[] uv, int[] triangles)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        // Normals and bounds are computed after the triangles are set, because both depend on
        // them.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        return mesh;
    }

    /// <summary>
    /// 按房间轮廓重建2D地面网格, 面积标签(AreaLabel)写"x㎡"并放到轮廓中心
    /// </summary>
    public static void RefreshFloor(GameObject floor, List<Vector2> outline, bool isSetUV)
    {
        // Fewer than three outline points cannot form an area, so the floor is left unchanged.
        if (floor == null || outline == null || outline.Count < 3)
        {
            return;
        }
        Vector3[] vertices = new Vector3[outline.Count];
        Vector2[] uv = new Vector2[outline.Count];
        float area = 0f;
        Vector2 center = Vector2.zero;
        for (int i = 0; i < outline.Count; i++)
        {
            vertices[i] = new Vector3(outline[i].x, outline[i].y, 0f);
            // UV is position / 100, one texture repeat per 100 plan units, which is one metre at
            // exceptNum.
            uv[i] = outline[i] / 100f;
            Vector2 next = outline[(i + 1) % outline.Count];
            // The shoelace sum is twice the signed area. Abs later makes clockwise and
            // counter-clockwise outlines give the same area.
            area += outline[i].x * next.y - next.x * outline[i].y;
            center += outline[i];
        }
        center /= outline.Count;
        MeshFilter filter = floor.GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = floor.AddComponent<MeshFilter>();
        }
        filter.mesh = DrawMesh(vertices, uv, DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(outline.ToArray()));

        Transform label = floor.transform.Find("AreaLabel");
        if (label != null)
        {
            UILabel areaLabel = label.GetComponent<UILabel>();
            if (areaLabel != null)
            {
                // Plan units are centimetres, so halve and divide by 10000, rounded to two places.
                // For example, a 400 × 300 outline sums to 240000 and shows "12㎡".
                areaLabel.text = Math.Round(Mathf.Abs(area) / 2f / 10000f, 2) + "㎡";
            }
            // The label goes to the vertex average, not the area centroid, so it can sit
            // off-centre on L-shaped rooms.
            label.localPosition = new Vector3(center.x, center.y, -1f);
        }
    }

    /// <summary>
    /// 按贴图尺寸(厘米)重算2D地面平铺UV
    /// </summary>
    public static void Refresh2DFloorMesh(GameObject floor, float width, float height)
    {
        MeshFilter filter = floor == null ? null : floor.GetComponent<MeshFilter>();
        if (filter == null || filter.mesh == null || width <= 0 || height <= 0)
        {
            return;
        }
        Vector3[] vertices = filter.mesh.vertices;
        Vector2[] uv = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            // UV is vertex position divided by the tile size. For example, a 60 × 60 tile gives u
            // = 5 at x = 300, five repeats. Sizes of 0 or less leave the mesh unchanged.
            uv[i] = new Vector2(vertices[i].x / width, vertices[i].y / height);
        }
        filter.mesh.uv = uv;
    }

    /// <summary>
    /// 重画全部墙(不重找房间)
    /// </summary>
    public static void RefreshAllWall()
    {
        DrawHouseImage.current.ReloadAllWall(false, false, currentProgramData.WallList);
    }
    #endregion

    #region 以后的功能(3D, 家具, 组合, AI房间): 只有签名
    /// <summary>
    /// 拖动墙点后刷新2D门窗位置: 墙上的门、窗、垭口回到离墙起点 distanceFromStart 处, 方向同墙(如 DownloadAndCreateAssect 建它们时)
    /// </summary>
    public static void RefreshDoorAndWinLocationTo2D(RoomWallDto wall)
    {
        RoomPointDto bp, ep;
        GetWallBeginAndEndPoint(wall, out bp, out ep);
        if (bp == null || ep == null)
        {
            return;
        }
        // Keyed by GUID so doors, windows and holes share one loop. A GUID appearing twice keeps
        // the last distance.
        Dictionary<string, double> distances = new Dictionary<string, double>();
        wall.WallDoorList.ForEach(d => distances[d.gUID] = d.distanceFromStart);
        wall.WallWindowList.ForEach(w => distances[w.gUID] = w.distanceFromStart);
        wall.WallHoleList.ForEach(h => distances[h.gUID] = h.distanceFromStart);
        Vector2 b = bp.MyV2();
        Vector2 e = ep.MyV2();
        foreach (KeyValuePair<string, double> item in distances)
        {
            GameObject obj = GetWinAndDoor2DGObj(item.Key);
            if (obj == null)
            {
                continue;
            }
            // MoveTowards stops at the end point. For example, a distance of 350 on a 300-long
            // wall puts the opening at the end.
            Vector2 pos = Vector2.MoveTowards(b, e, (float)item.Value);
            obj.transform.localPosition = new Vector3(pos.x, pos.y, obj.transform.localPosition.z);
            // Atan2 in radians divided by Deg2Rad gives degrees about z, so the opening turns with
            // the wall.
            obj.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(e.y - b.y, e.x - b.x) / Mathf.Deg2Rad);
        }
    }

    /// <summary>
    /// 标尺显示墙长: 墙的长度标注(Sprite_B 的 UILabel)显示为 length(毫米)
    /// </summary>
    public static void setWallDisplayLength(string wallGUID, int length)
    {
        // A missing wall, wall object or Sprite_B gives null, and the label is left alone.
        GameObject label = GetSubGameObjectBySubName(GetWallGObj(GetWallDataByGUID(wallGUID)), "Sprite_B");
        if (label != null)
        {
            label.GetComponentInChildren<UILabel>().text = length.ToString();
        }
    }

    /// <summary>
    /// 临摹图缩放: 新的 width×height 贴图, 每个像素取原图对应位置的像素
    /// </summary>
    public Texture2D ScaleTexture(Texture2D source, int width, int height)
    {
        Texture2D result = new Texture2D(width, height, source.format, false);
        Color[] pixels = source.GetPixels();
        Color[] scaled = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Nearest-pixel sampling with integer division. For example, scaling 1000 wide to
                // 500 maps target x 3 to source x 6. Rows run bottom-up as GetPixels returns them.
                scaled[y * width + x] = pixels[(y * source.height / height) * source.width + x * source.width / width];
            }
        }
        result.SetPixels(scaled);
        result.Apply();
        return result;
    }

    // 12: 墙A/B面(side 不分大小写)的踢脚线和顶角线物体(3D墙下的 TiJiaoXian_A/DingXian_A 等)
    public static void GetWallTiJiaoXianAndDingXian(string wallGUID, string side, out GameObject tiJiaoXian, out GameObject dingXian)
    {
        GameObject wallObj = getWallObjectByGUID(wallGUID);
        string s = side.ToUpper();
        // Transform.Find with a plain name looks only at direct children of the 3D wall.
        Transform t = wallObj == null ? null : wallObj.transform.Find("TiJiaoXian_" + s);
        Transform d = wallObj == null ? null : wallObj.transform.Find("DingXian_" + s);
        tiJiaoXian = t == null ? null : t.gameObject;
        dingXian = d == null ? null : d.gameObject;
    }

    // 网格已转到的贴图角度(重建的网格从 0 度起)
    static readonly Dictionary<Mesh, float> uvAngles = new Dictionary<Mesh, float>();

    // 12: 贴图偏移/尺寸/角度("0_x_y" 偏移(毫米), "1_宽_高" 贴图的尺寸(毫米), "2_"+角度): 墙面与地面的 uv 以米计, 贴图按尺寸平铺;
    // 角度转的是网格的 uv(绕 uv 原点, 逆时针)
    public static void SetYaoxianUVMeshChange(GameObject meshObj, string value)
    {
        if (meshObj == null || string.IsNullOrEmpty(value))
        {
            return;
        }
        // The first field picks the operation: "1" sets the tile size, "0" the offset, "2" the
        // rotation. Other values, or too few fields, change nothing.
        string[] v = value.Split('_');
        // Reading Renderer.material gives this renderer its own material copy, so the change does
        // not affect other objects sharing the material.
        Material material = meshObj.GetComponent<Renderer>().material;
        if (v[0] == "1" && v.Length > 2)
        {
            float w = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(v[1]);
            float h = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(v[2]);
            if (w > 0 && h > 0)
            {
                // The scale is 1000 / size in mm, giving repeats per metre of UV. For example,
                // "1_600_300" gives (1.667, 3.333).
                material.SetTextureScale("_MainTex", new Vector2(1000f / w, 1000f / h));
            }
        }
        else if (v[0] == "0" && v.Length > 2)
        {
            // The offset is converted from mm to metres. For example, "0_500_0" gives (0.5, 0).
            material.SetTextureOffset("_MainTex", new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(v[1]) / 1000f, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(v[2]) / 1000f));
        }
        else if (v[0] == "2" && v.Length > 1 && meshObj.GetComponent<MeshFilter>() != null)
        {
            Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;
            float angle = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(v[1]);
            float turned;
            uvAngles.TryGetValue(mesh, out turned);
            // Rotates by the difference from the stored angle, so repeating "2_90" turns nothing
            // more. With 30 stored, "2_90" rotates by 60.
            Quaternion turn = Quaternion.Euler(0f, 0f, angle - turned);
            Vector2[] uv = mesh.uv;
            for (int i = 0; i < uv.Length; i++)
            {
                uv[i] = turn * uv[i];
            }
            mesh.uv = uv;
            uvAngles[mesh] = angle;
        }
    }

    public static void SetNewFloorUVMeshChange(GameObject floorObj, string value)
    {
        SetYaoxianUVMeshChange(floorObj, value);
    }

    // 12: 3D地面贴图平铺(isDef 为默认平铺)
    public static void Refresh3DFloorMesh(GameObject floorObj, float uvScaleX, float uvScaleY, bool isDef)
    {
        if (floorObj != null)
        {
            // The two values become the main texture's tiling as they are.
            floorObj.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(uvScaleX, uvScaleY));
        }
    }

    // 12: 墙体变化时3D门窗的刷新: 变化前取墙上的3D门窗洞, 变化后把它们放回墙上离起点 distanceFromStart 处, 方向同墙(同建它们时)
    public static List<GameObject> BeginRefreshDoorAndWinTo3D(string wallGUID)
    {
        List<GameObject> objs = new List<GameObject>();
        RoomWallDto wall = GetWallDataByGUID(wallGUID);
        if (wall != null)
        {
            List<string> guids = new List<string>();
            wall.WallDoorList.ForEach(d => guids.Add(d.gUID));
            wall.WallWindowList.ForEach(w => guids.Add(w.gUID));
            wall.WallHoleList.ForEach(h => guids.Add(h.gUID));
            foreach (string guid in guids)
            {
                // Found through GetWinAndDoor3DGObj, so only active 3D openings are captured.
                GameObject obj = GetWinAndDoor3DGObj(guid);
                if (obj != null)
                {
                    objs.Add(obj);
                }
            }
        }
        return objs;
    }

    public static void EndRefreshDoorAndWinTo3D(string wallGUID, List<GameObject> doorAndWinObjs)
    {
        RoomWallDto wall = GetWallDataByGUID(wallGUID);
        if (wall == null)
        {
            return;
        }
        Vector2 b = wall.MyBPV2();
        Vector2 e = wall.MyEPV2();
        foreach (GameObject obj in doorAndWinObjs)
        {
            FurnitureInfo3D info = obj == null ? null : obj.GetComponent<FurnitureInfo3D>();
            if (info == null)
            {
                continue;
            }
            // The distance comes from whichever of the door, window or hole record the object
            // carries. An object with none goes to the begin point.
            double distance = info.GetMyDoorDto() != null ? info.GetMyDoorDto().distanceFromStart : info.GetMyWinDto() != null ? info.GetMyWinDto().distanceFromStart
                : info.GetMyHoleDto() != null ? info.GetMyHoleDto().distanceFromStart : 0;
            // The 3D height (localPosition.y) is kept; only the plan position moves.
            obj.transform.localPosition = CHouse3D.To3D(Vector2.MoveTowards(b, e, (float)distance), obj.transform.localPosition.y);
            // The plan angle is negated for rotation about Y, as in addGroupParentNodeIn3D.
            obj.transform.localEulerAngles = new Vector3(0f, -Mathf.Atan2(e.y - b.y, e.x - b.x) / Mathf.Deg2Rad, 0f);
        }
    }

    // 12: 进入3D: 相机对准房间(没有房间时整个户型)
    public static void Goto3DSetHouseCenterPoint(RoomDto room)
    {
        List<RoomPointDto> points = new List<RoomPointDto>();
        if (room == null)
        {
            // With no room, every point is used, deleted ones included.
            points.AddRange(currentProgramData.PointList);
        }
        else
        {
            foreach (string guid in room.PointGUIDList)
            {
                points.Add(GetPointDataByGUID(guid));
            }
        }
        // The target height uses the same conversion as the room dialog: metres × 100 × 10, which
        // is millimetres.
        DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(points, returnRoomHeight(room) * exceptNum * furnitureScale);
    }

    /// <summary>
    /// 打开3D相机与3D脚本
    /// </summary>
    public static void open3DScript()
    {
        GlobalObject.camera3D.enabled = true;
        CHouse3D.cHouse3D.enabled = true;
    }

    // 12: 全景图本地路径
    public static string ReturnPanoramaChoosePath(string url, string productID)
    {
        return ReturnChoosePath(url, productID);
    }

    // 12: 组合按钮: 方案中有两个以上的产品(可以组合)时显示("1"), 否则隐藏("0")
    public static void CheckZuHeBtnShowOrHidden()
    {
        int count = 0;
        foreach (RoomProductDto item in currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                count++;
            }
        }
        // Products marked deleted do not count. Two or more live products show the button.
        CSencesController.Instance.fnSetZuHeBtnShowOrHidden(count >= 2 ? "1" : "0");
    }

    // 12: 硅藻泥是否铺满
    public bool checkGuiZaoNiShangPinPuMan(RoomWallDto wallDto, RoomProductDto product)
    {
        return false;
    }

    // 12: 使用中的产品
    public void createProToUsed(string productID)
    {
    }

    public void addProToUsed(string productID)
    {
    }

    // 进3D时清理2D中删除的产品: 删除时只隐藏(留着撤销), 进3D时撤销清空, 它们的2D、3D物体不再要了
    public void clearAll2DDontUsedPro()
    {
        foreach (RoomProductDto pro in currentProgramData.RoomProductDtoList)
        {
            if (pro == null || pro.DeleteStatus != 1)
            {
                continue;
            }
            // DestroyImmediate removes both objects at once. The data records stay in
            // RoomProductDtoList with DeleteStatus 1.
            foreach (GameObject obj in new[] { GetProductGObj(pro.gUID), GetProduct3DGObj(pro.gUID) })
            {
                if (obj != null)
                {
                    DestroyImmediate(obj);
                }
            }
        }
    }

    public List<string> getRemoveProductIDsByRoom(RoomDto room)
    {
        return new List<string>();
    }

    public void clearDontUsedProByIDs(List<string> productIDs, RoomDto room)
    {
    }

    /// <summary>
    /// 引擎房间进入3D时要加载的产品: 房间里(RoomDtoGuid 或挂在它的墙上)还没有3D物体、产品数据在的产品, 记入下载列表,
    /// 数量为 my3DProductTheCurrentLoad; 没有选中房间(null)的3D只建房间, 没有要加载的产品
    /// </summary>
    public void getNy3DAllProducts(BrareNia.GaiaRoom room)
    {
        RoomDto dto = room == null ? null : GetRoomDtoDataByGUID(room.GUID);
        List<string> guids = new List<string>();
        foreach (RoomProductDto pro in currentProgramData.RoomProductDtoList)
        {
            // A product qualifies only if all of these hold: DeleteStatus exactly 0; its
            // RoomDtoGuid contains the room GUID, or the part of wallGUID before the first "_"
            // (e.g. "w1" from "w1_A") is a wall of the room; no 3D object exists yet; and
            // fnGetProducts knows its productID.
            if (dto != null && pro != null && pro.DeleteStatus == 0 && ((pro.RoomDtoGuid != null && pro.RoomDtoGuid.Contains(dto.gUID))
                || (pro.wallGUID != null && dto.WallGUIDList.Contains(pro.wallGUID.Split('_')[0])))
                && GetProduct3DGObj(pro.gUID) == null && CSencesController.Instance.fnGetProducts(pro.productID) != null)
            {
                guids.Add(pro.gUID);
            }
        }
        // The download list is replaced, not extended. A null room yields an empty list and a
        // count of 0.
        DownloadManage.downloadManage.TotalProduct = guids;
        my3DProductTheCurrentLoad = guids.Count;
    }

    // 12: 只在3D中创建的产品类别
    public bool isOnlyCreateIn3D(int categoryID)
    {
        return false;
    }

    // 12: 拼花产品: 带着自己的地面贴图(ProductFloor 的产品)的产品
    public bool CheckRoomProductIsPinHua(RoomProductDto product)
    {
        return product != null && product.ProductFloor != null && !string.IsNullOrEmpty(product.ProductFloor.ProductID);
    }

    // 12: 点选产品是否可删除
    public int getTapProCanDelete(ProduceSortList proSort)
    {
        return 1;
    }

    // 12: 组合: 组合在 2D(户型锚点下, z -6)与 3D(家具层下)各有一个以组合 GUID 命名的节点, 在组合的 coordinate("x_y", 户型坐标)处,
    // 转 angel; 组合的产品(及下级组合)在节点下, 它们的 coordinate 是相对组合节点的.
    public void addGroupParentNodeIn3D(HouseGroupProduct group)
    {
        GameObject node = new GameObject(group.GUID);
        node.transform.parent = GlobalObject.furniturePanel.transform;
        string[] p = group.coordinate.Split('_');
        // Plan centimetres become metres, with plan y going to z. For example, "250_-120" gives
        // (2.5, 0, -1.2).
        node.transform.localPosition = new Vector3(float.Parse(p[0]) / exceptNum, 0f, float.Parse(p[1]) / exceptNum);
        node.transform.localEulerAngles = new Vector3(0f, -(float)group.angel, 0f);
        node.transform.localScale = Vector3.one;
        foreach (string guid in GetGroupSubProduct(group))
        {
            GameObject pro = GetProduct3DGObj(guid);
            RoomProductDto dto = GetProductDataByGUID(guid);
            // Products already under this node are skipped, so calling again does not re-place
            // them.
            if (pro != null && dto != null && pro.transform.parent != node.transform)
            {
                string[] c = dto.coordinate.Split('_');
                pro.transform.parent = node.transform;
                // marginFloor becomes the height above the floor in metres; the coordinate is
                // already relative to the group.
                pro.transform.localPosition = new Vector3(float.Parse(c[0]) / exceptNum, (float)dto.marginFloor / exceptNum, float.Parse(c[1]) / exceptNum);
            }
        }
    }

    public void addGroupParentObjIn2D(HouseGroupProduct group)
    {
        GameObject node = new GameObject(group.GUID);
        node.transform.parent = GlobalObject.houseAnchor.transform;
        string[] p = group.coordinate.Split('_');
        // In 2D the node stays in plan units, on the z = -6 layer, and turns about z by angel
        // without the 3D sign flip.
        node.transform.localPosition = new Vector3(float.Parse(p[0]), float.Parse(p[1]), -6f);
        node.transform.localEulerAngles = new Vector3(0f, 0f, (float)group.angel);
        node.transform.localScale = Vector3.one;
        foreach (string guid in GetGroupSubProduct(group))
        {
            GameObject pro = GetProductGObj(guid);
            RoomProductDto dto = GetProductDataByGUID(guid);
            if (pro != null && dto != null && pro.transform.parent != node.transform)
            {
                string[] c = dto.coordinate.Split('_');
                pro.transform.parent = node.transform;
                pro.transform.localPosition = new Vector3(float.Parse(c[0]), float.Parse(c[1]), 0f);
            }
        }
    }

    /// <summary>
    /// 把产品(及组合)组成一个新组合, 组合在 coordinate("x_y[_z]", 户型坐标)处; 产品的坐标改为相对组合, 下级组合挂到新组合下.
    /// </summary>
    public void addGroup(List<string> productGUIDs, List<HouseGroupProduct> groups, string coordinate)
    {
        string[] p = coordinate.Split('_');
        // Only the first two fields are read, so a third (z) field is ignored.
        Vector2 center = new Vector2(float.Parse(p[0]), float.Parse(p[1]));
        HouseGroupProduct group = new HouseGroupProduct();
        group.GUID = Guid.NewGuid().ToString();
        group.HouseLayoutGUID = currentProgramData.gUID;
        group.coordinate = center.x + "_" + center.y;
        group.FlipStatus = "00";
        group.Level = 1;
        List<string> products = new List<string>();
        foreach (string guid in productGUIDs)
        {
            RoomProductDto dto = GetProductDataByGUID(guid);
            if (dto == null)
            {
                continue;
            }
            products.Add(guid);
            string[] c = dto.coordinate.Split('_');
            // Product coordinates become offsets from the group centre. For example, 300_200 with
            // centre 250_150 becomes 50_50. The new group has angle 0, so no rotation is needed.
            dto.coordinate = (float.Parse(c[0]) - center.x) + "_" + (float.Parse(c[1]) - center.y);
            // The group takes the room of the last product listed. Sub-groups fill it below only
            // if it is still empty.
            group.RoomDtoGUID = dto.RoomDtoGuid;
        }
        group.Products = string.Join(",", products.ToArray());
        group.key = group.GUID;
        // The group must be in groupProductList first. addGroupParentObjIn2D and
        // ChangeGroupAllSubKeyAndLevel look it up by GUID, for reparenting and for Level and key.
        currentProgramData.groupProductList.Add(group);
        addGroupParentObjIn2D(group);
        // The 3D node is built only while in 3D view.
        if (is3D)
        {
            addGroupParentNodeIn3D(group);
        }
        if (groups != null)
        {
            foreach (HouseGroupProduct sub in groups)
            {
                string[] c = sub.coordinate.Split('_');
                sub.coordinate = (float.Parse(c[0]) - center.x) + "_" + (float.Parse(c[1]) - center.y);
                ChangeGroupAllSubKeyAndLevel(sub, group.GUID);
                foreach (GameObject node in new[] { getGroupNodeObjIn2D(sub.GUID), getGroupNodeObjIn3D(sub.GUID) })
                {
                    // Sub-group nodes keep their world pose (SetParent true). One under the
                    // furniture layer moves to the new 3D node; any other moves to the new 2D
                    // node.
                    GameObject parent = node == null ? null : (node.transform.IsChildOf(GlobalObject.furniturePanel.transform) ? getGroupNodeObjIn3D(group.GUID) : getGroupNodeObjIn2D(group.GUID));
                    if (parent != null)
                    {
                        node.transform.SetParent(parent.transform, true);
                    }
                }
                if (string.IsNullOrEmpty(group.RoomDtoGUID))
                {
                    group.RoomDtoGUID = sub.RoomDtoGUID;
                }
            }
        }
        CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// 拆分组合: 组合标为删除, 产品与下级组合回到上一层(坐标改回户型坐标), 节点藏起(2D)或删掉(3D).
    /// </summary>
    public void deleteGroup(HouseGroupProduct group)
    {
        string[] p = group.coordinate.Split('_');
        Vector2 center = new Vector2(float.Parse(p[0]), float.Parse(p[1]));
        // angel is in degrees and is converted for Sin and Cos.
        float angle = (float)group.angel * Mathf.Deg2Rad;
        foreach (string guid in GetGroupSubProduct(group))
        {
            RoomProductDto dto = GetProductDataByGUID(guid);
            if (dto == null)
            {
                continue;
            }
            string[] c = dto.coordinate.Split('_');
            Vector2 local = new Vector2(float.Parse(c[0]), float.Parse(c[1]));
            // The local offset is rotated by the group angle and added to the centre. For example,
            // centre (100,100), angel 90 and local (10,0) give (100,110).
            Vector2 world = center + new Vector2(local.x * Mathf.Cos(angle) - local.y * Mathf.Sin(angle), local.x * Mathf.Sin(angle) + local.y * Mathf.Cos(angle));
            dto.coordinate = world.x + "_" + world.y;
            // The product's own angle absorbs the group's, so its facing in the plan stays the
            // same.
            dto.angle += group.angel;
            foreach (GameObject pro in new[] { GetProductGObj(guid), GetProduct3DGObj(guid) })
            {
                if (pro != null)
                {
                    // Moves each object up one level, to the group node's parent, keeping its
                    // world pose.
                    pro.transform.SetParent(pro.transform.parent.parent, true);
                }
            }
            //3D 产品的转向在它的 child(0) 上(组合的转向也归到那里)
            GameObject obj3D = GetProduct3DGObj(guid);
            if (obj3D != null)
            {
                obj3D.transform.localRotation = Quaternion.identity;
                obj3D.transform.GetChild(0).localEulerAngles = new Vector3(0f, -(float)dto.angle, 0f);
            }
        }
        foreach (HouseGroupProduct sub in GetGroupSubGroups(group))
        {
            // Direct sub-groups become top-level, with empty ParentGUID, Level 1 and key equal to
            // their own GUID. Their own sub-groups follow through the recursion.
            sub.ParentGUID = string.Empty;
            ChangeGroupAllSubKeyAndLevel(sub, null);
            foreach (GameObject node in new[] { getGroupNodeObjIn2D(sub.GUID), getGroupNodeObjIn3D(sub.GUID) })
            {
                if (node != null)
                {
                    node.transform.SetParent(node.transform.parent.parent, true);
                }
            }
        }
        // The group is marked deleted, not removed from the list, so undo can restore it.
        group.DeleteStatus = 1;
        //2D 节点藏起来留给撤销(拆分的撤销、组合的重做把它显示出来, 产品挂回去), 3D 节点删掉
        GameObject node2D = getGroupNodeObjIn2D(group.GUID);
        if (node2D != null)
        {
            node2D.SetActive(false);
        }
        GameObject node3D = getGroupNodeObjIn3D(group.GUID);
        if (node3D != null)
        {
            DestroyImmediate(node3D);
        }
        CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// 组合挂到 parentGUID 下(null 时为最上级): 层级与 key 随之改, 下级组合一并改
    /// </summary>
    public void ChangeGroupAllSubKeyAndLevel(HouseGroupProduct group, string parentGUID)
    {
        HouseGroupProduct parent = string.IsNullOrEmpty(parentGUID) ? null : GetHouseGroupProductByGUID(parentGUID);
        // ParentGUID is set before recursing, so GetGroupSubGroups still finds the children by
        // this group's GUID.
        group.ParentGUID = parentGUID ?? string.Empty;
        // For example, a parent at level 1 with key "A" gives its child level 2 and key "A_B", and
        // a grandchild "A_B_C".
        group.Level = parent == null ? 1 : parent.Level + 1;
        group.key = parent == null ? group.GUID : parent.key + "_" + group.GUID;
        foreach (HouseGroupProduct sub in GetGroupSubGroups(group))
        {
            ChangeGroupAllSubKeyAndLevel(sub, group.GUID);
        }
    }

    /// <summary>
    /// 产品(组合为 null 时为 productGUIDs, 否则为组合的全部产品)的坐标范围与中心(户型坐标)
    /// </summary>
    public void getMinAndMaxPointInGroup(HouseGroupProduct group, List<string> productGUIDs, out Vector2 minPoint, out Vector2 maxPoint, out Vector2 midPoint)
    {
        minPoint = Vector2.zero;
        maxPoint = Vector2.zero;
        bool any = false;
        foreach (string guid in group == null ? productGUIDs : GetGroupAllSubProduct(group))
        {
            RoomProductDto dto = GetProductDataByGUID(guid);
            if (dto == null)
            {
                continue;
            }
            string[] c = dto.coordinate.Split('_');
            Vector2 v = new Vector2(float.Parse(c[0]), float.Parse(c[1]));
            // The first valid product sets both corners; each later one widens the box. With no
            // products, all three outputs are (0,0).
            minPoint = any ? new Vector2(Mathf.Min(minPoint.x, v.x), Mathf.Min(minPoint.y, v.y)) : v;
            maxPoint = any ? new Vector2(Mathf.Max(maxPoint.x, v.x), Mathf.Max(maxPoint.y, v.y)) : v;
            any = true;
        }
        // The middle is the centre of the bounding box. For example, products at (0,0) and
        // (200,100) give (100,50).
        midPoint = (minPoint + maxPoint) / 2f;
    }

    /// <summary>
    /// 记下(或改)桌子与它周围椅子的环绕关系: 主产品、椅子(逗号连接的 GUID)、主产品中心
    /// </summary>
    public void AddOrChangeProAround(HouseProAround around, RoomProductDto mainProduct, Products subProduct, int direction, int number, float spacing, float gap, string subProductGUIDs, int length, int width)
    {
        if (around == null)
        {
            around = new HouseProAround();
            around.GUID = Guid.NewGuid().ToString();
            // A new record is added only when none is passed in. Otherwise the given record is
            // updated in place.
            currentProgramData.proAroundList.Add(around);
        }
        string[] c = mainProduct.coordinate.Split('_');
        around.MainProductGUID = mainProduct.gUID;
        around.SubProGUIDs = subProductGUIDs;
        // The main product's centre is stored from its "x_y" coordinate.
        around.MainProX = double.Parse(c[0]);
        around.MainProY = double.Parse(c[1]);
    }

    /// <summary>
    /// 方案里的智能房间: 摆放过智能房间(AIRoomID)的房间
    /// </summary>
    public void GetShareAIRoomData(HouseLayoutSolutionDto data)
    {
        // The list is rebuilt from scratch on each call, so rooms that lost their AIRoomID drop
        // out.
        data.houseAIRoomData = new HouseAIRoomData();
        foreach (RoomDto room in data.RoomList)
        {
            if (room != null && room.DeleteStatus != 1 && !string.IsNullOrEmpty(room.AIRoomID))
            {
                data.houseAIRoomData.AIRoomS.Add(new HouseAIRoom { GUID = room.gUID });
            }
        }
    }
    #endregion
}
