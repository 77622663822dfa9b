/*
 * Builds small models, a sprite loader and a level-bonus row by hand and checks that each fills
 * from dictionary, hashtable or resource data. CreateBonusItem makes the row's labels, button and
 * split sprite as children and writes them into the row's private fields by reflection, because no
 * prefab is involved. The bonus tests then call Initialize and read the labels' text, effect and
 * colour rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SmallModelsTest : SceneTest
{
    static T Part<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static void SetField(object target, string name, object value)
    {
        // A field name that doesn't exist makes GetField return null, and SetValue then throws.
        target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    LevelAchievementBonusItem CreateBonusItem(out UILabel levelLabel, out UILabel textLabel, out UIButton button, out UISprite split)
    {
        var item = new GameObject("LevelAchievementBonusItem").AddComponent<LevelAchievementBonusItem>();
        levelLabel = Part<UILabel>("Level", item.transform);
        // The colour-rule components are added so the tests can read the line and effect colour
        // types that Initialize sets.
        levelLabel.gameObject.AddComponent<LabelColorRuleComponent>();
        textLabel = Part<UILabel>("Text", item.transform);
        textLabel.gameObject.AddComponent<LabelColorRuleComponent>();
        button = Part<UIButton>("Detail", item.transform);
        split = Part<UISprite>("Split", item.transform);
        SetField(item, "_levelLabel", levelLabel);
        SetField(item, "_textLabel", textLabel);
        SetField(item, "_detailButton", button);
        SetField(item, "_splitSprite", split);
        return item;
    }

    [Fact]
    public void SmallModelsAndLoadersFillFromTheirData()
    {
        var power = new MenuCardPowerModel();
        // Rarity is supplied but not checked; only the four fields listed are asserted.
        power.SetProp((Dictionary<string, object>)CollectionExtension.FromJsonString(
            "{\"id\":5,\"cardId\":1045,\"defaultHitpoint\":1200,\"maxRecovery\":310,\"rarity\":4}"));
        Assert.Equal(new[] { 5, 1045, 1200, 310 }, new[] { power.Id, power.CardId, power.DefaultHitpoint, power.MaxRecovery });

        // The date strings are parsed by Factory into DateTime fields.
        var order = BackgroundImageOrder.Factory(new Hashtable
            { { "id", 3 }, { "assetBundleName", "bg_summer" }, { "startDatetime", "2017-07-01 00:00:00" }, { "endDatetime", "2017-08-31 23:59:59" } });
        Assert.Equal("bg_summer", order.assetBundleName);
        Assert.Equal(new System.DateTime(2017, 8, 31, 23, 59, 59), order.endDatetime);

        var atlas = new GameObject("MonsterAtlas_07").AddComponent<UIAtlas>();
        // Monster id 7 is expected to resolve to this atlas path, with the id written as two
        // digits.
        Resources.Register("Atlases/Monster/MonsterAtlas_07", atlas);
        var sprite = new GameObject("thumb").AddComponent<UISprite>();
        UISprite loaded = null;
        Texture small = null;
        var loder = new SpriteLoder();
        loder.LoadMonsterSprite(sprite, 7, s => loaded = s);
        loder.LoadSprite(12, t => small = t);
        // The loads finish over frames, so two frames run before the callbacks are checked.
        PlayerLoop.Run(2);
        Assert.Same(sprite, loaded);
        Assert.Same(atlas, sprite.atlas);
        // The id 7 also becomes the "07" in the sprite name.
        Assert.Equal("thumb_07", sprite.spriteName);
        Assert.Equal("12", small.name);

        var item = CreateBonusItem(out var levelLabel, out var textLabel, out var button, out var split);
        int details = 0;
        // Level 20 against job level 25 is a reached level. The callback counts detail clicks.
        item.Initialize(20, 25, "Deck cost +2", true, false, () => details++);
        UICamera.Click(button.gameObject);
        Assert.Equal("Lv.20", levelLabel.text);
        Assert.Equal("Deck cost +2", textLabel.text);
        Assert.Equal(UILabel.Effect.None, levelLabel.effectStyle);
        Assert.Equal(AppConfig.eLineColorType.Red, levelLabel.GetComponent<LabelColorRuleComponent>().lineColorType);
        Assert.Equal(AppConfig.eLineColorType.Brown, textLabel.GetComponent<LabelColorRuleComponent>().lineColorType);
        Assert.False(split.enabled);
        Assert.Equal(1, details);
    }

    [Fact]
    public void ALevelAboveTheJobLevelIsFaintAndOutlined()
    {
        var item = CreateBonusItem(out var levelLabel, out var textLabel, out var button, out var split);
        // The first call is made at a reached level only to record its colour for comparison.
        item.Initialize(20, 25, "Deck cost +2", true, true, null);
        var reachedColor = levelLabel.color;
        // Level 26 is above job level 25.
        item.Initialize(26, 25, "Deck cost +3", false, true, null);

        Assert.Equal(UILabel.Effect.Outline, levelLabel.effectStyle);
        Assert.Equal(UILabel.Effect.Outline, textLabel.effectStyle);
        Assert.Equal(AppConfig.eEffectColorType.Faint, textLabel.GetComponent<LabelColorRuleComponent>().effectColorType);
        Assert.NotEqual(reachedColor, levelLabel.color);
        // The detail button's object is inactive after this call.
        Assert.False(button.gameObject.activeSelf);
    }

    [Fact]
    public void AnUnparsableBackgroundDateLogsAndGivesNull()
    {
        var errors = new List<string>();
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error) errors.Add(text); };

        var order = BackgroundImageOrder.Factory(new Hashtable
            { { "id", 3 }, { "assetBundleName", "bg_summer" }, { "startDatetime", "summer" }, { "endDatetime", "2017-08-31 23:59:59" } });

        // A start date that can't be parsed makes Factory return null, and the logged error names
        // the bad value.
        Assert.Null(order);
        Assert.Contains("summer", errors[0]);
    }
}
