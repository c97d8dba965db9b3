/*
 * Shapes print data. A returnPrintData holds a solution GUID, its own GUID, a main and a small
 * image URL, and a product list that starts empty. Each PrintDataproductlist row carries a
 * product's name, GuiGe, image, unit, count, price, room and price ID.
 */
using System.Collections.Generic;

public class returnPrintData
{
	public returnPrintData()
	{
	}
	public string soulutionGUID { get; set; }
	public string GUID { get; set; }
	public string ImageUrl { get; set; }
	public string SmallImageUrl { get; set; }
	public List<PrintDataproductlist> ProductList = new List<PrintDataproductlist>();
    
}

public class PrintDataproductlist
{
    public PrintDataproductlist()
    {
    }
    public string ID { get; set; }
    public string Name { get; set; }
    public string GuiGe { get; set; }
    public string imageurl { get; set; }
    public string unit { get; set; }
    public int count { get; set; }
    public double price { get; set; }
    public string RoomGUID { get; set; }
    public string RoomName { get; set; }
    public string PriceID {get;set;}
}
