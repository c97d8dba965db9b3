/*
 * Gives static, lazily cached access to shared scene objects. A getter searches again when its
 * cache is empty or the cached object has been destroyed, which Unity's == reports as null. It
 * searches under the given parent or across the whole scene by name. If nothing matches it creates
 * an empty object, so the GameObject and Camera getters never return null. Because missing
 * children are created too, reading a property can add objects to the hierarchy.
 */
using UnityEngine;

/// <summary>
/// 设计场景(场景1)共用的物体: 相机, 户型锚点及其下的墙/点/地面层, 选中标记, 临摹图与比例尺, 默认材质.
/// 场景中有同名物体时取场景中的, 没有时按下面的层级建一个(如 Camera2D/HouseAnchor/lines).
/// point_choosestate / wall_choosestate 是鼠标悬停标记(z -8), pointChooseState / wallChooseState 是选中标记(z -10), 两组各是一个物体.
/// </summary>
public static class GlobalObject
{
	static Camera mCamera2D, mCamera3D;
	static GameObject mHouseAnchor, mLines, mPoints, mFlools, mFurniturePanel, mLineTarget, mGroupDeleteBtn, mThreeDJianTou, mCameraRoam;
	static GameObject mPointChoose, mPoint_choose, mWallChoose, mWall_choose, mBoDaXianParent, mCeilingPartitionParent;
	static GameObject mFacsimileTexture, mRotateFacsimile, mLittleMapTextureObj, mBilichiBar, mBilichiObj, mLeftDragPointObj, mRightDragPointObj, mLinmo_ReferenceLine;
	static Material mDefWallMat;
	static Texture2D mBilichiTexture;
	static RenderTexture mNewRenderTexture2D;

	//2D相机
	public static Camera camera2D { get { return GetCamera(ref mCamera2D, "Camera2D"); } }
	//3D相机
	public static Camera camera3D { get { return GetCamera(ref mCamera3D, "Camera3D"); } }
	//户型锚点(2D户型的父物体)
	public static GameObject houseAnchor
	{
		get
		{
			if (mHouseAnchor == null)
			{
				mHouseAnchor = GameObject.Find("HouseAnchor");
				if (mHouseAnchor == null)
				{
					// If no scene object is named HouseAnchor, one is found or created under
					// Camera2D, and reading camera2D may itself create that camera.
					mHouseAnchor = Child(camera2D.gameObject, "HouseAnchor");
				}
			}
			return mHouseAnchor;
		}
	}
	//墙体层
	public static GameObject lines { get { return Get(ref mLines, houseAnchor, "lines"); } }
	//端点层
	public static GameObject points { get { return Get(ref mPoints, houseAnchor, "points"); } }
	//2D地面层: 与DrawRoomScript.floors(CycleAllLine在其下建地面)是同一个物体
	public static GameObject flools
	{
		get
		{
			// DrawRoomScript's floors object is preferred so both names refer to one object. If
			// DrawRoomScript is not ready, a floors child of houseAnchor is cached instead and
			// kept for as long as it exists.
			if (mFlools == null && DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.floors != null)
			{
				mFlools = DrawRoomScript.drawRoomScript.floors;
			}
			return Get(ref mFlools, houseAnchor, "floors");
		}
	}
	//3D家具层
	public static GameObject furniturePanel { get { return Get(ref mFurniturePanel, null, "furniturePanel"); } }
	public static GameObject lineTarget { get { return Get(ref mLineTarget, houseAnchor, "lineTarget"); } }
	//选中标记
	public static GameObject pointChooseState { get { return Get(ref mPointChoose, houseAnchor, "pointChooseState"); } }
	public static GameObject wallChooseState { get { return Get(ref mWallChoose, houseAnchor, "wallChooseState"); } }
	//鼠标悬停标记
	public static GameObject point_choosestate { get { return Get(ref mPoint_choose, houseAnchor, "point_choosestate"); } }
	public static GameObject wall_choosestate { get { return Get(ref mWall_choose, houseAnchor, "wall_choosestate"); } }
	//组合删除按钮
	public static GameObject groupDeleteBtn { get { return Get(ref mGroupDeleteBtn, houseAnchor, "groupDeleteBtn"); } }
	//临摹图
	public static GameObject facsimileTexture { get { return Get(ref mFacsimileTexture, houseAnchor, "facsimileTexture"); } }
	public static GameObject RotateFacsimile { get { return Get(ref mRotateFacsimile, houseAnchor, "RotateFacsimile"); } }
	public static GameObject littleMapTextureObj { get { return Get(ref mLittleMapTextureObj, houseAnchor, "littleMapTexture"); } }
	public static GameObject Linmo_ReferenceLine { get { return Get(ref mLinmo_ReferenceLine, houseAnchor, "Linmo_ReferenceLine"); } }
	//比例尺
	public static GameObject bilichiBar { get { return Get(ref mBilichiBar, null, "bilichiBar"); } }
	public static GameObject bilichiObj { get { return Get(ref mBilichiObj, houseAnchor, "bilichiObj"); } }
	public static GameObject leftDragPointObj { get { return Get(ref mLeftDragPointObj, houseAnchor, "LeftDragPoint"); } }
	public static GameObject rightDragPointObj { get { return Get(ref mRightDragPointObj, houseAnchor, "RightDragPoint"); } }
	public static Texture2D bilichiTexture
	{
		get
		{
			if (mBilichiTexture == null)
			{
				// Resources.Load returns null when no such asset exists, so this getter can return
				// null and then tries again on every read.
				mBilichiTexture = Resources.Load<Texture2D>("bilichiTexture");
			}
			return mBilichiTexture;
		}
	}
	//3D场景
	public static GameObject threeDJianTou { get { return Get(ref mThreeDJianTou, null, "threeDJianTou"); } }
	public static GameObject cameraRoam { get { return Get(ref mCameraRoam, null, "cameraRoam"); } }
	public static GameObject boDaXianParent { get { return Get(ref mBoDaXianParent, null, "boDaXianParent"); } }
	public static GameObject CeilingPartitionParent { get { return Get(ref mCeilingPartitionParent, null, "CeilingPartitionParent"); } }
	//进入3D时2D相机输出的贴图
	public static RenderTexture newRenderTexture2D
	{
		get
		{
			if (mNewRenderTexture2D == null)
			{
				// The texture is sized to the screen at first use and is not resized later while
				// it exists.
				mNewRenderTexture2D = new RenderTexture(Screen.width, Screen.height, 24);
			}
			return mNewRenderTexture2D;
		}
	}
	//默认墙/地面材质
	public static Material defWallMat
	{
		get
		{
			if (mDefWallMat == null)
			{
				mDefWallMat = new Material(Shader.Find("Diffuse"));
			}
			return mDefWallMat;
		}
	}

	static Camera GetCamera(ref Camera cache, string name)
	{
		if (cache == null)
		{
			// GameObject.Find sees only active objects, so an inactive Camera2D leads to a new
			// camera being created.
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				go = new GameObject(name);
			}
			cache = go.GetComponent<Camera>();
			if (cache == null)
			{
				cache = go.AddComponent<Camera>();
			}
		}
		return cache;
	}

	static GameObject Get(ref GameObject cache, GameObject parent, string name)
	{
		if (cache == null)
		{
			// With a parent, only its direct children are searched by name and a missing child is
			// created; without a parent, the search covers every active object in the scene.
			cache = parent != null ? Child(parent, name) : GameObject.Find(name);
			if (cache == null)
			{
				// This line is reached only when there is no parent, because Child always returns
				// an object.
				cache = new GameObject(name);
			}
		}
		return cache;
	}

	static GameObject Child(GameObject parent, string name)
	{
		Transform t = parent.transform.Find(name);
		if (t != null)
		{
			return t.gameObject;
		}
		GameObject go = new GameObject(name);
		// Setting the parent keeps the world position, so local position and scale are reset
		// afterwards to place the child exactly on its parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
