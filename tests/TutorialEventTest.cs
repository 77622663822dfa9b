/*
 * Checks tutorial sequences built by TutorialEventFactory from scene objects made in the
 * constructor. Each test builds a list of events, passes it with an end callback to
 * TutorialManager.Instance.StartEvent, and walks the steps by clicking and running frames. Events
 * added to an EventGroup are active at the same time. The list moves on only when the current
 * entry ends, and the end callback fires after the last entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialEventTest : SceneTest
{
    TutorialInputManager inputMgr;
    TutorialMessageManager msgManager;
    TutorialRenya renya;
    TutorialFingerIcon finger;
    TutorialAlphaObject alpha;
    TutorialSwapObjectManager swapManager;
    TutorialEventFactory factory;

    /// <summary>
    /// Creates a new GameObject with the given name and adds one component of type T.
    /// </summary>
    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    // The host's part: the tutorial layer's objects as the scene holds them.
    public TutorialEventTest()
    {
        // The blocker, finger and dimming objects start inactive; the tests check that each is
        // turned on only during its own step.
        inputMgr = Make<TutorialInputManager>("block");
        inputMgr.tapArea = Make<UIWidget>("tapArea");
        inputMgr.tapArea.transform.SetParent(inputMgr.transform);
        inputMgr.gameObject.SetActive(false);
        msgManager = Make<TutorialMessageManager>("message");
        msgManager.messageLabel = msgManager.gameObject.AddComponent<UILabel>();
        renya = Make<TutorialRenya>("renya");
        renya.charaSprite = renya.gameObject.AddComponent<UISprite>();
        // Used by the LEFT show type, so the guide character lands at (−200, 0, 0).
        renya.leftPosition = new Vector3(-200f, 0f, 0f);
        finger = Make<TutorialFingerIcon>("finger");
        finger.gameObject.SetActive(false);
        alpha = Make<TutorialAlphaObject>("alpha");
        alpha.gameObject.AddComponent<UISprite>();
        alpha.gameObject.SetActive(false);
        swapManager = Make<TutorialSwapObjectManager>("swap");
        factory = new TutorialEventFactory(inputMgr, renya, finger, Make<TutorialArrowIcon>("arrow"), swapManager, alpha, msgManager);
    }

    [Fact]
    public void ShortTutorialRunsStepByStep()
    {
        var ok = Make<UIButton>("ok");
        var other = Make<UIButton>("other");
        bool okAction = false, ended = false;
        EventDelegate.Add(ok.onClick, () => okAction = true);

        EventGroup group = factory.CreateEventGroup();
        group.AddEvent(factory.CreateAlphaEvent());
        group.AddEvent(factory.CreateRenyaEvent("Tap OK", RanyaShowType.LEFT, new TutorialCharacterInfo { CharacterNumber = 2, FaceId = "smile" }));
        var events = new List<ITutorialEvent>
        {
            group,
            factory.CreateTapEvent(new TutorialInputManager.InputData { position = new Vector3(10f, 20f, 0f), width = 80, height = 40 }, () => ok),
            factory.CreateFingerIconEvent(new TutorialIconBase.InputData { position = new Vector3(5f, 5f, 0f) }, 0, false),
        };
        TutorialManager.Instance.StartEvent(events, () => ended = true);

        // The message types itself out (0.05 s a character, 1/30 s a frame) beside the guide, over the dimming.
        Assert.True(alpha.gameObject.activeSelf);
        Assert.Equal(0.6078f, alpha.GetComponent<UISprite>().alpha);
        // The sprite name is built from the character number and face id: 2 and "smile" give
        // "chara_2_smile".
        Assert.Equal("chara_2_smile", renya.charaSprite.spriteName);
        Assert.Equal(new Vector3(-200f, 0f, 0f), renya.transform.localPosition);
        // Three frames at 1/30 s make 0.1 s, which at 0.05 s per character shows two characters:
        // "Ta".
        PlayerLoop.Run(3);
        Assert.Equal("Ta", msgManager.messageLabel.text);
        // The first tap shows the whole message, the second goes on.
        UICamera.Click(inputMgr.gameObject);
        Assert.Equal("Tap OK", msgManager.messageLabel.text);
        Assert.True(msgManager.gameObject.activeSelf);
        UICamera.Click(inputMgr.gameObject);
        Assert.False(msgManager.gameObject.activeSelf);
        Assert.False(alpha.gameObject.activeSelf);

        // Only the OK button ends the tap step.
        Assert.True(inputMgr.gameObject.activeSelf);
        Assert.Equal(new Vector3(10f, 20f, 0f), inputMgr.tapArea.transform.localPosition);
        Assert.Equal(80, inputMgr.tapArea.width);
        // Neither a click on the blocker nor one on another button ends the step; only a click on
        // the button returned by the getter does.
        UICamera.Click(inputMgr.gameObject);
        UICamera.Click(other.gameObject);
        Assert.False(finger.gameObject.activeSelf);
        Assert.False(ended);
        UICamera.Click(ok.gameObject);
        Assert.True(okAction);
        Assert.False(inputMgr.gameObject.activeSelf);

        // The finger stays (isDelte false) and the tutorial reports its end.
        Assert.True(finger.gameObject.activeSelf);
        // The finger is placed at its input position, (5, 5, 0).
        Assert.Equal(new Vector3(5f, 5f, 0f), finger.transform.localPosition);
        Assert.True(ended);
    }

    [Fact]
    public void GroupWaitsForTheGameToCallTheHandedOutEndAction()
    {
        var panel = new GameObject("panel").transform;
        var card = new GameObject("card").transform;
        card.SetParent(panel);
        Action endAction = null, early = null;
        bool ran = false, ended = false;
        EventGroup group = factory.CreateEventGroup();
        // The card returned by the getter is moved under the swap manager while the group runs,
        // and goes back to its panel when the group ends.
        group.AddEvent(factory.CreateMoveEvent(() => card));
        // The factory fills endAction with the action that ends this wait. The start action runs
        // as soon as the step begins, which sets ran.
        group.AddEvent(factory.CreateActionWaitEvent(() => ran = true, ref endAction));
        TutorialActionWaitEvent earlyWait = factory.CreateActionWaitEvent(ref early, false);
        // The game is done with this one before its step begins: it ends as it starts.
        early();
        TutorialManager.Instance.StartEvent(new List<ITutorialEvent> { group, earlyWait }, () => ended = true);

        // The moved card sits above the dimming and the screen is blocked while the game works.
        Assert.True(ran);
        Assert.Equal(swapManager.transform, card.parent);
        Assert.True(inputMgr.gameObject.activeSelf);
        // Neither a click on the blocker nor five frames ends the group while the game still holds
        // the end action.
        UICamera.Click(inputMgr.gameObject);
        PlayerLoop.Run(5);
        Assert.False(ended);

        // Ending the wait ends the group: the card returns to its panel and the blocker turns off.
        // The early wait, already done, then ends at once, so the end callback fires.
        endAction();
        Assert.Equal(panel, card.parent);
        Assert.False(inputMgr.gameObject.activeSelf);
        Assert.True(ended);
    }
}
