/*
 * Checks that NguiSelfRepositionItemsSourceBinding creates one child per collection row from the
 * prefab that row's ItemTemplateIndex selects. The children are named by index and stacked
 * downward by the heights of their background sprites, and selection stays in step with the
 * collection both ways. Show registers the row prefabs, builds the screen and list, and runs two
 * frames so the binding creates its items. The tests then change sprite heights or the collection
 * and read back positions, names and labels.
 */
using System.Reflection;
using EZData;
using UnityEngine;
using Xunit;

public class NguiSelfRepositionItemsSourceBindingTest : SceneTest
{
    public class Row : MultiBindItemsUi
    {
        public Property<string> TitleProperty { get; } = new Property<string>();
        /// <summary>
        /// ItemTemplateIndex selects the prefab by position in prefabNameArray.
        /// </summary>
        public Row(string title, int template) { TitleProperty.SetValue(title); ItemTemplateIndex = template; }
    }

    public class ListContext : Context
    {
        public Collection<Row> Rows { get; } = new Collection<Row>(false);
    }

    // Row prefabs: a background sprite of the given height, the target setter on it, a bound title.
    // The list sits under a screen whose root context holds the collection.
    static NguiSelfRepositionItemsSourceBinding Show(ListContext context, params int[] heights)
    {
        var names = new string[heights.Length];
        for (int i = 0; i < heights.Length; i++)
        {
            // Each prefab's name is also its Resources path, so prefabNameArray can list names
            // that Resources resolves.
            var row = new GameObject(names[i] = "List/Row" + i);
            row.SetActive(false);
            var background = row.AddComponent<UISprite>();
            background.height = heights[i];
            // The target setter points the binding at the sprite whose height sizes this row.
            row.AddComponent<NguiSelfRepositionItemsSourceBindingTargetSetter>().SelfRepositionTargetSprite = background;
            var title = new GameObject("title");
            title.transform.parent = row.transform;
            title.AddComponent<UILabel>();
            title.AddComponent<NguiTextBinding>().Path = "Title";
            Resources.Register(names[i], row);
        }
        var screen = new GameObject("screen");
        screen.AddComponent<NguiRootContext>().SetContext(context);
        var list = new GameObject("list");
        list.transform.parent = screen.transform;
        var template = list.AddComponent<NguiListItemMultiTemplate>();
        // PREFAB_NAME mode takes each row's prefab from prefabNameArray.
        template.ItemTypeMode = NguiListItemMultiTemplate.ITEM_TYPE.PREFAB_NAME;
        template.prefabNameArray = names;
        var binding = list.AddComponent<NguiSelfRepositionItemsSourceBinding>();
        binding.Path = "Rows";
        // Two frames let the binding create the items and lay them out.
        PlayerLoop.Run(2);
        return binding;
    }

    [Fact]
    public void RowsStackDownwardWithTheirOwnPrefabAndSelectionFollowsBothWays()
    {
        var context = new ListContext();
        context.Rows.Add(new Row("first", 0));
        context.Rows.Add(new Row("second", 1));
        context.Rows.Add(new Row("third", 0));
        // Heights 40 and 30 for templates 0 and 1, so the rows start at 40, 30 and 40.
        var binding = Show(context, 40, 30);
        binding.topOffset = 10;
        // middleSpace is not public, so it is set to 5 by reflection.
        typeof(NguiSelfRepositionItemsSourceBinding).GetField("middleSpace", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(binding, 5);

        Transform Item(int i) { return binding.transform.GetChild(i); }
        Assert.Equal(3, binding.transform.childCount);
        // Children are named by their index in the collection, not by prefab.
        Assert.Equal(new[] { "0", "1", "2" }, new[] { Item(0).name, Item(1).name, Item(2).name });
        Assert.Equal("second", Item(1).GetComponentInChildren<UILabel>().text);
        // The second row uses template 1, so its sprite is 30 high.
        Assert.Equal(30, Item(1).GetComponent<UISprite>().height);

        // The third row's text got shorter: heights 40, 30, 20 with topOffset 10 and middleSpace 5
        // put the rows at 10, 10-5-40 = -35 and -35-5-30 = -70; the list ends at -70-5-20 = -95.
        Item(2).GetComponent<UISprite>().height = 20;
        // Positions are read right after the height change, without running a frame.
        Assert.Equal(new[] { 10f, -35f, -70f }, new[] { Item(0).localPosition.y, Item(1).localPosition.y, Item(2).localPosition.y });
        // TotalHeight is the bottom edge of the list, so it is negative rather than a size.
        Assert.Equal(-95, binding.TotalHeight);

        // Clicking an item sets the collection's SelectedIndex to that item's index.
        UICamera.Click(Item(1).gameObject);
        Assert.Equal(1, context.Rows.SelectedIndex);
        Assert.True(Item(1).GetComponent<NguiItemDataContext>().Selected);

        // Selecting through the collection moves the Selected flag off row 1 and onto row 2.
        context.Rows.SelectItem(2);
        Assert.False(Item(1).GetComponent<NguiItemDataContext>().Selected);
        Assert.True(Item(2).GetComponent<NguiItemDataContext>().Selected);
    }

    [Fact]
    public void RemovingARowRenamesTheRestAndAddingOneTakesItsPlace()
    {
        var context = new ListContext();
        var b = new Row("b", 0);
        context.Rows.Add(new Row("a", 0));
        context.Rows.Add(b);
        context.Rows.Add(new Row("c", 0));
        var list = Show(context, 40).transform;

        // After b is removed, c is renamed from 2 to 1 and the added d takes index 2.
        context.Rows.Remove(b);
        context.Rows.Add(new Row("d", 0));
        PlayerLoop.Run(2);
        string Shown(int i) { return list.GetChild(i).name + ":" + list.GetChild(i).GetComponentInChildren<UILabel>().text; }
        Assert.Equal(3, list.childCount);
        Assert.Equal(new[] { "0:a", "1:c", "2:d" }, new[] { Shown(0), Shown(1), Shown(2) });

        // Inserted at the top, "e" is stacked first: rows 40 high at y 0, -40, -80, -120.
        context.Rows.Insert(0, new Row("e", 0));
        PlayerLoop.Frame();
        // topOffset and middleSpace keep their defaults here, which the 40-step positions starting
        // at 0 show.
        list.GetComponent<NguiSelfRepositionItemsSourceBinding>().RepositionContent();
        Assert.Equal(new[] { 0f, -40f, -80f, -120f }, new[] { list.Find("0").localPosition.y, list.Find("1").localPosition.y, list.Find("2").localPosition.y, list.Find("3").localPosition.y });
        // Names follow collection order after the insert, so child 0 is the new row.
        Assert.Equal("e", list.Find("0").GetComponentInChildren<UILabel>().text);
    }
}
