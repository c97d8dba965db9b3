using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UnityEngine;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Forms.Button;

namespace Ace.Tests
{
    /// <summary>What several home-scene tests share: more clients, the design scene's popups.</summary>
    static class HomeSceneHelpers
    {
        /// <summary>12 more clients of the customer, older than the seed's 3: 15 in all, two pages of 10.</summary>
        public static void AddClients(Backend.State state, int customerID)
        {
            for (int i = 1; i <= 12; i++)
                state.Clients.Add(new Backend.Client { CustomerID = customerID, GUID = "c" + i, Name = "客户" + i, CreatedOn = "2024-03-" + (10 + i) });
        }

        /// <summary>Registers scene 1 as far as these tests need it, the design scene's UI root with the given UIBase popups
        /// under UIBaseManger, and enters it through the home panel's design button.</summary>
        public static void EnterDesignScene(params Type[] popups)
        {
            StandIn.RegisterScene(1, "OwnerDesign", () =>
            {
                GameObject root = new GameObject("DesignUIRoot", typeof(RectTransform), typeof(Canvas));
                foreach (Type popup in popups) new GameObject(popup.Name, typeof(RectTransform), popup).transform.SetParent(root.transform, false);
                root.AddComponent<UIBaseManger>();
            });
            // the click loads the scene at once, destroying the button, so StandIn.Click reports no taker
            StandIn.Click(Program.Find("UIRoot/PersonHomePanel/Bottom/DesignBtn"));
            Xunit.Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }
}
