using UnityEngine;

/// <summary>
/// 迷你版模型材质
/// </summary>
public class MiniModelMaterialData
{
	/// <summary>
	/// The texture and colour are loaded at run time and are not meant for serialization.
	/// </summary>
	public MiniModelMaterialData() {
	}
    //subModelMatName
    public string materialName { get; set; }
    //DiffuseTexture
    public Texture DiffuseTexture { get; set; }
    //RGBColor
    public Color RGBColor { get; set; }
}
