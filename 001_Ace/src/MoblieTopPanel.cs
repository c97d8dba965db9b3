/*
 * Builds a mobile top toolbar from one button template and changes which buttons are visible for
 * the current editing context. Awake creates every button once, stores each in list, wires a few
 * click handlers and shows the 2D set. Each Enter method clears the bar by hiding and detaching
 * every button, then shows a subset by reattaching it under parent, so the order of the
 * VisibleView calls sets the sibling order. The 2D/3D button flips this panel's is3D flag and
 * rebuilds the default set, while the group menus read ShareMethods.is3D instead. TopButton
 * supplies the extension that loads a button's sprite from Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoblieTopPanel : MonoBehaviour
{
    /// <summary>
    /// 后退
    /// </summary>
    private Button backBtn;
    /// <summary>
    /// 后退
    /// </summary>
    private Button btnRetreat;
    /// <summary>
    /// 前进
    /// </summary>
    private Button btnAdvance;
    /// <summary>
    /// 画墙
    /// </summary>
    private Button btnDrawWall;
    /// <summary>
    /// 效果图
    /// </summary>
    private Button btnEffectPicture;
    /// <summary>
    /// 保存
    /// </summary>
    private Button btnSave;
    /// <summary>
    /// 工具
    /// </summary>
    private Button btnUtils;
    /// <summary>
    /// 3d或2d
    /// </summary>
    private Button btn2DOr3D;
    /// <summary>
    /// 云渲染
    /// </summary>
    private Button btnRender;
    /// <summary>
    /// 复制
    /// </summary>
    private Button btnCopy;
    /// <summary>
    /// 尺寸
    /// </summary>
    private Button btnSize;
    /// <summary>
    /// 旋转
    /// </summary>
    private Button btnRotate;
    /// <summary>
    /// 镜像
    /// </summary>
    private Button btnMirroring;
    /// <summary>
    /// 微调
    /// </summary>
    private Button btnFine;
    /// <summary>
    /// 删除
    /// </summary>
    private Button btnDelete;
    /// <summary>
    /// 收藏
    /// </summary>
    private Button btnCollect;
    /// <summary>
    /// 摆椅子
    /// </summary>
    private Button btnStoodChair;
    /// <summary>
    /// 换色
    /// </summary>
    private Button btnChangeColor;
    /// <summary>
    /// 解组
    /// </summary>
    private Button btnUngroup;
    /// <summary>
    /// 环绕
    /// </summary>
    private Button btnAround;
    /// <summary>
    /// 充满顶
    /// </summary>
    private Button btnFullTop;
    /// <summary>
    /// 层高
    /// </summary>
    private Button btnStoreyHeight;
    /// <summary>
    /// 功能
    /// </summary>
    private Button btnFunction;
    /// <summary>
    /// 风格
    /// </summary>
    private Button btnStyle;
    /// <summary>
    /// 根节点Parent
    /// </summary>
    public Transform parent;
    /// <summary>
    /// 按钮模板，实例化后生成各个按钮
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// 所有的按钮都存储到这个列表
    /// </summary>
    private List<Button> list = new List<Button>();
    /// <summary>
    /// 放置到外部容器的按钮
    /// </summary>
    private List<GameObject> tempGame;
    /// <summary>
    /// 判断当前场景是3d还是2d
    /// </summary>
    private bool is3D;
    private void Awake()
    {
        // The template is hidden before cloning, so clones start inactive and GetButtonView
        // activates each one itself.
        prefab.gameObject.SetActive(false);
        // The buttons must exist before setClickListener and Enter2DOr3D run, because both
        // dereference the button fields.
        InitButtonView();
        setClickListener();
        //默认2D模式
        Enter2DOr3D();
    }
    public void Update()
    {

    }

    /// <summary>
    /// 初始化所有的按钮.
    /// </summary>
    private void InitButtonView()
    {
        // Every call passes null for the image, so each button gets the default sprite. Creation
        // order sets the sibling order only until the first ClearAllView.
        btnRetreat = GetButtonView(null, "后退");
        btnAdvance = GetButtonView(null, "前进");
        btnDrawWall = GetButtonView(null, "画墙");
        btnEffectPicture = GetButtonView(null, "效果图");
        btnSave = GetButtonView(null, "保存");
        btnUtils = GetButtonView(null, "工具");
        btn2DOr3D = GetButtonView(null, "3D");
        btnRender = GetButtonView(null, "云渲染");
        btnCopy = GetButtonView(null, "复制");
        btnSize = GetButtonView(null, "尺寸");
        btnRotate = GetButtonView(null, "旋转");
        btnMirroring = GetButtonView(null, "镜像");
        btnFine = GetButtonView(null, "微调");
        btnDelete = GetButtonView(null, "删除");
        btnCollect = GetButtonView(null, "收藏");
        btnStoodChair = GetButtonView(null, "摆椅子");
        btnChangeColor = GetButtonView(null, "换色");
        btnUngroup = GetButtonView(null, "解组");
        btnAround = GetButtonView(null, "环绕");
        btnFullTop = GetButtonView(null, "充满顶");
        btnStoreyHeight = GetButtonView(null, "层高");
        btnFunction = GetButtonView(null, "功能");
        btnStyle = GetButtonView(null, "风格");
    }

    /// <summary>
    /// 2D模式或是3D模式加载的按钮
    /// </summary>
    public void Enter2DOr3D()
    {
        General();
        ClearAllView();
        // is3D starts false, so the first call from Awake shows the 2D set: retreat, advance, draw
        // wall, effect picture, save, tools and the 2D/3D button. The 3D set replaces the first
        // three with cloud render.
        if (!is3D)
        {
            VisibleView(btnRetreat);
            VisibleView(btnAdvance);
            VisibleView(btnDrawWall);
            VisibleView(btnEffectPicture);
            VisibleView(btnSave);
            VisibleView(btnUtils);
            VisibleView(btn2DOr3D);
        }
        else
        {
            VisibleView(btnRender);
            VisibleView(btnEffectPicture);
            VisibleView(btnSave);
            VisibleView(btnUtils);
            VisibleView(btn2DOr3D);
        }
    }

    /// <summary>
    /// 家具
    /// </summary>
    public void EnterFurnitureSettings(bool isCanChangeColor, bool isFavorite, bool isTable)
    {
        General();
        ClearAllView();
        // With isTable true and isCanChangeColor false, eight buttons show: chair, copy, size,
        // collect, rotate, mirror, fine-tune and delete.
        if (isTable)
            VisibleView(btnStoodChair);
        VisibleView(btnCopy);
        VisibleView(btnSize);
        VisibleView(btnCollect);
        if (isCanChangeColor)
            VisibleView(btnChangeColor);
        VisibleView(btnRotate);
        VisibleView(btnMirroring);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 选中组合（3D）
    /// </summary>
    public void EnterGroupMenuSettings(bool isFavorite)
    {

        General();
        ClearAllView();
        // This reads ShareMethods.is3D, not this panel's is3D field, so ungroup shows only while
        // that shared flag is false.
        if (!ShareMethods.is3D)
            VisibleView(btnUngroup);
        VisibleView(btnRotate);
        VisibleView(btnFine);
        VisibleView(btnCopy);
        VisibleView(btnMirroring);
        VisibleView(btnCollect);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 选中绕点组合
    /// </summary>
    public void EnterAroundGroupMenuSettings()
    {
        General();
        ClearAllView();
        // Follows the same rule as EnterGroupMenuSettings, with the around button in place of
        // rotate.
        if (!ShareMethods.is3D)
            VisibleView(btnUngroup);
        VisibleView(btnAround);
        VisibleView(btnFine);
        VisibleView(btnCopy);
        VisibleView(btnMirroring);
        VisibleView(btnCollect);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 灯光目录
    /// </summary>
    public void EnterCeilingLightSettings(bool isCanChangeColor, bool isFavorite)
    {
        // Compared with furniture, ceiling lights leave out copy, mirror and the chair button.
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        if (isCanChangeColor)
            VisibleView(btnChangeColor);
        VisibleView(btnRotate);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 纯3D墙体
    /// </summary>
    public void EnterBoxSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 素材目录
    /// </summary>
    public void EnterSuCaiSettings(bool isCanChangeColor, bool isFavorite, bool isTable)
    {
        // Shows the same buttons in the same order as EnterFurnitureSettings.
        General();
        ClearAllView();
        if (isTable)
            VisibleView(btnStoodChair);
        VisibleView(btnCopy);
        VisibleView(btnSize);
        VisibleView(btnCollect);
        if (isCanChangeColor)
            VisibleView(btnChangeColor);
        VisibleView(btnRotate);
        VisibleView(btnMirroring);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 门窗
    /// </summary>
    public void EnterWindowAndDoorSettings(bool isFavorite)
    {
        // Windows and doors get size, collect, mirror and delete, but no rotate or fine-tune.
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        VisibleView(btnMirroring);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 提交线和顶角线
    /// </summary>
    public void enterTiJiaoXianAndDingJiaoXianSettings(bool isFavorite)
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 波打线
    /// </summary>
    public void EnterBoDaXianSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 波打线画线中
    /// </summary>
    public void EnterBoDaXianStartSettings()
    {
    }

    public void EnterHandBoDaXian()
    {
    }

    public void EnterHandBoDaXianComplete()
    {
    }

    /// <summary>
    /// 模型雕花反光
    /// </summary>
    public void EnterSculptureSettings()
    {
        General();
        ClearAllView();
        // Size and delete are passed in one params call, which gives the same order as two
        // separate calls.
        VisibleView(btnSize, btnDelete);
    }


    /// <summary>
    /// 腰线
    /// </summary>
    private void EnterYaoXianSettings(bool isUseAllRoom, bool isFavorite)
    {
    }

    /// <summary>
    /// 次梁
    /// </summary>
    private void EnterCiZhuanViewSettings(bool isFavorite)
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        VisibleView(btnRotate);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 墙饰
    /// </summary>
    public void EnterWallDecorSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnMirroring);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 天花对象
    /// </summary>
    public void EnterCeilingSettings()
    {
        // Full-top is shown first, so it sits before size in the bar.
        General();
        ClearAllView();
        VisibleView(btnFullTop);
        VisibleView(btnSize);
        VisibleView(btnFine);
        VisibleView(btnRotate);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// 尺寸标注
    /// </summary>
    public void EnterEditSizeSettings()
    {
    }

    /// <summary>
    /// 房间
    /// </summary>
    public void EnterRoomSettings()
    {
        // Apart from the default sets, room selection is the only context that shows the 2D/3D
        // button.
        General();
        ClearAllView();
        VisibleView(btnStoreyHeight);
        VisibleView(btnFunction);
        VisibleView(btnStyle);
        VisibleView(btnDelete);
        VisibleView(btn2DOr3D);
    }

    /// <summary>
    /// 灯光或世界 空间的设置
    /// </summary>
    /// <param name="title">title是标明这个属性的类型</param>
    public void EnterLightOrWorldSettings(string title)
    {
    }


    /// <summary>
    /// 灯光是否打开面板 灯光改变面板
    /// </summary>
    public void EnterCloseLight()
    {

    }

    public void EnterLightSettings()
    {

    }

    /// <summary>
    /// 环境控制
    /// </summary>
    public void EnterSunSettings()
    {
    }


    /// <summary>
    /// 选中天花菜单
    /// </summary>
    public void EnterPaintingCeilingSettings()
    {

    }

    /// <summary>
    /// 编组
    /// </summary>
    public void EnterGroupSettings()
    {

    }


    /// <summary>
    /// 选中功能
    /// </summary>
    public void EnterFunctionSettings()
    {
    }


    /// <summary>
    /// 选中风格
    /// </summary>
    public void EnterStyleSettings()
    {

    }

    /// <summary>
    /// 户型判定点击遮罩层弹出
    /// </summary>
    public void EnterOverlapSettings()
    {

    }



    /// <summary>
    /// 移除VIEW
    /// </summary>
    public void ClearAllView()
    {
        // Detaching with SetParent(null) removes each button from parent, so later VisibleView
        // calls append in their own order instead of keeping old positions.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(false);
            list[i].gameObject.transform.SetParent(null);
        }
    }

    /// <summary>
    /// 显示VIEW
    /// </summary>
    public void VisibleView(params Button[] obj)
    {
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(true);
            // SetParent keeps the world transform by default, which changes localScale under a
            // scaled parent, and resetting it to one afterwards undoes that.
            obj[i].gameObject.transform.SetParent(parent);
            //防止修改尺寸
            obj[i].gameObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 关闭VIEW
    /// </summary>
    public void GoneView(params Button[] obj)
    {
        // Hides and detaches only the given buttons and leaves the rest of the bar in place.
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(false);
            obj[i].gameObject.transform.SetParent(null);
        }
    }


    /// <summary>
    /// 恢复默认状态
    /// </summary>
    private void General()
    {
    }

    /// <summary>
    /// 创建Button
    /// </summary>
    private Button GetButtonView(string buttonImg, string buttonText)
    {
        // Each clone is added to list so ClearAllView can reach it, and the label goes to the
        // first Text found in the clone or its children.
        Button view = Instantiate(prefab).GetComponent<Button>();
        // A null or empty image name falls back to the default sprite name.
        view.setImg(string.IsNullOrEmpty(buttonImg) ? "sheji-3D@2x" : buttonImg);
        view.GetComponentInChildren<Text>().text = buttonText;
        view.gameObject.transform.SetParent(parent);
        view.gameObject.SetActive(true);
        list.Add(view);
        return view;
    }

    /// <summary>
    /// 设置按钮点击事件
    /// </summary>
    private void setClickListener()
    {
        // Only the draw-wall, copy and 2D/3D buttons get listeners here; the rest do nothing when
        // clicked.
        btnDrawWall.onClick.AddListener(MobileToUnity.DrawHouse);
        btn2DOr3D.onClick.AddListener(Switch2DOr3D);
        btnCopy.onClick.AddListener(() =>
        {
            if (ShareMethods.is3D)
            {
            }
        });
    }

    /// <summary>
    /// Flips is3D and rebuilds the default bar. Pressing it in 2D shows the 3D set with cloud
    /// render first.
    /// </summary>
    private void Switch2DOr3D()
    {
        if (is3D)
        {
            is3D = false;
            Enter2DOr3D();
        }
        else
        {
            is3D = true;
            Enter2DOr3D();
        }
    }
}

public static class TopButton
{
    /// <summary>
    /// Extension method called as button.setImg(name). It assigns the sprite that Resources.Load
    /// finds under that path to the button's Image, and Resources.Load gives null when no sprite
    /// matches.
    /// </summary>
    public static void setImg(this Button button, string imagePath)
    {
        button.GetComponent<Image>().sprite = LoadSprite(imagePath);
    }

    private static Sprite LoadSprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
