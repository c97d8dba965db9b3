using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CHouse3D 的另一部分: 单例、3D 墙/地面/天花父物体列表、手势用到的状态, 以及 3D 户型、截图、物料清单等.
/// Apart from the singleton and the state, these carry their signatures only (issue 12: 3D view, furniture, finishes).
/// </summary>
public partial class CHouse3D : MonoBehaviour
{
	public static CHouse3D cHouse3D;

	public static List<GameObject> all3DWallParent = new List<GameObject>();
	public static List<GameObject> all3DFloorParent = new List<GameObject>();
	public static List<GameObject> all3DCeilingParent = new List<GameObject>();
	public static List<FurnitureInfo3D> FurnitureInfoList = new List<FurnitureInfo3D>();

	//设置云渲染灯光中
	public bool isSetCloudLight = false;
	//云渲染状态
	public bool cloudRenderStatus = false;
	//开始画波打线
	public bool isBeginDrawBoDaXian = false;
	//设置全景相机中
	public bool isSetQuanJingCamera = false;
	//上一次是长按
	public bool curIsLongPress = false;
	//点击选中的灯
	[HideInInspector]
	public GameObject curTapOneSelectLight;
	//当前选中的产品
	[HideInInspector]
	public GameObject currentChooseProduct;
	//已检测过的墙
	public string alreadydetectionwall = string.Empty;

	void Awake()
	{
		cHouse3D = this;
	}

	private void myTapTwoAction()
	{
	}

	public void clearTapOneSelectLight()
	{
		curTapOneSelectLight = null;
	}

	public void CreateBoDaXianDto(Vector3 point, bool isBegin)
	{
	}

	public void Create3DWall(RoomWallDto wall, List<Vector2> wallVertex, List<Vector2> frontVertex, List<Vector2> behindVertex, bool isChange)
	{
	}

	public void Create3DCeilAndFloor(RoomDto room, bool isDiBan)
	{
	}

	public void GetDoorWinListByWall(RoomWallDto wall, out List<MyDoorWinInWall> doorWinList, bool isFront)
	{
		doorWinList = new List<MyDoorWinInWall>();
	}

	public void CreateWinAndDoorWallMesh(RoomWallDto wall)
	{
	}

	public void RefulshWall(bool isAll)
	{
	}

	public void CancelDragEnabled_True()
	{
	}

	public void InitAllClearedDicAndList()
	{
	}

	public void ChangeNvironmentLight(float lightValue)
	{
	}

	public void ModificationCustomImageData(Params par, GameObject customImageObj)
	{
	}

	//方案默认主图
	public IEnumerator SaveDefImage()
	{
		yield break;
	}

	//截取方案主图
	public IEnumerator CutImage(bool isMainImage)
	{
		yield break;
	}

	/// <summary>
	/// 房间的产品与物料(波打线、腰线、柱子饰品等)清单; empty here (issue 12).
	/// </summary>
	public void GetProductAndWuCaiList(RoomDto room, out List<ProductDtos> products)
	{
		products = new List<ProductDtos>();
	}
}
