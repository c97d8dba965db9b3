/*
 * Tests the wall labels that the shell switches by name on the house anchor. Labels reads each
 * wall's Sprite_B label, "" when it is hidden, and removes duplicates, so a room of equal walls
 * yields one entry. Length and area are separate flags. A label shows the length, the area, both
 * joined as "mm,", or nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The walls' labels: lengths and areas the shell shows and hides by name on the house anchor.</summary>
    public class RulersTests : PlanEditTest
    {
        /// <summary>Each wall's label, "" when it is hidden.</summary>
        static string[] Labels
        {
            get
            {
                // Distinct collapses equal labels, so a square room's four walls give a single
                // string.
                return Walls.Select(w => ShareMethods.GetWallGObj(w).transform.Find("Sprite_B"))
                    .Select(s => s.gameObject.activeSelf ? s.GetComponentInChildren<UILabel>().text : "").Distinct().ToArray();
            }
        }

        static void Shell(string method)
        {
            // Sends the message with no argument; the short run lets the labels refresh.
            Program.Find("Camera2D/HouseAnchor").SendMessage(method);
            StandIn.RunFor(0.2f);
        }

        void OpenSquareRoom()
        {
            OpenNewDesign();
            // The default rectangle room has walls of 5000 mm, which the assertions below rely on.
            Program.Find("Camera2D/HouseAnchor").SendMessage("CreateDefaultRoomByRoomType", CreateRoomType.RoomTypeRect);
            StandIn.RunFor(0.4f);
        }

        [Fact]
        public void The_shell_shows_the_wall_areas_beside_their_lengths_and_hides_them_again()
        {
            OpenSquareRoom();
            Assert.Equal(new[] { "5000" }, Labels);
            Shell("ShowAreaRulers");
            // 5 m of wall at the 2.8 m house height gives 14.00 m².
            Assert.Equal(new[] { "5000mm,14.00m²" }, Labels);
            Shell("HideAreaRulers");
            Assert.Equal(new[] { "5000" }, Labels);
        }
    

        [Fact]
        public void The_lengths_show_and_hide_at_once_beside_the_areas_and_with_both_hidden_no_label_shows()
        {
            OpenSquareRoom();
            Shell("HideLengthRulers");
            Assert.Equal(new[] { "" }, Labels);
            Shell("ShowAreaRulers");
            Assert.Equal(new[] { "14.00m²" }, Labels);
            Shell("HideAreaRulers");
            Assert.Equal(new[] { "" }, Labels);
            Shell("ShowLengthRulers");
            Assert.Equal(new[] { "5000" }, Labels);
            Shell("ShowAreaRulers");
            Assert.Equal(new[] { "5000mm,14.00m²" }, Labels);
            Shell("HideLengthRulers");
            Assert.Equal(new[] { "14.00m²" }, Labels);
        }

        [Fact]
        public void A_walls_area_leaves_out_its_door()
        {
            OpenScannedHouse();
            Shell("ShowAreaRulers");
            // 10.92 m at a height of 2.8 less the 1.821 m by 2.2 m door
            Assert.Equal("10920mm,26.57m²", ShareMethods.GetWallGObj(Walls[0]).transform.Find("Sprite_B").GetComponentInChildren<UILabel>().text);
        }
    }
}
