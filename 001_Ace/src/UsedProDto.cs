/*
 * Records a product ID, its usage count, and a list of file URLs that starts empty.
 */
using System.Collections.Generic;
/// <summary>
/// 撤销使用产品
/// </summary>
public class UsedProDto
{
    public UsedProDto()
    {

    }
	public string productID { get; set; }

	public int usedNum { get; set; }

    public List<string> fileURLs = new List<string>();
}
