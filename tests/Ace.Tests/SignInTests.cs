/*
 * Walks the sign-in flow through the login panel's buttons and inputs against a test server whose
 * State records the codes it issued and the live logins. Each test starts the app, opens the login
 * panel through OpenLogin where needed, types and clicks by scene path, then checks the server
 * state, the customer ID ZFTools stores and which panels are open. Login is the path prefix shared
 * by the login panel's controls.
 */
using UnityEngine;
using Xunit;

namespace Ace.Tests
{
    public class SignInTests : AppTest
    {
        const string Login = "UIRoot/LoginPanel/Center/";

        [Fact]
        public void The_home_panel_leads_to_register_and_to_login_and_back()
        {
            StartApp();
            // Register replaces the home panel; after closing it, the login button opens
            // LoginPanel and the login's close button brings the home panel back.
            Click("UIRoot/HomePanel/Bttom/RegisterBtn");
            Assert.True(IsOpen<RegisterPanel>());
            Assert.False(IsOpen<HomePanel>());
            Click("UIRoot/RegisterPanel/closeBtn");
            Click("UIRoot/HomePanel/Bttom/LoginBtn");
            Assert.True(IsOpen<LoginPanel>());
            Click("UIRoot/LoginPanel/Top/CloseBtn");
            Assert.True(IsOpen<HomePanel>());
        }

        /// <summary>
        /// An empty number, a ten-digit number and an eleven-digit number starting with 2 are each
        /// expected to be refused: no code appears in the server state and the code button stays
        /// clickable.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("1380013800")]
        [InlineData("23800138000")]
        public void A_malformed_phone_number_gets_no_code(string phone)
        {
            OpenLogin();
            Type(Login + "PhoneInput", phone);
            Click(Login + "Check/VeriCodeBtn");

            Assert.Empty(Server.State.Codes);
            Assert.True(Program.Find(Login + "Check/VeriCodeBtn").GetComponent<UnityEngine.UI.Button>().interactable);
        }

        [Fact]
        public void Sending_a_code_locks_the_button_for_sixty_seconds()
        {
            OpenLogin();
            Type(Login + "PhoneInput", Phone);
            Click(Login + "Check/VeriCodeBtn");

            Assert.True(Server.State.Codes.ContainsKey(Phone));
            UnityEngine.UI.Button button = Program.Find(Login + "Check/VeriCodeBtn").GetComponent<UnityEngine.UI.Button>();
            Assert.False(button.interactable);
            // After 59 of the 60 seconds the button reads "1S" and is still locked; one more
            // second restores its original label and makes it clickable again.
            StandIn.RunFor(59f);
            Assert.Equal("1S", TextAt(Login + "Check/VeriCodeBtn/Text"));
            Assert.False(button.interactable);
            StandIn.RunFor(1f);
            Assert.Equal("获取验证码", TextAt(Login + "Check/VeriCodeBtn/Text"));
            Assert.True(button.interactable);
        }

        [Fact]
        public void The_right_code_signs_in_and_opens_the_customer_home()
        {
            OpenLogin();
            Type(Login + "PhoneInput", Phone);
            Click(Login + "Check/VeriCodeBtn");
            // The code is read back from the server state, so the test types exactly the code that
            // was issued for this phone.
            Type(Login + "Check/CheckInput", Server.State.Codes[Phone].Code);
            Click(Login + "LoginBtn");

            Assert.Equal(CustomerID, ZFTools.GetCustomerID());
            Assert.True(IsOpen<PersonHomePanel>());
            Assert.False(IsOpen<LoginPanel>());
            // The info button shows a fixed prefix followed by the signed-in customer ID.
            Assert.Equal("喜云_" + CustomerID, TextAt("UIRoot/PersonHomePanel/Left/InfoBtn/Text"));
        }

        [Fact]
        public void A_wrong_code_keeps_the_inputs_and_a_failed_request_clears_them()
        {
            OpenLogin();
            Type(Login + "PhoneInput", Phone);
            Click(Login + "Check/VeriCodeBtn");
            // Chooses a six-digit code that differs from the issued one, whichever of the two the
            // server happened to send.
            string wrong = Server.State.Codes[Phone].Code == "000000" ? "111111" : "000000";
            Type(Login + "Check/CheckInput", wrong);
            Click(Login + "LoginBtn");

            // A wrong code shows the code-error tip, stores no customer (ID 0) and leaves the
            // typed code in its input.
            Assert.Equal("验证码错误", Tip);
            Assert.Equal(0, ZFTools.GetCustomerID());
            Assert.Equal(wrong, Program.Find(Login + "Check/CheckInput").GetComponent<UnityEngine.UI.InputField>().text);

            // With the server stopped the same login request fails; the tip names
            // personMultiDeviceAutoLogin and both inputs are emptied.
            Server.Stop();
            Click(Login + "LoginBtn");
            Assert.StartsWith("personMultiDeviceAutoLogin 请求失败", Tip);
            Assert.Equal(string.Empty, Program.Find(Login + "PhoneInput").GetComponent<UnityEngine.UI.InputField>().text);
            Assert.Equal(string.Empty, Program.Find(Login + "Check/CheckInput").GetComponent<UnityEngine.UI.InputField>().text);
        }

        [Fact]
        public void Logging_off_clears_the_customer_and_returns_home()
        {
            StartSignedIn();
            Click("UIRoot/PersonHomePanel/Center/BasicInfoPanel/QuitBtn");
            // Quitting first asks for confirmation; only after ok do the server's logins empty,
            // the customer ID fall to 0 and the home panel return.
            Assert.Equal("确定要退出吗?", Panel<PersonAlertPanel>().messageText.text);
            Click("UIRoot/PersonAlertPanel/okBtn");

            Assert.Empty(Server.State.Logins);
            Assert.Equal(0, ZFTools.GetCustomerID());
            Assert.True(IsOpen<HomePanel>());
            Assert.False(IsOpen<PersonHomePanel>());
        }

        /// <summary>
        /// Starts the app on the home panel and presses its login button so the caller can work on
        /// the login panel's controls.
        /// </summary>
        void OpenLogin()
        {
            StartApp();
            Click("UIRoot/HomePanel/Bttom/LoginBtn");
        }
    }
}
