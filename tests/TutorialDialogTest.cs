using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class TutorialDialogTest : SceneTest
{
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    [Fact]
    public void PictureBookPagesWithArrowsDotsAndRetriedImages()
    {
        using (var server = new PageServer())
        {
            SystemManager.Instance.appData.ImageRootUrl = server.Url;
            var logs = new List<string>();
            Application.logMessageReceived += (text, trace, type) => logs.Add(text);

            // The host's part: the dialog prefab as the scene holds it.
            var root = new GameObject("dialog");
            var vm = root.AddComponent<TutorialDialogViewModel>();
            vm.View = root.AddComponent<NguiRootContext>();
            var dots = Child("lights", root.transform);
            var dotTemplate = new GameObject("dot");
            dotTemplate.AddComponent<UISprite>();
            var lights = dots.AddComponent<ScrollPageLightViewHelper>();
            Set(lights, "_pageLightPrefab", dotTemplate);
            vm.uiGrid = dots;
            var page = new GameObject("page");
            page.AddComponent<UITexture>();
            page.AddComponent<NguiTextureBinding>().Path = "ImageTexture";
            page.SetActive(false);
            var wrap = Child("wrap", root.transform);
            wrap.SetActive(false);
            var grid = wrap.AddComponent<UIGrid>();
            var center = wrap.AddComponent<UICenterOnChild>();
            var items = wrap.AddComponent<NguiWrapContentItemsSourceBinding>();
            items.Path = "HeaderUi.HeaderInfoCollection";
            items.itemTemplate = page;
            var scroller = wrap.AddComponent<TutorialDialogScroller>();
            Set(scroller, "_scrollPageLightViewHelper", lights);
            scroller.tutorialDialogViewModel = vm;
            var lineUp = wrap.AddComponent<TutorialDialogInfoViewHelper>();
            Set(lineUp, "_grid", grid);
            Set(lineUp, "_centerOnChild", center);
            Set(lineUp, "_wrapContentItemsSourceBinding", items);
            wrap.SetActive(true);
            vm.wrapContent = wrap;
            vm.leftArrow = Child("left", root.transform).AddComponent<UISprite>();
            vm.leftArrow.gameObject.AddComponent<NguiOnClickBindingEx>().Path = "OnClickLeftArrow";
            vm.rightArrow = Child("right", root.transform).AddComponent<UISprite>();
            vm.rightArrow.gameObject.AddComponent<NguiOnClickBindingEx>().Path = "OnClickRightArrow";
            var button = Child("button", root.transform);
            button.AddComponent<NguiOnClickBindingEx>().Path = "OnClick";
            var buttonLabel = Child("label", button.transform).AddComponent<UILabel>();
            buttonLabel.gameObject.AddComponent<NguiTextBinding>().Path = "CloseButtonLabel";
            var live2d = new GameObject("live2d").AddComponent<Live2DManager>();
            for (int i = 0; i < 2; i++)
            {
                var chara = new GameObject("chara" + i).AddComponent<ObjectLive2DJob>();
                chara.SetOffsetPosition(new Vector2(0f, -50f));
                live2d.live2dObjects.Add(chara);
            }
            PlayerLoop.Frame();

            vm.SetTutorialList(new List<TutorialExplanationImageDto>
            {
                new TutorialExplanationImageDto { imageFileName = "p0.png", title = "a" },
                new TutorialExplanationImageDto { imageFileName = "p1.png", title = "b" },
                new TutorialExplanationImageDto { imageFileName = "p2.png", title = "c" },
            });
            vm.SetTutorialType(7);
            int ended = -1;
            vm.ShowDialog(type => ended = type);
            PlayerLoop.Run(3);

            // Three pages, three dots 40 apart with the first lit; only the right arrow shows.
            var pages = grid.GetChildList();
            Assert.Equal(new[] { "0", "1", "2" }, pages.ConvertAll(t => t.name));
            Func<string> lit = () =>
            {
                string dotsShown = "";
                for (int i = 1; i <= 3; i++) dotsShown += dots.transform.Find(i.ToString()).GetComponent<UISprite>().spriteName == "page_on" ? "*" : ".";
                return dotsShown;
            };
            Assert.Equal("*..", lit());
            Assert.Equal(new Vector3(-40f, 0f, 0f), dots.transform.Find("1").localPosition);
            Assert.Equal(new Vector3(40f, 0f, 0f), dots.transform.Find("3").localPosition);
            Assert.False(vm.leftArrow.enabled);
            Assert.True(vm.rightArrow.enabled);
            Assert.Equal("次へ", buttonLabel.text);

            UICamera.Click(vm.rightArrow.gameObject);
            Assert.Equal(pages[1].gameObject, center.centeredObject);
            Assert.Equal(".*.", lit());
            Assert.True(vm.leftArrow.enabled && vm.rightArrow.enabled);
            // The characters follow the pages: page i sits at x = 200 i less the 200 scrolled.
            PlayerLoop.Frame();
            Assert.Equal(new Vector2(-200f, -50f), live2d.live2dObjects[0].GetOffsetPosition());
            Assert.Equal(new Vector2(0f, -50f), live2d.live2dObjects[1].GetOffsetPosition());

            UICamera.Click(vm.rightArrow.gameObject);
            Assert.Equal("..*", lit());
            Assert.False(vm.rightArrow.enabled);
            Assert.Equal("閉じる", buttonLabel.text);
            UICamera.Click(vm.leftArrow.gameObject);
            Assert.Equal(".*.", lit());
            Assert.Equal("次へ", buttonLabel.text);

            // p1 fails once: after 2 s without it the load starts again, and the page shows it.
            var texture = pages[1].GetComponent<UITexture>();
            Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(10); return texture.mainTexture != null; }, 400));
            Assert.Equal(2, server.Requests("/p1.png"));
            Assert.Contains("ReLoadImageTexture!", logs);
            Assert.Equal(64, texture.mainTexture.width);

            // The main button goes on, and past the last page closes with the tutorial's type.
            UICamera.Click(button);
            Assert.Equal(-1, ended);
            UICamera.Click(button);
            Assert.Equal(7, ended);
            PlayerLoop.Frame();
            Assert.True(root == null);
        }
    }

    /// <summary>The game's image host on this machine: a 64x32 PNG header for every page, but p1 fails its first request.</summary>
    sealed class PageServer : IDisposable
    {
        static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0, 0 };
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, int> requests = new Dictionary<string, int>();
        public readonly string Url;

        public PageServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/images/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Requests(string file)
        {
            lock (requests) return requests.TryGetValue(file, out int n) ? n : 0;
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    string file = context.Request.Url.AbsolutePath.Substring("/images".Length);
                    int n;
                    lock (requests) requests[file] = n = Requests(file) + 1;
                    bool fail = file == "/p1.png" && n == 1;
                    context.Response.StatusCode = fail ? 500 : 200;
                    if (!fail) context.Response.OutputStream.Write(Png, 0, Png.Length);
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        public void Dispose() { listener.Close(); }
    }
}
