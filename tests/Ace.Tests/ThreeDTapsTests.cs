/*
 * Checks what taps, double taps and long presses pick in the 3D view and which panels they open.
 * OpenIn3D opens the Decorated draft, switches to 3D and waits a second for the room to build;
 * taps take plan coordinates plus an optional third value, and the chosen objects are read from
 * DrawWallSizeInfo.current, CHouse3D and the opened panels' JsonValue.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>Taps, double taps and long presses in the 3D view: what they select and which panels the shell opens.</summary>
    public class ThreeDTapsTests : DesignTest
    {
        /// <summary>The draft with a floor border (20 wide, 12 from the walls) and a ceiling partition hung 10 below the ceiling.</summary>
        static readonly string Decorated = Draft.Replace("'RoomProductDtoGUIDList':['sofa1']", "'RoomProductDtoGUIDList':['sofa1']," +
            "'BoDaXianList':[{'GUID':'bdx','RoomGUID':'r1','Width':20,'BoDaXianTex':{},'FloorTex':{},'BoDaXianPoints':[{'GUID':'p1','X':12,'Y':12},{'GUID':'p2','X':488,'Y':12}," +
            "{'GUID':'p3','X':488,'Y':388},{'GUID':'p4','X':12,'Y':388}],'BoDaXianWalls':[{'GUID':'s1','BeginPointGUID':'p1','EndPointGUID':'p2'}," +
            "{'GUID':'s2','BeginPointGUID':'p2','EndPointGUID':'p3'},{'GUID':'s3','BeginPointGUID':'p3','EndPointGUID':'p4'},{'GUID':'s4','BeginPointGUID':'p4','EndPointGUID':'p1'}]}]," +
            "'CeilingPartitionList':[{'GUID':'cp','RoomGUID':'r1','Height':10,'Points':[{'X':150,'Y':150},{'X':350,'Y':150},{'X':350,'Y':250},{'X':150,'Y':250}]}]");

        void OpenIn3D()
        {
            OpenDraft(Decorated, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
        }

        /// <summary>
        /// The furniture DrawWallSizeInfo currently holds as chosen, or null when nothing is.
        /// </summary>
        static GameObject Chosen { get { return DrawWallSizeInfo.current.currentXNT; } }

        [Fact]
        public void Taps_choose_furniture_the_floor_border_and_a_ceiling_partition_and_a_double_tap_opens_the_furniture_panel()
        {
            OpenIn3D();
            // The tap on the sofa chooses it and records its size as "2000_900_800".
            Tap(250, 200, 80);
            Assert.Equal("sofa1", Chosen.name);
            Assert.Equal("2000_900_800", DrawWallSizeInfo.current.currentSize);
            // A tap at (100,300), away from the sofa, clears the choice.
            Tap(100, 300);
            Assert.Null(Chosen);

            // y 22 falls by the border side s1, which runs at y 12; the chosen piece is named from
            // the border GUID and side GUID joined by "_".
            Tap(250, 22);
            Assert.Equal("bdx_s1", DrawWallSizeInfo.current.currentBoDaXian.name);

            DoubleTap(250, 200, 80);
            HouseChick3DEventPanel panel = UIBaseManger.GetWindow<HouseChick3DEventPanel>();
            Assert.True(panel.gameObject.activeSelf);
            // The double tap passes the chosen product's gUID inside RoomProduct of the panel's
            // JSON.
            Assert.Equal("sofa1", (string)LitJson.JsonMapper.ToObject(panel.JsonValue)["RoomProduct"]["gUID"]);

            // Zoomed in and turned to look up from under the ceiling, the partition lies under a tap.
            FingerGesturesInput.Pinch(new Vector2(960, 540), 8f);
            // The drag turns the camera to look up, so the following tap reaches the partition cp.
            FingerGesturesInput.Drag(new Vector2(960, 100), new Vector2(960, 1000));
            Tap(250, 200, 270);
            Assert.Equal("cp", DrawWallSizeInfo.current.currentCeilingPartition.name);
        }

        [Fact]
        public void In_the_light_setting_a_tap_chooses_a_light_and_a_double_tap_opens_the_sun_or_light_panel()
        {
            OpenIn3D();
            Click("DesignUIRoot/TopOpratePanel/setLightBtn");
            RoomDto room = Assert.Single(Rooms);
            // Entering the light setting gives the single room one default light, named after the
            // room GUID.
            Assert.Equal("r1_RoomDefLight", Assert.Single(room.addLightList).productGUID);

            Tap(250, 200, 260);
            Assert.Equal("r1_RoomDefLight", CHouse3D.cHouse3D.curTapOneSelectLight.name);

            // A double tap at (125,100,380) opens the sun panel with waiJing 1 in its JSON.
            DoubleTap(125, 100, 380);
            ClickSunPanel sun = UIBaseManger.GetWindow<ClickSunPanel>();
            Assert.True(sun.gameObject.activeSelf);
            Assert.Equal("{\"waiJing\":1}", sun.JsonValue);

            DoubleTap(250, 200, 260);
            ClickMianGuangPanel light = UIBaseManger.GetWindow<ClickMianGuangPanel>();
            Assert.True(light.gameObject.activeSelf);
            // The light panel's JSON carries room height 2800, length 5000, width 4000 and light
            // type 201.
            DoubleTapLightDto dto = LitJson.JsonMapper.ToObject<DoubleTapLightDto>(light.JsonValue);
            Assert.Equal(new[] { 2800.0, 5000, 4000 }, new[] { dto.roomHeight, dto.roomLength, dto.roomWidth });
            Assert.Equal("201", dto.clickLight.lightType);
        }
    
        [Fact]
        public void The_tap_that_ends_a_long_press_is_swallowed_and_a_locked_3D_view_takes_no_taps()
        {
            OpenIn3D();
            Tap(250, 200, 80);
            // The long press at (100,300) leaves the sofa chosen because the tap ending it is
            // swallowed; a separate tap there then clears it.
            FingerGesturesInput.LongPress(Program.ToScreen(100, 300));
            StandIn.RunFor(0.4f);
            Assert.Equal("sofa1", Chosen.name);
            Tap(100, 300);
            Assert.Null(Chosen);

            // While IsLock3D is set a tap on the sofa chooses nothing; the flag lives on a shared
            // instance, so finally resets it even when the assert fails.
            CSencesController.Instance.IsLock3D = true;
            try
            {
                Tap(250, 200, 80);
                Assert.Null(Chosen);
            }
            finally
            {
                CSencesController.Instance.IsLock3D = false;
            }
        }

        [Fact]
        public void Beyond_plan_y_1000_a_double_tap_reaches_the_3D_floor_not_the_2D_board()
        {
            // Moving the draft's y values from 0 and 400 to 900 and 1300 places the room beyond
            // plan y 1000.
            OpenDraft(Draft.Replace("'y':0", "'y':900").Replace("'y':400", "'y':1300"), DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            StandIn.RunFor(1f);
            // A double tap at y 950 opens the wall-decor panel with a ClickFloor message, so it
            // reached the 3D floor.
            DoubleTap(100, 950);
            HouseChickWallDecorMessagePanel panel = UIBaseManger.GetWindow<HouseChickWallDecorMessagePanel>();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Contains("ClickFloor", panel.JsonValue);
        }
    }
}
