/*
 * Applies furniture edits (mirror, delete, rotate, resize, nudge, move and copy) to a product's
 * data and to both its 2D and 3D objects at once. Each public edit starts from whichever object
 * was picked and reads its RoomProductDto through FurnitureInfo3D. It then finds both views again
 * by the dto's gUID, so an edit made from either view also updates the other. Edits that take
 * isAddUndo push one undo entry before changing anything, and internal calls pass false so that a
 * compound action records a single step.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 家具编辑: 镜像翻转、删除、旋转、改尺寸、微调(移动)、复制. 给出的物体是产品的 2D 或 3D 物体(带 FurnitureInfo3D);
/// 产品数据与两边的物体一起改. 2D 物体在户型锚点下(x, y 为户型坐标, 绕 z 转 angle), 3D 物体在家具层下(米, 户型 y 为 z; 它的 child(0) 绕 y 转 -angle, 带碰撞体).
/// </summary>
public class ChangeProduct : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; if there is more than one instance, the last one to awake is the one kept.
	/// </summary>
	public static ChangeProduct Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Returns null for a null object or one without FurnitureInfo3D, and every edit below then
	/// returns without doing anything.
	/// </summary>
	static RoomProductDto GetDto(GameObject obj)
	{
		FurnitureInfo3D info = obj == null ? null : obj.GetComponent<FurnitureInfo3D>();
		return info == null ? null : info.GetMyProductDto();
	}

	/// <summary>
	/// Puts the dto in the single product slot of InsertUndoAndRedo; every other argument is null.
	/// </summary>
	static void Record(UndoOrRedoType type, RoomProductDto pro)
	{
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(type, null, null, null, pro, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
	}

	/// <summary>
	/// 按翻转状态("00"不翻, "01"左右, "11"上下, "10"左右上下)设置物体的缩放: 2D 翻 x/y, 3D 翻 x/z.
	/// </summary>
	public void MirrorOverturn(string flipStatus, GameObject obj, bool is3D, bool isGroup)
	{
		if (obj == null)
		{
			return;
		}
		int pmx, pmz;
		ShareMethods.GetFlipStatus(flipStatus, out pmx, out pmz);
		Vector3 s = obj.transform.localScale;
		// The scale is built from the absolute current scale times the factors from GetFlipStatus,
		// so the result depends only on flipStatus and repeated calls never stack flips. 2D flips
		// x and y; 3D flips x and z and leaves its height axis alone.
		obj.transform.localScale = is3D ? new Vector3(pmx * Mathf.Abs(s.x), s.y, pmz * Mathf.Abs(s.z)) : new Vector3(pmx * Mathf.Abs(s.x), pmz * Mathf.Abs(s.y), s.z);
	}

	public void FurnitureMirrorImage(string mirrorValue, GameObject obj, bool isAddUndo, bool is3D)
	{
		RoomProductDto pro = GetDto(obj);
		if (pro == null)
		{
			return;
		}
		if (isAddUndo)
		{
			Record(UndoOrRedoType.MirrorFurniture, pro);
		}
		pro.FlipStatus = mirrorValue;
		// The picked object may belong to either view; both views are looked up by gUID, so each
		// one is mirrored on its own axes.
		MirrorOverturn(mirrorValue, ShareMethods.GetProductGObj(pro.gUID), false, false);
		MirrorOverturn(mirrorValue, ShareMethods.GetProduct3DGObj(pro.gUID), true, false);
	}

	/// <summary>
	/// 删除家具: 数据标为删除, 2D 与 3D 物体隐藏(撤销时再显示), 取消选中.
	/// </summary>
	public void DeleteFurniture(GameObject obj, bool isAddUndo, bool is3D)
	{
		RoomProductDto pro = GetDto(obj);
		if (pro == null)
		{
			return;
		}
		pro.DeleteStatus = 1;
		if (isAddUndo)
		{
			Record(UndoOrRedoType.DeleteFurniture, pro);
		}
		// The objects are only hidden, not destroyed, so undo can show them again; a view that
		// doesn't exist is skipped.
		foreach (GameObject go in new[] { ShareMethods.GetProductGObj(pro.gUID), ShareMethods.GetProduct3DGObj(pro.gUID) })
		{
			if (go != null)
			{
				go.SetActive(false);
			}
		}
		// Clears the current selection, because the chosen product is gone, and then calls
		// CheckZuHeBtnShowOrHidden.
		DrawWallSizeInfo.current.OnTapChooseEnd();
		DrawRoomScript.drawRoomScript.currentChooseProduct = null;
		ShareMethods.CheckZuHeBtnShowOrHidden();
	}

	/// <summary>
	/// 家具转到 angle 度(户型中逆时针)
	/// </summary>
	public void fnRotateProduct(GameObject obj, double angle, bool isAddUndo, bool is3D)
	{
		RoomProductDto pro = GetDto(obj);
		if (pro == null)
		{
			return;
		}
		if (isAddUndo)
		{
			Record(UndoOrRedoType.RotationFurniture, pro);
		}
		pro.angle = angle;
		GameObject obj2D = ShareMethods.GetProductGObj(pro.gUID);
		if (obj2D != null)
		{
			obj2D.transform.localEulerAngles = new Vector3(0f, 0f, (float)angle);
		}
		GameObject obj3D = ShareMethods.GetProduct3DGObj(pro.gUID);
		if (obj3D != null)
		{
			// The 3D turn is applied to child(0), which holds the collider, so the root's position
			// and mirror scale stay unchanged; the angle is negated to match the 2D turn about z.
			obj3D.transform.GetChild(0).localEulerAngles = new Vector3(0f, -(float)angle, 0f);
		}
	}

	/// <summary>
	/// 改家具尺寸(长、宽、高, 毫米)和离地高度(毫米)
	/// </summary>
	public void Modification2DProductScale(Params par, GameObject obj, bool isAddUndo, bool is3D)
	{
		RoomProductDto pro = GetDto(obj);
		// A zero or negative length or width changes nothing; the height is not checked.
		if (pro == null || par.length <= 0 || par.width <= 0)
		{
			return;
		}
		if (isAddUndo)
		{
			Record(UndoOrRedoType.MoveFurniture, pro);
		}
		// Stored as length_width_height in millimetres; for example 1200, 600 and 750 give
		// "1200_600_750".
		pro.realSize = par.length + "_" + par.width + "_" + par.height;
		// marginFloor is kept in layout units; the 3D lift below and MoveTo both divide it again
		// by exceptNum.
		pro.marginFloor = par.margin / ShareMethods.furnitureScale;
		GameObject obj2D = ShareMethods.GetProductGObj(pro.gUID);
		if (obj2D != null)
		{
			// 2D size in layout units; the texture gets whole pixels by rounding, while the
			// collider keeps the exact size.
			float l = (float)par.length / ShareMethods.furnitureScale, w = (float)par.width / ShareMethods.furnitureScale;
			obj2D.GetComponent<UITexture>().width = (int)Mathf.Round(l);
			obj2D.GetComponent<UITexture>().height = (int)Mathf.Round(w);
			obj2D.GetComponent<BoxCollider>().size = new Vector3(l, w, 1f);
		}
		GameObject obj3D = ShareMethods.GetProduct3DGObj(pro.gUID);
		if (obj3D != null)
		{
			float scale = ShareMethods.furnitureScale * ShareMethods.exceptNum;
			// The 3D size divides by furnitureScale times exceptNum; the layout width becomes the
			// depth on z and the height goes on y.
			Vector3 size = new Vector3((float)par.length / scale, (float)par.height / scale, (float)par.width / scale);
			obj3D.transform.GetChild(0).GetComponent<BoxCollider>().size = size;
			// The centre is raised by half the height so the box stands on the object's origin
			// instead of straddling it.
			obj3D.transform.GetChild(0).GetComponent<BoxCollider>().center = new Vector3(0f, size.y / 2f, 0f);
			Vector3 p = obj3D.transform.localPosition;
			// Only y changes, lifting the object to its new floor margin.
			obj3D.transform.localPosition = new Vector3(p.x, (float)pro.marginFloor / ShareMethods.exceptNum, p.z);
		}
	}

	/// <summary>
	/// 微调: 家具朝 "left"/"right"/"up"/"down" 移 1 厘米(户型坐标), 之后归到它所在的房间.
	/// </summary>
	public void FurnitureFineTuning(string changeType, GameObject obj, bool is3D)
	{
		RoomProductDto pro = GetDto(obj);
		if (pro == null)
		{
			return;
		}
		// An unknown direction gives a zero step, so the product keeps its place.
		Vector2 step = changeType == "left" ? new Vector2(-1f, 0f) : changeType == "right" ? new Vector2(1f, 0f)
			: changeType == "up" ? new Vector2(0f, 1f) : changeType == "down" ? new Vector2(0f, -1f) : Vector2.zero;
		// Fine tuning always records an undo step; it has no isAddUndo switch.
		Record(UndoOrRedoType.MoveFurniture, pro);
		string[] c = pro.coordinate.Split('_');
		// The coordinate is parsed from "x_y"; for example "120_80" nudged left becomes (119, 80).
		MoveTo(pro, new Vector2(float.Parse(c[0]), float.Parse(c[1])) + step);
	}

	/// <summary>
	/// 家具移到户型坐标 pos: 数据、2D 与 3D 物体一起; 移进别的房间时归到那个房间.
	/// </summary>
	public void MoveTo(RoomProductDto pro, Vector2 pos)
	{
		pro.coordinate = pos.x + "_" + pos.y;
		GameObject obj2D = ShareMethods.GetProductGObj(pro.gUID);
		if (obj2D != null)
		{
			obj2D.transform.localPosition = new Vector3(pos.x, pos.y, obj2D.transform.localPosition.z);
		}
		GameObject obj3D = ShareMethods.GetProduct3DGObj(pro.gUID);
		if (obj3D != null)
		{
			// The 3D position comes from CHouse3D.To3D, using the floor margin as the height.
			obj3D.transform.localPosition = CHouse3D.To3D(pos, (float)pro.marginFloor / ShareMethods.exceptNum);
		}
		// The room changes only when the new position lies inside a room; moving outside every
		// room keeps the old one.
		string room = ShareMethods.GetLoactionInRoomInside(pos);
		if (!string.IsNullOrEmpty(room))
		{
			CHouse2D.cHouse2D.SetProductInRoomByGUID(pro.gUID, room);
		}
	}

	/// <summary>
	/// 复制家具: 新 gUID, 偏移 50 厘米, 同一房间, 2D(3D 中时也在 3D)各建一个.
	/// </summary>
	public IEnumerator FurnitureCopyTo(GameObject obj, bool is3D)
	{
		// All the work runs on the iterator's first step, so nothing happens unless it is
		// iterated, for example by StartCoroutine.
		RoomProductDto pro = GetDto(obj);
		if (pro == null)
		{
			yield break;
		}
		RoomProductDto copy = pro.Clone();
		copy.gUID = System.Guid.NewGuid().ToString();
		string[] c = pro.coordinate.Split('_');
		// Offset is +50 on x and -50 on y: "120_80" becomes "170_30".
		copy.coordinate = (float.Parse(c[0]) + 50f) + "_" + (float.Parse(c[1]) - 50f);
		// The copy joins the programme data before its objects are created.
		ShareMethods.currentProgramData.RoomProductDtoList.Add(copy);
		Products product = CSencesController.Instance.fnGetProducts(copy.productID);
		DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(copy, product);
		if (ShareMethods.is3D)
		{
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(copy, product);
		}
		// The copy takes the source's room directly rather than looking one up from its new
		// coordinate.
		CHouse2D.cHouse2D.SetProductInRoomByGUID(copy.gUID, pro.RoomDtoGuid);
		// Rotation and mirror are applied through the copy's 2D object with isAddUndo false, so
		// the whole copy records only the AddFurniture entry; if that object carries no dto, both
		// calls do nothing.
		fnRotateProduct(ShareMethods.GetProductGObj(copy.gUID), copy.angle, false, is3D);
		FurnitureMirrorImage(copy.FlipStatus, ShareMethods.GetProductGObj(copy.gUID), false, is3D);
		Record(UndoOrRedoType.AddFurniture, copy);
		yield return null;
	}

	/// <summary>
	/// 关掉 3D 中选中家具到墙的距离线(这里不画距离线)
	/// </summary>
	public void Close3DMarginLine()
	{
	}
}
