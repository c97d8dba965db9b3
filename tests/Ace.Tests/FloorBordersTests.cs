/*
 * Draws floor borders in the 3D view. The shell's fnBeginHandBoDaXian call starts drawing with a
 * product and width, and each floor tap adds a corner. A border is finished by tapping near its
 * first corner or by the complete button, and dropped by the close button. A finished border keeps
 * its points and sides in the room's BoDaXianList and builds one strip per side under both
 * boDaXianParent and houseAnchor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Floor borders drawn by hand in the 3D view: the shell starts the drawing, taps on the floor are its corners.</summary>
    public class FloorBordersTests : DesignTest
    {
        /// <summary>
        /// Product 3001 at width 15, in the JSON the shell sends to begin a border.
        /// </summary>
        const string Begin = "{\"productID\":\"3001\",\"Width\":15}";

        static T Window<T>() where T : UIBase { return UIBaseManger.GetWindow<T>(); }

        void OpenIn3DAndBegin()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            CUserInterface.userInterface.fnBeginHandBoDaXian(Begin);
        }

        /// <summary>
        /// Borders of the first room that are not marked deleted.
        /// </summary>
        static BoDaXianDto[] Borders { get { return Rooms[0].BoDaXianList.Where(b => b.DeleteStatus == 0).ToArray(); } }

        /// <summary>
        /// Counts a parent's direct children named after the border GUID plus an underscore, one
        /// per built side.
        /// </summary>
        static int Strips(GameObject parent, string guid)
        {
            return parent.transform.Cast<Transform>().Count(t => t.name.StartsWith(guid + "_"));
        }

        [Fact]
        public void Taps_on_the_floor_draw_a_border_that_closes_on_its_first_corner()
        {
            OpenIn3DAndBegin();
            Assert.True(Window<ClickShowBoDaXianPanel>().gameObject.activeSelf);
            Assert.False(Window<TopOpratePanel>().gameObject.activeSelf);

            Tap(100, 100);
            Tap(100, 300);
            Tap(400, 300);
            // After three corners the point panel reports 3, the count so far.
            Assert.Equal("3", Window<ClickBoDaXianPointPanel>().JsonValue);
            Tap(400, 100);
            // 102,98 lies close enough to the first corner 100,100 to close the outline, so four
            // points and four sides are kept, not five.
            Tap(102, 98);

            BoDaXianDto border = Assert.Single(Borders);
            Assert.Equal(new[] { "3001", "15", "1" }, new[] { border.BoDaXianTex.ProductID, border.Width.ToString(), border.MyType.ToString() });
            Assert.Equal(4, border.BoDaXianPoints.Count);
            Assert.Equal(4, border.BoDaXianWalls.Count);
            Assert.Equal(4, Strips(GlobalObject.boDaXianParent, border.GUID));
            Assert.Equal(4, Strips(GlobalObject.houseAnchor, border.GUID));
            Assert.False(CHouse3D.cHouse3D.isBeginDrawBoDaXian);
            Assert.False(Window<ClickShowBoDaXianPanel>().gameObject.activeSelf);
            Assert.True(Window<TopOpratePanel>().gameObject.activeSelf);

            // The band lies inside the outline, whichever way it was drawn: a tap 5 inside its first side chooses it.
            Tap(150, 105);
            Assert.NotNull(DrawWallSizeInfo.current.currentBoDaXian);
        }

        [Fact]
        public void Cancelled_or_too_short_borders_are_dropped_and_a_double_tapped_border_can_be_deleted()
        {
            OpenIn3DAndBegin();
            Tap(100, 100);
            Tap(100, 300);
            // Two corners are too few, so completing them leaves no border at all.
            Click("DesignUIRoot/ClickShowBoDaXianPanel/completeBtn");
            Assert.Empty(Rooms[0].BoDaXianList);

            CUserInterface.userInterface.fnBeginHandBoDaXian(Begin);
            Tap(100, 100);
            Tap(100, 300);
            Tap(400, 300);
            // Closing the panel drops a three-corner border and every strip built for it.
            Click("DesignUIRoot/ClickShowBoDaXianPanel/closeBtn");
            Assert.Empty(Rooms[0].BoDaXianList);
            Assert.Equal(0, GlobalObject.boDaXianParent.transform.childCount);

            CUserInterface.userInterface.fnBeginHandBoDaXian(Begin);
            Tap(100, 100);
            Tap(100, 300);
            Tap(400, 300);
            Click("DesignUIRoot/ClickShowBoDaXianPanel/completeBtn");
            BoDaXianDto border = Assert.Single(Borders);

            // 110,200 is 10 inside the side at x = 100, within the band's width of 15, so the
            // double tap finds the border.
            DoubleTap(110, 200);
            Assert.True(Window<ClickDeleteBDXPanel>().gameObject.activeSelf);
            Click("DesignUIRoot/ClickDeleteBDXPanel/delBtn");
            // Deletion only marks the border with DeleteStatus 1, but it removes the border's
            // strips from both parents.
            Assert.Equal(1, border.DeleteStatus);
            Assert.Equal(0, Strips(GlobalObject.boDaXianParent, border.GUID) + Strips(GlobalObject.houseAnchor, border.GUID));
        }
    }
}
