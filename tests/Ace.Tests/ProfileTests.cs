/*
 * Tests the profile panel and the home panel's account settings. Covered are editing the nickname
 * and logo, the VIP button's pay panel, switching between the two ranges, first-open activity
 * reminders, and the web panels. Each test signs in and drives the UI by hierarchy paths. Results
 * are checked both in the panel texts and in the test server's customer record, so a change shown
 * but not saved, or saved but not shown, fails.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ace.Tests
{
    public class ProfileTests : AppTest
    {
        /// <summary>
        /// Prefix for the profile panel's children.
        /// </summary>
        const string Info = "UIRoot/CustomerDataInfoPanel/";

        [Fact]
        public void The_profile_shows_saves_an_edit_with_a_chosen_logo_and_VIP_stays_unpaid()
        {
            StartSignedIn();
            Click("UIRoot/PersonHomePanel/Left/InfoBtn/HeadImag");
            Assert.Equal("张设计", TextAt(Info + "nickText"));
            // The expiry text is shown with a trailing space, and the assertions expect it
            // exactly.
            Assert.Equal("2030-12-31 ", TextAt(Info + "shipOnText"));

            Click(Info + "editorBtn");
            Type(Info + "nickInput", "张总设计");
            string logo = Path.Combine(Application.persistentDataPath, "logo.png");
            // The logo is copied under the persistent data path so the panel reads a local file,
            // as a user's pick would be.
            File.Copy(Path.Combine(Server.FilesPath, "images/blue.png"), logo);
            // Queues the path the next file dialog returns, in place of a user choice.
            Program.AnswerFileDialog(logo);
            Click(Info + "logoBtn");
            // A width of 8 shows the picked image has been loaded into the preview.
            Assert.Equal(8, Program.Find(Info + "logoImage").GetComponent<RawImage>().texture.width);
            // editorBtn toggles between edit mode and save; this second click sends the update.
            Click(Info + "editorBtn");
            Assert.Equal("更新成功", Tip);
            Assert.Equal("张总设计", TextAt(Info + "nickText"));
            Backend.Customer me = Server.State.Customers.Single(c => c.ID == CustomerID);
            Assert.Equal("张总设计", me.NickName);
            // The server returns a "files/" URL. Stripping that prefix maps it into FilesPath,
            // where the uploaded bytes must equal the chosen file.
            Assert.Equal(File.ReadAllBytes(logo), File.ReadAllBytes(Path.Combine(Server.FilesPath, me.PersonalCompanyLogoUrl.Substring("files/".Length))));

            Click(Info + "vipBtn");
            // The VIP button swaps the profile for the pay panel. Closing it brings the profile
            // back with the expiry unchanged, since nothing was paid.
            Assert.False(IsOpen<CustomerDataInfoPanel>());
            Click("PayOrderPanel/closeBtn");
            Assert.True(IsOpen<CustomerDataInfoPanel>());
            Assert.Equal("2030-12-31 ", TextAt(Info + "shipOnText"));
        }

        [Fact]
        public void A_refused_save_keeps_the_profile_and_a_cancelled_logo_dialog_keeps_the_logo()
        {
            StartSignedIn();
            Click("UIRoot/PersonHomePanel/Left/InfoBtn/HeadImag");
            Click(Info + "editorBtn");
            // A single space counts as an empty nickname to the server.
            Type(Info + "nickInput", " ");
            Texture logo = Panel<CustomerDataInfoPanel>().logoImage.texture;
            // A null answer acts as a cancelled dialog; the same texture instance must stay on the
            // logo image.
            Program.AnswerFileDialog(null);
            Click(Info + "logoBtn");
            Assert.Same(logo, Panel<CustomerDataInfoPanel>().logoImage.texture);
            Click(Info + "editorBtn");
            Assert.Equal("更新失败:昵称不能为空", Tip);
            // After the refusal, both the shown nickname and the stored one keep their old value.
            Assert.Equal("张设计", TextAt(Info + "nickText"));
            Assert.Equal("张设计", Server.State.Customers.Single(c => c.ID == CustomerID).NickName);
        }

        [Fact]
        public void A_refused_range_switch_puts_the_toggles_back()
        {
            StartSignedIn();
            // Changed on the server after sign-in, so only the switch request sees the refusal.
            Server.State.Customers.Single(c => c.ID == CustomerID).IsCanRange = false;
            Click("UIRoot/PersonHomePanel/officeTog");
            Assert.Equal("切换失败--当前账号不能切换民用/办公", Tip);
            // On refusal the toggles are put back, the range stays 1, and the loading panel is not
            // left showing.
            Assert.True(Panel<PersonHomePanel>().civeTog.isOn);
            Assert.False(Panel<PersonHomePanel>().officeTog.isOn);
            Assert.Equal(1, PCController.CurrentRangeType);
            Assert.False(LoadingPanel.loadingPanel.gameObject.activeSelf);
        }

        [Fact]
        public void The_office_switch_reloads_category_config_categories_and_menu_for_the_office_range()
        {
            StartSignedIn();
            Click("UIRoot/PersonHomePanel/officeTog");
            Assert.Equal("切换成功,基础数据获得成功", Tip);
            // The office range is 0, both in the client and on the server.
            Assert.Equal(0, PCController.CurrentRangeType);
            Assert.Equal(0, Server.State.Customers.Single(c => c.ID == CustomerID).RangeType);
            // The left menu is cached as JSON in LeftMenu.txt, so reading that file shows what the
            // switch reloaded.
            var menu = LitJson.JsonMapper.ToObject<GetClientMeunMateResponseData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "LeftMenu.txt")));
            Assert.Equal(new[] { "办公区", "办公桌", "办公椅", "灯具" }, menu.Result.Select(m => m.Name));
            // Reads the local SQLite file directly. COUNT(*) comes back as a long, hence 1L.
            using (var db = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + PCDatabase.pcDBPath))
            {
                db.Open();
                Assert.Equal(1L, new Mono.Data.Sqlite.SqliteCommand("SELECT COUNT(*) FROM ProductCategory WHERE Name = '办公桌'", db).ExecuteScalar());
                Assert.Equal(1L, new Mono.Data.Sqlite.SqliteCommand("SELECT COUNT(*) FROM CategoryProperty WHERE CategoryID = 4", db).ExecuteScalar());
            }
        }

        [Fact]
        public void Popup_reminders_show_on_the_first_open_and_the_web_panels_show_their_pages()
        {
            StartSignedIn();
            // The activity popup opens by itself on the first open after sign-in.
            Assert.True(IsOpen<ShowActivityPanel>());
            Assert.Equal("新品上线: 北欧系列", TextAt("UIRoot/ShowActivityPanel/titleText"));
            Assert.Equal(8, Program.Find("UIRoot/ShowActivityPanel/image").GetComponent<RawImage>().texture.width);
            // The right button moves to the next reminder.
            Click("UIRoot/ShowActivityPanel/rightBtn");
            Assert.Equal("春季设计大赛", TextAt("UIRoot/ShowActivityPanel/titleText"));

            Click("UIRoot/ShowActivityPanel/imageBtn");
            var browser = Panel<ActivityPanel>().brower;
            // The image button opens the activity web panel on a URL built from the server's base
            // URL.
            Assert.Equal(Server.BaseUrl + "files/images/grey.png", browser.Url);
            Assert.Equal("使用教程", TextAt("UIRoot/ActivityPanel/parent/1/Text"));
            Assert.False(LoadingPanel.loadingPanel.gameObject.activeSelf);

            Click("UIRoot/ActivityPanel/closeBtn");
            Click("UIRoot/PersonHomePanel/Center/BasicInfoPanel/AbortBtn");
            // The about button's panel loads its fixed page address.
            Assert.Equal("http://api.example/about_us.html", Panel<AbortUsPanel>().brower.Url);
        }
    }
}
