/*
 * Checks that an alpha change on a ruler widget reaches, within a frame, every applier registered
 * under the same animation name and leaves appliers with another name alone, and that a destroyed
 * applier clears its slot in the shared ruler library. Each component is added to an inactive
 * object, so _animName is set by reflection before activation runs the component's Awake and
 * OnEnable.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuCardListTweenTest : SceneTest
{
    /// <summary>
    /// T must declare a private instance field _animName, or GetField returns null and the SetValue
    /// call throws. The UIWidget added first is the alpha that the tween drives and that the
    /// assertions read.
    /// </summary>
    static T Add<T>(string name, string animName) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<UIWidget>();
        var c = go.AddComponent<T>();
        typeof(T).GetField("_animName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, animName);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void CardsFadeWithTheirRulerOnly()
    {
        var ruler = Add<MenuCardListTweenRuler>("ruler", "blink");
        var card1 = Add<MenuCardListTweenApplier>("card1", "blink").GetComponent<UIWidget>();
        var card2 = Add<MenuCardListTweenApplier>("card2", "blink").GetComponent<UIWidget>();
        var other = Add<MenuCardListTweenApplier>("other", "other").GetComponent<UIWidget>();
        // 0.3 marks an untouched alpha, so the jump to 1 on the first frame and the "other" card
        // keeping 0.3 can both be seen.
        card1.alpha = card2.alpha = other.alpha = 0.3f;

        // The first Update publishes the ruler's alpha 1 even though it never changed.
        PlayerLoop.Frame();
        Assert.Equal(1f, card1.alpha);
        Assert.Equal(1f, card2.alpha);

        // A tween to 0 over 0.5 s. The twenty frames that follow are what the test allows for it
        // to finish.
        TweenAlpha.Begin(ruler.gameObject, 0.5f, 0f);
        PlayerLoop.Run(20);
        Assert.Equal(0f, ruler.GetComponent<UIWidget>().alpha);
        Assert.Equal(0f, card1.alpha);
        Assert.Equal(0f, card2.alpha);
        Assert.Equal(0.3f, other.alpha);

        // A closed card lets go of its name in the shared library.
        var lib = MenuCardListTweenRulerLibrary.Instance;
        // Object.Destroy takes effect at the end of the frame, so one Frame runs before the slot
        // is checked.
        Object.Destroy(Add<MenuCardListTweenApplier>("closed", "closed").gameObject);
        PlayerLoop.Frame();
        Assert.Null(lib.OnChangeList[lib.AnimationNameList.IndexOf("closed")]);
    }
}
