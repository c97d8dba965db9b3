/*
 * Builds the mesh for one ceiling partition and holds the flag for drawing such partitions, and
 * the instance that last ran Awake is reachable through current. RefreshCeilingPartitionMesh first
 * deletes any child named by the partition GUID, then, given at least three points, lifts the
 * outline to ceiling height, triangulates it and creates a new mesh object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天花分区: 房间天花下的一块吊顶面, 在 GlobalObject.CeilingPartitionParent 下以分区 GUID 命名(tag CeilingPartition, 朝下),
/// 在房间层高减去下吊高度处. isDrawCeilingState 为正在画天花.
/// </summary>
public class DrawCeilingPartition : MonoBehaviour
{
	public static DrawCeilingPartition current;

	public bool isDrawCeilingState = false;

	void Awake()
	{
		current = this;
	}

	public void RefreshCeilingPartitionMesh(CeilingPartitionDto ceilingPartition)
	{
		GameObject old = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, ceilingPartition.GUID);
		if (old != null)
		{
			// DestroyImmediate removes the old child at once, so the new object with the same GUID
			// name is the only one a later name lookup finds.
			DestroyImmediate(old);
		}
		if (ceilingPartition.Points == null || ceilingPartition.Points.Count < 3)
		{
			return;
		}
		float y = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(ceilingPartition.RoomGUID)) - (float)ceilingPartition.Height / ShareMethods.exceptNum;
		List<Vector2> outline = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(ceilingPartition.Points, true);
		Vector3[] vertices = new Vector3[outline.Count];
		for (int i = 0; i < outline.Count; i++)
		{
			vertices[i] = CHouse3D.To3D(outline[i], y);
		}
		int[] triangles = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(outline.ToArray());
		// Each triangle with an upward normal (cross y > 0) gets two indices swapped. Example:
		// (0,0,0),(0,0,1),(1,0,0) gives y = 1 and is reordered, while (0,0,0),(1,0,0),(0,0,1)
		// gives -1 and stays.
		for (int i = 0; i + 2 < triangles.Length; i += 3)
		{
			if (Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]).y > 0f)
			{
				int t = triangles[i + 1];
				triangles[i + 1] = triangles[i + 2];
				triangles[i + 2] = t;
			}
		}
		GameObject partition = new GameObject(ceilingPartition.GUID, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
		partition.tag = "CeilingPartition";
		partition.transform.SetParent(GlobalObject.CeilingPartitionParent.transform, false);
		// UVs are all zero, and each partition gets its own copy of the material.
		Mesh mesh = ShareMethods.DrawMesh(vertices, new Vector2[vertices.Length], triangles);
		partition.GetComponent<MeshFilter>().mesh = mesh;
		partition.GetComponent<MeshCollider>().sharedMesh = mesh;
		partition.GetComponent<Renderer>().material = new Material(GlobalObject.defWallMat);
	}

	/// <summary>
	/// 开启或关闭画天花分区的状态
	/// </summary>
	public void setCeilingOpenDrawState(bool isOpen)
	{
		isDrawCeilingState = isOpen;
	}
}
