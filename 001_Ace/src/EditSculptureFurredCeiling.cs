/*
 * Holds a scene-wide Instance and a mini-model material flag; the edit-view query returns false
 * and both tap handlers have empty bodies.
 */
using UnityEngine;

/// <summary>
/// 雕塑吊顶/小模型材质编辑. Signatures only.
/// </summary>
public class EditSculptureFurredCeiling : MonoBehaviour
{
	public static EditSculptureFurredCeiling Instance;

	public bool isEditMiniModelMaterial = false;

	void Awake()
	{
		Instance = this;
	}

	public bool GetCurIsEditView()
	{
		return false;
	}

	public void onTapFurniture()
	{
	}

	public void onDoubleTapAndLongpressFurniture()
	{
	}
}
