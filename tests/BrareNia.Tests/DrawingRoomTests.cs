using System.Collections.Generic;
using System.Linq;
using BrareNia.ActionResults;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class DrawingRoomTests
    {
        [Fact]
        public void Draws_and_closes_a_room_with_its_entrance_door()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            Assert.True(room.IsClosed);
            Assert.Equal(4, room.GetPoints().Count);
            Assert.Single(engine.Result.DataContext.GetDoubleFaceAttachments());
            Assert.True(engine.IsPointInRoom(room, new Vector3(200, 0, 150)).IsInRoom);
            Assert.False(engine.IsPointInRoom(room, new Vector3(500, 0, 150)).IsInRoom);
        }
    }
}
