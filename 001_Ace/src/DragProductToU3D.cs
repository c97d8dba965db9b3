using System;
using UnityEngine;

/// <summary>
/// 从产品栏拖产品进场景: 开始时记下产品(暂停场景的手势), 松开时放到屏幕点下的房间里(2D 为户型, 3D 为 3D 相机看到的地面);
/// 材质产品(贴图、腰线、踢脚线)放到墙面、地面或天花上,
/// 新产品在 2D(3D 中时也在 3D)各建一个; 告诉壳是否没放下(不在房间里时).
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
		ShareMethods.shareMethods.isPauseUnity = dragProduct != null;
	}

	public void moveDrag(Vector3 mousePosition, bool isEnd)
	{
		lastMousePosition = mousePosition;
		if (isEnd)
		{
			EndDrag(mousePosition);
		}
	}

	/// <summary>
	/// 松开: 放下产品, 返回新产品(没放下时为 null)
	/// </summary>
	public RoomProductDto EndDrag(Vector3 mousePosition)
	{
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
			CSencesController.Instance.fnUserDragProDontAddLocal(isPut ? "false" : "true");
			return null;
		}
		Vector2 point = Vector2.zero;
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
		dto.realSize = model.ProductLength + "_" + model.ProductWeight + "_" + model.ProductHeight;
		dto.originalSize = model.Length + "_" + model.Weight + "_" + model.Height;
		dto.coordinate = point.x + "_" + point.y;
		dto.FlipStatus = "00";
		dto.ModelID = model.ID ?? string.Empty;
		if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
		{
			dto.MakeupID = model.ModelMakeUPList[0].ID;
		}
		ShareMethods.currentProgramData.RoomProductDtoList.Add(dto);
		DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(dto, pro);
		if (ShareMethods.is3D)
		{
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(dto, pro);
		}
		CHouse2D.cHouse2D.SetProductInRoomByGUID(dto.gUID, roomGUID);
		ShareMethods.shareMethods.addProToUsed(pro.ID);
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, dto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
		ShareMethods.CheckZuHeBtnShowOrHidden();
		CSencesController.Instance.fnUserDragProDontAddLocal("false");
		return dto;
	}

	//屏幕点下的户型坐标: 2D 为户型上的点, 3D 为 3D 相机看到的点(地面或产品)
	static bool PlanPoint(Vector3 mousePosition, out Vector2 point)
	{
		point = Vector2.zero;
		if (!ShareMethods.is3D)
		{
			Vector3 p = GlobalObject.points.transform.InverseTransformPoint(GlobalObject.camera2D.ScreenToWorldPoint(mousePosition));
			point = new Vector2(p.x, p.y);
			return true;
		}
		GameObject hit;
		Vector3 hitPoint;
		OnTap3DSelectGameObject.Get3DHitGameObject(mousePosition, out hit, out hitPoint);
		point = new Vector2(hitPoint.x, hitPoint.z) * ShareMethods.exceptNum;
		return hit != null;
	}
}
