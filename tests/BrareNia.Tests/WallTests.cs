/*
 * Checks wall edits: lengths set through SetWallDistance, drags tested with
 * CheckDragWallMovingPositionIsLegal and applied with DragWallEndSetPoint, and arcs cut from a
 * straight wall and merged back. Most tests start from Plans.Rectangle. The drag checks also use
 * an open two-wall room and a five-corner room with a slanted wall.
 */
using System.Collections.Generic;
using System.Linq;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class WallTests
    {
        [Fact]
        public void A_door_joins_two_rooms_and_setting_its_wall_length_moves_points_and_refits_it_in_both()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom a = engine.Result.Rooms.Single();
            GaiaRoom b = Plans.Room(engine, new Vector3(600, 0, -50), new Vector3(424, 0, 0), new Vector3(700, 0, 0), new Vector3(700, 0, 300), new Vector3(424, 0, 300));
            // The door is centred 150 along a's east wall, so its face wall spans z 105 to 195;
            // b's wall at x 424 holds its back wall.
            DoubleFaceAttachment door = Plans.Check(engine.AddDoubleFaceAttachment(a.GetWalls()[1], b.GetWalls().Last(), AttachmentType.Door, Plans.Spec(90, 24, 210), 150, 0, 0)).Attachment;
            Assert.Equal(a.GUID, door.faceWall.Room.GUID);
            Assert.Equal(b.GUID, door.backWall.Room.GUID);

            var result = Plans.Check(engine.SetWallDistance(a, door.faceWall, 100, 1000));
            // The start stays at z 105, so a length of 100 ends the wall at 205; the door and its
            // back wall in b take the same length.
            Assert.Equal(new Vector3(400, 0, 205), door.faceWall.EndingPoint.ToVector3());
            Assert.Equal(100, door.Specification.Length);
            Assert.Equal(100, door.backWall.GetWallRealDistance(), 3);
            // The back wall runs the other way, so its end meets the face wall's start.
            Assert.Equal(door.faceWall.StartingPoint.Z, door.backWall.EndingPoint.Z);
            Assert.Contains(b.GUID, result.refreshRoomGUIDs);
        }

        [Fact]
        public void A_wall_drag_is_checked_against_its_neighbours_and_then_moves_both_ends()
        {
            DrawingEnginee engine = Plans.Rectangle();
            List<GaiaWall> walls = engine.Result.Rooms.Single().GetWalls();
            // The app passes plan positions as (x, z) in a Vector3's x and y.
            Vector3 start = new Vector3(400, 0), end = new Vector3(400, 300);
            // A move of 50 out to x 450 passes; a move of -395 would put the wall at x 5, next to
            // the west wall at x 0, and the check refuses it.
            Assert.True(engine.CheckDragWallMovingPositionIsLegal(walls[1], walls[0], walls[2], 10, new Vector3(50, 0), start, end));
            Assert.False(engine.CheckDragWallMovingPositionIsLegal(walls[1], walls[0], walls[2], 10, new Vector3(-395, 0), start, end));

            // Both ends go to x 450, so the bottom and top walls on either side of it lengthen to
            // 450.
            Plans.Check(engine.DragWallEndSetPoint(walls[1].StartingPoint, walls[1].EndingPoint, new Vector2(450, 0), new Vector2(450, 300)));
            Assert.Equal(450, walls[0].GetWallRealDistance());
            Assert.Equal(450, walls[2].GetWallRealDistance());
        }

        [Fact]
        public void A_length_the_room_cannot_take_leaves_the_wall_as_it_was()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            GaiaWall top = room.GetWalls()[2];
            // Plans.Check passes, so the engine reports success even though the wall stays 400
            // long, is not marked as set, and has a display distance of 0.
            Plans.Check(engine.SetWallDistance(room, top, 3000, 30000));
            Assert.Equal(400, top.GetWallRealDistance(), 3);
            Assert.False(top.isSetted);
            Assert.Equal(0, top.displayDistance);
        }

        [Fact]
        public void The_end_walls_of_an_open_room_are_checked_for_a_drag_without_their_missing_neighbour()
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);
            Plans.Check(engine.Start(new Vector3(0, 0, 0), new Vector3(400, 0, 0), new List<Vector3> { new Vector3(200, 0, -50) }));
            GaiaRoom room = engine.Result.CurrentRoom;
            Plans.Check(engine.AddPointToRoom(room, room.GetLastPoint(), new Vector3(400, 0, 300)));
            List<GaiaWall> walls = room.GetWalls();
            // Null is passed for the neighbour that each end wall of the open two-wall room does
            // not have.
            Assert.True(engine.CheckDragWallMovingPositionIsLegal(walls[1], walls[0], null, 10, new Vector3(50, 0), new Vector3(400, 0), new Vector3(400, 300)));
            Assert.True(engine.CheckDragWallMovingPositionIsLegal(walls[0], null, walls[1], 10, new Vector3(0, 50), new Vector3(0, 0), new Vector3(400, 0)));
        }

        [Fact]
        public void A_drag_that_would_turn_the_wall_over_along_a_slanted_next_wall_is_refused()
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);
            // walls[1] is the short east wall from (400,0) to (400,100); walls[2] slants from
            // (400,100) to (300,400).
            GaiaRoom room = Plans.Room(engine, new Vector3(200, 0, -50), new Vector3(0, 0, 0), new Vector3(400, 0, 0), new Vector3(400, 0, 100), new Vector3(300, 0, 400), new Vector3(0, 0, 400));
            List<GaiaWall> walls = room.GetWalls();
            // Moved 50 out, the short wall's line meets the slanted wall's line below its start.
            Assert.False(engine.CheckDragWallMovingPositionIsLegal(walls[1], walls[0], walls[2], 10, new Vector3(50, 0), new Vector3(400, 0), new Vector3(400, 100)));
            // Moved 50 in to x 350, the wall's line meets the slanted line at z 250, between that
            // wall's ends at 100 and 400.
            Assert.True(engine.CheckDragWallMovingPositionIsLegal(walls[1], walls[0], walls[2], 10, new Vector3(-50, 0), new Vector3(400, 0), new Vector3(400, 100)));
        }

        [Fact]
        public void An_arc_is_cut_from_a_wall_resized_and_merged_back()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            // The last refreshed wall is the arc. Placed 100 from the top wall's start at x 400,
            // it starts at x 300; the values 2000 and 500 come back as a length of 200 and a depth
            // of 50.
            GaiaWall arc = Plans.Check(engine.AddArcWall(room.GetWalls()[2], 100, 2000, 0, 500)).refreshWalls.Last();
            Assert.True(arc.isArcWall);
            Assert.Equal(new Vector3(300, 0, 300), arc.StartingPoint.ToVector3());
            Assert.Equal(200, arc.GetWallRealDistance(), 3);
            Assert.Equal(50, arc.arcDepth);

            // Length and depth again go in at ten times the values read back: 1500 becomes 150 and
            // 300 becomes 30.
            Plans.Check(engine.UpdateArcWall(arc, 1500, 1, 300));
            Assert.Equal(150, arc.GetWallRealDistance(), 3);
            Assert.Equal(new[] { 30, 1 }, new[] { arc.arcDepth, arc.arcOrientation });

            // Deleting the arc merges it back, leaving four straight walls.
            Plans.Check(engine.DeleteArcWall(arc));
            Assert.Equal(4, room.GetWalls().Count);
            Assert.DoesNotContain(room.GetWalls(), w => w.isArcWall);
        }
    }
}
