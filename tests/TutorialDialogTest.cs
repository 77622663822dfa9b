/*
 * Builds the tutorial picture-book dialog by hand and drives it through clicks and PlayerLoop
 * frames. A view model is wired to page dots, two arrows, a next/close button, a wrap-around page
 * grid and two character objects. The view model gets its page list and tutorial type before
 * ShowDialog, and the callback passed to ShowDialog receives that type when the dialog closes.
 * Page images come from the test server's image root; a missing image must log a load failure and
 * be loaded again on its own. The theory runs with three pages, and with one page, where only the
 * close path is checked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class TutorialDialogTest : ServerSceneTest
{
    /// <summary>
    /// Sets a private instance field by name through reflection, as the scene would fill a
    /// serialized field. If no field has that name, GetField returns null and the call throws
    /// NullReferenceException.
    /// </summary>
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

    [Theory]
    [InlineData(3)]
    [InlineData(1)]
    public void PictureBookPagesWithArrowsDotsAndRetriedImages(int pageCount)
    {
        // Page image URLs are this root plus each page's file name, so every load goes to the
        // local server.
        SystemManager.Instance.appData.ImageRootUrl = server.Url + "/images/";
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
        // The dot template carries a UISprite because the dots are later read through its
        // spriteName.
        Set(lights, "_pageLightPrefab", dotTemplate);
        vm.uiGrid = dots;
        var page = new GameObject("page");
        page.AddComponent<UITexture>();
        page.AddComponent<NguiTextureBinding>().Path = "ImageTexture";
        // The template stays inactive. The pages found under the grid later are named "0" to "2",
        // not "page".
        page.SetActive(false);
        var wrap = Child("wrap", root.transform);
        // Unity defers Awake and OnEnable for components on an inactive object, so the wrap object
        // is activated only after every reference below has been set.
        wrap.SetActive(false);
        var grid = wrap.AddComponent<UIGrid>();
        var items = wrap.AddComponent<NguiWrapContentItemsSourceBinding>();
        items.Path = "HeaderUi.HeaderInfoCollection";
        items.itemTemplate = page;
        var center = wrap.AddComponent<UICenterOnChild>();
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
        // Both character objects start at offset (0, -50); the test later checks that they move
        // with the scroll.
        var live2d = new GameObject("live2d").AddComponent<Live2DManager>();
        for (int i = 0; i < 2; i++)
        {
            var chara = new GameObject("chara" + i).AddComponent<ObjectLive2DJob>();
            chara.SetOffsetPosition(new Vector2(0f, -50f));
            live2d.live2dObjects.Add(chara);
        }

        // Pages are in the order 01, 03, 02, so the second page asks for tutorial_03, the image
        // not yet on the server. A pageCount of 1 keeps only tutorial_01.
        vm.SetTutorialList(new List<TutorialExplanationImageDto>
        {
            new TutorialExplanationImageDto { imageFileName = "tutorial_01.png", title = "a" },
            new TutorialExplanationImageDto { imageFileName = "tutorial_03.png", title = "b" },
            new TutorialExplanationImageDto { imageFileName = "tutorial_02.png", title = "c" },
        }.GetRange(0, pageCount));
        // Type 7 is what the end callback must hand back. The variable ended starts at -1 to mean
        // the dialog has not closed.
        vm.SetTutorialType(7);
        int ended = -1;
        vm.ShowDialog(type => ended = type);
        PlayerLoop.Run(3);

        // A single page is centered by the book on its own: both arrows off, and the button closes.
        if (pageCount == 1)
        {
            Assert.Equal("閉じる", buttonLabel.text);
            Assert.False(vm.leftArrow.enabled || vm.rightArrow.enabled);
            UICamera.Click(button);
            Assert.Equal(7, ended);
            return;
        }

        // Three pages, three dots 40 apart with the first lit; only the right arrow shows.
        var pages = grid.GetChildList();
        Assert.Equal(new[] { "0", "1", "2" }, pages.ConvertAll(t => t.name));
        // Builds a three-character string, "*" for a dot whose sprite is page_on and "."
        // otherwise, from the dots named 1 to 3.
        Func<string> lit = () =>
        {
            string dotsShown = "";
            for (int i = 1; i <= 3; i++) dotsShown += dots.transform.Find(i.ToString()).GetComponent<UISprite>().spriteName == "page_on" ? "*" : ".";
            return dotsShown;
        };
        Assert.Equal("*..", lit());
        // Three dots 40 apart centred on 0 sit at -40, 0 and 40.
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
        // After one right scroll of 200, character 0 is at 0 − 200 = −200 and character 1 at 200 −
        // 200 = 0, and y stays at −50.
        Assert.Equal(new Vector2(-200f, -50f), live2d.live2dObjects[0].GetOffsetPosition());
        Assert.Equal(new Vector2(0f, -50f), live2d.live2dObjects[1].GetOffsetPosition());

        UICamera.Click(vm.rightArrow.gameObject);
        Assert.Equal("..*", lit());
        // On the last page the right arrow turns off and the label switches to the closing text.
        // Going back left restores the next label.
        Assert.False(vm.rightArrow.enabled);
        Assert.Equal("閉じる", buttonLabel.text);
        UICamera.Click(vm.leftArrow.gameObject);
        Assert.Equal(".*.", lit());
        Assert.Equal("次へ", buttonLabel.text);

        // The second page's image is not on the server yet: its load fails. Once it is there, the
        // load started again after 2 s without it brings it to the page.
        var texture = pages[1].GetComponent<UITexture>();
        // Waits for the failure log naming the full URL before the image is added, so the next
        // load must be the retry.
        Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(5); return logs.Contains("TextureLoader: could not load " + server.Url + "/images/tutorial_03.png"); }, 400));
        server.AddImage("/images/tutorial_03.png", 48, 16);
        // Just after the image is added the texture is still empty, because the retry has not run
        // yet.
        Assert.Null(texture.mainTexture);
        Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(5); return texture.mainTexture != null; }, 400));
        Assert.Contains("ReLoadImageTexture!", logs);
        // The added image is 48 wide while the first page keeps its 64-wide image, so width 48
        // shows the retried file reached page two.
        Assert.Equal(48, texture.mainTexture.width);
        Assert.Equal(64, pages[0].GetComponent<UITexture>().mainTexture.width);

        // The main button goes on, and past the last page closes with the tutorial's type.
        UICamera.Click(button);
        // From the middle page, the first click only moves to the last page (ended stays −1). The
        // second click, on the last page, closes the dialog with type 7.
        Assert.Equal(-1, ended);
        UICamera.Click(button);
        Assert.Equal(7, ended);
        // Unity destroys objects at the end of the frame, so only after one more frame does root
        // compare equal to null through Unity's overloaded ==.
        PlayerLoop.Frame();
        Assert.True(root == null);
    }
}
