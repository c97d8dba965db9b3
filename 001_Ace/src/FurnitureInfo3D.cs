/*
 * Links a scene object back to its house data by GUID. Each getter looks the record up through
 * ShareMethods on every call, and nothing is cached here. CheckMyProDeleteStatus picks the getter
 * by myType and treats a missing record the same as one with DeleteStatus 1.
 */
using UnityEngine;

/// <summary>
/// 挂在产品、门窗垭口、波打线物体上(2D 与 3D): 记录它对应的数据 gUID 与类型, 并按 gUID 取回数据.
/// myType: 0 产品, 1 门, 2 窗, 3 垭口.
/// </summary>
public class FurnitureInfo3D : MonoBehaviour
{
	public string myProGUID;
	public ProduceSortList myProSort;
	public int myType;
	public GameObject furniture;
	public Products dtoParms;
	public BoDaXianDto boDaXianDto;

	public RoomProductDto GetMyProductDto()
	{
		return ShareMethods.GetProductDataByGUID(myProGUID);
	}

	public RoomWallDoorDto GetMyDoorDto()
	{
		RoomWallDto wall;
		RoomWallDoorDto door;
		// Only the door is returned; the wall found with it is dropped. The window and hole
		// getters follow the same pattern.
		ShareMethods.GetDoorInWall(myProGUID, out wall, out door);
		return door;
	}

	public RoomWallWindowDto GetMyWinDto()
	{
		RoomWallDto wall;
		RoomWallWindowDto win;
		ShareMethods.GetWindowInWall(myProGUID, out wall, out win);
		return win;
	}

	public RoomWallHoleDto GetMyHoleDto()
	{
		RoomWallDto wall;
		RoomWallHoleDto hole;
		ShareMethods.GetHoleInWall(myProGUID, out wall, out hole);
		return hole;
	}

	/// <summary>
	/// 数据已不存在或已删除时为 true.
	/// </summary>
	public bool CheckMyProDeleteStatus()
	{
		switch (myType)
		{
			case 0:
				RoomProductDto pro = GetMyProductDto();
				return pro == null || pro.DeleteStatus == 1;
			case 1:
				RoomWallDoorDto door = GetMyDoorDto();
				return door == null || door.DeleteStatus == 1;
			case 2:
				RoomWallWindowDto win = GetMyWinDto();
				return win == null || win.DeleteStatus == 1;
			case 3:
				RoomWallHoleDto hole = GetMyHoleDto();
				return hole == null || hole.DeleteStatus == 1;
		}
		// Any myType outside 0 to 3 reports not deleted.
		return false;
	}
}
