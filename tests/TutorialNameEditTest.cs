/*
 * Drives the tutorial adventure-name entry in a scene. The constructor builds a dialog template
 * wired the way the screen expects and gives it to the screen. The test then opens the dialog
 * through the screen's context, sets the input text, clicks buttons and runs frames. Results are
 * read from the OK button's sprite, collider and label colour, and from the message dialog under
 * DialogViewModel.Instance.
 */
using UnityEngine;
using Xunit;

public class TutorialNameEditTest : SceneTest
{
    TutorialSelectAdvantureTypeViewModel screen;

    // The host's part: the tutorial screen and the name dialog prefab it opens.
    public TutorialNameEditTest()
    {
        var prefab = new GameObject("TutorialAdventureTypeNameEditDialog");
        // Kept inactive so the template's own components stay idle in the scene; only the copies
        // the screen opens run.
        prefab.SetActive(false);
        var dialog = prefab.AddComponent<TutorialAdventureTypeNameEditDialog>();
        dialog.input = Child(prefab, "Input").AddComponent<UIInput>();
        var ok = Child(prefab, "OkButton");
        dialog.buttonSprite = ok.AddComponent<UISprite>();
        dialog.buttonCollider = ok.AddComponent<BoxCollider>();
        var okMessage = ok.AddComponent<UIButtonMessage>();
        // Clicks reach OnOkClicked on the dialog root; Unity remaps this in-hierarchy reference to
        // each instantiated copy.
        okMessage.target = prefab;
        okMessage.functionName = "OnOkClicked";
        var label = Child(ok, "Label");
        label.AddComponent<UILabel>();
        dialog.labelColor = label.AddComponent<LabelColorRuleComponent>();
        screen = new GameObject("screen").AddComponent<TutorialSelectAdvantureTypeViewModel>();
        screen.nameEditDialogPrefab = prefab;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    TutorialAdventureTypeNameEditDialog OpenDialog()
    {
        // Returns null once the entry dialog has been closed, which the final assertion relies on.
        return screen.GetComponentInChildren<TutorialAdventureTypeNameEditDialog>();
    }

    Transform ShownDialog()
    {
        // Transform.Find gives null when no message dialog is showing.
        return DialogViewModel.Instance.transform.Find("NormalDialog");
    }

    [Fact]
    public void NameEntryTakesOneToTenCharactersWithoutBannedWords()
    {
        screen.Context.CreateAdvantureNameEditDialog("");
        var dialog = OpenDialog();
        var okObject = dialog.buttonSprite.gameObject;

        // Empty and 11 characters grey the OK button out; 10 turn it green.
        PlayerLoop.Frame();
        Assert.Equal("button_gray_01", dialog.buttonSprite.spriteName);
        Assert.False(dialog.buttonCollider.enabled);
        Assert.Equal(AppConfig.eEffectColorType.Gray, dialog.labelColor.effectColorType);
        // Eleven characters, one over the limit; the next value is exactly ten.
        dialog.input.value = "あいうえおかきくけこさ";
        PlayerLoop.Frame();
        Assert.False(dialog.buttonCollider.enabled);
        dialog.input.value = "あいうえおかきくけこ";
        PlayerLoop.Frame();
        Assert.Equal("button_green_01", dialog.buttonSprite.spriteName);
        Assert.True(dialog.buttonCollider.enabled);
        Assert.Equal(AppConfig.eEffectColorType.Green, dialog.labelColor.effectColorType);

        // A banned word, written full width, closes the entry and shows the error.
        dialog.input.value = "ゆうＡＤＭＩＮ";
        UICamera.Click(okObject);
        PlayerLoop.Frame();
        // Uses Unity's overloaded equality, which treats a destroyed object as null even though
        // the C# reference still exists.
        Assert.True(dialog == null);
        Assert.Equal("使用できない文字が含まれています", ShownDialog().Find("Text0").GetComponent<UILabel>().text);
        // Closing the error opens the entry again, empty.
        UICamera.Click(ShownDialog().Find("Button0").gameObject);
        PlayerLoop.Frame();
        Assert.Null(ShownDialog());
        dialog = OpenDialog();
        Assert.Equal("", dialog.input.value);

        // A good name is asked about; "no" goes back with it, "yes" decides it.
        dialog.input.value = "ゆうしゃ";
        PlayerLoop.Frame();
        UICamera.Click(dialog.buttonSprite.gameObject);
        PlayerLoop.Frame();
        Assert.Equal("「ゆうしゃ」でよろしいですか？", ShownDialog().Find("Text0").GetComponent<UILabel>().text);
        // Button0 is the "no" choice and Button1 the "yes" choice.
        UICamera.Click(ShownDialog().Find("Button0").gameObject);
        PlayerLoop.Frame();
        // Looked up again so the check reads whichever entry instance is showing now.
        Assert.Equal("ゆうしゃ", OpenDialog().input.value);
        UICamera.Click(OpenDialog().buttonSprite.gameObject);
        PlayerLoop.Frame();
        UICamera.Click(ShownDialog().Find("Button1").gameObject);
        PlayerLoop.Frame();
        Assert.Equal("ゆうしゃ", screen.Context.AdvantureName);
        Assert.Null(ShownDialog());
        Assert.Null(OpenDialog());
    }
}
