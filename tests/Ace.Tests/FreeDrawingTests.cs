/*
 * Draws a 400 by 300 rectangle tap by tap in a new design and checks that it becomes one room of
 * four walls, each with thickness 24.
 */
using System.Linq;
using Xunit;

namespace Ace.Tests
{
    public class FreeDrawingTests : DesignTest
    {
        [Fact]
        public void Taps_at_four_corners_and_back_to_the_first_close_a_room()
        {
            OpenNewDesign();
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Assert.Equal(4, Points.Length);
            Assert.Equal(4, Walls.Length);
            RoomDto room = Assert.Single(Rooms);
            Assert.Equal(4, room.WallGUIDList.Count);
            Assert.All(Walls, w => Assert.Equal(24, w.thickness));
        }
    }
}
