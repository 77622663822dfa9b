/*
 * Checks the gacha cell, result page and item store models against a local server. Cells are built
 * from JSON rows in the shape the server sends. How many draws a cell offers, and whether it is
 * free, follows from the counts held in the shared TonicItemStorageModel. The constructor fills
 * that store with 250 kizuna points and 25 tickets, and tests change it with SetCount before
 * building a cell. The result page reads the card box that Box fills through MenuUserCardUi, so
 * the order of those calls matters. Banner images are fetched from the server URL that the
 * constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Salt;
using UnityEngine;
using Xunit;

public class GachaTest : ServerSceneTest
{
    const int TicketGachaId = 21;

    static TonicItemStorageModel Items { get { return ModelStorage.Instance.GetModel<TonicItemStorageModel>(); } }

    /// <summary>
    /// Turns single quotes into double quotes so rows can be written inside C# verbatim strings; no
    /// value may contain a single quote of its own.
    /// </summary>
    static Dictionary<string, object> Json(string json) { return (Dictionary<string, object>)CollectionExtension.FromJsonString(json.Replace('\'', '"')); }

    // A gacha cell's row as the server sends it, paid with one kind of currency at one cost.
    static NormalGachaCellUi Cell(int costTypeId, int cost, long endMillis = 0)
    {
        // One gacha with one cost entry. The end time is given in Unix milliseconds, and a default
        // of 0 is used when no countdown is needed.
        var row = Json(@"{ 'id': 3, 'name': 'Spring Gacha', 'imageFileName': 'banner_01.png', 'gachaId': 21,
            'cardListDisplayFlag': true, 'endDatetimeDisplayFlag': true, 'endDatetime': " + endMillis + @",
            'singleDrawGachaFlag': false, 'gachaList': [ { 'id': 21, 'name': 'Spring Gacha', 'gachaGroupId': 1,
            'gachaType': { 'id': 1 }, 'gachaCostMap': { 'a': { 'gachaId': 21, 'gachaCostTypeId': " + costTypeId + ", 'cost': " + cost + " } } } ] }");
        return new NormalGachaCellUi(row, new GachaGachaUi());
    }

    static List<object> Cards(params int[] cardIds)
    {
        var list = new List<object>();
        for (int i = 0; i < cardIds.Length; i++)
        {
            // Sequence ids start at 500, and the power level is the index + 3, so the second
            // card's level reads 4.
            list.Add(Json("{ 'cardId': " + cardIds[i] + ", 'userCardSequenceId': " + (500 + i) + ", 'level': 1, 'cardPower': { 'level': " + (i + 3) + " } }"));
        }
        return list;
    }

    static TonicGachaUnitViewModel Unit(int id)
    {
        // A three-draw unit paid with three tickets of this gacha.
        var unit = new TonicGachaUnitViewModel { Id = id, DrawCount = 3, ButtonComment = "3連" };
        unit.Cost.CurrencyTypeId = GachaCostTypeIdDefine.Ticket;
        unit.Cost.CurrencySubId = TicketGachaId;
        unit.Cost.Count = 3;
        return unit;
    }

    // The player holds boxCards cards in a box of 20.
    static void Box(int boxCards)
    {
        // Cleared first, so the count afterwards is exactly boxCards.
        MenuUserCardUi.Instance.MonsterCollection.Clear();
        var rows = new List<object>();
        for (int i = 0; i < boxCards; i++) rows.Add(Json("{ 'cardId': 1001, 'userCardSequenceId': " + (100 + i) + " }"));
        MenuUserCardUi.Instance.RegistCardCollection(rows);
        MenuHeaderUi.Instance.MaxCardAmount = 20;
    }

    public GachaTest()
    {
        SystemManager.Instance.appData.ImageRootUrl = server.Url + "/images/";
        // Sub id 0 for kizuna points and the gacha id for tickets.
        Items.SetCount(GachaCostTypeIdDefine.KizunaPoint, 0, 250);
        Items.SetCount(GachaCostTypeIdDefine.Ticket, TicketGachaId, 25);
    }

    [Fact]
    public void ACellFromAServerRowShowsItsOptionsCostsDrawsBannerAndCountdownAndItsHeaderOpensThePage()
    {
        var cell = Cell(GachaCostTypeIdDefine.Ticket, 3, DateTimeOffset.UtcNow.AddMinutes(90).ToUnixTimeMilliseconds());

        // One draw at 3 tickets and, from the 25 tickets held, a multi-draw of 8 for 24.
        Assert.Equal(2, cell.GachaIdCollection.Count);
        var single = cell.GachaIdCollection.GetItem(0).ButtonCollection.GetItem(0);
        var multi = cell.GachaIdCollection.GetItem(1).ButtonCollection.GetItem(0);
        // The multi-draw takes the largest whole number of draws the 25 tickets pay for: 25 / 3 =
        // 8, which costs 24.
        Assert.Equal(new[] { 3, 1 }, new[] { single.Cost, single.DrawCount });
        Assert.Equal(new[] { 24, 8 }, new[] { multi.Cost, multi.DrawCount });
        Assert.Equal(GachaCostTypeIdDefine.Ticket, cell.GachaCostTypeId);
        Assert.False(cell.IsFree);
        Assert.Equal(83, cell.EnableCount); // the 250 kizuna points held, 3 a draw
        Assert.Equal(25, cell.CostCount);
        Assert.Equal(new[] { 401, TicketGachaId }, new[] { cell.GoodsTypeId, cell.GoodsId });

        Items.SetCount(GachaCostTypeIdDefine.Ticket, TicketGachaId, 22);
        // The held count is cached on the cell and read again only here.
        cell.UpdateCostCount();
        Assert.Equal(22, cell.CostCount);

        // The banner loads asynchronously. Each frame sleeps 5 ms, and the loop allows up to 400
        // frames.
        Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(5); return cell.ImageTexture != null; }, 400));
        Assert.Equal(new[] { 128, 48 }, new[] { cell.ImageTexture.width, cell.ImageTexture.height });

        cell.UpdateSpanToEnd();
        // The end time was 90 minutes ahead when the cell was built; the test allows up to 5
        // seconds of drift.
        Assert.InRange(cell.SpanToEnd, TimeSpan.FromMinutes(90) - TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(90));

        cell.OnHeaderTapped();
        var dialog = DialogViewModel.Instance.transform.Find("WebViewDialog");
        // The header tap opens the web view dialog on this gacha's page.
        Assert.Equal("http://127.0.0.1:5000/gacha/1.html", dialog.Find("WebView").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ADrawOfThreeListsTheCardsMarksTheLastAndShowsTheTicketsLeftAndTheBox()
    {
        Box(13);
        Items.SetCount(GachaCostTypeIdDefine.Ticket, TicketGachaId, 22);
        var page = new GachaResultPageUi();
        var unit = Unit(77);

        page.RefreshResult(Cards(1002, 1006, 1003), GachaCostTypeIdDefine.Ticket, unit, false);

        var results = page.ResultCollection.Items;
        Assert.Equal(new[] { 1002, 1006, 1003 }, new[] { results[0].MenuMonsterUi.CardId, results[1].MenuMonsterUi.CardId, results[2].MenuMonsterUi.CardId });
        Assert.Equal(new[] { false, false, true }, new[] { results[0].IsLastItem, results[1].IsLastItem, results[2].IsLastItem });
        // The row says level 1, but the level shown comes from cardPower.
        Assert.Equal(4, results[1].MenuMonsterUi.Level); // the card's power laid over its row
        Assert.Same(results[1].MenuMonsterUi, results[1].ThumbUiCollection.GetItem(0).MenuMonsterUi);
        // The ticket's name and the 22 held.
        Assert.Equal(new object[] { "チケット", 22 }, new object[] { page.CostName, page.CurrentCost });
        Assert.Equal(new[] { 13, 20 }, new[] { page.CurrentCardNum, page.MaxCardNum });
        Assert.False(page.IsCardMax);
        Assert.Same(unit, page.Unit);

        results[1].ThumbUiCollection.GetItem(0).OnLongClicked();
        var detail = DialogViewModel.Instance.transform.Find("NormalDialog");
        // A long click on a thumbnail opens the detail dialog with the card's name and the level
        // from its power.
        Assert.Equal(new[] { "Ember Mage", "Lv.4" }, new[] { detail.Find("Title").GetComponent<UILabel>().text, detail.Find("Text0").GetComponent<UILabel>().text });

        page.ClearView();
        Assert.Equal(0, page.ResultCollection.Count);
    }

    [Fact]
    public void EachItemTypeIsCappedAtItsOwnMaximumAndKeptApartBySubIdWhereItUsesOne()
    {
        var caps = new Dictionary<ItemType, long>
        {
            { ItemType.CRYSTAL, 9999999 }, { ItemType.PAY_CRYSTAL, 9999999 }, { ItemType.SUB_CRYSTAL, 9999999 },
            { ItemType.RARE_CHIP, 9999999 }, { ItemType.BATTLE_CHIP, 9999999 }, { ItemType.FRIEND_POINT, 999999 },
            { ItemType.GAME_MONEY, 99999999 }, { ItemType.TICKET, 999999 }, { ItemType.TOTALCOINS, 999999 },
        };
        foreach (var cap in caps)
        {
            // A value far above every cap is stored under sub id 1 and clamped to that type's own
            // maximum.
            Items.SetCount((int) cap.Key, 1, 123456789);
            Assert.Equal(cap.Value, Items.GetItem((int) cap.Key, 1).Count);
        }

        Items.SetCount((int) ItemType.TICKET, 2, 5);
        Items.SetCount((int) ItemType.CRYSTAL, 2, 5);
        // Tickets keep sub ids apart: sub 2 holds 5 while sub 1 stays at its cap.
        Assert.Equal(999999, Items.GetItem((int) ItemType.TICKET, 1).Count);
        Assert.Equal(5, Items.GetItem((int) ItemType.TICKET, 2).Count);
        // Crystals ignore the sub id: the write to sub 2 replaces the capped value at sub 1.
        Assert.Equal(5, Items.GetItem((int) ItemType.CRYSTAL, 1).Count);
        // A sub id never set reads 0.
        Assert.Equal(0, Items.GetItem((int) ItemType.BATTLE_CHIP, 7).Count);
    }

    [Fact]
    public void AKizunaGachaAtNoCostIsFreeForOneDrawAndAtACostDrawsWhatThePointsPayFor()
    {
        var free = Cell(GachaCostTypeIdDefine.KizunaPoint, 0);
        // At cost 0 the cell is free for exactly one draw and still reports the 250 points held.
        Assert.Equal(new object[] { true, 1, 250 }, new object[] { free.IsFree, free.EnableCount, free.CostCount });
        Assert.Equal(1, free.GachaIdCollection.Count);

        var paid = Cell(GachaCostTypeIdDefine.KizunaPoint, 100);
        // 250 / 100 = 2 draws.
        Assert.Equal(new object[] { false, 2 }, new object[] { paid.IsFree, paid.EnableCount });
        Assert.Equal(1, paid.GachaIdCollection.Count); // no multi-draw for kizuna points
    }

    [Fact]
    public void TooLittleCurrencyForOneDrawAllowsNoneAndEnoughForOnlyOneGivesNoMultiDraw()
    {
        Items.SetCount(GachaCostTypeIdDefine.KizunaPoint, 0, 50);
        Items.SetCount(GachaCostTypeIdDefine.Ticket, TicketGachaId, 2);
        var kizuna = Cell(GachaCostTypeIdDefine.KizunaPoint, 100);
        // 50 points against a cost of 100 allows no draw.
        Assert.Equal(new object[] { false, 0 }, new object[] { kizuna.IsFree, kizuna.EnableCount });

        var ticket = Cell(GachaCostTypeIdDefine.Ticket, 3);
        Assert.Equal(new[] { 2, 1 }, new[] { ticket.CostCount, ticket.GachaIdCollection.Count });

        Items.SetCount(GachaCostTypeIdDefine.Ticket, TicketGachaId, 5);
        // 5 tickets pay for one draw of 3 (5 / 3 = 1), so there is still no multi-draw.
        Assert.Equal(1, Cell(GachaCostTypeIdDefine.Ticket, 3).GachaIdCollection.Count);
    }

    [Fact]
    public void ADrawThatFillsTheBoxFlagsItFullAndDrawingAgainKeepsTheUnitButUpdatesIt()
    {
        var page = new GachaResultPageUi();
        Box(19);
        // The box holds 19 of 20, so the page does not flag it full.
        page.RefreshResult(Cards(1001), GachaCostTypeIdDefine.Ticket, Unit(77), false);
        Assert.False(page.IsCardMax);

        Box(20);
        var kept = page.Unit;
        page.GachaButtonUi = new GachaButtonUi();
        // With the box at 20 the page is flagged full. The last argument set to true marks a gift
        // card.
        page.RefreshResult(Cards(1004, 1005), GachaCostTypeIdDefine.Ticket, Unit(78), true);
        Assert.True(page.IsCardMax);
        // The page keeps its first unit object and copies the new unit's values into it.
        Assert.Same(kept, page.Unit);
        Assert.Equal(78, page.Unit.Id);
        Assert.Equal(2, page.ResultCollection.Count);
        Assert.True(page.isExistGiftCard);
    }
}
