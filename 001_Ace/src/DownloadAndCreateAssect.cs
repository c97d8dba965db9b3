/*
 * Builds the scene objects for a plan's products and finishes. In 2D it makes one textured,
 * clickable box under the house anchor for each product and each door, window or hole. In 3D it
 * makes one box per product or wall opening, with an empty "model" child and a collider sized from
 * its real size. It also puts product images on walls, floors and ceilings, and builds floor
 * border strips and wall waist lines. The 2D and 3D builders both go through AddInfo, which
 * attaches FurnitureInfo3D and starts the image wait in DownloadManage. Each new 3D product box
 * calls ProductLoaded, which shrinks DownloadManage.TotalProduct until the loading prompt can
 * close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 产品加载: 2D/3D 的加载框(产品、门窗垭口、墙面、地面、天花、硅藻泥), 波打线与腰线物体.
/// 2D: 产品与门窗在户型锚点(GlobalObject.houseAnchor)下各得一个以自身 gUID 命名的物体(产品 z -6, 门窗 z -16),
/// 带 FurnitureInfo3D、与尺寸相同的 UITexture(产品的平面图, 取到前为空白) 和 BoxCollider; 物体直接是加载完成的样子(没有 "Cube" 子物体).
/// </summary>
public class DownloadAndCreateAssect : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other classes reach this component only through this field, so it is null
	/// until the object has woken.
	/// </summary>
	public static DownloadAndCreateAssect downloadAndCreateAssect;

	//等待加载的产品(gUID -> 加载框)
	public Dictionary<string, GameObject> waitingLoadDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Keyed by gUID; LoadingBoxDicExtensions.Destroy takes an entry out of one of these
	/// dictionaries and destroys its object if it has one.
	/// </summary>
	public Dictionary<string, GameObject> _2DLoadingBoxDic = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> _3DLoadingBoxDic = new Dictionary<string, GameObject>();
	//是否正在读取方案
	public bool isNewAndProgram = false;
	//当前选中的加载框名称
	public string currentChooseBox = string.Empty;
	public List<RoomProductDto> allWallGuiZaoNiChanPin = new List<RoomProductDto>();

	void Awake()
	{
		downloadAndCreateAssect = this;
	}

	#region 2D
	/// <summary>
	/// 2D 产品: coordinate "x_y" 为锚点下的位置, angle 为绕 z 的角度, realSize "长_宽_高"(毫米)除以 furnitureScale 为平面尺寸.
	/// The last flag of the callers is not read here.
	/// </summary>
	public void CreateProLoadingBoxIn2D(RoomProductDto proDto, Products pro, bool isLoad = true)
	{
		// coordinate needs at least two '_' parts and realSize at least two, or the indexing
		// throws; float.Parse also throws on text that is not a number.
		string[] coors = proDto.coordinate.Split('_');
		string[] sizes = proDto.realSize.Split('_');
		Vector2 pos = new Vector2(float.Parse(coors[0]), float.Parse(coors[1]));
		// Abs keeps the box size positive even if a size is stored negative; for example, realSize
		// "2000_900_750" gives a box 2000/furnitureScale by 900/furnitureScale, and the height is
		// not used in 2D.
		GameObject box = Create2DBox(proDto.gUID, "Furniture", pos, (float)proDto.angle,
			Mathf.Abs(float.Parse(sizes[0])) / ShareMethods.furnitureScale, Mathf.Abs(float.Parse(sizes[1])) / ShareMethods.furnitureScale);
		AddInfo(box, proDto.gUID, 0, pro);
	}

	/// <summary>
	/// 2D 门/窗/垭口(产品): 三个中只有一个不为空.
	/// </summary>
	public void CreateDoorWinLoadingBoxIn2D(RoomWallDoorDto door, RoomWallWindowDto win, RoomWallHoleDto hole, Products pro)
	{
		// If more than one is given, the door is used first, then the window, then the hole.
		if (door != null)
		{
			// GetWallDataByGUID may give null for an unknown wall; CreateDoorWin2D then returns
			// without building anything.
			CreateDoorWin2D(ShareMethods.GetWallDataByGUID(door.wallGUID), door.gUID, door.distanceFromStart, door.realSize, "Door", 1, pro);
		}
		else if (win != null)
		{
			CreateDoorWin2D(ShareMethods.GetWallDataByGUID(win.wallGUID), win.gUID, win.distanceFromStart, win.realSize, "Window", 2, pro);
		}
		else if (hole != null)
		{
			CreateDoorWin2D(ShareMethods.GetWallDataByGUID(hole.wallGUID), hole.gUID, hole.distanceFromStart, hole.realSize, "Hole", 3, pro);
		}
	}

	/// <summary>
	/// 2D 默认门窗(扫描数据或默认户型): 门或窗中只有一个不为空.
	/// </summary>
	public void createDoorWin2DGObjByScaningData(RoomWallDto wall, RoomWallDoorDto door, RoomWallWindowDto win)
	{
		if (door != null)
		{
			// With no product, the box keeps the blank texture, no image is fetched and myProSort
			// is left unset.
			CreateDoorWin2D(wall, door.gUID, door.distanceFromStart, door.realSize, "2DDefaultDoorTag", 1, null);
		}
		else if (win != null)
		{
			CreateDoorWin2D(wall, win.gUID, win.distanceFromStart, win.realSize, "2DDefaultWinTag", 2, null);
		}
	}

	//门窗中心在墙上离起点 distanceFromStart 处, 方向同墙, 宽为墙厚
	void CreateDoorWin2D(RoomWallDto wall, string guid, double distanceFromStart, string realSize, string tag, int myType, Products pro)
	{
		// The wall or either of its end points may be missing; then nothing is built and the
		// caller is not told.
		if (wall == null)
		{
			return;
		}
		RoomPointDto bp;
		RoomPointDto ep;
		ShareMethods.GetWallBeginAndEndPoint(wall, out bp, out ep);
		if (bp == null || ep == null)
		{
			return;
		}
		Vector2 b = new Vector2((float)bp.x, (float)bp.y);
		Vector2 e = new Vector2((float)ep.x, (float)ep.y);
		// MoveTowards never goes past e, so on a wall from (0,0) to (300,0) a distanceFromStart of
		// 450 places the centre at (300,0).
		Vector2 pos = Vector2.MoveTowards(b, e, (float)distanceFromStart);
		// Gives the wall direction in degrees; a wall from (0,0) to (0,100) gives 90.
		float angle = Mathf.Atan2(e.y - b.y, e.x - b.x) / Mathf.Deg2Rad;
		string[] sizes = realSize.Split('_');
		// The length along the wall is divided by furnitureScale, but the across size is the wall
		// thickness taken as it is.
		GameObject box = Create2DBox(guid, tag, pos, angle, Mathf.Abs(float.Parse(sizes[0])) / ShareMethods.furnitureScale, (float)wall.thickness);
		// 门窗在墙的点选框(BOX, z -15)之前, 点在门窗上选中的是门窗
		box.transform.localPosition = new Vector3(pos.x, pos.y, -16f);
		// The 2D object of a door gets myType 1, a window 2 and a hole 3; products get 0.
		AddInfo(box, guid, myType, pro);
	}

	/// <summary>
	/// The object is named by its gUID, so lookups by name find it. The texture size is rounded to
	/// whole pixels while the collider keeps the exact size; a length of 45.6 gives a texture 46
	/// wide and a collider 45.6 wide.
	/// </summary>
	GameObject Create2DBox(string guid, string tag, Vector2 pos, float angle, float length, float width)
	{
		GameObject box = new GameObject(guid);
		box.tag = tag;
		box.transform.parent = GlobalObject.houseAnchor.transform;
		box.transform.localPosition = new Vector3(pos.x, pos.y, -6f);
		box.transform.localEulerAngles = new Vector3(0f, 0f, angle);
		box.transform.localScale = Vector3.one;
		UITexture tex = box.AddComponent<UITexture>();
		tex.width = (int)Mathf.Round(length);
		tex.height = (int)Mathf.Round(width);
		box.AddComponent<BoxCollider>().size = new Vector3(length, width, 1f);
		//产品的长宽标注(DrawRoomScript.SetSingleFurnitureSize), 开始不显示
		if (tag == "Furniture")
		{
			foreach (string label in new[] { "leftLabel", "bottomLabel" })
			{
				GameObject go = new GameObject(label, typeof(UILabel));
				go.transform.SetParent(box.transform, false);
				go.SetActive(false);
			}
		}
		return box;
	}

	/// <summary>
	/// 3D boxes have no UITexture, so for them only the info is added and no image is requested.
	/// </summary>
	void AddInfo(GameObject box, string guid, int myType, Products pro)
	{
		//2D 的图: 取到产品的图前(或没有时)为空白
		UITexture tex = box.GetComponent<UITexture>();
		if (tex != null)
		{
			tex.mainTexture = DownloadManage.BlankTexture;
			if (pro != null)
			{
				// The lambda checks tex again because the box may be destroyed before the image
				// arrives. The coroutine runs on this component.
				StartCoroutine(DownloadManage.downloadManage.WaitButtonImage(pro, texture => { if (tex != null) tex.mainTexture = texture; }));
			}
		}
		// furniture points back to the box itself, so code that holds only the info can reach the
		// object.
		FurnitureInfo3D info = box.AddComponent<FurnitureInfo3D>();
		info.myProGUID = guid;
		info.myType = myType;
		info.furniture = box;
		info.dtoParms = pro;
		if (pro != null)
		{
			info.myProSort = pro.proSort;
		}
	}

	/// <summary>
	/// 2D 地面贴图
	/// </summary>
	public void CreateFloorLoadingBoxIn2D(RoomDto room, Products pro)
	{
		// Nothing happens when the room has no 2D floor object or no product is given.
		GameObject floor = ShareMethods.GetFloorGObj(room.gUID);
		if (floor != null && pro != null)
		{
			StartCoroutine(DownloadManage.downloadManage.WaitButtonImage(pro, texture => SetTexture(floor, texture)));
		}
	}

	/// <summary>
	/// 2D 门窗洞的平面图按尺寸: 长(沿墙)、宽(毫米)
	/// </summary>
	public void Set2DPlanDoorWindowHoleTopImage(GameObject obj2D, int categoryID, int length, int width)
	{
		// obj2D must carry the UITexture and BoxCollider that Create2DBox adds. Both sizes are
		// divided by furnitureScale, and the texture is rounded while the collider is not.
		UITexture tex = obj2D.GetComponent<UITexture>();
		float x = Mathf.Abs(length) / ShareMethods.furnitureScale;
		float y = Mathf.Abs(width) / ShareMethods.furnitureScale;
		tex.width = (int)Mathf.Round(x);
		tex.height = (int)Mathf.Round(y);
		obj2D.GetComponent<BoxCollider>().size = new Vector3(x, y, 1f);
	}
	#endregion

	#region 3D
	/// <summary>
	/// 3D 产品: 家具层(GlobalObject.furniturePanel)下以 gUID 命名的物体(tag Furniture), 位置为 2D 坐标与离地高度除以 exceptNum(户型 y 为 3D z).
	/// 模型文件不在本机, 物体下的 "model"(child(0), tag Furniture)为空白的占位: 它绕 y 转 -angle, 带 realSize(毫米)尺寸的 BoxCollider, 底面在地上.
	/// </summary>
	public void CreateProLoadingBoxIn3D(RoomProductDto proDto, Products pro)
	{
		// Returns early when a box with this gUID already exists, so building 3D again makes no
		// duplicate; ProductLoaded is then not reported a second time.
		if (ShareMethods.GetProduct3DGObj(proDto.gUID) != null)
		{
			return;
		}
		string[] coors = proDto.coordinate.Split('_');
		GameObject box = new GameObject(proDto.gUID);
		box.tag = "Furniture";
		//组合中的产品在组合的节点下(坐标相对组合)
		HouseGroupProduct group, level1Group;
		ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(proDto.gUID, out group, out level1Group);
		// The group's node is created on demand, because the parent lookup in the next step relies
		// on it existing.
		if (group != null && ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID) == null)
		{
			ShareMethods.shareMethods.addGroupParentNodeIn3D(group);
		}
		box.transform.parent = group != null ? ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID).transform : GlobalObject.furniturePanel.transform;
		// Plan x becomes 3D x, marginFloor becomes height and plan y becomes 3D z, each divided by
		// exceptNum; the coordinate is relative to the group node when there is one.
		box.transform.localPosition = new Vector3(float.Parse(coors[0]) / ShareMethods.exceptNum, (float)proDto.marginFloor / ShareMethods.exceptNum, float.Parse(coors[1]) / ShareMethods.exceptNum);
		box.transform.localEulerAngles = Vector3.zero;
		box.transform.localScale = Vector3.one;
		GameObject model = new GameObject("model");
		model.tag = "Furniture";
		model.transform.SetParent(box.transform, false);
		// The turn is put on the model child and not on the box, so the box itself keeps zero
		// rotation.
		model.transform.localEulerAngles = new Vector3(0f, -(float)proDto.angle, 0f);
		Vector3 size = Size3D(proDto.realSize);
		BoxCollider collider = model.AddComponent<BoxCollider>();
		collider.size = size;
		// Lifting the centre by half the height puts the collider's bottom face at the box origin,
		// which is the floor height.
		collider.center = new Vector3(0f, size.y / 2f, 0f);
		AddInfo(box, proDto.gUID, 0, pro);
		// Registers the box in CHouse3D.FurnitureInfoList before reporting it loaded.
		CHouse3D.FurnitureInfoList.Add(box.GetComponent<FurnitureInfo3D>());
		DownloadManage.downloadManage.ProductLoaded(proDto.gUID);
		if (!string.IsNullOrEmpty(proDto.FlipStatus))
		{
			// The mirror is applied after the box is registered, using the stored FlipStatus as it
			// stands.
			ChangeProduct.Instance.MirrorOverturn(proDto.FlipStatus, box, true, false);
		}
	}

	//"长_宽_高"(毫米)的米数: x 长, y 高, z 宽
	static Vector3 Size3D(string realSize)
	{
		// "2000_900_750" gives x = 2000/scale, y = 750/scale and z = 900/scale; with only two
		// parts the height is 0. At least two parts are required.
		string[] s = realSize.Split('_');
		float scale = ShareMethods.furnitureScale * ShareMethods.exceptNum;
		return new Vector3(Mathf.Abs(float.Parse(s[0])) / scale, s.Length > 2 ? Mathf.Abs(float.Parse(s[2])) / scale : 0f, Mathf.Abs(float.Parse(s[1])) / scale);
	}

	/// <summary>
	/// This coroutine finishes on its first step; for a door or window it reports pro.ID to
	/// ProductLoaded, while the product path reports the gUID.
	/// </summary>
	public IEnumerator CreateDoorWinBoxIn3D(RoomWallDoorDto door, RoomWallWindowDto win, Products pro)
	{
		if (door != null)
		{
			CreateDoorWin3D(door.wallGUID, door.gUID, door.distanceFromStart, door.marginFloor, door.realSize, door.originalSize, "Door", 1, pro);
		}
		else if (win != null)
		{
			CreateDoorWin3D(win.wallGUID, win.gUID, win.distanceFromStart, win.marginFloor, win.realSize, win.originalSize, "Window", 2, pro);
		}
		if (pro != null)
		{
			DownloadManage.downloadManage.ProductLoaded(pro.ID);
		}
		yield break;
	}

	/// <summary>
	/// Unlike doors and windows, a hole never calls ProductLoaded.
	/// </summary>
	public IEnumerator CreateHoleLoadingBoxIn3D(RoomWallHoleDto hole, Products pro)
	{
		CreateDoorWin3D(hole.wallGUID, hole.gUID, hole.distanceFromStart, hole.marginFloor, hole.realSize, hole.originalSize, "Hole", 3, pro);
		yield break;
	}

	/// <summary>
	/// 3D 门窗洞: 3D 墙下名为 gUID_3D 的物体, 中心在墙上离起点 distanceFromStart 处, 离地 marginFloor; 碰撞体为原尺寸(originalSize,
	/// 没有时为 realSize), 比墙厚 2 厘米, 点得到; 缩放为 realSize / originalSize(同撤销改尺寸). 已有的(再进3D)跟着墙与尺寸重放.
	/// </summary>
	void CreateDoorWin3D(string wallGUID, string guid, double distanceFromStart, double marginFloor, string realSize, string originalSize, string tag, int myType, Products pro)
	{
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
		GameObject wall3D = ShareMethods.GetWall3DGObj(wall);
		if (wall == null || wall3D == null)
		{
			return;
		}
		// An existing opening is reused. Only a new one gets a collider and info, but both new and
		// existing ones are placed again below.
		GameObject box = ShareMethods.GetWinAndDoor3DGObj(guid);
		if (box == null)
		{
			// The "_3D" suffix keeps this name apart from the 2D object, which carries the bare
			// gUID.
			box = new GameObject(guid + "_3D");
			box.tag = tag;
			Vector3 size = Size3D(string.IsNullOrEmpty(originalSize) ? realSize : originalSize);
			BoxCollider collider = box.AddComponent<BoxCollider>();
			collider.size = new Vector3(size.x, size.y, (float)wall.thickness / ShareMethods.exceptNum + 0.02f);
			collider.center = new Vector3(0f, size.y / 2f, 0f);
			// Gives an empty "model" child, matching the structure of product boxes.
			new GameObject("model").transform.SetParent(box.transform, false);
			AddInfo(box, guid, myType, pro);
			CHouse3D.FurnitureInfoList.Add(box.GetComponent<FurnitureInfo3D>());
		}
		Vector2 b = wall.MyBPV2();
		Vector2 e = wall.MyEPV2();
		Vector2 pos = Vector2.MoveTowards(b, e, (float)distanceFromStart);
		box.transform.parent = wall3D.transform;
		box.transform.localPosition = CHouse3D.To3D(pos, (float)marginFloor / ShareMethods.exceptNum);
		// The angle is negated because plan y becomes 3D z, which makes a y-rotation turn the
		// other way.
		box.transform.localEulerAngles = new Vector3(0f, -Mathf.Atan2(e.y - b.y, e.x - b.x) / Mathf.Deg2Rad, 0f);
		SetDoorWinScale(box, realSize);
		// The wall mesh is rebuilt after every placement, including when an existing box is placed
		// again.
		CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
	}

	/// <summary>3D 门窗洞的缩放: 宽、高为 realSize 比碰撞体(原尺寸), 镜像(x 的正负)与厚不变</summary>
	public static void SetDoorWinScale(GameObject box, string realSize)
	{
		// If the collider is 0.9 wide and the real width is 1.2, the x scale becomes 1.333; if the
		// old x scale was negative, it becomes -1.333. Scale z is left as it was.
		Vector3 real = Size3D(realSize), size = box.GetComponent<BoxCollider>().size, s = box.transform.localScale;
		box.transform.localScale = new Vector3((s.x < 0f ? -1f : 1f) * real.x / size.x, real.y / size.y, s.z);
	}

	/// <summary>
	/// 硅藻泥产品(同一产品的几处): 各建一个 3D 产品, 按它的层离墙(ShareMethods.setGuiZaoNiLocalPositionByWallGUID)
	/// </summary>
	public IEnumerator CreateGuiZaoNiProLoadingBox(List<RoomProductDto> proDtos, Products pro)
	{
		// Each entry gets its own box; setGuiZaoNiLocalPositionByWallGUID runs after creation
		// because it moves that box.
		foreach (RoomProductDto proDto in proDtos)
		{
			CreateProLoadingBoxIn3D(proDto, pro);
			ShareMethods.shareMethods.setGuiZaoNiLocalPositionByWallGUID(null, proDto);
		}
		yield break;
	}

	/// <summary>
	/// 墙面贴图: 等产品的图(DownloadManage.downloadButtonImageUrl 取的)到了贴到墙面上(颜色回到白色)
	/// </summary>
	public IEnumerator CreateWallLoadingBox(GameObject wallMesh, Products pro, RoomWallDto wall, int type)
	{
		// Missing mesh or product ends the coroutine at once; otherwise the caller can wait on it
		// until the texture is applied.
		if (wallMesh == null || pro == null)
		{
			yield break;
		}
		yield return StartCoroutine(DownloadManage.downloadManage.WaitButtonImage(pro, texture => SetTexture(wallMesh, texture)));
	}

	/// <summary>
	/// Renderer.material gives this renderer its own copy, so other objects that share the material
	/// keep their look; the white colour keeps the texture untinted.
	/// </summary>
	static void SetTexture(GameObject obj, Texture2D texture)
	{
		if (obj != null)
		{
			Material material = obj.GetComponent<Renderer>().material;
			material.mainTexture = texture;
			material.color = Color.white;
		}
	}

	/// <summary>
	/// 天花贴图(pro 为空时为房间的天花产品)
	/// </summary>
	public IEnumerator CreateCellingLoadingBox(RoomDto room, Products pro)
	{
		// Falls back to the product stored in the room's ceilingTextureID when no product is
		// passed.
		pro = pro ?? CSencesController.Instance.fnGetProducts(room.ceilingTextureID);
		GameObject ceil, floor;
		ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil, out floor);
		if (pro == null || ceil == null)
		{
			yield break;
		}
		yield return StartCoroutine(DownloadManage.downloadManage.WaitButtonImage(pro, texture => SetTexture(ceil, texture)));
	}

	/// <summary>
	/// 3D 地面贴图
	/// </summary>
	public IEnumerator CreateFloorLoadingBox(RoomDto room, Products pro)
	{
		GameObject ceil, floor;
		ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil, out floor);
		if (pro == null || floor == null)
		{
			yield break;
		}
		yield return StartCoroutine(DownloadManage.downloadManage.WaitButtonImage(pro, texture => SetTexture(floor, texture)));
	}

	/// <summary>
	/// 饰品(床品)放在它下面的家具上: 饰品处最高的别的家具(不是饰品)的顶面高过饰品的底时, 饰品升到那里(3D 物体与离地)
	/// </summary>
	public void setShiPinHeightOrBedding(Products pro, string proGUID)
	{
		// Only raises the item: the ray starts 100 units above its pivot and runs 200 down, so
		// surfaces up to 100 units above or below are checked. top starts at the item's own
		// height, so lower hits never win.
		RoomProductDto shiPin = ShareMethods.GetProductDataByGUID(proGUID);
		GameObject obj = ShareMethods.GetProduct3DGObj(proGUID);
		if (shiPin == null || obj == null)
		{
			return;
		}
		float top = obj.transform.position.y;
		foreach (RaycastHit hit in Physics.RaycastAll(new Ray(obj.transform.position + Vector3.up * 100f, -Vector3.up), 200f))
		{
			// getXNT is applied to each hit collider, and the object it returns must carry
			// FurnitureInfo3D to count. The item itself, colliders not tagged Furniture, and other
			// decoration products are skipped.
			FurnitureInfo3D info = CHouse3D_Drag.getXNT(hit.collider.gameObject).GetComponent<FurnitureInfo3D>();
			if (info != null && info.gameObject != obj && hit.collider.CompareTag("Furniture") && (info.dtoParms == null || info.dtoParms.proSort != ProduceSortList.defaultShiPinID))
			{
				top = Mathf.Max(top, hit.point.y);
			}
		}
		if (top > obj.transform.position.y)
		{
			Vector3 p = obj.transform.position;
			obj.transform.position = new Vector3(p.x, top, p.z);
			// marginFloor is worked out from the new local height so the stored height follows the
			// move.
			shiPin.marginFloor = obj.transform.localPosition.y * ShareMethods.exceptNum;
		}
	}
	#endregion

	#region 波打线 腰线
	/// <summary>
	/// 波打线(地面上沿房间边的一圈带子): 每段(BoDaXianWalls, 端点在 BoDaXianPoints, 户型坐标)一条宽 Width(厘米)的带子, 在段的左侧(房间内).
	/// 3D 在 GlobalObject.boDaXianParent 下(离地 0.5 厘米, 朝上), 2D 在户型锚点下(z -5); 物体名为 GUID_段GUID(2D 加 _2D), tag boDaXian, 带 FurnitureInfo3D.
	/// </summary>
	public void CreateBoDaXianObj(BoDaXianDto boDaXian, bool is3D)
	{
		// Old strips of this border are found by name and destroyed at once, so a rebuild never
		// leaves both old and new strips.
		foreach (GameObject old in is3D ? getBoDaXianGroupObjs(boDaXian, false) : getBoDaXianGroupObjs2D(boDaXian, false))
		{
			DestroyImmediate(old);
		}
		if (boDaXian.BoDaXianWalls == null)
		{
			return;
		}
		foreach (BoDaXianWallDto seg in boDaXian.BoDaXianWalls)
		{
			BoDaXianPointDto b = getBoDaXianPointDto(seg.BeginPointGUID, boDaXian);
			BoDaXianPointDto e = getBoDaXianPointDto(seg.EndPointGUID, boDaXian);
			// Deleted segments and segments with an unknown end point are skipped; the rest are
			// still built.
			if (seg.DeleteStatus == 1 || b == null || e == null)
			{
				continue;
			}
			Vector2 bv = new Vector2((float)b.X, (float)b.Y);
			Vector2 ev = new Vector2((float)e.X, (float)e.Y);
			Vector2 dir = (ev - bv).normalized;
			// The left normal, scaled by Width in plan units: the segment (0,0)-(100,0) with Width
			// 10 gives the quad (0,0), (100,0), (100,10), (0,10).
			Vector2 inner = new Vector2(-dir.y, dir.x) * (float)boDaXian.Width;
			Vector2[] quad = { bv, ev, ev + inner, bv + inner };
			GameObject strip = new GameObject(boDaXian.GUID + "_" + seg.GUID + (is3D ? string.Empty : "_2D"), typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
			strip.tag = "boDaXian";
			Vector3[] vertices = new Vector3[4];
			for (int i = 0; i < 4; i++)
			{
				// In 3D, each corner goes through To3D at a height of 0.005; in 2D the corner
				// stays in plan coordinates at z 0.
				vertices[i] = is3D ? CHouse3D.To3D(quad[i], 0.005f) : new Vector3(quad[i].x, quad[i].y, 0f);
			}
			int[] triangles = { 0, 1, 2, 0, 2, 3 };
			Vector3 up = is3D ? Vector3.up : Vector3.back;
			// When the first triangle's normal points away from up (3D) or away from the 2D camera
			// side (-z), the winding is reversed so the face shows.
			if (Vector3.Dot(Vector3.Cross(vertices[1] - vertices[0], vertices[2] - vertices[0]), up) < 0f)
			{
				triangles = new int[] { 0, 2, 1, 0, 3, 2 };
			}
			// The four UV corners stretch one copy of the texture over the whole strip.
			Mesh mesh = ShareMethods.DrawMesh(vertices, new Vector2[] { Vector2.zero, new Vector2(1f, 0f), Vector2.one, new Vector2(0f, 1f) }, triangles);
			strip.GetComponent<MeshFilter>().mesh = mesh;
			strip.GetComponent<MeshCollider>().sharedMesh = mesh;
			// Each strip gets its own material copy, so retexturing one strip does not change the
			// others.
			strip.GetComponent<Renderer>().material = new Material(GlobalObject.defWallMat);
			strip.transform.SetParent(is3D ? GlobalObject.boDaXianParent.transform : GlobalObject.houseAnchor.transform, false);
			// SetParent keeps local coordinates, so the vertices are read in the parent's space.
			strip.transform.localPosition = is3D ? Vector3.zero : new Vector3(0f, 0f, -5f);
			FurnitureInfo3D info = strip.AddComponent<FurnitureInfo3D>();
			info.myProGUID = boDaXian.GUID;
			info.furniture = strip;
			info.boDaXianDto = boDaXian;
		}
	}

	/// <summary>
	/// Linear search by GUID; returns null when the list is null or no point matches.
	/// </summary>
	public BoDaXianPointDto getBoDaXianPointDto(string pointGUID, BoDaXianDto boDaXian)
	{
		if (boDaXian.BoDaXianPoints != null)
		{
			foreach (BoDaXianPointDto p in boDaXian.BoDaXianPoints)
			{
				if (p.GUID == pointGUID)
				{
					return p;
				}
			}
		}
		return null;
	}

	//波打线的点(户型坐标)
	public List<Vector2> getBoDaXianPointsVec(List<BoDaXianPointDto> points, bool is3D)
	{
		List<Vector2> vec = new List<Vector2>();
		if (points != null)
		{
			foreach (BoDaXianPointDto p in points)
			{
				vec.Add(new Vector2((float)p.X, (float)p.Y));
			}
		}
		return vec;
	}

	/// <summary>
	/// 波打线的 3D 物体(isActive 时含隐藏的)
	/// </summary>
	public List<GameObject> getBoDaXianGroupObjs(BoDaXianDto boDaXian, bool isActive)
	{
		return BoDaXianObjs(GlobalObject.boDaXianParent, boDaXian, false);
	}

	public List<GameObject> getBoDaXianGroupObjs2D(BoDaXianDto boDaXian, bool isActive)
	{
		return BoDaXianObjs(GlobalObject.houseAnchor, boDaXian, true);
	}

	/// <summary>
	/// Only direct children are searched. 3D strips match when their name starts with the border
	/// GUID plus "_" and does not end with "_2D"; 2D strips match only when it does.
	/// </summary>
	static List<GameObject> BoDaXianObjs(GameObject parent, BoDaXianDto boDaXian, bool is2D)
	{
		List<GameObject> objs = new List<GameObject>();
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			GameObject child = parent.transform.GetChild(i).gameObject;
			if (child.name.StartsWith(boDaXian.GUID + "_") && child.name.EndsWith("_2D") == is2D)
			{
				objs.Add(child);
			}
		}
		return objs;
	}

	/// <summary>
	/// 墙上的腰线: 每条(未删除的)一根贴着它那侧墙面(WallMeshName "a"/"b")的条子, 在家具层下以腰线 GUID 命名(tag yaoXian, 带 FurnitureInfo3D),
	/// 离地 MarginFloor、宽 Width(厘米), 长为那侧墙面的长. 2D 中没有腰线.
	/// </summary>
	public void RefulshYaoXian(RoomWallDto wall, bool is3D)
	{
		// Nothing is built in 2D, for a null wall, or when the wall has no 3D object yet.
		if (wall == null || !is3D || ShareMethods.GetWall3DGObj(wall) == null)
		{
			return;
		}
		List<Vector2> front, behind;
		ShareMethods.GetWallVertexs(wall, out front, out behind);
		Vector2 dir = (wall.MyEPV2() - wall.MyBPV2()).normalized;
		// The plan left normal moved into 3D x/z; side a is pushed 0.01 along it and side b 0.01
		// the other way, so the strip sits just off the face.
		Vector3 normalA = new Vector3(-dir.y, 0f, dir.x);
		foreach (YaoXianDto yaoXian in wall.YaoXianList)
		{
			// The old object is destroyed even for deleted lines, so marking a line deleted and
			// refreshing removes it.
			GameObject old = ShareMethods.GetProduct3DGObj(yaoXian.GUID);
			if (old != null)
			{
				DestroyImmediate(old);
			}
			if (yaoXian.DeleteStatus == 1)
			{
				continue;
			}
			// Any value other than "b", including null, counts as side a.
			bool isA = yaoXian.WallMeshName != "b";
			List<Vector2> face = isA ? front : behind;
			float width = (float)yaoXian.Width / ShareMethods.exceptNum;
			GameObject line = new GameObject(yaoXian.GUID, typeof(BoxCollider));
			line.tag = "yaoXian";
			line.transform.SetParent(GlobalObject.furniturePanel.transform, false);
			// The centre sits at MarginFloor plus half the Width; MarginFloor 900 and Width 100
			// give (900 + 50)/exceptNum, at the midpoint of that face's first two vertices.
			line.transform.localPosition = CHouse3D.To3D((face[0] + face[1]) / 2f, (float)yaoXian.MarginFloor / ShareMethods.exceptNum + width / 2f) + (isA ? normalA : -normalA) * 0.01f;
			line.transform.localEulerAngles = new Vector3(0f, -Mathf.Atan2(dir.y, dir.x) / Mathf.Deg2Rad, 0f);
			// Length is the distance between that face's first two vertices, height is the Width
			// and depth is fixed at 0.02.
			line.GetComponent<BoxCollider>().size = new Vector3(Vector2.Distance(face[0], face[1]) / ShareMethods.exceptNum, width, 0.02f);
			FurnitureInfo3D info = line.AddComponent<FurnitureInfo3D>();
			info.myProGUID = yaoXian.GUID;
			info.furniture = line;
		}
	}

	/// <summary>
	/// 删除一条腰线: 标为删除, 去掉它的物体
	/// </summary>
	public void deleteYaoXian(YaoXianDto yaoXian)
	{
		// The line stays in the wall's YaoXianList and is only flagged, so RefulshYaoXian skips it
		// from then on.
		yaoXian.DeleteStatus = 1;
		GameObject obj = ShareMethods.GetProduct3DGObj(yaoXian.GUID);
		if (obj != null)
		{
			DestroyImmediate(obj);
		}
	}

	public void DeleteTiJiaoXianAndDingXianByRoomProDto(RoomProductDto proDto)
	{
	}

	public void DeleteYaoxianByRoomProDto(RoomProductDto proDto, bool isDelete, RoomWallDto wall)
	{
	}
	#endregion
}

/// <summary>
/// 按 gUID 清掉加载框字典中的一项: 值为物体时一并销毁.
/// </summary>
public static class LoadingBoxDicExtensions
{
	/// <summary>
	/// A missing key does nothing; a value that is not a Unity Object is only removed from the
	/// dictionary. Object.Destroy takes effect at the end of the frame, unlike the DestroyImmediate
	/// used elsewhere.
	/// </summary>
	public static void Destroy<T>(this Dictionary<string, T> dic, string guid)
	{
		T value;
		if (dic.TryGetValue(guid, out value))
		{
			Object obj = value as Object;
			if (obj != null)
			{
				Object.Destroy(obj);
			}
			dic.Remove(guid);
		}
	}
}
