using UnityEngine;
using BrareNia.Attachment;

/// <summary>
/// Accurate-draw room editing (ProviderVersion 2): the help overlay, the entrance door and floor marks.
/// Signatures only, waiting for issue 10.
/// </summary>
public class AccurateDrawRoom : MonoBehaviour
{
	public static AccurateDrawRoom current;

	/// <summary>正在显示帮助</summary>
	public bool isHelp;
	/// <summary>入户门数据</summary>
	public ChangeGaiaDefaultDoorData entranceDoorData;

	void Awake() {
		current = this;
	}

	public void createEntranceDoor() { }

	public void changeEntranceDoor(ChangeFloorMarkOrWallMarkData data) { }

	public void doubleTapFloorMark(RoomFloorMark floorMark) { }
}
