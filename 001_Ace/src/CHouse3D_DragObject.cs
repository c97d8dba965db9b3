/*
 * Puts a picture from the user's image library onto one wall face, floor or ceiling of the 3D
 * house. CreateCustomImageTo3D finds the face with returnWallChildObj and the image record in the
 * local database, then calls PlaceCustomImage. For JuZhong the picture is a separate quad under
 * the furniture panel; for the other types it is the face itself. The download callback then
 * assigns the texture to whichever object was chosen. Awake publishes the instance in the static
 * current field.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 3D 拖放物体: 墙面/地面的用户自定义贴图. isSolution 在读取方案摆放门窗与产品时为 true.
/// 自定义贴图(HouseUsedCustomImage)贴在墙面(WallGUID 的墙的 WallMeshName 面)或地面/天花(WallGUID 为它们的物体名)上, 图为用户图库里的图(ImageGUID):
/// 居中(JuZhong)为 3D 家具层下以贴图 gUID 命名的一张画, 宽高 Width×Height(毫米), 中心在 coordinate("x_y_z", 3D 坐标)贴着那一面;
/// 整铺(ZhengPu)铺满那一面, 平铺(PingPu)以 Width×Height 为一块铺满.
/// </summary>
public class CHouse3D_DragObject : MonoBehaviour
{
	public static CHouse3D_DragObject current;
	public static bool isSolution = false;

	void Awake()
	{
		current = this;
	}

	/// <summary>
	/// 建一张自定义贴图(isLoad: 读取方案时); 贴的那一面还没有建时不建. 图读到后贴上(DownLoadCustomTextureCallBack).
	/// </summary>
	public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage customImage, bool isLoad)
	{
		// If the face has not been built yet, or the image is not in the local library, the
		// coroutine ends and nothing is created or downloaded.
		GameObject face = CustomImageFace(customImage);
		UserCustomImage image = CSencesController.Instance.fnGetUserCustomImageLocal(customImage.ImageGUID);
		if (face == null || image == null)
		{
			yield break;
		}
		GameObject target = face;
		if (customImage.ShowType == CustomImageType.JuZhong)
		{
			// The picture object is named by the custom image's gUID, so placing the same image
			// again reuses and reshapes one object instead of adding another.
			target = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, customImage.gUID);
			if (target == null)
			{
				target = new GameObject(customImage.gUID, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
				target.transform.SetParent(GlobalObject.furniturePanel.transform, false);
				// A copy of defWallMat is used so that setting this picture's texture leaves other
				// objects that share defWallMat unchanged.
				target.GetComponent<Renderer>().material = new Material(GlobalObject.defWallMat);
			}
			target.SetActive(true);
		}
		// For ZhengPu and PingPu, target is still the face, so both the tiling scale and the
		// downloaded texture go onto the face's own material.
		PlaceCustomImage(customImage, target, face);
		DownloadManage.downloadManage.downloadCustomTestureAsset2(image.DownloadUrl, DownLoadCustomTextureCallBack, target);
		yield return null;
	}

	/// <summary>
	/// 自定义贴图贴的那一面: 墙(以墙 gUID 命名)的 wallMeshName 面, 或以 wallGUID 命名的地面或天花
	/// </summary>
	public GameObject returnWallChildObj(string wallGUID, string wallMeshName)
	{
		GameObject wall = ShareMethods.getWallObjectByGUID(wallGUID);
		// When the wall exists and a mesh name is given, only that child is returned; a missing
		// child gives null and floors and ceilings are not searched.
		if (wall != null && !string.IsNullOrEmpty(wallMeshName))
		{
			Transform face = wall.transform.Find(wallMeshName);
			return face == null ? null : face.gameObject;
		}
		// Otherwise the floors are searched by name, then the ceilings; the first match wins.
		foreach (GameObject item in CHouse3D.all3DFloorParent)
		{
			if (item != null && item.name == wallGUID)
			{
				return item;
			}
		}
		foreach (GameObject item in CHouse3D.all3DCeilingParent)
		{
			if (item != null && item.name == wallGUID)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// 自定义贴图读到了: 贴在 obj 上
	/// </summary>
	public void DownLoadCustomTextureCallBack(Texture2D texture, GameObject obj, Products pro, string downloadURL)
	{
		if (obj != null && obj.GetComponent<Renderer>() != null)
		{
			obj.GetComponent<Renderer>().material.mainTexture = texture;
		}
	}

	public GameObject CustomImageFace(HouseUsedCustomImage customImage)
	{
		return returnWallChildObj(customImage.WallGUID, customImage.WallMeshName);
	}

	/// <summary>
	/// 按数据摆好自定义贴图: 居中的画贴在那一面前 1 毫米, 朝那一面的外侧; 整铺与平铺调那一面贴图的缩放(面的 uv 以米计)
	/// </summary>
	public void PlaceCustomImage(HouseUsedCustomImage customImage, GameObject target, GameObject face)
	{
		Mesh faceMesh = face.GetComponent<MeshFilter>() == null ? null : face.GetComponent<MeshFilter>().mesh;
		if (faceMesh == null || faceMesh.vertices.Length < 3)
		{
			return;
		}
		Vector3[] v = faceMesh.vertices;
		//以 3D 户型(CHouse3D)的坐标计
		Transform house = CHouse3D.cHouse3D.transform;
		// The face is treated as a plane. Its normal is taken from the first vertex normal, or
		// from the first three vertices, and converted into house-local space.
		Vector3 normal = house.InverseTransformDirection(face.transform.TransformDirection(faceMesh.normals.Length > 0 ? faceMesh.normals[0] : Vector3.Cross(v[1] - v[0], v[2] - v[0]))).normalized;
		if (customImage.ShowType != CustomImageType.JuZhong)
		{
			Bounds b = faceMesh.bounds;
			// A face with height (a wall) uses its horizontal diagonal as width and its y size as
			// height; a flat face uses x and z. Example: bounds size (4, 2.8, 0) gives an extent
			// of (4, 2.8).
			Vector2 extent = b.size.y > 0.001f ? new Vector2(new Vector2(b.size.x, b.size.z).magnitude, b.size.y) : new Vector2(b.size.x, b.size.z);
			// ZhengPu with extent (4, 2.8) gives a scale of (0.25, 0.357), which is one copy over
			// the whole face. PingPu with Width 500 gives 1000/500 = 2, so one tile every 0.5 m.
			Vector2 scale = customImage.ShowType == CustomImageType.ZhengPu
				? new Vector2(1f / extent.x, 1f / extent.y)
				: new Vector2(1000f / (float)customImage.Width, 1000f / (float)customImage.Height);
			face.GetComponent<Renderer>().material.mainTextureScale = scale;
			return;
		}
		// coordinate must hold three '_'-separated numbers in house space.
		string[] xyz = customImage.coordinate.Split('_');
		Vector3 centre = new Vector3(float.Parse(xyz[0]), float.Parse(xyz[1]), float.Parse(xyz[2]));
		Vector3 onFace = house.InverseTransformPoint(face.transform.TransformPoint(v[0]));
		// Projects the centre onto the face plane. Example: with normal (0,0,1), the face at z 2
		// and the centre at z 2.3, the dot product is 0.3 and the centre moves to z 2.
		centre -= Vector3.Dot(centre - onFace, normal) * normal;
		centre += normal * 0.001f;
		// Floors and ceilings align the picture with the house x axis; walls take a horizontal
		// right vector from up × normal.
		Vector3 right = Mathf.Abs(normal.y) > 0.9f ? new Vector3(1f, 0f, 0f) : Vector3.Cross(Vector3.up, normal).normalized;
		Vector3 up = Vector3.Cross(normal, right).normalized;
		float w = (float)customImage.Width / 1000f / 2f;
		float h = (float)customImage.Height / 1000f / 2f;
		// The corners run bottom-left, bottom-right, top-right, top-left, matching the UVs passed
		// to DrawMesh.
		Vector3[] quad = { centre - right * w - up * h, centre + right * w - up * h, centre + right * w + up * h, centre - right * w + up * h };
		for (int i = 0; i < 4; i++)
		{
			// The corners are moved into the parent's space because the target's own transform is
			// reset to identity below. The target must therefore have a parent.
			quad[i] = target.transform.parent.InverseTransformPoint(house.TransformPoint(quad[i]));
		}
		// The winding is chosen by checking the quad's cross product against the normal, so the
		// front side faces along the normal.
		int[] triangles = Vector3.Dot(Vector3.Cross(quad[1] - quad[0], quad[2] - quad[0]), normal) > 0f ? new int[] { 0, 1, 2, 0, 2, 3 } : new int[] { 0, 2, 1, 0, 3, 2 };
		target.transform.localPosition = Vector3.zero;
		target.transform.localRotation = Quaternion.identity;
		target.transform.localScale = Vector3.one;
		Mesh mesh = ShareMethods.DrawMesh(quad, new Vector2[] { Vector2.zero, new Vector2(1f, 0f), Vector2.one, new Vector2(0f, 1f) }, triangles);
		target.GetComponent<MeshFilter>().mesh = mesh;
		target.GetComponent<MeshCollider>().sharedMesh = mesh;
	}
}
