/*
 * Drives the running app through two file paths: a menu picture fetched over HTTP by
 * DownLoadUIManger and kept in a local cache, and a design exported as a PDF through a
 * pre-answered save dialog. Both tests start signed in, and the first also enters the design
 * scene.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ace.Tests
{
    public class FilesTests : AppTest
    {
        /// <summary>
        /// Builds a UI Image on its own RectTransform object holding a 2 x 2 sprite, so a loaded
        /// picture shows when the width changes to the served file's 8.
        /// </summary>
        static Image IconWithSprite()
        {
            Image image = new GameObject("icon", typeof(RectTransform)).AddComponent<Image>();
            image.sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
            return image;
        }

        [Fact]
        public void A_menu_picture_is_downloaded_into_the_cache_once_and_read_from_it_next_time()
        {
            StartSignedIn();
            HomeSceneHelpers.EnterDesignScene();
            string url = Server.BaseUrl + "files/images/green.png", served = Path.Combine(Server.FilesPath, "images/green.png");
            Image first = IconWithSprite();
            DownLoadUIManger.Instance.DownLoadTexture(url, first);
            // The download only finishes while frames run, so 0.2 s of play lets it complete
            // before the sprite is checked.
            StandIn.RunFor(0.2f);
            Assert.Equal(8, first.sprite.texture.width);
            Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "App/ClientMenu/green.png")));

            // With the served file gone, the second request can only be answered from the cache.
            // No frames run before its check, so the cached picture is set during the call itself.
            File.Delete(served);
            Image next = IconWithSprite();
            DownLoadUIManger.Instance.DownLoadTexture(url, next);
            Assert.Equal(8, next.sprite.texture.width);
        }

        [Fact]
        public void Save_as_PDF_writes_a_PDF_headed_with_the_clients_name()
        {
            StartSignedIn();
            string pdf = Path.Combine(Application.persistentDataPath, "export.pdf");
            // Queues the path the save dialog will return, so SavePdf writes there without anyone
            // choosing a file.
            Program.AnswerFileDialog(pdf);
            SelectPicturePanel.Instance.SavePdf(new ExportData { clientName = "王先生新房" });
            Assert.Equal("保存pdf成功", Tip);

            string text = File.ReadAllText(pdf);
            Assert.StartsWith("%PDF-1.4\n", text);
            Assert.Contains("<738B5148751F65B0623F> Tj", text);
            // every object sits where the cross-reference table says
            int xref = int.Parse(Regex.Match(text, @"startxref\n(\d+)").Groups[1].Value);
            // Collects the offsets of in-use entries (generation 00000, flag n) after startxref.
            // The loop then requires entry i to point at the text "i+1 0 obj", because object
            // numbers count from 1.
            string[] entries = Regex.Matches(text.Substring(xref), @"(\d{10}) 00000 n").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(7, entries.Length);
            for (int i = 0; i < entries.Length; i++) Assert.StartsWith((i + 1) + " 0 obj", text.Substring(int.Parse(entries[i])));
        }
    }
}
