/*
 * Carries a render's ID, its progress value, and its full and small image URLs.
 */
using UnityEngine;

public class SetRenderProgressData
{
	public SetRenderProgressData() {
	}

    public int RenderID { get; set; }
    public int RenderProgress { get; set; }
    public string ImageURL { get; set; }
    public string SmallImageURL { get; set; }
}
