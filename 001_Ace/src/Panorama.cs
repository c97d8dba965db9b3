/*
 * Builds a tree of panorama data. A Panorama holds a customer ID and its Solutions, each Solution
 * holds Rooms, and each Room holds Images with a full and a small URL. Every list starts empty
 * rather than null, and the Solution, Room and Image constructors set all their string fields to
 * empty strings, so a freshly built object can be walked without null checks on those members.
 */
using System.Collections.Generic;

// The panorama data keeps its own namespace: a global Image would hide UnityEngine.UI.Image.
namespace PanoramaData {

public class Panorama
{
	public Panorama()
	{
	}

    public int CustomerID { get; set; }
    public List<Solution> Solutions = new List<Solution>();
}

public class Solution
{
    public Solution()
    {
        this.GUID = string.Empty;
        this.Name = string.Empty;
        this.MainImageUrl = string.Empty;
        this.MainSmallImageUrl = string.Empty;
        this.Description = string.Empty;
    }
    public string GUID { get; set; }
    public int DecorationStyle { get; set; }
    public string Name { get; set; }
    public string MainImageUrl { get; set; }
    public string MainSmallImageUrl { get; set; }
    public string Description { get; set; }
    public List<Room> Rooms = new List<Room>();
}

public class Room
{
    public Room()
    {
        this.GUID = string.Empty;
        this.Name = string.Empty;
    }

    public string GUID { get; set; }
    public int RoomType { get; set; }
    public int RoomTypeDescription { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Inside this namespace, Image resolves to the PanoramaData.Image class declared below.
    /// </summary>
    public List<Image> Images = new List<Image>();

}

public class Image
{
    public Image()
    {
        this.GUID = string.Empty;
        this.SmallImageUrl = string.Empty;
        this.ImageUrl = string.Empty;
    }
    public string GUID { get; set; }
    public string SmallImageUrl { get; set; }
    public string ImageUrl { get; set; }
}
}
