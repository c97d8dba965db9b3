/*
 * Handles a product dragged from the shell's product bar. BeginDrag looks up the product and
 * pauses scene gestures, and EndDrag clears that state and then tries to place it. Material
 * products go onto a hit surface in 3D, or onto a room floor in 2D. Doors and windows go through
 * PutDoorOrWinOnWall. Other products become a new RoomProductDto at the plan point, with a 2D box,
 * and also a 3D box when in 3D. Every path tells the shell through fnUserDragProDontAddLocal,
 * passing "true" when nothing was placed.
 */
using System;
using UnityEngine;

/// <summary>
/// 从产品栏拖产品进场景: 开始时记下产品(暂停场景的手势), 松开时放到屏幕点下的房间里(2D 为户型, 3D 为 3D 相机看到的地面);
/// 材质产品(贴图、腰线、踢脚线)放到墙面、地面或天花上,
/// 门窗产品放到墙上成为墙上的门窗, 新产品在 2D(3D 中时也在 3D)各建一个; 告诉壳是否没放下(不在房间里时).
/// </summary>
public class DragProductToU3D : MonoBehaviour
{
	public static DragProductToU3D dragProductToU3D;

	//正在拖的产品
	[HideInInspector]
	public Products dragProduct;
	//屏幕上最后的位置
	Vector3 lastMousePosition;

	void Awake()
	{
		dragProductToU3D = this;
	}

	public void BeginDrag(string productID)
	{
		dragProduct = CSencesController.Instance.fnGetProducts(productID);
		// Scene gestures are paused only when the product ID is found.
		ShareMethods.shareMethods.isPauseUnity = dragProduct != null;
	}

	public void moveDrag(Vector3 mousePosition, bool isEnd)
	{
		lastMousePosition = mousePosition;
		if (isEnd)
		{
			// A move with isEnd set drops the product at that position.
			EndDrag(mousePosition);
		}
	}

	/// <summary>
	/// 松开: 放下产品, 返回新产品(没放下时为 null)
	/// </summary>
	public RoomProductDto EndDrag(Vector3 mousePosition)
	{
		// The drag state is cleared first, so every early return below leaves no drag pending and
		// gestures running again.
		Products pro = dragProduct;
		dragProduct = null;
		ShareMethods.shareMethods.isPauseUnity = false;
		//材质产品: 3D 中放到墙面、地面或天花上(腰线、踢脚线放到墙面上), 2D 中贴图放到房间的地面上
		if (pro != null && pro.isMaterial > 0)
		{
			bool isPut = false;
			if (ShareMethods.is3D)
			{
				GameObject hit;
				Vector3 hitPoint;
				OnTap3DSelectGameObject.Get3DHitGameObject(mousePosition, out hit, out hitPoint);
				isPut = hit != null && CHouse3D.cHouse3D.DropFinish(pro, hit, hitPoint);
			}
			else
			{
				Vector2 p;
				// In 2D only isMaterial 1 is placed, as the floor texture of the room under the
				// point; other material kinds are not placed.
				RoomDto room = pro.isMaterial == 1 && PlanPoint(mousePosition, out p) ? ShareMethods.GetRoomDtoDataByGUID(ShareMethods.GetLoactionInRoomInside(p)) : null;
				if (room != null)
				{
					room.floorTextureID = pro.ID;
					room.FloorTex.ProductID = pro.ID;
					DrawRoomScript.drawRoomScript.StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
					CHouse2D_UndoAndRedo.isRecordHave2D = true;
					isPut = true;
				}
			}
			// The flag is the inverse of isPut: "false" means the product was placed.
			CSencesController.Instance.fnUserDragProDontAddLocal(isPut ? "false" : "true");
			return null;
		}
		//门、窗产品: 放到屏幕点下的墙上, 成为这面墙上的门或窗
		if (pro != null && (pro.proSort == ProduceSortList.defaultMenID || pro.proSort == ProduceSortList.defaultChuangID))
		{
			CSencesController.Instance.fnUserDragProDontAddLocal(PutDoorOrWinOnWall(pro, mousePosition) ? "false" : "true");
			return null;
		}
		Vector2 point = Vector2.zero;
		// The room GUID is left empty when there is no product, the product has no models, nothing
		// is hit in 3D, or the point is in no room.
		string roomGUID = pro == null || pro.ModelList == null || pro.ModelList.Count == 0 || !PlanPoint(mousePosition, out point) ? string.Empty : ShareMethods.GetLoactionInRoomInside(point);
		if (string.IsNullOrEmpty(roomGUID))
		{
			CSencesController.Instance.fnUserDragProDontAddLocal("true");
			return null;
		}
		ProductModels model = pro.ModelList[0];
		RoomProductDto dto = new RoomProductDto();
		dto.gUID = Guid.NewGuid().ToString();
		dto.productID = pro.ID;
		dto.categoryID = pro.CategoryID;
		dto.price = pro.DefaultFinallyPrice;
		dto.productPriceID = pro.DefaultPriceID + string.Empty;
		dto.isMiniVersion = pro.isMiniVersion;
		// Sizes come from the first model, as length_width_height; the coordinate is in plan
		// units.
		dto.realSize = model.ProductLength + "_" + model.ProductWeight + "_" + model.ProductHeight;
		dto.originalSize = model.Length + "_" + model.Weight + "_" + model.Height;
		dto.coordinate = point.x + "_" + point.y;
		dto.FlipStatus = "00";
		dto.ModelID = model.ID ?? string.Empty;
		if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
		{
			dto.MakeupID = model.ModelMakeUPList[0].ID;
		}
		// The dto joins the plan's product list before its boxes and room link are made.
		ShareMethods.currentProgramData.RoomProductDtoList.Add(dto);
		DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(dto, pro);
		if (ShareMethods.is3D)
		{
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(dto, pro);
		}
		CHouse2D.cHouse2D.SetProductInRoomByGUID(dto.gUID, roomGUID);
		ShareMethods.shareMethods.addProToUsed(pro.ID);
		// The undo step is recorded only after the product has been built and linked to its room.
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, dto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
		ShareMethods.CheckZuHeBtnShowOrHidden();
		CSencesController.Instance.fnUserDragProDontAddLocal("false");
		return dto;
	}

	/// <summary>
	/// 门窗产品放到墙上(2D 为墙厚内的点, 3D 为墙面): 中心是落点在墙线上的垂足(整个门窗在墙内), 门落地, 窗离地 90 厘米(同扫描的窗);
	/// 2D(3D 中时也在 3D)建门窗, 墙上开洞, 记撤销步骤 AddDoorOrWin. 不在墙上或墙比门窗短时不放.
	/// </summary>
	static bool PutDoorOrWinOnWall(Products pro, Vector3 mousePosition)
	{
		RoomWallDto wall = null;
		Vector2 point = Vector2.zero;
		if (ShareMethods.is3D)
		{
			GameObject hit;
			Vector3 hitPoint;
			OnTap3DSelectGameObject.Get3DHitGameObject(mousePosition, out hit, out hitPoint);
			wall = CHouse3D.FaceWall(hit);
			// The 3D hit point is turned back into plan units: x/z multiplied by exceptNum become
			// plan x/y.
			point = new Vector2(hitPoint.x, hitPoint.z) * ShareMethods.exceptNum;
		}
		else if (PlanPoint(mousePosition, out point))
		{
			// Takes the first wall that is not deleted and holds the point; see IsInWall.
			wall = ShareMethods.currentProgramData.WallList.Find(w => w.DeleteStatus == 0 && IsInWall(w, point));
		}
		if (wall == null || pro.ModelList == null || pro.ModelList.Count == 0)
		{
			return false;
		}
		ProductModels model = pro.ModelList[0];
		Vector2 b = wall.MyBPV2();
		Vector2 e = wall.MyEPV2();
		// Half the door or window length in plan units; a wall shorter than the whole length is
		// refused.
		float half = model.ProductLength / ShareMethods.furnitureScale / 2f;
		float length = Vector2.Distance(b, e);
		if (length < half * 2f)
		{
			return false;
		}
		// Keeps the whole opening on the wall: on a wall 300 long with half 45, a projection of 10
		// becomes 45 and one of 290 becomes 255.
		double distance = Mathf.Clamp(Vector2.Dot(point - b, (e - b).normalized), half, length - half);
		string realSize = model.ProductLength + "_" + model.ProductWeight + "_" + model.ProductHeight;
		string originalSize = model.Length + "_" + model.Weight + "_" + model.Height;
		RoomWallDoorDto door = null;
		RoomWallWindowDto win = null;
		// Only door and window sorts reach here, so anything that is not a door is made a window.
		if (pro.proSort == ProduceSortList.defaultMenID)
		{
			door = new RoomWallDoorDto { gUID = Guid.NewGuid().ToString(), wallGUID = wall.gUID, name = pro.Name, distanceFromStart = distance, originalSize = originalSize,
				realSize = realSize, FlipStatus = "00", marginFloor = 0, doorProductID = pro.ID, isMiniVersion = pro.isMiniVersion };
			wall.WallDoorList.Add(door);
		}
		else
		{
			win = new RoomWallWindowDto { gUID = Guid.NewGuid().ToString(), wallGUID = wall.gUID, name = pro.Name, distanceFromStart = distance, originalSize = originalSize,
				realSize = realSize, FlipStatus = "00", marginFloor = 90, doorProductID = pro.ID, isMiniVersion = pro.isMiniVersion };
			wall.WallWindowList.Add(win);
		}
		// The product is passed for its image; the hole argument is null.
		DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(door, win, null, pro);
		if (ShareMethods.is3D)
		{
			DrawRoomScript.drawRoomScript.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(door, win, pro));
		}
		ShareMethods.shareMethods.addProToUsed(pro.ID);
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, door, win, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
		return true;
	}

	//户型点在墙内: 在墙线两端之间, 离墙线不过半个墙厚
	static bool IsInWall(RoomWallDto wall, Vector2 point)
	{
		Vector2 b = wall.MyBPV2();
		Vector2 e = wall.MyEPV2();
		Vector2 dir = (e - b).normalized;
		float along = Vector2.Dot(point - b, dir);
		// The 2D cross product gives the distance across the wall: on a wall from (0,0) to (100,0)
		// with thickness 24, the point (50,10) gives along 50 and across 10 ≤ 12, so it counts as
		// inside.
		float across = Mathf.Abs(dir.x * (point.y - b.y) - dir.y * (point.x - b.x));
		return along >= 0f && along <= Vector2.Distance(b, e) && across <= wall.thickness / 2f;
	}

	//屏幕点下的户型坐标: 2D 为户型上的点, 3D 为 3D 相机看到的点(地面或产品)
	static bool PlanPoint(Vector3 mousePosition, out Vector2 point)
	{
		point = Vector2.zero;
		if (!ShareMethods.is3D)
		{
			// In 2D this always succeeds: the screen point is read in GlobalObject.points local
			// space, whether or not it falls inside the plan.
			Vector3 p = GlobalObject.points.transform.InverseTransformPoint(GlobalObject.camera2D.ScreenToWorldPoint(mousePosition));
			point = new Vector2(p.x, p.y);
			return true;
		}
		GameObject hit;
		Vector3 hitPoint;
		OnTap3DSelectGameObject.Get3DHitGameObject(mousePosition, out hit, out hitPoint);
		point = new Vector2(hitPoint.x, hitPoint.z) * ShareMethods.exceptNum;
		// In 3D this fails when nothing is hit; otherwise x/z are multiplied by exceptNum to give
		// plan coordinates.
		return hit != null;
	}
}
