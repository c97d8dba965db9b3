/*
 * Follow-up checks on accurate drawing, run through the shell's messages and plan taps. Dimension
 * lines are read back from tagged labels under the accurate 2D parent, and the loading view is
 * read from its panel's active state. Engine reaches the same engine that AccurateDrawingTests
 * uses. Each test signs in first and then opens a quick design, because the draw helpers expect
 * the engine that this opening creates.
 */
using System.Linq;
using BrareNia;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>
    /// Accurate drawing's follow-ups: the chosen mark's and opening's dimension lines, an L window dragged, an engine room's
    /// products loaded in 3D, the loading view around a new design and a save, the top bar's draw-wall button, the room
    /// chosen alone by a floor tap and a wall column moved along its wall.
    /// </summary>
    public class AccurateDrawingFollowUpTests : DesignTest
    {
        /// <summary>
        /// The one product used here, 450 by 450 by 900. It is inserted into PCDatabase at sign-in
        /// so that DragFromList can find it.
        /// </summary>
        static readonly Products Chair = Product("3001", "椅子", ProduceSortList.defaultCommon, 450, 450, 900);

        static DrawingEnginee Engine { get { return AccurateDrawingTests.Engine; } }

        static bool Loading { get { return LoadingPanel.loadingPanel.gameObject.activeSelf; } }

        void DrawRoom()
        {
            OpenAccurateDesign();
            // The four corners of a 400 by 300 room; the tap at (0,300) closes it.
            foreach (int[] p in new[] { new[] { 0, 0 }, new[] { 400, 0 }, new[] { 400, 300 }, new[] { 0, 300 } }) Tap(p[0], p[1]);
        }

        void OpenAccurateDesign()
        {
            // ProvideVersion 2 with no room type opens an empty accurate design; the 2 seconds of
            // StandIn time let it finish loading before the first tap.
            Program.Find("UnityToPC").SendMessage("_DesignHouseLayoutInfoToPC", "{\"ProvideVersion\":2,\"mobileSelectDrawType\":-1}");
            StandIn.RunFor(2f);
        }

        /// <summary>The dimension lines shown on the plan: name and length (mm).</summary>
        static string[] Lines
        {
            get
            {
                // Each label's name ends in its side after the last underscore, so "x_Left" with
                // text 1950 gives "Left 1950". Sorting fixes the order regardless of creation
                // order.
                return AccurateDrawCreateGObj.current.accurateDraw2DParent.GetComponentsInChildren<UILabel>().Where(l => l.CompareTag("MarkingLine"))
                    .Select(l => l.name.Substring(l.name.LastIndexOf('_') + 1) + " " + l.text).OrderBy(t => t).ToArray();
            }
        }

        [Fact]
        public void A_chosen_floor_mark_shows_its_distances_to_the_walls_a_chosen_window_its_distances_along_its_wall_and_3D_hides_them()
        {
            StartSignedIn();
            DrawRoom();
            // The first tap chooses the room, which adding a floor mark needs; the second tap
            // chooses the new mark so its lines show.
            Tap(200, 150);
            AccurateDrawingTests.Send("addAccurateFloorMark", "{\"name\":\"Drain\",\"length\":100,\"width\":100}");
            Tap(200, 150);
            // The numbers fit 10 mm per plan unit: the mark centred at x 200 lies 2000 mm from
            // each side wall, less half its 100 mm width, giving 1950. Vertically it is 1500 less
            // 50, giving 1450.
            Assert.Equal(new[] { "Donw 1450", "Left 1950", "Right 1950", "Up 1450" }, Lines);
            Drag(200, 150, 100, 100);
            // Dragged to (100,100): Left 1000 − 50 = 950, Right 3000 − 50 = 2950, Donw 950, Up
            // 1950.
            Assert.Equal(new[] { "Donw 950", "Left 950", "Right 2950", "Up 1950" }, Lines);

            // y 312 lies just outside the top wall's line at 300, so this tap chooses that wall.
            Tap(200, 312);
            AccurateDrawingTests.Send("addAccurateDoubleFaceAttachment", "{\"name\":\"Window\",\"length\":1000,\"width\":240,\"height\":1500,\"margin\":900}");
            Tap(220, 300);
            // The 1000 mm window is centred on the 4000 mm wall, leaving 1500 mm on each side.
            Assert.Equal(new[] { "left 1500", "right 1500" }, Lines);
            AccurateDrawingTests.Send("Goto3DClickDown");
            StandIn.RunFor(1f);
            // Going to 3D removes every marking label from the 2D parent.
            Assert.Empty(Lines);
        }

        [Fact]
        public void A_dragged_L_window_stays_on_the_plan_at_its_corner()
        {
            StartSignedIn();
            DrawRoom();
            Tap(412, 250);
            AccurateDrawingTests.Send("addAccurateDoubleFaceAttachment", "{\"name\":\"LBayWindow\",\"length\":1000,\"length2\":800,\"width\":240,\"height\":1500,\"margin\":500}");
            // The drag is vertical along the wall, yet the window's face stays on
            // (400,200)-(400,300), ending at the room's corner.
            Drag(400, 250, 400, 230);
            DoubleFaceAttachment window = AccurateDrawingTests.Opening(AttachmentType.LBayWindow);
            Assert.Equal("(400.0, 200.0)-(400.0, 300.0)", AccurateDrawingTests.Span(window.faceWall));
            Assert.NotNull(AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(window.GUID));
        }

        [Fact]
        public void The_chosen_rooms_products_load_in_3D_counted_on_the_loading_view_which_closes_when_they_are_built()
        {
            StartSignedIn(() => PCDatabase.pcDatabase.insertProducts(new[] { Chair }.ToList()));
            DrawRoom();
            DragFromList(Chair, 100, 100);
            Tap(200, 150);
            // This message is sent straight to the anchor rather than through Send, so no time
            // passes and the loading view can be seen still open.
            Program.Find("Camera2D/HouseAnchor").SendMessage("Goto3DClickDown");
            Assert.True(Loading);
            // The loading text counts the products to load: here the single chair.
            Assert.Equal("1", LoadingPanel.loadingPanel.text.text);
            StandIn.RunFor(1f);
            // After one second the chair's 3D object exists, and the loading view has closed by
            // itself.
            Assert.NotNull(ShareMethods.GetProduct3DGObj(Plan.RoomProductDtoList.Single().gUID));
            Assert.False(Loading);
        }

        [Fact]
        public void A_new_engine_design_opens_without_the_loading_view_and_the_save_dialog_is_not_behind_it()
        {
            StartSignedIn();
            OpenAccurateDesign();
            // ProviderType 2 is the accurate kind; opening it must not show the loading view.
            Assert.Equal(2, Plan.ProviderType);
            Assert.False(Loading);
            foreach (int[] p in new[] { new[] { 0, 0 }, new[] { 400, 0 }, new[] { 400, 300 }, new[] { 0, 300 } }) Tap(p[0], p[1]);
            Click("DesignUIRoot/TopOpratePanel/saveBtn");
            // The save dialog is open, and the loading view is not covering it.
            Assert.True(UIBaseManger.GetWindow<SaveClientSolutionPanel>().gameObject.activeSelf);
            Assert.False(Loading);
        }

        [Fact]
        public void The_top_bars_draw_wall_button_draws_by_taps_as_the_accurate_design_does()
        {
            StartSignedIn();
            OpenAccurateDesign();
            Click("DesignUIRoot/TopOpratePanel/drawWallBtn");
            foreach (int[] p in new[] { new[] { 0, 0 }, new[] { 400, 0 }, new[] { 400, 300 }, new[] { 0, 300 } }) Tap(p[0], p[1]);
            // Taps after the button build one closed room in the engine, just as in a design
            // opened for drawing.
            Assert.True(Assert.Single(Engine.Result.Rooms).IsClosed);
            Click("DesignUIRoot/TopOpratePanel/drawWallBtn");
            // After the second click, the design stays at ProviderVersion 2 and drawing is still
            // on.
            Assert.Equal(2, Plan.ProviderVersion);
            Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);
        }

        [Fact]
        public void A_floor_tap_chooses_the_room_alone_and_a_wall_column_given_a_margin_moves_along_its_wall()
        {
            StartSignedIn();
            DrawRoom();
            Tap(200, 150);
            AccurateDrawingTests.Send("addAccurateFloorMark", "{\"name\":\"Drain\",\"length\":100,\"width\":100}");
            Tap(200, 150);
            // A tap on bare floor moves the choice from the mark to the room alone, so the delete
            // below leaves the mark in place.
            Tap(100, 100);
            AccurateDrawingTests.Send("deleteAccurateData");
            Assert.Single(Engine.Result.DataContext.GetRoomFloorMarks());

            Tap(412, 150);
            AccurateDrawingTests.Send("addAccurateWallMark", "{\"name\":\"WallColumn\",\"length\":400,\"width\":300,\"height\":1000}");
            // x 385 lies inside the new column, so this tap chooses it.
            Tap(385, 150);
            AccurateDrawingTests.Send("changeAccurateData", "{\"length\":400,\"width\":300,\"height\":1000,\"margin\":1000}");
            WallMark column = Assert.Single(Engine.Result.DataContext.GetWallMarks());
            // With margin 1000, the column's centre sits at z 100 on the wall at x 400.
            Assert.Equal(new Vector3(400, 0, 100), AccurateDrawingTests.Round(column.Position));
            // Its 400 mm length is the 40-unit span from 80 to 120, and its 300 mm width sets its
            // face 30 in from the wall, at x 370.
            Assert.Equal("(370.0, 80.0)-(370.0, 120.0)", AccurateDrawingTests.Span(column.Wall));
            // Changing the column keeps it chosen.
            Assert.Equal(column.GUID, AccurateDrawShareMathods.current.selectedGUID);
        }
    }
}
