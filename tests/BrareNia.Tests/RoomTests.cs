/*
 * Covers whole rooms. It checks a second room started from a door of the first, and renovation
 * rooms drawn beside openings of a plan serialised with ToString and restored with Wakeup. It also
 * checks room and house settings that rederive wall marks, room deletion, and the outline and
 * bounding corners that GetCadLines and GetPolygonFourPoints give. Rooms drawn after the first go
 * through the Transformation calls inside Plans.Room.
 */
using System.Collections.Generic;
using System.Linq;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class RoomTests
    {
        [Fact]
        public void A_new_room_starts_at_a_door_of_the_closed_room()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom a = engine.Result.Rooms.Single();
            // The door is centred 150 along the east wall, so it spans z 105 to 195.
            DoubleFaceAttachment door = Plans.Check(engine.AddDoubleFaceAttachment(a.GetWalls()[1], AttachmentType.Door, Plans.Spec(90, 24, 210), 150, 0, false)).Attachment;

            // The new room starts on the door's far side, at x 424 and over the same z range. The
            // listed point (300,0,150) lies inside room a, which is outside the room being drawn.
            Plans.Check(engine.CreateNewRoom(door, new Vector3(424, 0, 105), new Vector3(424, 0, 195), Plans.Spec(90, 24, 210), new List<Vector3> { new Vector3(300, 0, 150) }, 45));
            GaiaRoom b = engine.Result.CurrentRoom;
            Plans.Check(engine.AddPointToRoom(b, b.GetLastPoint(), new Vector3(700, 0, 195)));
            Plans.Check(engine.CloseRoom(b, b.GetLastPoint(), new Vector3(700, 0, 105)));
            Assert.True(b.IsClosed);
            Assert.Equal(4, b.GetWalls().Count);
            // Once b exists, the door's face wall belongs to b and its back wall to a.
            Assert.Equal(b.GUID, door.faceWall.Room.GUID);
            Assert.Equal(a.GUID, door.backWall.Room.GUID);
        }

        [Fact]
        public void A_renovation_room_drawn_beside_a_window_of_a_reopened_plan_takes_the_window()
        {
            DrawingEnginee engine = Plans.Rectangle();
            Plans.Check(engine.AddDoubleFaceAttachment(engine.Result.Rooms.Single().GetWalls()[1], AttachmentType.Window, Plans.Spec(100, 24, 150), 150, 90, true));
            // ToString and Wakeup reload the plan, so the renovation room meets the window as
            // stored rather than as built in this engine.
            engine = DrawingEnginee.Wakeup(engine.ToString(), null, null, null);

            // b's west wall, closed last, runs from (410,300) down to (410,0), 10 off a's east
            // wall.
            GaiaRoom b = Plans.Room(engine, new Vector3(600, 0, -50), new Vector3(410, 0, 0), new Vector3(700, 0, 0), new Vector3(700, 0, 300), new Vector3(410, 0, 300));
            DoubleFaceAttachment window = engine.Result.DataContext.GetDoubleFaceAttachments().Single(t => t.Type == AttachmentType.Window);
            Assert.NotNull(window.backWall);
            Assert.Equal(b.GUID, window.backWall.Room.GUID);
            // The back wall starts at z 200: the window's 100 is centred on 150, taken in the
            // direction that b's west wall runs.
            Assert.Equal(new Vector3(410, 0, 200), window.backWall.StartingPoint.ToVector3());
        }

        [Fact]
        public void A_renovation_room_drawn_beside_a_pass_takes_it_between_its_walls_in_order()
        {
            DrawingEnginee engine = Plans.Rectangle();
            Plans.Check(engine.AddDoubleFaceAttachment(engine.Result.Rooms.Single().GetWalls()[1], AttachmentType.Pass, Plans.Spec(100, 24, 210), 150, 0, false));
            engine = DrawingEnginee.Wakeup(engine.ToString(), null, null, null);

            GaiaRoom b = Plans.Room(engine, new Vector3(600, 0, -50), new Vector3(410, 0, 0), new Vector3(700, 0, 0), new Vector3(700, 0, 300), new Vector3(410, 0, 300));
            Assert.Equal(b.GUID, engine.Result.DataContext.GetDoubleFaceAttachments().Single(t => t.Type == AttachmentType.Pass).faceWall.Room.GUID);
            List<GaiaWall> walls = b.GetWalls();
            // Each wall's end must be the very point object the next wall starts from, with the
            // last wall wrapping to the first, so taking the pass leaves b's chain unbroken.
            Assert.All(walls, w => Assert.Same(w.EndingPoint, walls[(walls.IndexOf(w) + 1) % walls.Count].StartingPoint));
        }

        [Fact]
        public void A_renovation_room_drawn_along_a_slanted_window_wall_takes_the_window()
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);
            GaiaRoom a = Plans.Room(engine, new Vector3(100, 0, 500), new Vector3(0, 0, 0), new Vector3(300, 0, 100), new Vector3(200, 0, 400), new Vector3(-100, 0, 300));
            Plans.Check(engine.AddDoubleFaceAttachment(a.GetWalls()[0], AttachmentType.Window, Plans.Spec(100, 24, 150), 150, 90, true));
            engine = DrawingEnginee.Wakeup(engine.ToString(), null, null, null);

            // 10 off the window's wall, so the facing wall's corners are not whole numbers.
            Vector3 off = new Vector3(3.1623f, 0, -9.4868f);
            // The offset is 10 times (1,-3)/√10, at right angles to a's first wall from (0,0) to
            // (300,100); b's last corner is a's (300,100) shifted by it.
            GaiaRoom b = Plans.Room(engine, new Vector3(150, 0, -500), off, new Vector3(100, 0, -300) + off, new Vector3(400, 0, -200) + off, new Vector3(300, 0, 100) + off);
            DoubleFaceAttachment window = engine.Result.DataContext.GetDoubleFaceAttachments().Single(t => t.Type == AttachmentType.Window);
            Assert.Equal(b.GUID, window.backWall.Room.GUID);
        }

        [Fact]
        public void Room_and_house_settings_rederive_wall_marks_and_decoration_drops_columns_and_flues()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            WallMark beam = Plans.Check(engine.AddWallMark(room.GetWalls()[3], WallMarkType.WallBeam, new Vector3(0, 260, 150), Plans.Spec(300, 0, 40), null)).AffactedWallMark;
            WallMark column = Plans.Check(engine.AddWallMark(room.GetWalls()[2], WallMarkType.WallColumn, new Vector3(200, 0, 300), Plans.Spec(40, 30, 100), null)).AffactedWallMark;

            // With the room height given as 2600, the column's height becomes 260 and the beam
            // drops from y 260 to 240.
            Plans.Check(engine.SetRoomTypeStryleHeight(room, 101, 2, 2600));
            Assert.Equal(new[] { 101, 2, 2600 }, new[] { room.RoomType, room.RoomStyle, room.RoomHeight });
            Assert.Equal(260, column.Specification.Height);
            Assert.Equal(240, beam.Position.y);
            Plans.Check(engine.SetHouseHeigt(15));
            Assert.Equal(15, engine.Result.House.Height);

            // Entering decoration removes the column, so the beam is the only wall mark left.
            Plans.Check(engine.EnterDecorationChangeWallColumnAndflue());
            Assert.Equal(beam.GUID, engine.Result.DataContext.GetWallMarks().Single().GUID);
        }

        [Fact]
        public void Deleting_a_room_removes_its_marks_walls_points_and_doors()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            // The floor mark is added so the delete is also checked against marks; the door
            // removed is the entrance door from Plans.Rectangle.
            Plans.Check(engine.AddRoomFloorMark(room, RoomFloorMarkType.Drain, new Vector3(100, 0, 100), Plans.Spec(10, 10, 0)));

            Plans.Check(engine.DeleteRoom(room));
            DataContext data = engine.Result.DataContext;
            Assert.Empty(data.GetRooms());
            Assert.Empty(data.GetWalls());
            Assert.Empty(data.GetPoints());
            Assert.Empty(data.GetDoubleFaceAttachments());
            Assert.Empty(data.GetRoomFloorMarks());
        }

        [Fact]
        public void The_outline_of_two_neighbouring_rooms_has_no_line_between_them()
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);
            // Drawn clockwise in x/z, so each outline lies the offset outside the room's walls.
            Plans.Room(engine, new Vector3(-50, 0, 150), new Vector3(0, 0, 0), new Vector3(0, 0, 300), new Vector3(400, 0, 300), new Vector3(400, 0, 0));
            // Room b starts at x 424, 24 past a's east wall, the same amount as the offset passed
            // to GetCadLines.
            Plans.Room(engine, new Vector3(800, 0, 150), new Vector3(424, 0, 0), new Vector3(424, 0, 300), new Vector3(700, 0, 300), new Vector3(700, 0, 0));

            var lines = Plans.Check(DrawingEnginee.GetCadLines(engine.Result.Rooms, 24)).CadLines;
            // Six lines, and none of them vertical between x 0 and 700, so no line crosses the gap
            // between the rooms.
            Assert.Equal(6, lines.Count);
            Assert.DoesNotContain(lines, l => l.startPoint.x == l.endPoint.x && l.startPoint.x > 0 && l.startPoint.x < 700);
            var corners = Plans.Check(DrawingEnginee.GetPolygonFourPoints(engine.Result.Rooms, 24)).ListPoints;
            // The corners are the box around both rooms, x 0 to 700 and z 0 to 300, grown by 24 on
            // every side.
            Assert.Equal(new[] { new Vector3(-24, 0, 324), new Vector3(724, 0, 324), new Vector3(724, 0, -24), new Vector3(-24, 0, -24) }, corners);

            // A slanted room's own edges are on its outline, not inside it, whatever the rounding.
            engine = DrawingEnginee.CreateInstance(null, null, null);
            Plans.Room(engine, new Vector3(78, 0, -500), new Vector3(0, 0, 0), new Vector3(-77.7f, 0, 233.3f), new Vector3(155.5f, 0, 311.1f), new Vector3(233.3f, 0, 77.7f));
            Plans.Room(engine, new Vector3(1150, 0, -500), new Vector3(1000, 0, 0), new Vector3(1000, 0, 300), new Vector3(1300, 0, 300), new Vector3(1300, 0, 0));
            // Eight lines: four for each of the two separate rooms.
            Assert.Equal(8, Plans.Check(DrawingEnginee.GetCadLines(engine.Result.Rooms, 24)).CadLines.Count);
        }
    }
}
