/*
 * Checks the 2D undo history by printing the editor state as a text snapshot, making edits by
 * taps, drags, shell calls and panel buttons, then clicking undo and redo and comparing snapshots.
 * Drawn is the yardstick: two states with the same walls, thicknesses, points and room count print
 * alike, so an undo followed by a redo must reproduce the exact string. Choose sets the wall a
 * shell edit acts on, so it must come before Edit or fnChangeWallThickness. Edit runs the shell
 * dispatcher and then lets the frames run, so its result can be read at once. TopBar's CanUnDo and
 * CanReDo are checked at both ends of the history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The 2D undo history (CHouse2D_UndoAndRedo) through the top bar's undo and redo buttons.</summary>
    public class UndoRedoTests : DesignTest
    {
        static TopOpratePanel TopBar { get { return UIBaseManger.GetWindow<TopOpratePanel>(); } }

        /// <summary>The live walls as sorted segments (with their thickness when not the default 24), the live points and the rooms.</summary>
        static string Drawn
        {
            get
            {
                // Rounds each point to whole units, so small float drift left by moving and
                // restoring points does not change the text.
                Func<string, string> at = g => { RoomPointDto p = ShareMethods.GetPointDataByGUID(g); return Math.Round(p.x) + "," + Math.Round(p.y); };
                // Sorts each wall's two ends ordinally, so a wall prints the same whichever end is
                // its begin. For example, 0,0→400,0 and 400,0→0,0 both print "0,0-400,0". Walls
                // and points are sorted as well, so list order never matters. Thickness 24 adds
                // nothing, and any other thickness adds "/thickness".
                return string.Join(" ", Walls.Select(w => string.Join("-", new[] { at(w.BeginPointGUID), at(w.EndPointGUID) }.OrderBy(s => s, StringComparer.Ordinal)) + (w.thickness == 24 ? "" : "/" + w.thickness)).OrderBy(s => s, StringComparer.Ordinal))
                    + " | " + string.Join(" ", Points.Select(p => at(p.gUID)).OrderBy(s => s, StringComparer.Ordinal)) + " | " + Rooms.Length;
            }
        }

        static void Undo() { Click("DesignUIRoot/TopOpratePanel/undoBtn"); }
        static void Redo() { Click("DesignUIRoot/TopOpratePanel/redoBtn"); }

        /// <summary>Chooses the wall between the two corners, as a tap on it does.</summary>
        static void Choose(float x1, float y1, float x2, float y2)
        {
            // Single throws unless exactly one wall matches. The match compares the begin point to
            // x1,y1 and the end point to x2,y2, so the corners must be given in the wall's own
            // direction.
            DrawRoomScript.drawRoomScript.currentChooseWall = ShareMethods.GetWallGObj(Walls.Single(w =>
            {
                RoomPointDto a = ShareMethods.GetPointDataByGUID(w.BeginPointGUID), b = ShareMethods.GetPointDataByGUID(w.EndPointGUID);
                return Mathf.Round((float)a.x) == x1 && Mathf.Round((float)a.y) == y1 && Mathf.Round((float)b.x) == x2 && Mathf.Round((float)b.y) == y2;
            }));
        }

        /// <summary>The shell's 2D edit (the dispatcher Modification2DHouseParams).</summary>
        static void Edit(string methodType, string paramsAry = "{}")
        {
            // Builds the JSON by concatenation: methodType is quoted as given and paramsAry goes
            // in raw, so it must already be valid JSON. The 0.2 s run lets the edit land before
            // Drawn is read.
            CUserInterface.userInterface.fnModify2DWall("{\"methodType\":\"" + methodType + "\",\"paramsAry\":" + paramsAry + "}");
            StandIn.RunFor(0.2f);
        }

        [Fact]
        public void Taps_a_rectangle_and_drags_are_undone_one_by_one_with_the_undo_button_and_redone_with_the_redo_button()
        {
            OpenNewDesign();
            Assert.False(TopBar.CanUnDo);
            DrawWalls(0, 0, 400, 0, 400, 300, 0, 300, 0, 0);
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            // With drawRoomBtn on, a drag draws a second rectangle between its two corners.
            Drag(600, -100, 900, 250);
            Drag(900, 250, 1000, 250);   // the corner, its neighbour at 900,-100 follows
            Drag(800, -100, 800, -200);  // the wall 600,-100-1000,-100
            string drawn = Drawn;
            // After the corner drag to 1000,250 and the wall drag down by 100, the second room
            // spans 600..1000 by -200..250.
            Assert.Equal("0,0-0,300 0,0-400,0 0,300-400,300 1000,-200-1000,250 1000,-200-600,-200 1000,250-600,250 400,0-400,300 600,-200-600,250"
                + " | 0,0 0,300 1000,-200 1000,250 400,0 400,300 600,-200 600,250 | 2", drawn);
            Assert.True(TopBar.CanUnDo);
            Assert.False(TopBar.CanReDo);
            // Five taps, the rectangle and the two drags.
            for (int i = 0; i < 8; i++) Undo();
            // With everything undone there are no walls, no points and no rooms, which prints as "
            // |  | 0".
            Assert.Equal(" |  | 0", Drawn);
            Assert.False(TopBar.CanUnDo);
            Assert.True(TopBar.CanReDo);
            for (int i = 0; i < 8; i++) Redo();
            Assert.Equal(drawn, Drawn);
            Assert.True(TopBar.CanUnDo);
            Assert.False(TopBar.CanReDo);
        }

        [Fact]
        public void A_split_deleted_wall_deleted_point_and_thickness_are_undone_and_redone_the_thickness_on_its_own_wall()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            List<string> states = new List<string> { Drawn };
            Choose(0, 0, 400, 0);
            // Splits the chosen wall at its middle: 0,0-400,0 becomes 0,0-200,0 and 200,0-400,0,
            // which adds point 200,0.
            Edit("separate_WallAndPoint");
            states.Add(Drawn);
            Choose(400, 0, 400, 300);
            // Deleting the right wall keeps its points but opens the room, so the room count falls
            // to 0.
            Edit("delete_WallAndPoint");
            states.Add(Drawn);
            FingerGesturesInput.LongPress(Program.ToScreen(200, 0));   // the point splitting the wall in line
            StandIn.RunFor(0.4f);
            // The long press on 200,0 removes that point and joins the halves back into 0,0-400,0.
            states.Add(Drawn);
            Choose(0, 300, 0, 0);
            // The shell's 120 shows in the snapshot as /12, a factor of ten between the two
            // values.
            CUserInterface.userInterface.fnChangeWallThickness("120");
            states.Add(Drawn);
            Assert.Equal(new[] {
                "0,0-0,300 0,0-400,0 0,300-400,300 400,0-400,300 | 0,0 0,300 400,0 400,300 | 1",
                "0,0-0,300 0,0-200,0 0,300-400,300 200,0-400,0 400,0-400,300 | 0,0 0,300 200,0 400,0 400,300 | 1",
                "0,0-0,300 0,0-200,0 0,300-400,300 200,0-400,0 | 0,0 0,300 200,0 400,0 400,300 | 0",
                "0,0-0,300 0,0-400,0 0,300-400,300 | 0,0 0,300 400,0 400,300 | 0",
                "0,0-0,300/12 0,0-400,0 0,300-400,300 | 0,0 0,300 400,0 400,300 | 0" }, states);
            // Another wall chosen since: the thickness goes back on the wall it was changed on.
            Choose(400, 300, 0, 300);
            // Starts from the second-last state because the last one is the current state. Each
            // undo must land on the state before it, and each redo must then walk forward from
            // state 1.
            for (int i = states.Count - 2; i >= 0; i--)
            {
                Undo();
                Assert.Equal(states[i], Drawn);
            }
            for (int i = 1; i < states.Count; i++)
            {
                Redo();
                Assert.Equal(states[i], Drawn);
            }
        }

        [Fact]
        public void A_room_deleted_beside_another_is_undone_and_redone_keeping_the_neighbours_corners()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(400, 0, 800, 300);
            string both = Drawn;
            Tap(100, 100);
            Edit("delete_Room");
            string one = Drawn;
            // Deleting the left room keeps the shared wall at x 400 and its corners for the right
            // room.
            Assert.Equal("400,0-400,300 400,0-800,0 400,300-800,300 800,0-800,300 | 400,0 400,300 800,0 800,300 | 1", one);
            Undo();
            Assert.Equal(both, Drawn);
            Redo();
            Assert.Equal(one, Drawn);
            // After the redo, every remaining point's object must still be active.
            Assert.All(Points, p => Assert.True(ShareMethods.GetPointGObj(p).activeSelf));
        }

        [Fact]
        public void A_loose_corner_and_a_wall_moved_in_an_open_rectangle_are_undone()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            // A tap at 0,150 picks the left wall. delBtn and its confirmation delete that wall,
            // which leaves the rectangle open.
            Tap(0, 150);
            Click("DesignUIRoot/ClickWindowAndDoor/delBtn");
            Click("DesignUIRoot/DeleteMessagePanel/delBtn");
            string open = Drawn;
            Drag(0, 300, 100, 350);   // the corner on one wall only: no wall begins at it
            Assert.Contains("100,350", Drawn);
            Undo();
            Assert.Equal(open, Drawn);
            Drag(400, 150, 500, 150);   // the wall, with no room about it
            Assert.NotEqual(open, Drawn);
            Undo();
            Assert.Equal(open, Drawn);
            // The third undo steps back past the wall deletion, which brings the closed room back.
            Undo();
            Assert.Single(Rooms);
        }

        [Fact]
        public void The_history_keeps_the_last_20_steps_and_a_new_step_drops_the_steps_undone()
        {
            OpenNewDesign();
            Click("DesignUIRoot/TopOpratePanel/drawRoomBtn");
            Drag(0, 0, 400, 300);
            Drag(200, 0, 200, -100);   // chooses the wall
            string start = Drawn;
            // Each down step moves the chosen wall by one unit. The first redo below lands on
            // -101, which shows the wall started at -100 and that twenty steps end at -120.
            for (int i = 0; i < 20; i++) Edit("finetuning_2DWall", "{\"changeType\":\"down\"}");
            Assert.Contains("0,-120-400,-120", Drawn);
            // The history keeps 20 steps, so the twenty edits pushed the rectangle and the drag
            // out of it. After twenty undos CanUnDo is false, and a further undo changes nothing.
            for (int i = 0; i < 20; i++) Undo();
            Assert.Equal(start, Drawn);
            Assert.False(TopBar.CanUnDo);
            Undo();
            Assert.Equal(start, Drawn);
            Redo();
            Assert.Contains("0,-101-400,-101", Drawn);
            // A new step after an undo drops the undone tail. CanReDo becomes false, and undoing
            // the up step stops at -101.
            Edit("finetuning_2DWall", "{\"changeType\":\"up\"}");
            Assert.False(TopBar.CanReDo);
            Undo();
            Assert.Contains("0,-101-400,-101", Drawn);
        }
    }
}
