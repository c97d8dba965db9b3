/*
 * Drives the PC shell's UnityToPC object with SendMessage, the way the host hands it messages, and
 * checks which panels and loading texts each message changes. Send finds the object by path, sends
 * the message with or without a string argument, then gives the program 0.1 seconds so the
 * handler's effects show before the caller asserts. IsOpen reports whether the window UIBaseManger
 * holds for a panel type is active.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    /// <summary>The PC shell's side (UnityToPC): each message opens its panel or does its step; loading and progress.</summary>
    public class ShellCallbacksTests : DesignTest
    {
        static void Send(string method, string arg = null)
        {
            GameObject shell = Program.Find("UnityToPC");
            // A null arg selects the argument-free SendMessage overload, which is what messages
            // such as _UserDoubleCeilingPartition are sent with.
            if (arg == null) shell.SendMessage(method); else shell.SendMessage(method, arg);
            StandIn.RunFor(0.1f);
        }

        static bool IsOpen<T>() where T : UIBase { return UIBaseManger.GetWindow<T>().gameObject.activeSelf; }

        [Fact]
        public void The_3D_views_loading_shows_how_many_products_still_load_and_closes_when_the_room_is_built()
        {
            OpenDraft(Draft, DraftProducts);
            Click("DesignUIRoot/TopOpratePanel/goto3DBtn");
            Assert.True(LoadingPanel.loadingPanel.gameObject.activeSelf);
            // Right after switching to 3D the loading panel shows the count of products still
            // loading, here 0; after one more second the room is built and the panel has closed.
            Assert.Equal("0", LoadingPanel.loadingPanel.text.text);
            StandIn.RunFor(1f);
            Assert.False(LoadingPanel.loadingPanel.gameObject.activeSelf);

            Send("_UserSetLoadingView", "1");
            Assert.Equal("正在加载，请稍后", LoadingPanel.loadingPanel.text.text);
            Send("ShowProgress", "3");
            Assert.Equal("3", LoadingPanel.loadingPanel.text.text);
            Send("_UserSetLoadingView", "0");
            Assert.False(LoadingPanel.loadingPanel.gameObject.activeSelf);
            // This progress message arrives after "0" closed the loading view, and the text stays
            // at "3".
            Send("ShowProgress", "2");
            Assert.Equal("3", LoadingPanel.loadingPanel.text.text);
        }

        [Fact]
        public void Click_messages_open_the_panel_their_kind_asks_for()
        {
            OpenNewDesign();
            // The lightType inside clickLight picks the panel: 203 opens ClickMianGuangQiuPanel, 1
            // opens ClickLightPanel.
            Send("_UserClickLight", "{\"clickLight\":{\"lightType\":\"203\"}}");
            Assert.True(IsOpen<ClickMianGuangQiuPanel>());
            Send("_UserClickLight", "{\"clickLight\":{\"lightType\":\"1\"}}");
            Assert.True(IsOpen<ClickLightPanel>());
            // The 2D group message opens PutChairGroupPanel with Is3D false, while the 3D event
            // with isGroup 1 opens ClickFurnitureGroupPanel instead.
            Send("_UserHouseChickMessage2D", "{\"isGroup\":1,\"Type\":2}");
            Assert.True(IsOpen<PutChairGroupPanel>());
            Assert.False(UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D);
            Send("_UserHouseChickEvent3D", "{\"isGroup\":1,\"Type\":0}");
            Assert.True(IsOpen<ClickFurnitureGroupPanel>());
            // The argument chooses the panel: 0 opens ClickDeleteBDXPanel, 2 opens
            // ClickBoDaXianPointPanel.
            Send("_UserBoDaXianMessageToiOS", "0");
            Assert.True(IsOpen<ClickDeleteBDXPanel>());
            Send("_UserBoDaXianMessageToiOS", "2");
            Assert.True(IsOpen<ClickBoDaXianPointPanel>());
            // Starting a ceiling partition hides TopOpratePanel; the completion message with "1"
            // then brings back both the top bar and LeftMenuManger.
            Send("_UserDoubleCeilingPartition");
            Assert.True(IsOpen<ClickDrawCeilPanel>());
            Assert.False(IsOpen<TopOpratePanel>());
            Send("_UserHandBoDaXianComplete", "1");
            Assert.True(IsOpen<TopOpratePanel>() && IsOpen<LeftMenuManger>());
            // Status "0" shows RenderTipImagePanel and leaves StartRenderPanel's RenderState
            // false.
            Send("_UserSetCloudRenderBtnStatus", "0");
            Assert.True(IsOpen<RenderTipImagePanel>());
            Assert.False(UIBaseManger.GetWindow<StartRenderPanel>().RenderState);
            // The print data reaches QuotationOrderPanel unchanged, as its JsonValue shows.
            Send("_UserFnGetPrintData", "{\"orders\":[]}");
            Assert.True(IsOpen<QuotationOrderPanel>());
            Assert.Equal("{\"orders\":[]}", QuotationOrderPanel.Instance.JsonValue);
            // "1" turns on the top bar's CombineState.
            Send("_UserSetZuHeBtnShowOrHidden", "1");
            Assert.True(UIBaseManger.GetWindow<TopOpratePanel>().CombineState);
        }
    }
}
