/*
 * Drives the floor-plan drawing scene as a MonoBehaviour whose instance other scripts reach
 * through a static field set in Awake. Each frame, Update finishes a pending house load once the
 * download queue is empty and remembers which mouse button was last released. While a room is
 * being drawn, it moves the cursor-follow object and checks for snapping; otherwise it raycasts to
 * place wall and point highlight markers. A batch coroutine reads scan JSON files from a folder,
 * rebuilds a layout from each, saves a square screenshot, and wipes the scene in between.
 * saveAsNewHouse serializes the current solution with its room products and hands the JSON back to
 * the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;



using LitJson;

using Newtonsoft.Json;
using System.Runtime.InteropServices;

using BrareNia;

using UILabel = UnityEngine.UI.Text;


using UnityEngine;






using DilitechUnityShare;

using UnityEngine.SceneManagement;



/// <summary>
/// 画室控制器
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    private int overlapDifference = 20;   //判断角度相似
    [HideInInspector]
    public DilitechUnityShare.MathD shareMathD;

    public GameObject mianGuang_Heng, mianGuang_Shu, mianGuang_Qiu, SheDeng;
    public GameObject pointPrefab;
    public GameObject wallPrefab;
    public GameObject houseParent;
    public GameObject floorPrefab;
    public GameObject biaoChiPrefab;
    public GameObject biaoChi;
    public GameObject floors;

    public GameObject horizontalLine;  //水平虚线
    public GameObject verticalLine;   //垂直虚线
    private Vector3 mouseLastPoint = new Vector3(0, 0, 0);       //记录鼠标在固体视图时,上一次按下的位置
    [HideInInspector]
    public bool isMouseLeftBtnClick = true;                     //记录鼠标left或right键是否按下 left为true right为false
    /// <summary>
    /// Set in Awake, so the last instance to wake wins; saveAsNewHouse calls helper methods through
    /// this field rather than through this.
    /// </summary>
    public static DrawRoomScript drawRoomScript;             //创建画室脚本
    //鼠标所在的点
    [HideInInspector]
    public RoomPointDto _lastPoint;
    //跟随鼠标的物体
    public GameObject followMouseGObj;
    //是否与点重合
    [HideInInspector]
    public bool isOverlapPoint = false;
    //与之重合的点
    [HideInInspector]
    public RoomPointDto overlapPoint;
    //当可以闭合的时候，记录下来所有应该闭合的点
    [HideInInspector]
    public List<RoomPointDto> closePoints = new List<RoomPointDto>();
    //是否正在移动墙(和墙上的房间，点)
    [HideInInspector]
    public bool isMovePointOrWall = false;
    //是否正在绘制户型
    [HideInInspector]
    public bool isDrawRoom = false;
    //是否补全后面点
    [HideInInspector]
    public bool isAddClosePoints = false;
    //是否正在矩形绘制户型
    [HideInInspector]
    public bool isDrawRectRoom = false;

    public CHouse3D cHouse3D;

    //是否正在绘制异形的房间
    [HideInInspector]
    public List<RoomPointDto> drawRoomFourPointList = new List<RoomPointDto>();               //所有用来记录户型的点

    [HideInInspector]
    public Vector2 drawRoomBeginPoint = new Vector2();                //异形开启绘制房间的原点 

    private WallMarkingLine wallMarkingLineType = WallMarkingLine.CenterWall;

    [HideInInspector]
    public bool isDragCameraLocation;

    [HideInInspector]
    public bool isAdsorbsWall;
    [HideInInspector]
    public GameObject adsorbsWallObj;

    private GameObject localPointGObj;

    /// <summary>
    /// Runs before any Start, so other scripts can use drawRoomScript in their own Start.
    /// </summary>
    void Awake()
    {
        drawRoomScript = this;
    }

    /// <summary>
    /// Acts only for scene index 1, outside the mobile UI, and on macOS or Windows players and
    /// editors. The design-button path opens the save panel and sets the database path. The other
    /// path flags loading and then defers the project load to PCLoadScene.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        //PC发送真实的场景加载完成通知
        if (level == 1 && !isUnityMobileUI)
        {
            //PC初始化数据完成
            if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                //如果是PC的端
                if (PCController.isDesignBtnClick)
                {
                    //保存布局
                    //根据当前登录用户数据构建新的布局文件
                    //根据户型布局文件内的信息构建布局方案
                    SaveSolutionPanel.Instance.Open();

                    CUserInterface.userInterface.fnSetDataBase(PCDatabase.pcDBPath);
                }
                else
                {
                    LoadingPanel.loadingPanel.BackTo2D = true;
                    CUserInterface.fnSetLoading("1");
                    CUserInterface.userInterface.fnSaveLogSet("true");
                    StartCoroutine(PCLoadScene());
                }
            }
        }
    }

    /// <summary>
    /// Waits one second before loading the project. The database path is set before
    /// fnLoadProgectList so the layout JSON in PCController.curHouseLayoutJson is read against the
    /// PC database.
    /// </summary>
    private IEnumerator PCLoadScene()
    {
        yield return new WaitForSeconds(1);
        CUserInterface.userInterface.fnSetDataBase(PCDatabase.pcDBPath);
        CUserInterface.userInterface.fnLoadProgectList(PCController.curHouseLayoutJson);
    }

    void Start()
    {
        // Caps the frame rate at 30; Update does raycasts and snapping checks every frame.
        Application.targetFrameRate = 30;
        // The MathD helper must be started here, because Update calls shareMathD.anglefromLine
        // whenever the mouse is over a wall.
        shareMathD = new DilitechUnityShare.MathD();
        shareMathD.startMathD();
        IsUserCntrol = true;
        // An empty "LocalPoint" child of houseParent at zero local position and unit scale, so its
        // frame matches houseParent's local space.
        localPointGObj = new GameObject();
        localPointGObj.name = "LocalPoint";
        localPointGObj.transform.parent = houseParent.transform;
        localPointGObj.transform.localPosition = new Vector3(0, 0, 0);
        localPointGObj.transform.localScale = new Vector3(1, 1, 1);
        // GameObject.Find looks up by name; if "HouseAnchor" or "Initial" is absent, the
        // GetComponent call here throws and the rest of Start does not run.
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
        MarkWallCenter();
        GameObject houseAnchorGObj = GameObject.Find("HouseAnchor");
        if (houseAnchorGObj != null && houseAnchorGObj.GetComponents<TapRecognizer>() != null)
        {
            TapRecognizer[] tapRecognizers = houseAnchorGObj.GetComponents<TapRecognizer>();
            // Every TapRecognizer on HouseAnchor gets 0.3 seconds as the largest allowed gap
            // between taps of one gesture.
            foreach (TapRecognizer tapRecognizer in tapRecognizers)
            {
                tapRecognizer.MaxDelayBetweenTaps = 0.3f;
            }
        }
    }

    public int isFirstPreservation;
    [HideInInspector]
    public bool beginLoad = false;//是否对scedata中需要加载的数据开启加载
    [HideInInspector]
    public bool isLoadHouseFromData = false;//是否需要从scedata中开启设置
    public int recordProductNumber;
    public int recordRoomNumber;
    public bool isPinch = false;
    private bool isMove = false;
    private float facsimileImgWidth;
    private float facsimileImgHeight;
    [HideInInspector]
    public string HouseOwnerRequestID;//客户ID
    [HideInInspector]
    public bool facsimileState;
    public GameObject currentChooseWall;
    public GameObject currentChooseFloor;
    public GameObject currentChooseRoom;
    public GameObject currentChooseProduct;
    public GameObject currentChoosePoint;
    [HideInInspector]
    public bool isLinmoDrag;
    CHouse2D cHouse2D;

    [HideInInspector]
    public bool lockWallAndPoint;

    //是否需要切换RoundCamera的目标
    public CHouse3D_Set3DCameraTarget cHouse3D_Set3DCam;

    [HideInInspector]
    public string UserCompanyRange;

    //绘制房间按钮点击后置1
    [HideInInspector]
    public bool loadScene = false;//是否监测场景是否加载完成
    //空间名称和产品个数是否33显示
    [HideInInspector]
    public bool IsLengthShow = true;
    public bool IsUserCntrol = true;
    //是否显示户型区域
    [HideInInspector]
    public bool IsAreaShow = false;

    private Vector2 vecSpriteSize = new Vector2(15, 15);
    [HideInInspector]
    public List<string> wallCategorys = new List<string>();//墙种类集合
    private List<TransformationHouseLayoutData> transformationGUIDs = new List<TransformationHouseLayoutData>();

    [HideInInspector]
    public Vector2 fingerDownV2 = Vector2.zero;
    public bool isBeiZhuLabelTag = false;

    //标尺工具调用绘制方法用
    [HideInInspector]
    public GameObject gaOrigenPoint;

    //是否启动备注渲染
    [HideInInspector]
    public bool facsimileStart = false;
    private List<string> Go3DIsCreateDoorWin = new List<string>();
    private ChangeDoorWin cChangeDoorWin;

    private List<RoomDto> dontRenderRoom = new List<RoomDto>();

    /// <summary>
    /// 平铺标识
    /// </summary>
    [HideInInspector]
    public bool isFineTuningWallAndPoint;

    /// <summary>
    /// 临时存储上次调整出的产品ID和截图路径
    /// </summary>
    [HideInInspector]
    public List<D3ProductScreenshotRelationshipDto> origenSenolutionTextures;

    [HideInInspector]
    public bool isBeginFacsimileScanning;  //标记此次是继续降低墙

    public Transform houseAnParent;   //用来吧加载的背景板的父级挂到houseanacher物体下

    [HideInInspector]
    public bool isAccurateDrawRoom = false;

    private List<RoomPointDto> rightAnglePoints = new List<RoomPointDto>();   //记录已经是90的点，为了拖动户型时使用

    [HideInInspector]
    public bool isDoubleDrag;//是否需要双指拖拽

    [HideInInspector]
    public AppMode AppCurrentMode;

    [HideInInspector]
    public bool isBeginDrag = false;//正在第三视图中拖动
    [HideInInspector]
    public bool isDragWall = false; //拖动墙体
    [HideInInspector]
    public bool isDragFurniture = false;//拖动家具

    [HideInInspector]
    public bool userFingerDownV2;//用来记录手指触摸的X和Y
    [HideInInspector]
    public bool isUnityMobileUI;

    private float scaleChangeNum = 0.08f;
    [HideInInspector]
    public float curScaleSize = 1;
    private float minScaleSize = 0.04f;
    private float maxScaleSize = 10.0f;
    [HideInInspector]
    public GameObject ontapGObj;
    private int testmirror_2DDoor = 0;

    //自动扫描已启动  正在读取数据
    private bool isBeginReadScanningData = false;//为true 正在读取数据  处于build的状态  为false 才是处于设计模式
    private int scanningBatchFileNum;
    private bool isCreate;
    private bool isSaving;
    private string _2DTestProID = "0";
    public int currentRoomChooseNumber;

    private RoomPointDto _curMoveWallLastBeginPoint;
    private RoomPointDto _curMoveWallLastEndPoint;

    //标志模拟鼠标是否长按状态
    private bool curIsLongPress;
    //标记是否已经设置了起始点
    private bool isSetFirstPoint;

    private int curDragType;
    private float facsimileAngle;
    private GameObject _newBiaoChi;
    private GameObject _newBiaoChi1;
    public GameObject magnifierObj;
    public Camera magnifyCamera;

    private string wallSize = "0";
    private string BeiZhu = "输入备注";
    private string floorMarkSizeLength = "0";
    private string floorMarkSizeWidth = "0";
    private string floorMarkSizeheight = "0";
    private float arount = 1f;
    [HideInInspector]
    public Color facsimileWallColor = new Color(1f, 0.7372549f, 0.34901962f);
    [HideInInspector]
    public Color defaultWallColor = new Color(0.40392157f, 0.40392157f, 0.40392157f, 1f);
    [HideInInspector]
    public Color defaultWallColor2D = new Color(1f, 0.4f, 0f);
    private bool moveWallCreatBeginPoint = true;
    private bool moveWallCreatEndPoint = true;
    private Dictionary<string, Dictionary<string, string>> oldWallTex = new Dictionary<string, Dictionary<string, string>>();
    private List<string> oldWallTexkeyStr = new List<string>();
    private Dictionary<string, float> customImageDic = new Dictionary<string, float>();
    public float numScale = 1.5f;
    private Vector2 fingerTwoFirstPoint = Vector2.zero;
    private Vector2 fingerTwoSecondPoint = Vector2.zero;

    #region 绘制房间

    /// <summary>  启动自动绘制墙体的程序入口
    ///  
    /// </summary>
    private IEnumerator readScanningDataBatch()
    {
        ShareMethods.currentProgramData.Scale = 10d;
        ShareMethods.currentProgramData.amount = 0d;
        ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0d;
        ShareMethods.currentProgramData.lightvalue = 0d;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;
        // In the editor, the folder is a "Test" folder beside Assets, made by replacing "Assets"
        // in the data path. In a Windows player, the "ScanningDataToDilitech_Data" folder name is
        // replaced with "test".
        string path = Application.dataPath.Replace("Assets", "Test");

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = Application.dataPath.Replace("ScanningDataToDilitech_Data", "test");
        }

        string[] files = Directory.GetFiles(path, "*.json");

        // Resume point kept in PlayerPrefs. An index at or past the file count, such as 5 with 5
        // files, restarts the batch at 0.
        int curNum = PlayerPrefs.GetInt("ScanningDataBatchNum");
        if (curNum >= files.Length)
        {
            curNum = 0;
        }

        for (int i = curNum; i < files.Length; i++)
        {
            // The index is stored before the file is processed, so an interrupted run resumes at
            // the same file rather than the next one.
            PlayerPrefs.SetInt("ScanningDataBatchNum", i);
            string file = files[i];
            scanningBatchFileName = System.IO.Path.GetFileNameWithoutExtension(file);
            scanningBatchFileNum = i;
            // Output names sit beside the input file with a backslash separator; for "a.json" they
            // are "a_unity.jpg" and "a_error.txt".
            string unityImagePath = System.IO.Path.GetDirectoryName(file) + "\\" + System.IO.Path.GetFileNameWithoutExtension(file) + "_unity.jpg";
            string errorPath = System.IO.Path.GetDirectoryName(file) + "\\" + System.IO.Path.GetFileNameWithoutExtension(file) + "_error.txt";
            // The scene is emptied and given one second to settle before the next file is built,
            // so objects from the last layout do not appear in this screenshot.
            yield return StartCoroutine(clearScanningData());
            yield return new WaitForSeconds(1.0f);
            FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            string JsonPar = sr.ReadToEnd();
            sr.Close();
            fs.Close();
            sr = null;
            fs = null;
            if (JsonPar != null)
            {
                ScanningDto scaningDto = null;
                // Deserializing only checks that the JSON parses. On failure, the message goes to
                // the _error.txt file and the loop moves to the next file, skipping the build and
                // the two-second wait.
                try
                {
                    scaningDto = JsonConvert.DeserializeObject<ScanningDto>(JsonPar);
                }
                catch (Exception ex)
                {
                    StreamWriter SW;
                    FileInfo fif = new FileInfo(errorPath);
                    SW = fif.CreateText();
                    SW.WriteLine("json error : " + ex.Message);
                    SW.Close();
                    SW.Dispose();
                    continue;
                }

                ShareMethods.currentProgramData.Scale = 10d;
                // The layout is built from the raw JSON string, not from the parsed ScanningDto.
                CreateHouselayoutSolutionByScanningJson(JsonPar);

                yield return new WaitForSeconds(0.2f);

                Texture2D cutImage = new Texture2D(Screen.height, Screen.height, TextureFormat.RGB24, false);

                // Takes a square as tall as the screen, centred horizontally. At 1920x1080 the
                // rect is x=(1920-1080)/2=420, width and height 1080; an odd difference is
                // truncated by integer division.
                Rect rect = new Rect((float)((Screen.width - Screen.height) / 2), 0, Screen.height, Screen.height);
                // ReadPixels copies from the frame buffer, so it has to wait until the frame has
                // finished rendering.
                yield return new WaitForEndOfFrame();
                cutImage.ReadPixels(rect, 0, 0, false);
                cutImage.Apply();
                yield return cutImage;

                byte[] bts = cutImage.EncodeToJPG();
                // The texture is destroyed once encoded, so each file does not leave a
                // screen-sized texture behind.
                Destroy(cutImage);
                FileStream sw = new FileStream(unityImagePath, FileMode.OpenOrCreate);
                sw.Write(bts, 0, bts.Length);
                sw.Close();
                sw.Dispose();
            }
            yield return new WaitForSeconds(2f);   //不能移除这个等待，否则在读取数据上会出现截图等于当前截图的情况
        }

        yield return 0;
        // After the last file, the index is reset so the next run starts from the first file. The
        // scene is then cleared one last time.
        PlayerPrefs.SetInt("ScanningDataBatchNum", 0);
        yield return StartCoroutine(clearScanningData());
    }

    /// <summary>
    /// Destroys generated scene objects and cached assets, then resets the shared program data to
    /// the same defaults as readScanningDataBatch. It yields between groups to spread the work over
    /// several frames.
    /// </summary>
    private IEnumerator clearScanningData()  //移除所有墙体和点物体以及房间
    {
        // Only children whose names are longer than 20 characters are destroyed; shorter-named
        // children under each parent stay. Destroy is deferred to the end of the frame, so child
        // indices do not shift while this loop runs.
        for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
        {
            GameObject ga = (GameObject)GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
            if (ga.name.Length > 20)
            {
                Destroy(ga);
                ga = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject ga = (GameObject)GlobalObject.lines.transform.GetChild(i).gameObject;
            if (ga.name.Length > 20)
            {
                Destroy(ga);
                ga = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject ga = (GameObject)GlobalObject.points.transform.GetChild(i).gameObject;
            // "DefGObj_horizontalLine" is 22 characters long, so it would pass the length test; it
            // is named here so it survives.
            if (ga.name.Length > 20 && ga.name != "DefGObj_horizontalLine") //前20位一样的会被认为是一个
            {
                Destroy(ga);
                ga = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject ga = (GameObject)GlobalObject.flools.transform.GetChild(i).gameObject;
            if (ga.name.Length > 20)
            {
                Destroy(ga);
                ga = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
        {
            GameObject ga = (GameObject)GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
            if (ga.name.Length > 20)
            {
                Destroy(ga);
                ga = null;
            }
        }

        yield return 0;
        // The 2D box objects are destroyed through the list's references; null entries are
        // skipped.
        for (int i = 0; i < CHouse2D.cHouse2D.gaLoadBox2DList.Count; i++)
        {
            GameObject ga = (GameObject)CHouse2D.cHouse2D.gaLoadBox2DList[i];
            if (ga != null)
            {
                Destroy(ga);
                ga = null;
            }
        }

        ShareMethods.shareMethods.loaderObjectDic.Clear();

        yield return 0;
        foreach (string str in ShareMethods.shareMethods.textureAssetDic.Keys)
        {
            var __texture2D = ShareMethods.shareMethods.textureAssetDic[str];
            if (__texture2D != null)
            {
                __texture2D = null;
            }
        }

        // Emptying the dictionary drops the cached textures; the loop above only touches local
        // copies.
        ShareMethods.shareMethods.textureAssetDic.Clear();

        yield return 0;
        foreach (string str in ShareMethods.loadedMaterial.Keys)
        {
            var __material = ShareMethods.loadedMaterial[str];
            if (__material != null)
            {
                // allowDestroyingAssets is true, so a material is destroyed even when it is a
                // project asset and not a runtime instance.
                DestroyImmediate(__material, true);
                __material = null;
            }
        }
        ShareMethods.loadedMaterial.Clear();

        ShareMethods.currentProgramData.Scale = 10d;
        ShareMethods.currentProgramData.amount = 0d;
        ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0d;
        ShareMethods.currentProgramData.lightvalue = 0d;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;
        // The point, wall and room lists are emptied last, so the next layout starts with no data
        // from the one before.
        ShareMethods.currentProgramData.PointList.Clear();
        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();
    }

    private int maxJsonNum = 40;
    private string scanningBatchFileName = string.Empty;

    private void OnGUI()
    {
    }

    #endregion
    //将0变为1相应的改变版本信息
    public void changeVersionTo1()
    {
        // Sets the version and base provider type to 1, matching the defaults the batch code
        // assigns.
        ShareMethods.currentProgramData.ProviderVersion = 1;
        ShareMethods.currentProgramData.basicsProviderType = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Polls every frame until the download queue's waitingLoadDic has no keys. Clearing
        // beginLoad and isLoadHouseFromData then makes this completion block run once per load.
        if (beginLoad)   //此处只是加载是否完成的判断
        {
            if (!(DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys != null && DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys.Count > 0))
            {
                //loadProgectList  -> CreateHouse3DView -> loadHouseFromData(此方法待加载的模型都压进去了)  -> LoadProductList2D   
                ShareMethods.currentProgramData.CrashGUID = null;
                beginLoad = false;
                isLoadHouseFromData = false;
                // When a scene load was requested, it tells the host the house has loaded. In 3D
                // it also hides the loading view and starts the 3D group-level setup; the 2D group
                // level is set in both cases.
                if (loadScene)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("加载完成回调iOS方法 fnLoadHouseEnd");
                    CSencesController.Instance.fnLoadHouseEnd();
                    if (ShareMethods.is3D)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("加载完成回调iOS方法 ShareMethods.is3D fnSetLoading");
                        CUserInterface.fnSetLoading("0");
                        StartCoroutine(setGroupLevel3D(true));
                    }
                    setGroupLevel2D(true);
                }
                // On devices other than iPad, macOS and Windows, the loading view is hidden here
                // whether or not loadScene was set.
                if (!(ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS ||
                      ShareMethods.curDeviceType == MyDeviceType.Windows))
                {
                    CUserInterface.fnSetLoading("0");
                }
            }
        }

        #region 3D中处理鼠标左右键相关操作
        // 只要点击就记录下来
        if (Input.GetMouseButtonUp(0))  //当为左键的时候视图旋转
        {
            isMouseLeftBtnClick = true;
        }
        // 只要点击右键或者中建就记录下来
        if (Input.GetMouseButtonUp(1))//当为右键的时候视图平移
        {
            isMouseLeftBtnClick = false;
        }
        #endregion

        // During a 2D placement, holding the middle button keeps moving the product. Right button
        // or the Y key ends placement by sending "id_x_y", for example "0_512_384".
        if (isCreate)
        {
            //中建下去的时候触发平铺
            if (Input.GetMouseButton(2))
            {
                DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, false);
            }
            if (Input.GetMouseButton(1))
            {
                isCreate = false;
                CSencesController.Instance.fnUserReleaseEvent2D(string.Format("{0}_{1}_{2}", _2DTestProID, Input.mousePosition.x, Input.mousePosition.y));
            }
            //pc测试方法
            if (Input.GetKeyDown(KeyCode.Y))
            {
                isCreate = false;
                CSencesController.Instance.fnUserReleaseEvent2D(string.Format("{0}_{1}_{2}", _2DTestProID, Input.mousePosition.x, Input.mousePosition.y));
            }
        }

        #region 正在摆放物体的过程或正在绘制墙的过程

        //正在绘制房间 
        if ((isDrawRoom || isDrawRectRoom))
        {
            isOverlapPoint = false;
            overlapPoint = null;
            isAdsorbsWall = false;
            //添加产品前的判断主要时区别IOS与其他平台,区分原因IOS计算较为缓慢
            if (!ShareMethods.CheckPlatformIsiOS())
            {
                Vector3 mousePositionV3 = Input.mousePosition;
                // The cursor is mapped into world space with the 2D camera so the follow object
                // sits under the pointer.
                Vector3 p = GlobalObject.camera2D.ScreenToWorldPoint(mousePositionV3);

                //设置跟随鼠标的物体的位置,每次在update里面刷新它的另一个位置
                followMouseGObj.transform.position = p;
                CheckPointOverlapAndHorizontalAndVertical();
            }
            else if (ShareMethods.CheckPlatformIsiOS())
            {
                Vector3 mousePositionV3 = Input.mousePosition;
                Vector3 p = GlobalObject.camera2D.ScreenToWorldPoint(mousePositionV3);

                //设置跟随鼠标的物体的位置,每次在update里面刷新它的另一个位置
                followMouseGObj.transform.position = p;

                CheckPointOverlapAndHorizontalAndVertical();
            }
        }
        #endregion
        //3D视图监测部分，绘制物体时不再监测
        else if (!ShareMethods.isDragWallandPoint && !ShareMethods.CheckPlatformIsiOS()) //UI32版的3d视图部分
        {
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider != null)
                {
                    Vector3 point = new Vector3();
                    if (hit.collider.CompareTag("Wall"))
                    {
                        // The hit point is turned into the local space of the lines container,
                        // where the marker is positioned.
                        point = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(hit.collider.name);
                        Vector2 beginPoint = new Vector2();
                        Vector2 endPoint = new Vector2();
                        // If the wall's data or its begin point is not found, both ends stay at
                        // zero and the angle comes from a zero-length line.
                        if (wallDto != null)
                        {
                            RoomPointDto beginPointDto = null;
                            RoomPointDto endPointDto = null;
                            ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPointDto, out endPointDto);
                            if (beginPointDto != null)
                            {
                                beginPoint = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                                endPoint = new Vector2((float)endPointDto.x, (float)endPointDto.y);
                            }
                        }
                        float angle = shareMathD.anglefromLine(beginPoint, endPoint);
                        GlobalObject.wall_choosestate.transform.localPosition = new Vector3(point.x, point.y, -8);
                        // The marker is turned 90 degrees from the wall's direction angle and set
                        // at z -8 so it draws over the plan.
                        GlobalObject.wall_choosestate.transform.localEulerAngles = new Vector3(0, 0, angle + 90);
                        // Parking a marker at 10000 on each axis moves it out of view instead of
                        // disabling it, so only one of the two markers shows at a time.
                        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                    }
                    else if (hit.collider.CompareTag("Point"))
                    {
                        point = GlobalObject.points.transform.InverseTransformPoint(hit.point);
                        GlobalObject.point_choosestate.transform.localPosition = new Vector3(point.x, point.y, -8);
                        GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                    }
                    else if (hit.collider.CompareTag("Product"))
                    {
                        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                    }
                    else
                    {
                        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                    }

                }
                else
                {
                    GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                    GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                }
            }
        }
    }

    //总的保存方法 
    //当方案不存在或者是第一次保存，调用这个保存方法
    //第一次保存暂时保存序列化文件，用作实时更新信息；第二次保存将序列化文件转换成PC端数据格式
    public IEnumerator saveAsNewHouse()
    {
        //得到3dRoundCamera有关照片生成
        if (ShareMethods.currentProgramData.solutionTextures == null || ShareMethods.currentProgramData.solutionTextures.Count == 0)
        {
            // DisplayType 1 saves the default image; any other type captures the 3D view.
            if (ShareMethods.currentProgramData.DisplayType == 1)
            {
                yield return StartCoroutine(CHouse3D.cHouse3D.SaveDefImage());
            }
            else
            {
                yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
            }
        }
        else if (ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl != null && ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl.Length > 0)
        {
            string[] fileNameSplie = ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl.Split(new char[] { '/' });
            ShareMethods.currentProgramData.MainImageFullName = fileNameSplie[fileNameSplie.Length - 1];
            string[] fileNameSplieSmall = ShareMethods.currentProgramData.solutionTextures[0].SmallImageUrl.Split(new char[] { '/' });
            ShareMethods.currentProgramData.MainSmallImageFullName = fileNameSplieSmall[fileNameSplieSmall.Length - 1];
        }

        //方案文件最后保存的是户型的绘制信息和方案相关信息
        ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();

        drawRoomScript.setSaveRoomProductIDs(ShareMethods.currentProgramData);

        //将纹理渲染和地板颜色的信息保存
        ShareMethods.currentProgramData.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();
        ShareMethods.shareMethods.GetShareAIRoomData(ShareMethods.currentProgramData);
        // The LitJson round trip gives returnHouseDto as a separate object, so the product list
        // and GUID changes below leave currentProgramData unchanged.
        string jsonvalue = JsonMapper.ToJson(ShareMethods.currentProgramData);
        //将字典中的p房间和p墙  添加到planSet中  并生成一个留在客户端的json文件  用作暂时保存  不能修改currentProgramData(服务端可用数据)
        HouseLayoutSolutionDto returnHouseDto = JsonMapper.ToObject<HouseLayoutSolutionDto>(jsonvalue);
        List<ProductDtos> pros = new List<ProductDtos>();
        foreach (RoomDto roomDt in ShareMethods.currentProgramData.RoomList)
        {
            // Rooms with DeleteStatus 1 add no products; every other room adds its products to one
            // combined list.
            if (roomDt.DeleteStatus == 1)
            {
                continue;
            }
            else
            {
                List<ProductDtos> productsListt = null;
                CHouse3D.cHouse3D.GetProductAndWuCaiList(roomDt, out productsListt);
                pros.AddRange(productsListt);
            }
        }
        returnHouseDto.ProductsList = pros;
        //返回当前新生成的布局信息 
        drawRoomScript.ChangeCurDataGUID(returnHouseDto, true);
        returnHouseDto.originalGUID = ShareMethods.currentProgramData.gUID;
        string returnJson = JsonMapper.ToJson(returnHouseDto);
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            string path = ShareMethods.ReturnChoosePath("JSONDATA.txt", string.Empty).Replace(@"file://", string.Empty);
            ShareMethods.CreateU3dLogFile(path, returnJson, 0);
        }
        //将保存的布局信息返回到服务器上
        CUserInterface.fnReturnSaveAsNewHousetoIOS(returnJson);
    }
}
