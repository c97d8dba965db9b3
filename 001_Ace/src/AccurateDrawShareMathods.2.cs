using System.Collections;
using UnityEngine;
using BrareNia;
using BrareNia.Attachment;

/// <summary>
/// The rest of AccurateDrawShareMathods: its scene instance, the accurate-draw gestures and the look-ups into the
/// drawing engine. Apart from Awake, signatures only, waiting for issue 10.
/// </summary>
public partial class AccurateDrawShareMathods
{
	/// <summary>正在输入边长</summary>
	public bool isForceSetwalllength;
	public bool showEditDoorWinHole3D;
	public bool showEditWallMark3D;

	void Awake() {
		current = this;
	}

	public void accurateDrawOnDragBegin(DragGesture gesture) { }

	public void accurateDrawOnDragUpdate(DragGesture gesture) { }

	public void OnTapDrawRoomPoint(TapGesture gesture) { }

	public void accurateDrawOnTapAction() { }

	public void OnTap3D(Vector2 pos) { }

	public void OnDoubleTap2D() { }

	public void OnDoubleTap3D(Vector2 pos) { }

	public void setRoomSelectedStatus(string roomName) { }

	public IEnumerator setTheLengthOfTheWall(int length, GameObject wallObj, bool isForce) { yield break; }

	public void CreateRoomWallDoorWinHoleByGaiaData(GaiaWall wall) { }

	public GaiaRoom GetGaiaRoomByRoomGUID(string guid) { return null; }

	public GaiaWall GetGaiaWallByWallGUID(string guid) { return null; }

	public DoubleFaceAttachment GetDoubleFaceAttachmentByGUID(string guid) { return null; }

	public RoomFloorMark GetRoomFloorMarkByGUID(string guid) { return null; }

	public Beam GetBeamDataByGUID(string guid) { return null; }

	public GameObject get2DWallPoint(string pointGUID) { return null; }

	public GameObject get2DWallGObjByName(string name) { return null; }

	public GameObject get2DDoubleFaceAttachmentGObjByGUID(string guid) { return null; }

	void destoryWallGObj(GameObject wallObj) { }

	int GetLeftAndRightSanJiaoMargin() { return 0; }

	int GetLeftLwinAndRightSanJiaoMargin() { return 0; }

	int GetRighLwinAndRightSanJiaoMargin() { return 0; }
}
