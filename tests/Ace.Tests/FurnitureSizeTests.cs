/*
 * Checks the size labels beside a 2D product. The shell's ShowLengthRulers and HideLengthRulers
 * messages to the house anchor switch them on and off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Furniture sizes in 2D: each product's length and width beside it, shown and hidden with the length rulers.</summary>
    public class FurnitureSizeTests : DesignTest
    {
        /// <summary>
        /// Returns the texts of the product's leftLabel and bottomLabel, with an empty string for a
        /// hidden label. The left label shows the width and the bottom one the length.
        /// </summary>
        static string[] Sizes(string guid)
        {
            Transform sofa = ShareMethods.GetProductGObj(guid).transform;
            return new[] { "leftLabel", "bottomLabel" }.Select(n => sofa.Find(n)).Select(l => l.gameObject.activeSelf ? l.GetComponent<UILabel>().text : "").ToArray();
        }

        /// <summary>
        /// Sends the message as the shell would, then runs 0.2 s of frames so the labels update.
        /// </summary>
        static void Shell(string method)
        {
            Program.Find("Camera2D/HouseAnchor").SendMessage(method);
            StandIn.RunFor(0.2f);
        }

        [Fact]
        public void The_length_rulers_show_each_products_width_and_length_beside_it_and_a_resize_shows_the_new_ones()
        {
            OpenDraft(Draft, DraftProducts);
            Assert.Equal(new[] { "", "" }, Sizes("sofa1"));
            Shell("ShowLengthRulers");
            Assert.Equal(new[] { "900", "2000" }, Sizes("sofa1"));
            DoubleTap(250, 200);
            // A resize from the shell to 1800 by 800 shows at once while the rulers are on.
            CUserInterface.userInterface.fnModify2DWall("{\"methodType\":\"sure_2DProduct\",\"paramsAry\":{\"length\":1800,\"width\":800,\"height\":750,\"margin\":0}}");
            StandIn.RunFor(0.2f);
            Assert.Equal(new[] { "800", "1800" }, Sizes("sofa1"));
            Shell("HideLengthRulers");
            Assert.Equal(new[] { "", "" }, Sizes("sofa1"));
        }
    }
}
