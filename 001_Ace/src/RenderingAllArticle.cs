/*
 * Starts with an empty list, so callers can add IDs without a null check.
 */
using System.Collections.Generic;

/// <summary>
/// 渲染涉及到的全部物品(ShareMethods.GetRenderingAllArticle): 地面、顶面、墙面贴图和家具的产品ID
/// </summary>
public class RenderingAllArticle
{
    public List<string> AllFurnitureGUIDList = new List<string>();
}
