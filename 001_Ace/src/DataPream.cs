/*
 * Two data holders: AroundData lists surrounding products with the main product's length and
 * width, and FavoritesGroup keeps group entries alongside their room products.
 */
using System.Collections.Generic;

public class AroundData {
    public List<HouseProAround> proAroundList = new List<HouseProAround>();

    public double MainProLength { get; set; }

    public double MainProWidth { get; set; }
}

public class FavoritesGroup {
    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    public List<RoomProductDto> groupProList = new List<RoomProductDto>();
}
