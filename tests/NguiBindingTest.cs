/*
 * Exercises the NGUI data bindings against a RowContext attached to a root GameObject named
 * screen. Each test builds child objects that carry a binding component and advances PlayerLoop so
 * the bindings resolve their paths against the context. It then drives input through UICamera or
 * property setters and checks the values flowing both ways. Prefabs are registered with Resources
 * before the frame in which a binding instantiates them. The context's ran list records which
 * commands fired, so assertions on it check order as well as presence. The net texture tests run a
 * local image server and a raw TCP listener so the test decides when each response arrives.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using EZData;
using UnityEngine;
using Xunit;
using CLICK_KIND = NguiMultiClickBinding.CLICK_KIND;

/// <summary>
/// Each xUnit test gets a new instance, so row and screen are fresh for every test.
/// </summary>
public class NguiBindingTest : SceneTest
{
    /// <summary>
    /// Context whose default values the tests assert against: card 12 at level 30, user 77, hp
    /// 0.25, rank 3, and no picture.
    /// </summary>
    public class RowContext : Context
    {
        /// <summary>
        /// Command log: each command appends its name, so comparing the whole list checks both
        /// which commands ran and in what order.
        /// </summary>
        public readonly List<string> ran = new List<string>();
        public Property<int> LeaderCardIdProperty { get; } = new Property<int>(12);
        public Property<int> LeaderCardLevelProperty { get; } = new Property<int>(30);
        public Property<int> UserIdProperty { get; } = new Property<int>(77);
        public Property<float> HpProperty { get; } = new Property<float>(0.25f);
        public Property<string> PictureProperty { get; } = new Property<string>();
        public Property<int> RankProperty { get; } = new Property<int>(3);
        public void Tap() { ran.Add("Tap"); }
        public void Long() { ran.Add("Long"); }
        public void Release() { ran.Add("Release"); }
        /// <summary>
        /// Reads clickedButton while the command runs, so the entry shows whether the click binding
        /// recorded the button before invoking the command.
        /// </summary>
        public void Buy() { ran.Add("Buy:" + SystemManager.Instance.clickedButton.name); }
    }

    readonly RowContext row = new RowContext();
    readonly GameObject screen;

    /// <summary>
    /// The root context is set once here; every object made by Child sits below this
    /// NguiRootContext.
    /// </summary>
    public NguiBindingTest()
    {
        screen = new GameObject("screen");
        screen.AddComponent<NguiRootContext>().SetContext(row);
    }

    /// <summary>
    /// Sets the active state before parenting; pass active false when a binding's fields must be
    /// set before it enables, as the multi-click and net texture tests do.
    /// </summary>
    GameObject Child(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.parent = screen.transform;
        return go;
    }

    /// <summary>
    /// Builds an inactive template and registers it with Resources under path, so a binding that
    /// loads that path gets this object; being inactive, the template itself runs no Update.
    /// </summary>
    static GameObject Prefab(string path, params Type[] components)
    {
        var go = new GameObject(path);
        go.SetActive(false);
        foreach (var c in components) go.AddComponent(c);
        Resources.Register(path, go);
        return go;
    }

    [Fact]
    public void LeaderCardShowsTheCardAndInChatATapOpensThatUsersProfile()
    {
        // The prefab's sprite and label fields point at its own components, so the asserts can
        // read sprite name and bottom label on each instance.
        var thumb = Prefab(CardManager.THUMBNAIL_PREFAB_PATH, typeof(CardThumbnail), typeof(UISprite), typeof(UILabel)).GetComponent<CardThumbnail>();
        thumb.cardSprite = thumb.GetComponent<UISprite>();
        thumb.bottomLabel = thumb.GetComponent<UILabel>();
        Prefab(ChatViewModel.PROFILE_DIALOG_PREFAB_PATH, typeof(ChatProfileDialog));
        // Only the chat card is in chat mode, which is what makes a tap on its thumbnail open the
        // profile dialog.
        Child("chatCard").AddComponent<NguiLeaderCardRootBinding>().IsChatMode = true;
        Child("deckCard").AddComponent<NguiLeaderCardLightRootBinding>();

        // One frame lets both bindings instantiate the thumbnail prefab under their objects and
        // apply the context values.
        PlayerLoop.Frame();
        var chatThumb = screen.transform.Find("chatCard").GetComponentInChildren<CardThumbnail>();
        var deckThumb = screen.transform.Find("deckCard").GetComponentInChildren<CardThumbnail>();
        Assert.Equal("thumb_12", chatThumb.cardSprite.spriteName);
        Assert.Equal("Lv.30", deckThumb.bottomLabel.text);

        UICamera.Click(chatThumb.gameObject);
        // The dialog receives UserIdProperty's 77, not the card id.
        Assert.Equal(77, ChatViewModel.Instance.GetComponentInChildren<ChatProfileDialog>().UserId);

        // The change reaches the bound thumbnail within the SetValue call, with no frame in
        // between; card 5 shows as thumb_05, padded to two digits.
        row.LeaderCardIdProperty.SetValue(5);
        Assert.Equal("thumb_05", deckThumb.cardSprite.spriteName);
    }

    [Fact]
    public void MultiClickTellsATapFromALongPressAndADrag()
    {
        // Created inactive so that _kinds can be set before the binding enables.
        var button = Child("button", false);
        var multi = button.AddComponent<NguiMultiClickBinding>();
        multi.Paths = new List<string> { "Tap", "Long", "Release" };
        var kinds = new List<CLICK_KIND> { CLICK_KIND.CLICK, CLICK_KIND.LONG_CLICK, CLICK_KIND.RELEASE };
        // _kinds is not public, so it is set by reflection, listed in the same order as Paths.
        typeof(NguiMultiClickBinding).GetField("_kinds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(multi, kinds);
        button.SetActive(true);
        PlayerLoop.Frame();

        // A plain click runs Release first and then Tap.
        UICamera.Click(button);
        Assert.Equal(new[] { "Release", "Tap" }, row.ran);

        // Held for 20 frames (0.67 s, past executeInterval 0.5): the long click fires once while held.
        row.ran.Clear();
        UICamera.Press(button, true);
        PlayerLoop.Run(20);
        Assert.Equal(new[] { "Long" }, row.ran);
        // Releasing after a long click adds Release but no Tap.
        UICamera.Press(button, false);
        Assert.Equal(new[] { "Long", "Release" }, row.ran);

        // (1.5, 1.5) stays under cancelDragLength 2 on each axis; (0, -2) cancels tap and long click.
        row.ran.Clear();
        UICamera.Press(button, true);
        UICamera.Drag(button, new Vector2(1.5f, 1.5f));
        UICamera.Drag(button, new Vector2(0f, -2f));
        PlayerLoop.Run(20);
        UICamera.Press(button, false);
        // Once the drag passed the limit, only Release runs.
        Assert.Equal(new[] { "Release" }, row.ran);

        // OnClickForTutorial runs the click command directly, without any press or release input,
        // so only Tap is added.
        multi.OnClickForTutorial();
        Assert.Equal(new[] { "Release", "Tap" }, row.ran);

        // A new context rebinds the button: a tap runs the new row's commands only.
        var next = new RowContext();
        screen.GetComponent<NguiRootContext>().SetContext(next);
        UICamera.Click(button);
        Assert.Equal(new[] { "Release", "Tap" }, next.ran);
        // The old row still holds its two entries, so after the rebind it no longer receives
        // commands.
        Assert.Equal(2, row.ran.Count);
    }

    [Fact]
    public void OnClickRecordsTheButtonBeforeTheCommandAndAnUnboundPathDoesNothing()
    {
        var buy = Child("buyButton");
        buy.AddComponent<NguiOnClickBindingEx>().Path = "Buy";
        var typo = Child("typoButton");
        // Bye names no command on RowContext; clicking this button adds nothing to ran and does
        // not throw.
        typo.AddComponent<NguiOnClickBindingEx>().Path = "Bye";
        var self = Child("self").AddComponent<NguiSelfInvokeCommandBinding>();
        self.Path = "Tap";
        PlayerLoop.Frame();

        UICamera.Click(buy);
        UICamera.Click(typo);
        Assert.Equal(new[] { "Buy:buyButton" }, row.ran);
        // clickedButton is still the buy button, so the click on the unbound path did not
        // overwrite it.
        Assert.Same(buy, SystemManager.Instance.clickedButton);

        // CommandInvoke runs the bound Tap with no input event.
        self.CommandInvoke();
        Assert.Equal(new[] { "Buy:buyButton", "Tap" }, row.ran);
    }

    [Fact]
    public void ProgressBarFollowsThePropertyAndTheDrag()
    {
        var hp = Child("hp");
        var bar = hp.AddComponent<UIProgressBar>();
        // Two-way binding: context to bar applies at once, and bar to context applies after a
        // frame.
        hp.AddComponent<NguiProgressBarBinding>().Path = "Hp";
        PlayerLoop.Frame();
        Assert.Equal(0.25f, bar.value);

        row.HpProperty.SetValue(0.75f);
        Assert.Equal(0.75f, bar.value);

        bar.value = 0.5f;
        // The bar's change reaches the property only after this frame.
        PlayerLoop.Frame();
        Assert.Equal(0.5f, row.HpProperty.GetValue());
    }

    [Fact]
    public void NetTexturesShowWhatTheImageServerSends()
    {
        // GameServer serves the registered images over HTTP and is disposed at the end of the
        // block.
        using (var server = new GameServer())
        {
            server.Start();
            server.AddImage("/images/face.png", 64, 32);
            server.AddImage("/images/rating/rating_rank_3.png", 64, 32);
            // The rank binding builds its address from ImageRootUrl and the rank, which is why
            // rank 3 needs the rating_rank_3.png path registered above.
            SystemManager.Instance.appData.ImageRootUrl = server.Url + "/images/";
            var loading = Child("loading");
            var frame = Child("frame");
            var error = Child("error");
            var picture = Child("picture", false);
            var face = picture.AddComponent<UITexture>();
            var net = picture.AddComponent<NguiNetTextureBinding>();
            net.Path = "Picture";
            // The three groups show load state: hideObjects while loading, showObjects once
            // loaded, errorObjects on failure.
            net.hideObjects = new[] { loading };
            net.showObjects = new[] { frame };
            net.errorObjects = new[] { error };
            picture.SetActive(true);
            var rank = Child("rank").AddComponent<UITexture>();
            rank.gameObject.AddComponent<NguiRateRankTexBinding>().Path = "Rank";
            PlayerLoop.Frame();

            row.PictureProperty.SetValue(server.Url + "/images/face.png");
            // Right after the address changes, only the loading group is active.
            Assert.True(loading.activeSelf && !frame.activeSelf && !error.activeSelf);
            // Polls for up to 400 frames; the sleep gives the HTTP downloads time to finish
            // between frames.
            Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(5); return face.mainTexture != null && rank.mainTexture != null; }, 400));
            Assert.Equal(64, face.mainTexture.width);
            Assert.Equal(64, rank.mainTexture.width);
            Assert.True(!loading.activeSelf && frame.activeSelf && !error.activeSelf);

            // An empty address loads nothing: the error group shows.
            row.PictureProperty.SetValue("");
            PlayerLoop.Frame();
            // frame stays on from the earlier success while error turns on as well.
            Assert.True(!loading.activeSelf && frame.activeSelf && error.activeSelf);
        }
    }

    [Fact]
    public void AnOlderPictureThatArrivesLateChangesNothing()
    {
        using (var server = new GameServer())
        {
            server.Start();
            server.AddImage("/images/face.png", 64, 32);
            // The real PNG bytes are fetched first so the slow listener can later answer with a
            // valid image.
            var png = new HttpClient().GetByteArrayAsync(server.Url + "/images/face.png").Result;
            // Port 0 lets the system pick a free port; nothing answers until Answer is called, so
            // the test decides when the old request completes.
            var slow = new TcpListener(IPAddress.Loopback, 0);
            slow.Start();
            var slowUrl = "http://127.0.0.1:" + ((IPEndPoint)slow.LocalEndpoint).Port + "/old.png";
            // Accepts one waiting connection, reads the request once and ignores it, then writes a
            // minimal HTTP/1.1 response with Connection close and the given body.
            void Answer(string status, byte[] body)
            {
                using (var client = slow.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    stream.Read(new byte[4096], 0, 4096);
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                    stream.Write(body);
                }
            }
            var error = Child("error");
            var picture = Child("picture", false);
            var face = picture.AddComponent<UITexture>();
            var net = picture.AddComponent<NguiNetTextureBinding>();
            net.Path = "Picture";
            // Empty hide and show lists leave only the error group to observe.
            net.hideObjects = net.showObjects = new GameObject[0];
            net.errorObjects = new[] { error };
            picture.SetActive(true);
            PlayerLoop.Frame();

            // The old picture fails once the new one is shown.
            row.PictureProperty.SetValue(slowUrl);
            // The second address replaces the first before either download finishes.
            row.PictureProperty.SetValue(server.Url + "/images/face.png");
            Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(5); return face.mainTexture != null; }, 400));
            // The old request now fails with 404; the error group must stay off because the failed
            // address is no longer the current one.
            Answer("404 Not Found", new byte[0]);
            // Waits up to 60 frames for a wrong error state to appear; the assert below needs the
            // whole wait to pass.
            PlayerLoop.RunUntil(() => { Thread.Sleep(5); return error.activeSelf; }, 60);
            Assert.False(error.activeSelf);

            // The old picture arrives after the user turned out to have none.
            row.PictureProperty.SetValue(slowUrl);
            // This value turns the error group on, and the late successful answer for the old
            // address must not turn it off.
            row.PictureProperty.SetValue("NO_USER_PICTURE_URL");
            Answer("200 OK", png);
            PlayerLoop.RunUntil(() => { Thread.Sleep(5); return !error.activeSelf; }, 60);
            Assert.True(error.activeSelf);
            slow.Stop();
        }
    }
}
