/*
 * Builds and maintains the 3D house from the plan data: wall meshes with openings left open,
 * floors and ceilings, and the TiJiaoXian and DingXian strips, keeping static lists of the created
 * objects that look-ups and cleanup walk. Plan coordinates are divided by exceptNum for 3D, plan y
 * becoming 3D z. Double taps in 3D go through myTapTwoAction to the line, ceiling partition, face,
 * furniture or opening handlers, which send JSON to the shell; the shell's answers come back
 * through the Modification and Change methods, which act on the object chosen at the double tap
 * and mark isRecordHave2D. Further parts handle the cloud-render light markers, hand-drawn
 * BoDaXian point by point, plan screenshots and each room's product and material list.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// CHouse3D 的另一部分: 单例、3D 墙/地面/天花父物体列表、手势用到的状态, 以及 3D 户型、截图、物料清单等.
/// </summary>
public partial class CHouse3D : MonoBehaviour
{
	public static CHouse3D cHouse3D;

	/// <summary>
	/// Static, so the lists outlive this instance; Awake clears them on scene load, and the GUID
	/// look-ups, RefulshWall and InitAllClearedDicAndList walk them.
	/// </summary>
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
		//场景(重新)载入: 设计从 2D 开始, 上一个场景的 3D 物体已随场景销毁
		ShareMethods.is3D = false;
		all3DWallParent.Clear();
		all3DFloorParent.Clear();
		all3DCeilingParent.Clear();
		FurnitureInfoList.Clear();
	}

	#region 3D 户型: 墙、地面、天花
	//3D 墙(以墙 gUID 命名, 子物体 WallMesh_A/WallMesh_B 为两侧墙面)、地面(房间 gUID, tag Floor)与天花(房间 gUID_Ceiling)都在这个物体下,
	//坐标为 2D 户型坐标(厘米)除以 exceptNum: 户型 x 为 3D x, 户型 y 为 3D z, 高度为 3D y(米).

	/// <summary>
	/// 建或重建一面墙的 3D 物体: A 面(起点到终点方向左侧)与 B 面各一个墙面, 高为墙所在房间的层高, 门窗洞处开口; 顶面封口.
	/// </summary>
	public void Create3DWall(RoomWallDto wall, List<Vector2> wallVertex, List<Vector2> frontVertex, List<Vector2> behindVertex, bool isChange)
	{
		// Each face needs at least its begin and end, read as elements 0 and 1.
		if (wall == null || frontVertex == null || behindVertex == null || frontVertex.Count < 2 || behindVertex.Count < 2)
		{
			return;
		}
		// An existing 3D wall with this GUID is reused, so a rebuild never duplicates it; only a
		// new one is added to all3DWallParent.
		GameObject wallObj = ShareMethods.getWallObjectByGUID(wall.gUID);
		if (wallObj == null)
		{
			wallObj = new GameObject(wall.gUID);
			wallObj.tag = "Wall";
			wallObj.transform.parent = transform;
			wallObj.transform.localPosition = Vector3.zero;
			all3DWallParent.Add(wallObj);
		}
		// A wall object that was hidden is shown again on rebuild.
		wallObj.SetActive(true);
		float height = WallHeight(wall);
		Vector2 dir = (wall.MyEPV2() - wall.MyBPV2()).normalized;
		// Left-hand normal of start to end in 3D: a wall along plan x, dir (1, 0), gives normalA
		// (0, 0, 1), since plan y is 3D z.
		Vector3 normalA = new Vector3(-dir.y, 0f, dir.x);
		List<MyDoorWinInWall> openings;
		// Both faces get the same openings, each placing them relative to its own begin point in
		// SetWallFace.
		GetDoorWinListByWall(wall, out openings, true);
		SetWallFace(wallObj, "WallMesh_A", frontVertex[0], frontVertex[1], height, normalA, wall, openings);
		GetDoorWinListByWall(wall, out openings, false);
		SetWallFace(wallObj, "WallMesh_B", behindVertex[0], behindVertex[1], height, -normalA, wall, openings);
		//墙顶
		List<Vector3> top = new List<Vector3>();
		foreach (Vector2 v in wallVertex)
		{
			top.Add(To3D(v, height));
		}
		GameObject topObj = SubMesh(wallObj, "WallMesh_Top");
		// The cap is triangulated in plan coordinates and its triangles turned to face up.
		int[] tris = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(wallVertex.ToArray());
		SetMesh(topObj, top.ToArray(), FaceTo(top.ToArray(), tris, Vector3.up), null);
		// The strips are rebuilt with every wall, so they follow a changed outline or height.
		CreateTiJiaoXianAndDingXian(wall);
	}

	//墙所在房间的层高(米); 不在房间中时为方案层高
	float WallHeight(RoomWallDto wall)
	{
		List<RoomDto> rooms = ShareMethods.GetWallInRoom(wall.gUID);
		// When two rooms share the wall, the first listed sets the height of both faces.
		return ShareMethods.returnRoomHeight(rooms.Count > 0 ? rooms[0] : null);
	}

	public static Vector3 To3D(Vector2 planPoint, float y)
	{
		// Plan (300, 200) becomes (300 / exceptNum, y, 200 / exceptNum); y is passed in already in
		// 3D units.
		return new Vector3(planPoint.x / ShareMethods.exceptNum, y, planPoint.y / ShareMethods.exceptNum);
	}

	//一个墙面: 从 begin 到 end(户型坐标), 门窗洞的开口不建网格; uv 以米计(横向沿墙, 纵向为高)
	void SetWallFace(GameObject wallObj, string name, Vector2 begin, Vector2 end, float height, Vector3 normal, RoomWallDto wall, List<MyDoorWinInWall> openings)
	{
		GameObject face = SubMesh(wallObj, name);
		float length = Vector2.Distance(begin, end) / ShareMethods.exceptNum;
		Vector3 b = To3D(begin, 0f);
		// A zero-length face gets a zero direction, so every piece collapses and is skipped below
		// instead of dividing by zero.
		Vector3 along = length > 0f ? (To3D(end, 0f) - b) / length : Vector3.zero;
		//沿墙依次: 墙段 [from, to] 的下沿与上沿
		List<float[]> rects = new List<float[]>();
		float from = 0f;
		// Openings are measured from the wall's start point, while this face may begin elsewhere
		// along the wall; offset is that distance, projected on the wall direction.
		float offset = Vector3.Dot(b - To3D(wall.MyBPV2(), 0f), along);
		foreach (MyDoorWinInWall item in openings)
		{
			float width, bottom, top;
			OpeningSize(item, out width, out bottom, out top);
			// marginLeft is the opening's center: center 1.0, offset 0.12 and width 0.9 give left
			// 0.43 and right 1.33. Clamping to [from, length] keeps overlapping openings from
			// going backwards and keeps every piece on the face.
			float left = Mathf.Clamp((float)item.marginLeft / ShareMethods.exceptNum - offset - width / 2f, from, length);
			float right = Mathf.Clamp(left + width, left, length);
			// Three pieces per opening: full-height wall before it, the part under its bottom and
			// the part over its top; both are capped at the wall height, so an opening taller than
			// the wall leaves nothing above.
			rects.Add(new float[] { from, left, 0f, height });
			rects.Add(new float[] { left, right, 0f, Mathf.Min(bottom, height) });
			rects.Add(new float[] { left, right, Mathf.Min(top, height), height });
			from = right;
		}
		// The last piece runs from the last opening to the face end; with no openings it is the
		// whole face.
		rects.Add(new float[] { from, length, 0f, height });
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (float[] r in rects)
		{
			// Pieces thinner than 0.0001 either way, such as when an opening starts exactly at
			// from, give no quad.
			if (r[1] - r[0] < 0.0001f || r[3] - r[2] < 0.0001f)
			{
				continue;
			}
			int i = vertices.Count;
			vertices.Add(b + along * r[0] + Vector3.up * r[2]);
			vertices.Add(b + along * r[1] + Vector3.up * r[2]);
			vertices.Add(b + along * r[1] + Vector3.up * r[3]);
			vertices.Add(b + along * r[0] + Vector3.up * r[3]);
			// UVs are the along and height distances in metres, so the texture repeats once per
			// metre on every wall.
			uv.Add(new Vector2(r[0], r[2]));
			uv.Add(new Vector2(r[1], r[2]));
			uv.Add(new Vector2(r[1], r[3]));
			uv.Add(new Vector2(r[0], r[3]));
			// Two triangles per quad; their winding is settled afterwards by FaceTo.
			triangles.AddRange(new int[] { i, i + 1, i + 2, i, i + 2, i + 3 });
		}
		SetMesh(face, vertices.ToArray(), FaceTo(vertices.ToArray(), triangles.ToArray(), normal), uv.ToArray());
	}

	//门窗洞的宽、下沿与上沿(米): 尺寸 "宽_厚_高" 为毫米, 离地高度为厘米
	static void OpeningSize(MyDoorWinInWall item, out float width, out float bottom, out float top)
	{
		// A door is used first, then a window, then the hole.
		string size = item._myDoor != null ? item._myDoor.realSize : item._myWin != null ? item._myWin.realSize : item._myHole.realSize;
		double margin = item._myDoor != null ? item._myDoor.marginFloor : item._myWin != null ? item._myWin.marginFloor : item._myHole.marginFloor;
		string[] s = size.Split('_');
		width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(s[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
		bottom = (float)margin / ShareMethods.exceptNum;
		top = bottom + DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(s[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
	}

	//三角形的朝向: 法线(右手)与 normal 相反的翻转过来, 使该面从 normal 一侧可见、可点
	internal static int[] FaceTo(Vector3[] vertices, int[] triangles, Vector3 normal)
	{
		// Works in place on the given array and returns it, so callers that reuse one
		// triangulation pass a clone.
		for (int i = 0; i + 2 < triangles.Length; i += 3)
		{
			Vector3 n = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
			// A triangle whose cross-product normal points away from normal has its second and
			// third vertex swapped, which reverses its winding.
			if (Vector3.Dot(n, normal) < 0f)
			{
				int t = triangles[i + 1];
				triangles[i + 1] = triangles[i + 2];
				triangles[i + 2] = t;
			}
		}
		return triangles;
	}

	//parent 下名为 name 的网格物体(没有则建: MeshFilter, MeshRenderer 用默认墙材质, MeshCollider)
	static GameObject SubMesh(GameObject parent, string name)
	{
		// Looking the child up by name lets a rebuild reuse it and only replace its mesh.
		Transform t = parent.transform.Find(name);
		if (t != null)
		{
			return t.gameObject;
		}
		GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		// Tag and layer follow the parent, so each face renderer carries the wall's layer that
		// RefulshWall checks.
		go.tag = parent.tag;
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		// A material copy per face, so a texture set on one face reaches no other.
		go.GetComponent<Renderer>().material = new Material(GlobalObject.defWallMat);
		go.AddComponent<MeshCollider>();
		return go;
	}

	static void SetMesh(GameObject go, Vector3[] vertices, int[] triangles, Vector2[] uv)
	{
		if (uv == null)
		{
			// Without UVs, the vertex x and z are used, a top-down projection fitting floors,
			// ceilings and wall caps.
			uv = new Vector2[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				uv[i] = new Vector2(vertices[i].x, vertices[i].z);
			}
		}
		Mesh mesh = ShareMethods.DrawMesh(vertices, uv, triangles);
		go.GetComponent<MeshFilter>().mesh = mesh;
		// The same mesh serves rendering and the collider, so clicks hit exactly what is drawn.
		go.GetComponent<MeshCollider>().sharedMesh = mesh;
	}

	/// <summary>
	/// 房间的 3D 地面(以房间 gUID 命名, tag Floor, 朝上)与天花(房间 gUID_Ceiling, 在层高处, 朝下)及天花的吊顶分区. isDiBan: 地板(否则为地砖), 记在地面物体上.
	/// </summary>
	public void Create3DCeilAndFloor(RoomDto room, bool isDiBan)
	{
		if (room == null)
		{
			return;
		}
		List<Vector2> outline = new List<Vector2>();
		foreach (string guid in room.PointGUIDList)
		{
			RoomPointDto p = ShareMethods.GetPointDataByGUID(guid);
			// Deleted or missing points are left out of the outline.
			if (p != null && p.DeleteStatus != 1)
			{
				outline.Add(new Vector2((float)p.x, (float)p.y));
			}
		}
		// With fewer than three points nothing is built, and any existing floor and ceiling keep
		// their old mesh.
		if (outline.Count < 3)
		{
			return;
		}
		GameObject ceil, floor;
		ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil, out floor);
		if (floor == null)
		{
			floor = new GameObject(room.gUID, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
			floor.tag = "Floor";
			floor.transform.parent = transform;
			floor.GetComponent<Renderer>().material = new Material(GlobalObject.defWallMat);
			all3DFloorParent.Add(floor);
		}
		if (ceil == null)
		{
			ceil = new GameObject(room.gUID + "_Ceiling", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
			ceil.tag = "Ceiling";
			ceil.transform.parent = transform;
			ceil.GetComponent<Renderer>().material = new Material(GlobalObject.defWallMat);
			all3DCeilingParent.Add(ceil);
		}
		// Floor and ceiling are both built at y = 0; the ceiling's height comes only from its
		// transform.
		Vector3[] vertices = new Vector3[outline.Count];
		for (int i = 0; i < outline.Count; i++)
		{
			vertices[i] = To3D(outline[i], 0f);
		}
		int[] tris = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(outline.ToArray());
		floor.transform.localPosition = Vector3.zero;
		// One triangulation serves both; each gets a clone, since FaceTo flips in place and the
		// two need opposite windings.
		SetMesh(floor, vertices, FaceTo(vertices, (int[])tris.Clone(), Vector3.up), null);
		//天花的高度在物体上(DrawHouseImage 以它判断层高是否改变)
		ceil.transform.localPosition = new Vector3(0f, ShareMethods.returnRoomHeight(room), 0f);
		SetMesh(ceil, vertices, FaceTo(vertices, (int[])tris.Clone(), -Vector3.up), null);
		//天花下的吊顶分区随天花重建
		foreach (CeilingPartitionDto partition in room.CeilingPartitionList)
		{
			DrawCeilingPartition.current.RefreshCeilingPartitionMesh(partition);
		}
	}

	/// <summary>
	/// 墙上的门窗洞, 按离起点的距离排序; isFront 为 A 面(B 面同样从起点量起).
	/// </summary>
	public void GetDoorWinListByWall(RoomWallDto wall, out List<MyDoorWinInWall> doorWinList, bool isFront)
	{
		doorWinList = new List<MyDoorWinInWall>();
		foreach (RoomWallDoorDto d in wall.WallDoorList)
		{
			// Null or deleted entries are skipped.
			if (d != null && d.DeleteStatus != 1) doorWinList.Add(new MyDoorWinInWall { _myDoor = d, marginLeft = d.distanceFromStart });
		}
		foreach (RoomWallWindowDto w in wall.WallWindowList)
		{
			if (w != null && w.DeleteStatus != 1) doorWinList.Add(new MyDoorWinInWall { _myWin = w, marginLeft = w.distanceFromStart });
		}
		foreach (RoomWallHoleDto h in wall.WallHoleList)
		{
			if (h != null && h.DeleteStatus != 1) doorWinList.Add(new MyDoorWinInWall { _myHole = h, marginLeft = h.distanceFromStart });
		}
		// Ascending distance from the start, the order SetWallFace needs as it walks the face;
		// equal distances may come in any order.
		doorWinList.Sort((a, b) => a.marginLeft.CompareTo(b.marginLeft));
	}

	/// <summary>
	/// 门窗洞变化后按现在的门窗洞重建墙的 3D 墙面.
	/// </summary>
	public void CreateWinAndDoorWallMesh(RoomWallDto wall)
	{
		// Only rebuilds: a deleted wall, or one without a 3D object yet, is left alone.
		if (wall == null || wall.DeleteStatus == 1 || ShareMethods.GetWall3DGObj(wall) == null)
		{
			return;
		}
		List<Vector2> front, behind;
		List<Vector2> vertex = ShareMethods.GetWallVertexs(wall, out front, out behind);
		Create3DWall(wall, vertex, front, behind, true);
	}

	/// <summary>
	/// 刷新 3D 墙的显示: 层 15(不在当前房间)的墙不画; isAll 时全部画出.
	/// </summary>
	public void RefulshWall(bool isAll)
	{
		ShareMethods.clearNullWallObject();
		foreach (GameObject wallObj in all3DWallParent)
		{
			// Inactive children are included.
			foreach (Renderer r in wallObj.GetComponentsInChildren<Renderer>(true))
			{
				// Only renderers are switched; colliders stay, which is why myTapTwoAction ignores
				// hits on layer 15.
				r.enabled = isAll || r.gameObject.layer != 15;
			}
		}
	}

	/// <summary>
	/// 拖动时关掉的家具碰撞体重新打开.
	/// </summary>
	public void CancelDragEnabled_True()
	{
		foreach (FurnitureInfo3D info in FurnitureInfoList)
		{
			// Only the first BoxCollider in each object's children is turned back on.
			if (info != null && info.GetComponentInChildren<BoxCollider>() != null)
			{
				info.GetComponentInChildren<BoxCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// 读取新方案前清掉上一个方案的 3D 物体.
	/// </summary>
	public void InitAllClearedDicAndList()
	{
		// Destroy takes effect at the end of the frame, but the lists are emptied now, so nothing
		// iterates the dying objects.
		foreach (List<GameObject> list in new[] { all3DWallParent, all3DFloorParent, all3DCeilingParent })
		{
			foreach (GameObject go in list)
			{
				if (go != null) Destroy(go);
			}
			list.Clear();
		}
		foreach (FurnitureInfo3D info in FurnitureInfoList)
		{
			if (info != null) Destroy(info.gameObject);
		}
		FurnitureInfoList.Clear();
		// The 3D loading-box dictionary and the two selections are reset with the lists.
		DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();
		currentChooseProduct = null;
		curTapOneSelectLight = null;
	}
	#endregion

	#region 2D 与 3D 切换
	/// <summary>
	/// 回到 2D: 鸟瞰图回到普通模式; 关掉 3D 相机与 3D 手势, 打开 2D 相机、2D 手势与 2D 脚本(Go3DByAsynchronous 的反向), 告诉壳已回到 2D.
	/// </summary>
	public void Goto2D()
	{
		if (!ShareMethods.is3D)
		{
			return;
		}
		DrawRoomScript.drawRoomScript.From3DHomeTo2D();
		DrawWallSizeInfo.current.OnTapChooseEnd();
		ShareMethods.is3D = false;
		ShareMethods.currentProgramData.DisplayType = 0;
		// Gesture recognizers on this object are turned off and those on the DrawRoomScript object
		// on.
		foreach (GestureRecognizer g in gameObject.GetComponents<GestureRecognizer>())
		{
			g.enabled = false;
		}
		foreach (GestureRecognizer g in DrawRoomScript.drawRoomScript.gameObject.GetComponents<GestureRecognizer>())
		{
			g.enabled = true;
		}
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
		GlobalObject.camera3D.enabled = false;
		GlobalObject.camera3D.gameObject.SetActive(false);
		GlobalObject.cameraRoam.SetActive(false);
		// Without a target texture, camera2D draws to the screen again.
		GlobalObject.camera2D.targetTexture = null;
		GlobalObject.camera2D.enabled = true;
		CHouse2D_API.open2DScript();
		// The shell hears of the switch last, after the 2D state is in place.
		CSencesController.Instance.fnUserClickMapGoto2D();
	}
	#endregion

	#region 双击(长按)
	/// <summary>
	/// 双击或长按 3D 中的物体: 家具(单品或组合)、门窗洞把它们的数据交给壳, 壳打开对应的修改面板.
	/// </summary>
	internal void myTapTwoAction()
	{
		GameObject hitObject;
		Vector3 hitPoint;
		// The object is found again from the mouse position, not from the position given to
		// OnDoubleTap3D.
		OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitObject, out hitPoint);
		if (hitObject == null || hitObject.layer == 15)
		{
			return;
		}
		// Lines come first, then ceiling partitions, then wall, floor or ceiling faces; the first
		// that takes the hit ends the handling.
		if (ChooseLine(hitObject) || ChooseCeilingPartition(hitObject) || ChooseFace(hitObject))
		{
			return;
		}
		// The hit part is replaced by the object getXNT returns, which carries the
		// FurnitureInfo3D.
		GameObject xnt = CHouse3D_Drag.getXNT(hitObject);
		FurnitureInfo3D info = xnt.GetComponent<FurnitureInfo3D>();
		if (info == null)
		{
			return;
		}
		if (xnt.CompareTag("Furniture"))
		{
			SendFurniture3D(xnt);
		}
		else if (info.myType >= 1 && info.myType <= 3)
		{
			// myType 3 goes to the hole event, 1 and 2 to the window event.
			currentChooseProduct = xnt;
			DrawWallSizeInfo.current.currentXNT = xnt;
			ChangeType changeType = DoorWinChangeType(info);
			if (changeType == null)
			{
				return;
			}
			if (info.myType == 3)
			{
				CSencesController.Instance.fnUserChickHoleEvent3D(JsonMapper.ToJson(changeType));
			}
			else
			{
				CSencesController.Instance.fnUserChickWindowEvent3D(JsonMapper.ToJson(changeType));
			}
		}
	}

	/// <summary>
	/// 选中 3D 家具并把它的数据(单品或组合, DoubleClickProduct)交给壳
	/// </summary>
	public void SendFurniture3D(GameObject xnt)
	{
		FurnitureInfo3D info = xnt.GetComponent<FurnitureInfo3D>();
		RoomProductDto pro = info == null ? null : info.GetMyProductDto();
		if (pro == null)
		{
			return;
		}
		currentChooseProduct = xnt;
		DrawWallSizeInfo.current.currentXNT = xnt;
		{
			DoubleClickProduct dcp = new DoubleClickProduct();
			// The shell gets a clone of the product data.
			dcp.RoomProduct = pro.Clone();
			dcp.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
			dcp.FlipStatus = pro.FlipStatus;
			HouseGroupProduct group, level1Group;
			ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(pro.gUID, out group, out level1Group);
			// Inside a level-1 group, the group's flip status replaces the product's and the
			// favourite-group fields come from the group.
			if (level1Group != null)
			{
				dcp.isGroup = 1;
				dcp.FlipStatus = level1Group.FlipStatus;
				dcp.FavoriteGroupGUID = level1Group.FavoriteGroupGUID;
				dcp.isFavoriteGroup = string.IsNullOrEmpty(level1Group.FavoriteGroupGUID) ? "0" : "1";
			}
			double aroundRadian;
			// Type is 1 when isproAroundProdut holds; otherwise 2, with the radian, when the
			// product is in a level-1 group and isAroundProductByData holds; else it keeps its
			// default.
			if (ShareMethods.shareMethods.isproAroundProdut(pro))
			{
				dcp.Type = 1;
			}
			else if (level1Group != null && ShareMethods.shareMethods.isAroundProductByData(pro, out aroundRadian))
			{
				dcp.AroundRadian = aroundRadian;
				dcp.Type = 2;
			}
			dcp.canDelete = ShareMethods.shareMethods.getTapProCanDelete(info.myProSort);
			CSencesController.Instance.fnUserChickEvent3D(JsonMapper.ToJson(dcp));
		}
	}

	/// <summary>
	/// 壳发来的 3D 家具修改(同 2D 的 Modification2DHouseParams, 作用于 3D 中选中的家具)与腰线修改.
	/// </summary>
	public void Modification3DHouseParams(string jsonvalue)
	{
		ChangeType par = JsonMapper.ToObject<ChangeType>(jsonvalue);
		// Every edit acts on the object chosen at the double tap; a methodType not listed is
		// ignored.
		GameObject chosen = DrawWallSizeInfo.current.currentXNT;
		switch (par.methodType)
		{
			case "sure_3DProduct":
				ChangeProduct.Instance.Modification2DProductScale(par.paramsAry, chosen, true, true);
				break;
			case "rotation_3DProduct":
				ChangeProduct.Instance.fnRotateProduct(chosen, par.paramsAry.angle, true, true);
				break;
			case "finetuning_3DProduct":
				ChangeProduct.Instance.FurnitureFineTuning(par.paramsAry.changeType, chosen, true);
				break;
			case "delete_3DProduct":
				ChangeProduct.Instance.DeleteFurniture(chosen, true, true);
				break;
			case "copy_3DProduct":
				// Copying runs as a coroutine on this component.
				StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(chosen, true));
				break;
			case "mirror_3DProduct":
				ChangeProduct.Instance.FurnitureMirrorImage(par.paramsAry.MirrorValue, chosen, true, true);
				break;
			case "modifyYaoXian":
				ModifyYaoXian(par.paramsAry, chosen);
				break;
			case "deleteYaoXian":
				DeleteYaoXian(chosen);
				break;
			//双击选中的墙面、地面或天花: 换贴图(产品ID)或颜色("r_g_b")
			case "ChangeTexture":
				// Texture and colour changes act on currentFace, not on currentXNT.
				SetFaceFinish(currentFace, par.paramsAry.productID, null);
				break;
			case "ChangeColor":
				SetFaceFinish(currentFace, null, par.paramsAry.changeType);
				break;
		}
	}

	/// <summary>
	/// 壳发来的 3D 门窗修改(ClickWinsowAndDoorMessag3DPanel): 确定尺寸与离地, 删除, 镜像; 作用于 3D 中选中的门窗洞.
	/// </summary>
	public void Modification3DDoorAndWindow(string jsonvalue)
	{
		ChangeType par = JsonMapper.ToObject<ChangeType>(jsonvalue);
		GameObject chosen = DrawWallSizeInfo.current.currentXNT;
		FurnitureInfo3D info = chosen == null ? null : chosen.GetComponent<FurnitureInfo3D>();
		// Only doors, windows and holes (myType 1 to 3) are handled.
		if (info == null || info.myType < 1 || info.myType > 3)
		{
			return;
		}
		//精确绘制的门窗洞是引擎的
		if (ShareMethods.currentProgramData.ProviderType == 2)
		{
			AccurateDrawRoom.current.ModifyOpening3D(par, info.myProGUID);
			return;
		}
		// The handler for non-engine openings is found by the object name "Initial" on every call.
		ChangeDoorWin changeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
		switch (par.methodType)
		{
			case "sure_3DDoorAndWindow":
				changeDoorWin.sure_doorAndWindow(par.paramsAry, info.myProGUID);
				break;
			case "delete_3DDoorAndWindow":
				// Deleting also ends the choice.
				changeDoorWin.delete_DoorAndWindow(info.myProGUID, true);
				DrawWallSizeInfo.current.OnTapChooseEnd();
				break;
			case "mirror_3DDoorAndWindow":
				changeDoorWin.mirror_DoorAndWindow(par.paramsAry.MirrorValue, info.myProGUID, false, true);
				break;
		}
	}

	/// <summary>
	/// 门窗洞的修改数据(同 2D 的 "ClickWindow"): 尺寸(毫米)、离地(毫米)、产品、镜像、层高(毫米)、能否修改与删除.
	/// </summary>
	ChangeType DoorWinChangeType(FurnitureInfo3D info)
	{
		string wallGUID, realSize, productID, flipStatus;
		double marginFloor;
		ProduceSortList sort;
		if (info.myType == 1 && info.GetMyDoorDto() != null)
		{
			RoomWallDoorDto d = info.GetMyDoorDto();
			wallGUID = d.wallGUID; realSize = d.realSize; productID = d.doorProductID; flipStatus = d.FlipStatus; marginFloor = d.marginFloor; sort = ProduceSortList.defaultMenID;
		}
		else if (info.myType == 2 && info.GetMyWinDto() != null)
		{
			RoomWallWindowDto w = info.GetMyWinDto();
			wallGUID = w.wallGUID; realSize = w.realSize; productID = w.doorProductID; flipStatus = w.FlipStatus; marginFloor = w.marginFloor; sort = ProduceSortList.defaultChuangID;
		}
		else if (info.myType == 3 && info.GetMyHoleDto() != null)
		{
			RoomWallHoleDto h = info.GetMyHoleDto();
			wallGUID = h.wallGUID; realSize = h.realSize; productID = h.doorProductID; flipStatus = h.FlipStatus; marginFloor = h.marginFloor; sort = ProduceSortList.defaultWallHole;
		}
		else
		{
			// Without matching data nothing is sent.
			return null;
		}
		ChangeType changeType = new ChangeType();
		changeType.methodType = "ClickWindow";
		string[] sizes = realSize.Split('_');
		// The size fields are copied in order: field 0 into width, field 1 into length and field 2
		// into height.
		changeType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizes[0]);
		changeType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizes[1]);
		changeType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizes[2]);
		// The stored height from floor is multiplied by 10: 90 becomes 900.
		changeType.paramsAry.margin = marginFloor * 10;
		changeType.paramsAry.productID = productID;
		changeType.paramsAry.MirrorValue = string.IsNullOrEmpty(flipStatus) ? "00" : flipStatus;
		changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
		List<RoomDto> rooms = ShareMethods.GetWallInRoom(wallGUID);
		// Room height is multiplied by exceptNum and furnitureScale, going back from 3D units to
		// the panel's units.
		changeType.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(rooms.Count > 0 ? rooms[0] : null) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
		// The data can be changed unless basicsProviderType is 2.
		changeType.paramsAry.CanChange = ShareMethods.currentProgramData.basicsProviderType != 2;
		changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(sort);
		return changeType;
	}
	#endregion

	#region 墙地顶贴图与颜色, 腰线, 踢脚线/顶角线
	//双击选中的墙面(WallMesh_A/B)、地面或天花
	[HideInInspector]
	public GameObject currentFace;

	//墙面所属的墙(墙面的上层物体以墙 gUID 命名)
	internal static RoomWallDto FaceWall(GameObject face)
	{
		// Only faces named WallMesh_A or WallMesh_B whose parent is a registered 3D wall count;
		// the parent's name is the wall GUID.
		return face != null && (face.name == "WallMesh_A" || face.name == "WallMesh_B") && face.transform.parent != null && all3DWallParent.Contains(face.transform.parent.gameObject) ? ShareMethods.GetWallDataByGUID(face.transform.parent.name) : null;
	}

	//地面或天花所属的房间
	static RoomDto FaceRoom(GameObject face)
	{
		if (face == null) return null;
		// Floors are named by the room GUID, ceilings by the room GUID plus "_Ceiling".
		if (all3DFloorParent.Contains(face)) return ShareMethods.GetRoomDtoDataByGUID(face.name);
		if (all3DCeilingParent.Contains(face)) return ShareMethods.GetRoomDtoDataByGUID(face.name.Replace("_Ceiling", string.Empty));
		return null;
	}

	/// <summary>
	/// 双击墙面、地面或天花: 选中它, 把它现在的贴图(产品ID)与颜色("r_g_b")交给壳, 壳打开墙面装饰面板; 不是这些时为 false
	/// </summary>
	bool ChooseFace(GameObject face)
	{
		RoomWallDto wall = FaceWall(face);
		RoomDto room = FaceRoom(face);
		if (wall == null && room == null)
		{
			return false;
		}
		currentFace = face;
		ChangeType changeType = new ChangeType();
		// isA is used only on the wall branch.
		bool isA = face.name == "WallMesh_A";
		if (wall != null)
		{
			changeType.methodType = "ClickWall";
			changeType.paramsAry.productID = isA ? wall.WallmeshATextureID : wall.WallmeshBTextureID;
			changeType.paramsAry.changeType = isA ? wall.WallmeshAcolor : wall.WallmeshBcolor;
		}
		else if (all3DFloorParent.Contains(face))
		{
			changeType.methodType = "ClickFloor";
			// A floor sends only its texture, no colour.
			changeType.paramsAry.productID = room.floorTextureID;
		}
		else
		{
			changeType.methodType = "ClickCeiling";
			changeType.paramsAry.productID = room.ceilingTextureID;
			changeType.paramsAry.changeType = room.ceilingTextureColor;
		}
		CSencesController.Instance.fnUserChickWallDecor3D(JsonMapper.ToJson(changeType));
		return true;
	}

	/// <summary>
	/// 墙面、地面或天花换贴图(产品ID)或颜色("r_g_b", 换颜色时去掉贴图), 数据改好后按数据重新贴(墙为 SetAllWallTexture, 地面天花为
	/// SetChoose3DCeilingFloorTexture 与 2D 地面 SetAll2DFloorTexture); 之后刷新批量换材质按钮.
	/// </summary>
	public void SetFaceFinish(GameObject face, string productID, string color)
	{
		RoomWallDto wall = FaceWall(face);
		RoomDto room = FaceRoom(face);
		DrawRoomScript draw = DrawRoomScript.drawRoomScript;
		if (wall != null)
		{
			bool isA = face.name == "WallMesh_A";
			MyTextureDto tex = isA ? wall.WallMeshATex : wall.WallMeshBTex;
			// Both the face's texture data and its texture ID get the product; null is stored as
			// empty.
			tex.ProductID = productID ?? string.Empty;
			if (isA)
			{
				wall.WallmeshATextureID = productID ?? string.Empty;
				// The colour is always overwritten: a texture change (null colour) empties it, and
				// a colour change (null product) empties the texture.
				wall.WallmeshAcolor = color ?? string.Empty;
			}
			else
			{
				wall.WallmeshBTextureID = productID ?? string.Empty;
				wall.WallmeshBcolor = color ?? string.Empty;
			}
			if (string.IsNullOrEmpty(productID))
			{
				// With no product, the face's current picture is removed from its material at
				// once.
				face.GetComponent<Renderer>().material.mainTexture = null;
			}
			draw.StartCoroutine(draw.SetAllWallTexture(new List<RoomWallDto> { wall }));
		}
		else if (room != null && all3DFloorParent.Contains(face))
		{
			room.floorTextureID = productID ?? string.Empty;
			room.FloorTex.ProductID = productID ?? string.Empty;
			draw.StartCoroutine(draw.SetChoose3DCeilingFloorTexture(room));
			// The 2D floor textures are applied again as well.
			draw.StartCoroutine(draw.SetAll2DFloorTexture());
		}
		else if (room != null)
		{
			room.ceilingTextureID = productID ?? string.Empty;
			room.CeilingTex.ProductID = productID ?? string.Empty;
			room.ceilingTextureColor = color ?? string.Empty;
			if (string.IsNullOrEmpty(productID))
			{
				face.GetComponent<Renderer>().material.mainTexture = null;
			}
			draw.StartCoroutine(draw.SetChoose3DCeilingFloorTexture(room));
		}
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
		ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
	}

	/// <summary>
	/// 材质产品放到 3D 中的 face 上(hitPoint 为击中点, 米): 贴图换到墙面/地面/天花上, 腰线加到墙面上, 踢脚线(下半墙)或顶角线(上半墙)加到墙面上.
	/// 放不上时为 false.
	/// </summary>
	public bool DropFinish(Products pro, GameObject face, Vector3 hitPoint)
	{
		RoomWallDto wall = FaceWall(face);
		// isMaterial 1 is a texture and fits any wall, floor or ceiling face.
		if (pro.isMaterial == 1 && (wall != null || FaceRoom(face) != null))
		{
			SetFaceFinish(face, pro.ID, null);
			return true;
		}
		// The other kinds fit only walls.
		if (wall == null)
		{
			return false;
		}
		RoomDto room = ShareMethods.GetWallMeshInRoom(wall, face);
		string side = face.name == "WallMesh_A" ? "A" : "B";
		if (pro.isMaterial == 2)
		{
			// At most two YaoXian per wall in this room; a third is refused with the toast key
			// "MoreYaoXian".
			if (ShareMethods.ReturnCurWallYaoXianNum(null, wall, room == null ? null : room.gUID).Count >= 2)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("MoreYaoXian", 0);
				return false;
			}
			YaoXianDto yaoXian = new YaoXianDto();
			yaoXian.GUID = System.Guid.NewGuid().ToString();
			yaoXian.WallGUID = wall.gUID;
			yaoXian.RoomGUID = room == null ? string.Empty : room.gUID;
			yaoXian.WallMeshName = side.ToLower();
			yaoXian.YaoXianTex.ProductID = pro.ID;
			// Width is the product's height divided by furnitureScale.
			yaoXian.Width = pro.ModelList[0].ProductHeight / ShareMethods.furnitureScale;
			// Centred on the hit: if hitPoint.y × exceptNum is 120 and Width is 8, MarginFloor
			// becomes 116.
			yaoXian.MarginFloor = Mathf.Round(hitPoint.y * ShareMethods.exceptNum - (float)yaoXian.Width / 2f);
			wall.YaoXianList.Add(yaoXian);
			DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wall, true);
		}
		else if (pro.isMaterial == 3)
		{
			// A hit below half the wall height sets that side's TiJiaoXian, otherwise its
			// DingXian: on a wall 2.8 high, a hit at 1.3 sets the TiJiaoXian.
			bool isTiJiao = hitPoint.y < WallHeight(wall) / 2f;
			int height = pro.ModelList[0].ProductHeight;
			SetTiJiaoXianOrDingXian(wall, side, isTiJiao, pro.ID, height);
		}
		else
		{
			return false;
		}
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
		return true;
	}

	//一面墙一侧的踢脚线或顶角线: 产品(空为去掉)与高度(毫米), 之后重建这面墙的线
	void SetTiJiaoXianOrDingXian(RoomWallDto wall, string side, bool isTiJiao, string productID, int height)
	{
		// Exactly one of the four lines matches; the strips are rebuilt afterwards.
		if (side == "A" && isTiJiao) { wall.WallMeshATiJiaoXianID = productID; wall.WallMeshATiJiaoXianHeight = height; }
		if (side == "A" && !isTiJiao) { wall.WallMeshADingXianID = productID; wall.WallMeshADingXianHeight = height; }
		if (side == "B" && isTiJiao) { wall.WallMeshBTiJiaoXianID = productID; wall.WallMeshBTiJiaoXianHeight = height; }
		if (side == "B" && !isTiJiao) { wall.WallMeshBDingXianID = productID; wall.WallMeshBDingXianHeight = height; }
		CreateTiJiaoXianAndDingXian(wall);
	}

	/// <summary>
	/// 墙两侧的踢脚线与顶角线: 3D 墙下名为 TiJiaoXian_A/DingXian_A(B 侧同)的条子(tag tiJiaoXian), 贴着墙面, 高为设置的高度(毫米);
	/// 没有产品的那条去掉.
	/// </summary>
	public void CreateTiJiaoXianAndDingXian(RoomWallDto wall)
	{
		GameObject wallObj = ShareMethods.GetWall3DGObj(wall);
		if (wallObj == null)
		{
			return;
		}
		List<Vector2> front, behind;
		ShareMethods.GetWallVertexs(wall, out front, out behind);
		float wallHeight = WallHeight(wall);
		Vector2 dir = (wall.MyEPV2() - wall.MyBPV2()).normalized;
		Vector3 normalA = new Vector3(-dir.y, 0f, dir.x);
		// Index order: 0 A TiJiaoXian, 1 A DingXian, 2 B TiJiaoXian, 3 B DingXian; i % 2 gives the
		// kind and i < 2 the side.
		string[] ids = { wall.WallMeshATiJiaoXianID, wall.WallMeshADingXianID, wall.WallMeshBTiJiaoXianID, wall.WallMeshBDingXianID };
		int[] heights = { wall.WallMeshATiJiaoXianHeight, wall.WallMeshADingXianHeight, wall.WallMeshBTiJiaoXianHeight, wall.WallMeshBDingXianHeight };
		for (int i = 0; i < 4; i++)
		{
			string name = (i % 2 == 0 ? "TiJiaoXian_" : "DingXian_") + (i < 2 ? "A" : "B");
			Transform old = wallObj.transform.Find(name);
			if (old != null)
			{
				// DestroyImmediate removes the old strip now, so a second rebuild in the same
				// frame does not find it by name again.
				DestroyImmediate(old.gameObject);
			}
			// An empty ID, "0" or a height of zero or less leaves no strip, the old one being gone
			// already.
			if (string.IsNullOrEmpty(ids[i]) || ids[i] == "0" || heights[i] <= 0)
			{
				continue;
			}
			List<Vector2> face = i < 2 ? front : behind;
			Vector3 normal = i < 2 ? normalA : -normalA;
			float h = heights[i] / ShareMethods.furnitureScale / ShareMethods.exceptNum;
			// TiJiaoXian starts at the floor and DingXian ends at the wall top.
			float bottom = i % 2 == 0 ? 0f : wallHeight - h;
			// The strip is only a BoxCollider, which is what double taps hit.
			GameObject line = new GameObject(name, typeof(BoxCollider));
			line.tag = "tiJiaoXian";
			line.transform.SetParent(wallObj.transform, false);
			// Centred on the face's midpoint at half the strip height, pushed 0.01 off the face
			// along its normal.
			line.transform.localPosition = To3D((face[0] + face[1]) / 2f, bottom + h / 2f) + normal * 0.01f;
			// Yaw is minus the wall's plan angle in degrees: a wall along plan y, dir (0, 1),
			// gives -90.
			line.transform.localEulerAngles = new Vector3(0f, -Mathf.Atan2(dir.y, dir.x) / Mathf.Deg2Rad, 0f);
			// Box: face length along the wall, strip height up, 0.02 thick.
			line.GetComponent<BoxCollider>().size = new Vector3(Vector2.Distance(face[0], face[1]) / ShareMethods.exceptNum, h, 0.02f);
		}
	}

	/// <summary>
	/// 腰线面板: 改宽度(毫米)与离地(毫米), 应用到整个房间时房间的每面墙(没有腰线的)都加一条同组的腰线
	/// </summary>
	void ModifyYaoXian(Params par, GameObject chosen)
	{
		YaoXianDto yaoXian = ChosenYaoXian(chosen);
		if (yaoXian == null)
		{
			return;
		}
		// A YaoXian with no group is edited alone, otherwise the whole group.
		List<YaoXianDto> group = string.IsNullOrEmpty(yaoXian.MyGroupGUID) ? new List<YaoXianDto> { yaoXian } : ShareMethods.getGroupYaoXianDto(yaoXian.MyGroupGUID);
		if (par.isUseAllRoom == 1)
		{
			RoomDto room = ShareMethods.GetRoomDtoDataByGUID(yaoXian.RoomGUID);
			// The group GUID is assigned before any cloning, so every copy carries it.
			if (string.IsNullOrEmpty(yaoXian.MyGroupGUID))
			{
				yaoXian.MyGroupGUID = System.Guid.NewGuid().ToString();
			}
			foreach (string guid in room == null ? new List<string>() : room.WallGUIDList)
			{
				RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
				// Walls missing, deleted or already holding a YaoXian in this room are skipped.
				if (wall == null || wall.DeleteStatus == 1 || ShareMethods.ReturnCurWallYaoXianNum(null, wall, room.gUID).Count > 0)
				{
					continue;
				}
				RoomDto roomA, roomB;
				ShareMethods.Get2DWallMeshInRoom(wall, out roomA, out roomB);
				YaoXianDto copy = yaoXian.Clone();
				copy.GUID = System.Guid.NewGuid().ToString();
				copy.WallGUID = wall.gUID;
				// The copy goes on side "a" when this room is the wall's roomA, otherwise on "b".
				copy.WallMeshName = roomA == room ? "a" : "b";
				wall.YaoXianList.Add(copy);
				// The copies join the group list, so the width and height below reach them too.
				group.Add(copy);
			}
		}
		foreach (YaoXianDto item in group)
		{
			// Panel values are millimetres divided by furnitureScale.
			item.Width = par.width / ShareMethods.furnitureScale;
			item.MarginFloor = par.margin / ShareMethods.furnitureScale;
			DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(ShareMethods.GetWallDataByGUID(item.WallGUID), true);
		}
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
	}

	void DeleteYaoXian(GameObject chosen)
	{
		YaoXianDto yaoXian = ChosenYaoXian(chosen);
		if (yaoXian == null)
		{
			return;
		}
		// Deleting one YaoXian deletes its whole group.
		foreach (YaoXianDto item in string.IsNullOrEmpty(yaoXian.MyGroupGUID) ? new List<YaoXianDto> { yaoXian } : ShareMethods.getGroupYaoXianDto(yaoXian.MyGroupGUID))
		{
			DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(item);
		}
		DrawWallSizeInfo.current.OnTapChooseEnd();
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
	}

	static YaoXianDto ChosenYaoXian(GameObject chosen)
	{
		FurnitureInfo3D info = chosen == null ? null : chosen.GetComponent<FurnitureInfo3D>();
		if (info == null || !chosen.CompareTag("yaoXian"))
		{
			return null;
		}
		// Every wall is searched; the first live YaoXian with the chosen GUID is returned.
		foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
		{
			foreach (YaoXianDto item in wall.YaoXianList)
			{
				if (item.GUID == info.myProGUID && item.DeleteStatus == 0)
				{
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 踢脚线/顶角线面板: 新高度(毫米)或 "Delete" 去掉, 作用于双击选中的那条
	/// </summary>
	public void ChangeTiJiaoXianAndDingXian(string value)
	{
		GameObject chosen = DrawWallSizeInfo.current.currentXNT;
		if (chosen == null || !chosen.CompareTag("tiJiaoXian"))
		{
			return;
		}
		// The strip's parent is the 3D wall, named by the wall GUID.
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(chosen.transform.parent.name);
		string side = chosen.name.EndsWith("A") ? "A" : "B";
		bool isTiJiao = chosen.name.StartsWith("TiJiaoXian");
		// The current product is kept; only the height changes.
		string productID = side == "A" ? (isTiJiao ? wall.WallMeshATiJiaoXianID : wall.WallMeshADingXianID) : (isTiJiao ? wall.WallMeshBTiJiaoXianID : wall.WallMeshBDingXianID);
		if (value == "Delete")
		{
			SetTiJiaoXianOrDingXian(wall, side, isTiJiao, string.Empty, 0);
			DrawWallSizeInfo.current.OnTapChooseEnd();
		}
		else
		{
			// The value is parsed as a number and truncated: "120.7" gives 120.
			SetTiJiaoXianOrDingXian(wall, side, isTiJiao, productID, (int)double.Parse(value));
		}
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
	}

	/// <summary>
	/// 双击腰线或踢脚线/顶角线: 选中它并把它的数据交给壳(腰线: 产品、宽、离地、层高, 毫米; 线: "产品ID_高度"); 不是这些时为 false
	/// </summary>
	bool ChooseLine(GameObject hitObject)
	{
		if (hitObject.CompareTag("yaoXian"))
		{
			YaoXianDto yaoXian = ChosenYaoXian(hitObject);
			if (yaoXian == null)
			{
				return false;
			}
			DrawWallSizeInfo.current.currentXNT = hitObject;
			ChangeType changeType = new ChangeType();
			changeType.paramsAry.productID = yaoXian.YaoXianTex.ProductID;
			// Width and height go back through furnitureScale, room height through exceptNum and
			// furnitureScale.
			changeType.paramsAry.width = yaoXian.Width * ShareMethods.furnitureScale;
			changeType.paramsAry.margin = yaoXian.MarginFloor * ShareMethods.furnitureScale;
			changeType.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(yaoXian.RoomGUID)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
			CSencesController.Instance.fnYaoXianMessage(JsonMapper.ToJson(changeType));
			return true;
		}
		//波打线: 选中它, 壳给出删除
		if (hitObject.CompareTag("boDaXian"))
		{
			DrawWallSizeInfo.current.OnTapChooseBoDaXian(2, hitObject);
			CSencesController.Instance.fnBoDaXianMessage("0");
			return true;
		}
		if (hitObject.CompareTag("tiJiaoXian"))
		{
			RoomWallDto wall = ShareMethods.GetWallDataByGUID(hitObject.transform.parent.name);
			bool isA = hitObject.name.EndsWith("A");
			bool isTiJiao = hitObject.name.StartsWith("TiJiaoXian");
			DrawWallSizeInfo.current.currentXNT = hitObject;
			string id = isA ? (isTiJiao ? wall.WallMeshATiJiaoXianID : wall.WallMeshADingXianID) : (isTiJiao ? wall.WallMeshBTiJiaoXianID : wall.WallMeshBDingXianID);
			int height = isA ? (isTiJiao ? wall.WallMeshATiJiaoXianHeight : wall.WallMeshADingXianHeight) : (isTiJiao ? wall.WallMeshBTiJiaoXianHeight : wall.WallMeshBDingXianHeight);
			// Sent as "<product ID>_<height>".
			CSencesController.Instance.fnTiJiaoXianMessage(id + "_" + height);
			return true;
		}
		return false;
	}
	#endregion

	#region 云渲染灯光
	//灯光设置时 3D 中的太阳与灯(各带一个 tag 为 MyLightTag 的碰撞体)
	GameObject lightsParent;

	/// <summary>
	/// 打开或关闭当前房间的灯光设置: 打开时房间第一次设置灯光得到房间默认灯(房间guid_RoomDefLight), 太阳(碰撞体 taiyang)在房间左下角(户型坐标最小处)与中心之间、房顶上一米,
	/// 每盏灯在房顶下; 点击选灯, 双击(手机为点击)把太阳或灯的数据交给壳.
	/// </summary>
	public void SetCloudLight(bool isOpen)
	{
		isSetCloudLight = isOpen;
		// Old markers are destroyed on every call, so opening again rebuilds them and closing
		// leaves none.
		if (lightsParent != null)
		{
			Destroy(lightsParent);
			lightsParent = null;
		}
		clearTapOneSelectLight();
		RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		// Closing, or no current room, ends after the cleanup.
		if (!isOpen || room == null)
		{
			return;
		}
		// The default light is added once per room, the first time its lights are opened, and
		// recorded on the plan as well.
		if (!room.isOpenedSetLight)
		{
			room.isOpenedSetLight = true;
			string defLight = room.gUID + "_RoomDefLight";
			room.addLightList.Add(new LightDto { productGUID = defLight, lightType = "201" });
			ShareMethods.currentProgramData.addedDefLightProGUID.Add(defLight);
		}
		lightsParent = new GameObject("lights");
		lightsParent.transform.parent = transform;
		lightsParent.transform.localPosition = Vector3.zero;
		float height = ShareMethods.returnRoomHeight(room);
		Vector2 center = Vector2.zero;
		// The room needs at least one point; min starts at the first.
		Vector2 min = ShareMethods.GetPointDataByGUID(room.PointGUIDList[0]).MyV2();
		foreach (string guid in room.PointGUIDList)
		{
			Vector2 p = ShareMethods.GetPointDataByGUID(guid).MyV2();
			// center is the mean of the outline points.
			center += p / room.PointGUIDList.Count;
			min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
		}
		// The sun marker sits halfway between the lowest corner and the center, 1 above the
		// ceiling: with min (0, 0) and center (200, 100) it is over plan (100, 50).
		LightObject("sun", "taiyang", To3D((min + center) / 2f, height + 1f), 0.5f);
		for (int i = 0; i < room.addLightList.Count; i++)
		{
			// Light markers hang 0.2 below the ceiling over the center, 0.5 apart along x in list
			// order: three lights at x offsets 0, 0.5 and 1.
			LightObject(room.addLightList[i].productGUID, "light", To3D(center, height - 0.2f) + new Vector3(0.5f * i, 0f, 0f), 0.3f);
		}
	}

	void LightObject(string name, string colliderName, Vector3 position, float size)
	{
		GameObject light = new GameObject(name);
		light.transform.parent = lightsParent.transform;
		light.transform.localPosition = position;
		// The collider child's name tells the sun ("taiyang") from a light; the parent's name is
		// the light's product GUID.
		GameObject hit = new GameObject(colliderName, typeof(BoxCollider));
		hit.tag = "MyLightTag";
		hit.transform.SetParent(light.transform, false);
		hit.GetComponent<BoxCollider>().size = Vector3.one * size;
	}
	#endregion

	public void clearTapOneSelectLight()
	{
		curTapOneSelectLight = null;
	}

	#region 天花分区
	/// <summary>
	/// 双击天花分区: 选中它, 把它的数据交给壳, 壳打开分区修改面板; 不是天花分区时为 false
	/// </summary>
	bool ChooseCeilingPartition(GameObject hitObject)
	{
		// Partitions are found by tag and by their object name, which is the partition GUID.
		CeilingPartitionDto partition = hitObject.CompareTag("CeilingPartition") ? GetCeilingPartition(hitObject.name) : null;
		if (partition == null)
		{
			return false;
		}
		DrawWallSizeInfo.current.OnTapChooseCeilingPartition(2, hitObject, true);
		CSencesController.Instance.fnDoubleCeilingPartitionModify(JsonMapper.ToJson(partition));
		return true;
	}

	static CeilingPartitionDto GetCeilingPartition(string guid)
	{
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
		{
			// Deleted rooms are skipped; the first partition with the GUID is returned.
			CeilingPartitionDto partition = room == null || room.DeleteStatus == 1 ? null : room.CeilingPartitionList.Find(c => c.GUID == guid);
			if (partition != null)
			{
				return partition;
			}
		}
		return null;
	}

	/// <summary>
	/// 修改选中的天花分区(壳的 ClickCeilModifyPanel): 下吊高度(毫米)或 "Delete"
	/// </summary>
	public void ModifyCeilingPartition(string value)
	{
		GameObject chosen = DrawWallSizeInfo.current.currentCeilingPartition;
		CeilingPartitionDto partition = chosen == null ? null : GetCeilingPartition(chosen.name);
		if (partition == null)
		{
			return;
		}
		if (value == "Delete")
		{
			// Deleting removes the partition from its room's list and destroys its object at once.
			ShareMethods.GetRoomDtoDataByGUID(partition.RoomGUID).CeilingPartitionList.Remove(partition);
			DestroyImmediate(chosen);
			DrawWallSizeInfo.current.OnTapChooseEnd();
		}
		else
		{
			// Millimetres divided by 10: "2500" gives 250.
			partition.Height = double.Parse(value) / 10;
			DrawCeilingPartition.current.RefreshCeilingPartitionMesh(partition);
			// After the mesh is rebuilt, the partition object is found again by GUID and chosen
			// anew.
			DrawWallSizeInfo.current.OnTapChooseCeilingPartition(2, ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, partition.GUID), true);
		}
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
	}
	#endregion

	#region 手绘波打线
	//正在手绘的波打线(第一点落下时加入那个房间)、它的贴图产品与宽度(厘米)
	BoDaXianDto drawingBoDaXian;
	string drawingBoDaXianProductID;
	double drawingBoDaXianWidth;
	//点回第一个点的距离(厘米): 画完
	const float boDaXianCloseDistance = 20f;

	/// <summary>
	/// 开始手绘波打线(壳的命令, 只在 3D 中; JSON: productID 波打线的贴图产品, Width 宽度(厘米)): 之后点地面逐点取点, 点回第一个点(或 EndDrawBoDaXian)画完;
	/// 告诉壳开始了(fnCreateBoDaXianMessage)
	/// </summary>
	public void BeginDrawBoDaXian(string json)
	{
		// Only in 3D, and not while a BoDaXian is already being drawn.
		if (!ShareMethods.is3D || isBeginDrawBoDaXian)
		{
			return;
		}
		JsonData data = JsonMapper.ToObject(json);
		isBeginDrawBoDaXian = true;
		drawingBoDaXian = null;
		drawingBoDaXianProductID = (string)data["productID"];
		// Width is parsed from its text form, so a JSON number and a numeric string both work.
		drawingBoDaXianWidth = double.Parse(data["Width"].ToString());
		CSencesController.Instance.fnCreateBoDaXianMessage();
	}

	/// <summary>
	/// 手绘波打线取一点(point 为户型坐标, 厘米; 房间为 currentClickRoomGUID, isBegin 为点击取点): 第一点建立波打线(自定义, MyType 1),
	/// 之后每点连一段; 同一房间之外的点、与上一点重合的点不要; 三点以上点回第一个点时画完. 点数告诉壳(fnBoDaXianMessage).
	/// </summary>
	public void CreateBoDaXianDto(Vector3 point, bool isBegin)
	{
		RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		// Points need a current room; once drawing has started, points in another room are
		// ignored.
		if (room == null || (drawingBoDaXian != null && drawingBoDaXian.RoomGUID != room.gUID))
		{
			return;
		}
		Vector2 p = new Vector2(point.x, point.z);
		if (drawingBoDaXian == null)
		{
			drawingBoDaXian = new BoDaXianDto();
			drawingBoDaXian.GUID = System.Guid.NewGuid().ToString();
			drawingBoDaXian.RoomGUID = room.gUID;
			drawingBoDaXian.MyType = 1;
			drawingBoDaXian.Width = drawingBoDaXianWidth;
			drawingBoDaXian.BoDaXianTex = new MyTextureDto();
			drawingBoDaXian.BoDaXianTex.ProductID = drawingBoDaXianProductID;
			drawingBoDaXian.FloorTex = new MyTextureDto();
			drawingBoDaXian.FloorTex.ProductID = room.floorTextureID;
			drawingBoDaXian.BoDaXianPoints = new List<BoDaXianPointDto>();
			drawingBoDaXian.BoDaXianWalls = new List<BoDaXianWallDto>();
			// The new BoDaXian joins the room at its first point, so an unfinished one has to be
			// taken out again, which EndDrawBoDaXian does.
			room.BoDaXianList.Add(drawingBoDaXian);
		}
		List<BoDaXianPointDto> points = drawingBoDaXian.BoDaXianPoints;
		if (points.Count > 0)
		{
			// Closing needs three points already: with the first at (100, 100), a tap at (110,
			// 110) is 14.1 away, under 20, and ends the drawing.
			if (points.Count >= 3 && Vector2.Distance(p, BoDaXianPointV2(points[0])) < boDaXianCloseDistance)
			{
				EndDrawBoDaXian(true);
				return;
			}
			// A tap less than 1 from the last point is a repeat and adds nothing.
			if (Vector2.Distance(p, BoDaXianPointV2(points[points.Count - 1])) < 1f)
			{
				return;
			}
		}
		BoDaXianPointDto newPoint = new BoDaXianPointDto();
		newPoint.GUID = System.Guid.NewGuid().ToString();
		newPoint.ParentGUID = drawingBoDaXian.GUID;
		newPoint.X = p.x;
		newPoint.Y = p.y;
		points.Add(newPoint);
		if (points.Count > 1)
		{
			// Each new point adds one segment from the previous point; the closing segment is
			// added only on completion.
			AddBoDaXianWall(drawingBoDaXian, points[points.Count - 2], newPoint);
		}
		// The 3D object is rebuilt after every point.
		DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(drawingBoDaXian, true);
		CSencesController.Instance.fnBoDaXianMessage(points.Count.ToString());
	}

	/// <summary>
	/// 结束手绘波打线: isComplete 且有三点以上时闭合(带子在轮廓内侧), 记入房间并建 3D 与 2D 物体; 否则去掉画了一半的. 告诉壳画完了(fnHandBoDaXianComplete("1")).
	/// </summary>
	public void EndDrawBoDaXian(bool isComplete)
	{
		if (!isBeginDrawBoDaXian)
		{
			return;
		}
		// Drawing state is cleared first, so the handling below runs once.
		isBeginDrawBoDaXian = false;
		BoDaXianDto boDaXian = drawingBoDaXian;
		drawingBoDaXian = null;
		if (boDaXian != null)
		{
			List<BoDaXianPointDto> points = boDaXian.BoDaXianPoints;
			if (isComplete && points.Count >= 3)
			{
				// Clockwise outlines are reversed, so the stored points always run the other way
				// round.
				if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(points, true).ToArray()))
				{
					points.Reverse();
				}
				// The segments are rebuilt in the final order, including the one from the last
				// point back to the first.
				boDaXian.BoDaXianWalls.Clear();
				for (int i = 0; i < points.Count; i++)
				{
					AddBoDaXianWall(boDaXian, points[i], points[(i + 1) % points.Count]);
				}
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(boDaXian, true);
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(boDaXian, false);
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
			}
			else
			{
				// An unfinished or too short BoDaXian is removed from its room and its 3D objects
				// destroyed.
				ShareMethods.GetRoomDtoDataByGUID(boDaXian.RoomGUID).BoDaXianList.Remove(boDaXian);
				foreach (GameObject obj in DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXian, false))
				{
					DestroyImmediate(obj);
				}
			}
		}
		// The shell hears that drawing ended whether the BoDaXian was kept or not.
		CSencesController.Instance.fnHandBoDaXianComplete("1");
	}

	/// <summary>
	/// 删除波打线: 标为删除, 去掉它的 3D 与 2D 物体
	/// </summary>
	public void DeleteBoDaXian(BoDaXianDto boDaXian)
	{
		// The BoDaXian stays in its room's list, marked deleted; GetProductAndWuCaiList skips it.
		boDaXian.DeleteStatus = 1;
		List<GameObject> objs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXian, false);
		objs.AddRange(DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(boDaXian, false));
		foreach (GameObject obj in objs)
		{
			DestroyImmediate(obj);
		}
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
	}

	static Vector2 BoDaXianPointV2(BoDaXianPointDto point)
	{
		return new Vector2((float)point.X, (float)point.Y);
	}

	static void AddBoDaXianWall(BoDaXianDto boDaXian, BoDaXianPointDto begin, BoDaXianPointDto end)
	{
		BoDaXianWallDto wall = new BoDaXianWallDto();
		wall.GUID = System.Guid.NewGuid().ToString();
		wall.ParentGUID = boDaXian.GUID;
		wall.BeginPointGUID = begin.GUID;
		wall.EndPointGUID = end.GUID;
		boDaXian.BoDaXianWalls.Add(wall);
	}
	#endregion

	/// <summary>
	/// 环境光亮度: 记在方案上(门窗等的修改数据带着它), 这里不画光照
	/// </summary>
	public void ChangeNvironmentLight(float lightValue)
	{
		ShareMethods.currentProgramData.lightvalue = lightValue;
	}

	/// <summary>
	/// 修改自定义贴图(拖动墙后重新摆放也用它): 显示方式(isJuZhong/isZhengPu/isPingPu)与宽高(毫米, 0 为不变), 按数据重新摆好;
	/// 不再居中时画收起, 图贴到那一面上
	/// </summary>
	public void ModificationCustomImageData(Params par, GameObject customImageObj)
	{
		// The image is found by its GUID appearing in the object's name, skipping state 1.
		HouseUsedCustomImage image = ShareMethods.currentProgramData.HouseUsedCustomImage.Find(i => i.State != 1 && !string.IsNullOrEmpty(i.gUID) && customImageObj.name.Contains(i.gUID));
		if (image == null)
		{
			return;
		}
		// isJuZhong wins over isZhengPu; neither gives PingPu.
		image.ShowType = par.isJuZhong == 1 ? CustomImageType.JuZhong : par.isZhengPu == 1 ? CustomImageType.ZhengPu : CustomImageType.PingPu;
		// The size changes only when both width and height are positive.
		if (par.width > 0 && par.height > 0)
		{
			image.Width = par.width;
			image.Height = par.height;
		}
		GameObject face = CHouse3D_DragObject.current.CustomImageFace(image);
		// Show type and size are already stored when no face is found; only the placing is
		// skipped.
		if (face == null)
		{
			return;
		}
		if (image.ShowType != CustomImageType.JuZhong)
		{
			// When not centred, the image object is hidden and its picture goes onto the face's
			// material.
			customImageObj.SetActive(false);
			face.GetComponent<Renderer>().material.mainTexture = customImageObj.GetComponent<Renderer>().material.mainTexture;
			CHouse3D_DragObject.current.PlaceCustomImage(image, face, face);
		}
		else
		{
			CHouse3D_DragObject.current.PlaceCustomImage(image, customImageObj, face);
		}
	}

	/// <summary>
	/// 方案默认主图: 2D 户型图截一张(同 CutImage)
	/// </summary>
	public IEnumerator SaveDefImage()
	{
		yield return StartCoroutine(Cut(GlobalObject.camera2D, true));
	}

	/// <summary>
	/// 截取方案主图: 现在的视图(3D 中为 3D 相机, 否则 2D 相机)截成 600×450 的图与 150×112 的小图(JPG), 存在本机方案的文件夹下
	/// (ShareMethods.ReturnPanoramaChoosePath), 大图上传(personUploadFiles)后以其地址作为方案的一张效果图(isMainImage 时为封面, 方案主图的文件名随之改).
	/// </summary>
	public IEnumerator CutImage(bool isMainImage)
	{
		yield return StartCoroutine(Cut(ShareMethods.is3D ? GlobalObject.camera3D : GlobalObject.camera2D, isMainImage));
	}

	//按最近的像素缩放
	static Texture2D Scale(Texture2D source, int width, int height)
	{
		Texture2D scaled = new Texture2D(width, height, TextureFormat.RGB24, false);
		Color[] pixels = new Color[width * height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				// Nearest pixel by integer division: scaling 1200 wide to 600, x = 1 reads source
				// x 2.
				pixels[y * width + x] = source.GetPixel(x * source.width / width, y * source.height / height);
			}
		}
		scaled.SetPixels(pixels);
		scaled.Apply();
		return scaled;
	}

	IEnumerator Cut(Camera cam, bool isMainImage)
	{
		// ReadPixels needs the finished frame, hence the wait for its end.
		yield return new WaitForEndOfFrame();
		Rect view = cam.pixelRect;
		// Largest 4:3 rectangle inside the view, centred below: 1920×1080 gives 1440×1080.
		float width = Mathf.Min(view.width, view.height * 600f / 450f);
		float height = width * 450f / 600f;
		Texture2D shot = new Texture2D((int)width, (int)height, TextureFormat.RGB24, false);
		shot.ReadPixels(new Rect(view.x + (view.width - width) / 2f, view.y + (view.height - height) / 2f, width, height), 0, 0, false);
		shot.Apply();
		string guid = System.Guid.NewGuid().ToString();
		string smallName = guid + "_small.jpg";
		string folder = ShareMethods.currentProgramData.id + string.Empty;
		// the 600×450 picture is uploaded; the returned URL is the picture's (the cover's) address, and the local copy takes
		// its file name (without an answer the picture stays local under its own name)
		byte[] main = Scale(shot, 600, 450).EncodeToJPG();
		string url = null;
		PCController.pcController.personUploadFiles(main, ".jpg", (ok, data) =>
		{
			if (ok && data.IsOperationSuccess && data.Result.Count > 0) url = data.Result[0].ServerPathInfo;
		});
		// With an uploaded URL the local copy takes the URL's file name, otherwise "<guid>.jpg".
		string name = url == null ? guid + ".jpg" : System.IO.Path.GetFileName(url);
		ShareMethods.CreateAssetsFile(ShareMethods.ReturnPanoramaChoosePath(name, folder).Replace("file://", string.Empty), main, main.Length);
		byte[] small = Scale(shot, 150, 112).EncodeToJPG();
		ShareMethods.CreateAssetsFile(ShareMethods.ReturnPanoramaChoosePath(smallName, folder).Replace("file://", string.Empty), small, small.Length);
		D3ProductScreenshotRelationshipDto dto = new D3ProductScreenshotRelationshipDto();
		dto.gUID = guid;
		// The screenshot record points to the URL when known, else to the local name.
		dto.downLoadUrl = url ?? name;
		dto.SmallImageUrl = smallName;
		dto.houseGUID = ShareMethods.currentProgramData.gUID;
		dto.RoomGUID = ShareMethods.currentClickRoomGUID;
		dto.isMainPhoto = isMainImage;
		ShareMethods.currentProgramData.solutionTextures.Add(dto);
		// A main image also renames the plan's main and small image.
		if (isMainImage)
		{
			ShareMethods.currentProgramData.MainImageFullName = name;
			ShareMethods.currentProgramData.MainSmallImageFullName = smallName;
		}
	}

	/// <summary>
	/// 房间的产品与物料清单(保存时): 产品、墙面/地面/天花的贴图、波打线、腰线、踢脚线与顶角线, 同一产品同一类合成一条记用了几处.
	/// 两个房间共有的墙只算一次(alreadydetectionwall 记着算过的墙).
	/// </summary>
	public void GetProductAndWuCaiList(RoomDto room, out List<ProductDtos> products)
	{
		List<ProductDtos> list = new List<ProductDtos>();
		// Empty IDs and "0" are skipped, and the same ID and type add to one entry: one tile on
		// both faces of a wall gives one "墙面" entry with Number 2.
		System.Action<string, string> add = (id, type) =>
		{
			if (string.IsNullOrEmpty(id) || id == "0")
			{
				return;
			}
			ProductDtos item = list.Find(p => p.ProductID == id && p.Type == type);
			if (item == null)
			{
				list.Add(item = new ProductDtos { RoomGUID = room.gUID, ProductID = id, Type = type });
			}
			item.Number++;
		};
		foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			// Only live products of this room are listed.
			if (pro != null && pro.DeleteStatus == 0 && pro.RoomDtoGuid == room.gUID)
			{
				add(pro.productID, "产品");
			}
		}
		add(room.floorTextureID, "地面");
		add(room.ceilingTextureID, "天花");
		foreach (BoDaXianDto b in room.BoDaXianList)
		{
			if (b != null && b.DeleteStatus == 0 && b.BoDaXianTex != null)
			{
				add(b.BoDaXianTex.ProductID, "波打线");
			}
		}
		foreach (string guid in room.WallGUIDList)
		{
			RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
			// A wall is counted in the first room that reaches it; alreadydetectionwall is not
			// reset here, so later rooms skip it.
			if (wall == null || wall.DeleteStatus == 1 || alreadydetectionwall.Contains(guid))
			{
				continue;
			}
			alreadydetectionwall += guid + ",";
			add(wall.WallmeshATextureID, "墙面");
			add(wall.WallmeshBTextureID, "墙面");
			add(wall.WallMeshATiJiaoXianID, "踢脚线");
			add(wall.WallMeshBTiJiaoXianID, "踢脚线");
			add(wall.WallMeshADingXianID, "顶角线");
			add(wall.WallMeshBDingXianID, "顶角线");
			foreach (YaoXianDto y in wall.YaoXianList)
			{
				// Deleted YaoXian are skipped.
				if (y.DeleteStatus == 0)
				{
					add(y.YaoXianTex.ProductID, "腰线");
				}
			}
		}
		products = list;
	}
}
