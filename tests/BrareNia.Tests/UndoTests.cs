/*
 * Tests that the engine's undo and redo swap the room plan and report what is possible through the
 * status callback, and that undo brings back a wall mark's height after a room height edit
 * recomputed it. Each test builds a rectangle plan through the Plans helpers, applies one edit,
 * then undoes it and reads the result back from engine.Result.
 */
using System.Collections.Generic;
using System.Linq;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace BrareNia.Tests
{
    public class UndoTests
    {
        [Fact]
        public void Undo_and_redo_swap_the_plan_and_tell_the_callback_what_is_possible()
        {
            // Every status the engine reports is kept here, so the test can read the latest one
            // with Last().
            var statuses = new List<IReDoUndoStatus>();
            DrawingEnginee engine = Plans.Rectangle(statuses);
            Plans.Check(engine.AddDoubleFaceAttachment(engine.Result.Rooms.Single().GetWalls()[2], AttachmentType.Window, Plans.Spec(100, 24, 150), 200, 90, true));
            // This count is taken before undo, so the last assert shows that undo and redo each
            // report exactly once.
            int calls = statuses.Count;

            engine.Undo();
            // Redo gives 6 walls and undo gives 4, so 4 here shows the plan is back to its state
            // before the window was added.
            Assert.Equal(4, engine.Result.Rooms.Single().GetWalls().Count);
            Assert.True(statuses.Last().CanReDo);
            engine.Redo();
            Assert.Equal(6, engine.Result.Rooms.Single().GetWalls().Count);
            Assert.False(statuses.Last().CanReDo);
            Assert.True(statuses.Last().CanUnDo);
            Assert.Equal(calls + 2, statuses.Count);
        }

        [Fact]
        public void Undo_restores_a_column_height_that_a_room_height_change_recomputed()
        {
            DrawingEnginee engine = Plans.Rectangle();
            GaiaRoom room = engine.Result.Rooms.Single();
            WallMark column = Plans.Check(engine.AddWallMark(room.GetWalls()[2], WallMarkType.WallColumn, new Vector3(200, 0, 300), Plans.Spec(40, 30, 100), null)).AffactedWallMark;
            // The room height change is expected to recompute the column's height; undo must bring
            // back the 100 from its spec.
            Plans.Check(engine.SetRoomTypeStryleHeight(room, 101, 0, 2600));

            engine.Undo();
            Assert.Equal(100, engine.Result.DataContext.GetWallMark(column.GUID).Specification.Height);
        }
    }
}
