/*
 * Loads the static card, deck, job and special-skill stores from one JSON reply in the
 * constructor. The tests then check lookups, sorting, recommendation, removal, deck
 * auto-replacement, the deck-change request body and the card-list bottom panel. Error logs are
 * caught through Application.logMessageReceived, so most tests can assert that none were written.
 * Tests that send a request start a local GameServer and compare the exact JSON it received.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The player's stores, fed the rows the game server sends and the shipped master data.
public class MenuUserStoreTest : SceneTest
{
    /// <summary>
    /// The rows are picked to drive the numbers asserted below. There are 13 card rows against the
    /// limit of 13 set in the constructor. Card 1001 is owned twice (101, 102). Material 2001 is
    /// split over two rows that total 5. Card 101 sits in decks 1 and 2. The 12 distinct cardIds
    /// reduce to 11 characters.
    /// </summary>
    const string UserJson = @"{
      'userCardList': [
        { 'userCardSequenceId': 101, 'cardId': 1001, 'level': 10 }, { 'userCardSequenceId': 102, 'cardId': 1001, 'level': 15 }, { 'userCardSequenceId': 103, 'cardId': 1002 },
        { 'userCardSequenceId': 104, 'cardId': 1003 }, { 'userCardSequenceId': 105, 'cardId': 1004 }, { 'userCardSequenceId': 106, 'cardId': 1005 },
        { 'userCardSequenceId': 107, 'cardId': 1006 }, { 'userCardSequenceId': 108, 'cardId': 1007 }, { 'userCardSequenceId': 109, 'cardId': 1008 },
        { 'userCardSequenceId': 110, 'cardId': 1009 }, { 'userCardSequenceId': 111, 'cardId': 1010 }, { 'userCardSequenceId': 112, 'cardId': 1012 },
        { 'userCardSequenceId': 113, 'cardId': 1011 } ],
      'userMaterialCardList': [ { 'cardId': 2001, 'amount': 3 }, { 'cardId': 2001, 'amount': 2 }, { 'cardId': 2002, 'amount': 1 } ],
      'userDeckList': [
        { 'deckId': 1, 'name': 'Main', 'mainFlag': true, 'jobTypeMainFlag': true,
          'deckCardList': [ { 'userCardSequenceId': 101, 'deckPositionId': 1 }, { 'userCardSequenceId': 103, 'deckPositionId': 2 }, { 'userCardSequenceId': 104, 'deckPositionId': 3 } ],
          'userDeckSpecialCardList': [ { 'specialCardGroupId': 1, 'deckPositionId': 1 } ] },
        { 'deckId': 2, 'jobTypeMainFlag': true, 'friendLendingFlag': true,
          'deckCardList': [ { 'userCardSequenceId': 101, 'deckPositionId': 1 }, { 'userCardSequenceId': 107, 'deckPositionId': 2 } ], 'userDeckSpecialCardList': [] },
        { 'deckId': 3, 'jobTypeMainFlag': true, 'deckCardList': [], 'userDeckSpecialCardList': [] } ],
      'userJobList': [ { 'jobId': 1, 'level': 12 }, { 'jobId': 2, 'level': 5 }, { 'jobId': 3, 'level': 1 } ],
      'userJobTypeParameterList': [ { 'jobTypeId': 1, 'jobAvatarId': 11 }, { 'jobTypeId': 2, 'jobAvatarId': 12 } ],
      'userJobBonus': { 'hp': 120, 'physicalOffencePower': 15, 'magicalOffencePower': 8, 'healPower': 4 },
      'userSpecialCardList': [ { 'cardId': 9001 }, { 'cardId': 9011 }, { 'cardId': 9021 } ]
    }";

    /// <summary>
    /// The casts assume that objects come back as Dictionary&lt;string, object&gt; and arrays as
    /// List&lt;object&gt;, which Rows and Row rely on as well.
    /// </summary>
    readonly Dictionary<string, object> user = (Dictionary<string, object>)CollectionExtension.FromJsonString(UserJson);
    readonly List<string> errors = new List<string>();
    /// <summary>
    /// Shortcuts to the singletons. Every test reaches the same instances.
    /// </summary>
    static MenuUserCardUi Cards { get { return MenuUserCardUi.Instance; } }
    static MenuUserDeckUi Decks { get { return MenuUserDeckUi.Instance; } }

    List<object> Rows(string key) { return (List<object>)user[key]; }

    static Dictionary<string, object> Row(string json) { return (Dictionary<string, object>)CollectionExtension.FromJsonString(json); }

    /// <summary>
    /// Only errors are recorded and warnings pass. One test expects exactly one error text in this
    /// list.
    /// </summary>
    void OnLog(string text, string trace, LogType type) { if (type == LogType.Error) errors.Add(text); }

    // The stores are static, as in the game: each test loads them from the same reply.
    public MenuUserStoreTest()
    {
        // Subscribed before loading, so an error logged while the rows are registered also fails
        // the tests that assert an empty list.
        Application.logMessageReceived += OnLog;
        // Only these two card collections and the job-type parameters are cleared here. Decks,
        // jobs and special skills are handed to their SetProperties calls as they are.
        Cards.MonsterCollection.Clear();
        Cards.MaterialMonsterCollection.Clear();
        Cards.RegistCardCollection(Rows("userCardList"));
        Cards.RegistMaterialCardCollection(Rows("userMaterialCardList"));
        Decks.SetProperties(Rows("userDeckList"));
        MenuUserJobUi.Instance.JobTypeParameterCollections.Clear();
        MenuUserJobUi.Instance.SetProperties(Rows("userJobList"));
        MenuUserJobUi.Instance.SetJobTypeParameterProperties(Rows("userJobTypeParameterList"));
        MenuUserJobUi.Instance.SetBonusProperties((Dictionary<string, object>)user["userJobBonus"]);
        MenuUserSpecialSkillUi.Instance.SetProperties(Rows("userSpecialCardList"));
        // 13 equals the number of card rows, so every test starts with a full card box.
        MenuHeaderUi.Instance.MaxCardAmount = 13;
    }

    /// <summary>
    /// The handler is removed before base.Dispose. Otherwise the static event would keep this
    /// instance and go on filling its list during later tests.
    /// </summary>
    public override void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }

    // A label of the dialog DialogViewModel opened n-th.
    static string DialogText(int n, string label)
    {
        // Find returns null when the dialog has no child at that path, and the GetComponent call
        // then throws, which fails the test at this point.
        return DialogViewModel.Instance.transform.GetChild(n).Find(label).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The bottom panel compares RequireCost with this count: at 500 against a cost of 501 the cost
    /// colour is (193, 23, 0), and at 501 it is (37, 22, 0).
    /// </summary>
    static void Money(long amount) { Salt.ModelStorage.Instance.GetModel<Salt.TonicItemStorageModel>().SetCount((int) ItemType.GAME_MONEY, 0, amount); }

    /// <summary>
    /// Keeps list order, so the assertions on these arrays check order as well as membership.
    /// </summary>
    static List<int> Sequences(List<MenuMonsterUi> cards) { return cards.ConvertAll(card => card.UserCardSequenceId); }

    [Fact]
    public void CardsAreCountedLookedUpRecommendedAndTheFullBoxOpensItsDialog()
    {
        Assert.Equal(13, Cards.CardAmount);
        Assert.Equal(new[] { 101, 102 }, Sequences(Cards.GetCardList(1001)));
        // 101 is in deck 1, so the free 102 sorts first.
        Assert.Equal(new[] { 102, 101 }, Sequences(Cards.GetSortedCardList(1001)));
        // The two 2001 rows, 3 and 2, are summed rather than the last one kept.
        Assert.Equal(5, Cards.GetMaterialCardAmount(2001));
        Assert.Equal(5, Cards.GetAllBuildUpMaterialCard().Count);
        Assert.Equal(11, Cards.GetCharacterIdList().Count);
        // Knight cards of rarity 300 up by their special factor: 1011 (21), 1005 (18), then 1001 is
        // the same character as 1011; the top-up over all cards brings 1008 (20, rarity 200).
        Assert.Equal(new[] { 113, 106, 109 }, Sequences(Cards.GetRecommendCards(3, MenuUserCardUi.eRecommendType.Strong, 1)));
        // With duplication 1001 may come too; after the five candidates the top-up skips 113, already
        // picked, and stops at the count.
        Assert.Equal(new[] { 113, 106, 102, 104, 112, 109 }, Sequences(Cards.GetRecommendCards(6, MenuUserCardUi.eRecommendType.Strong, 1, true)));
        // 1001 evolves with 2001, 2001 and 2002.
        Assert.True(Cards.GetIsEvolutionEnable(102));

        // ReplaceMonsterUi copies the new row into the stored object instead of swapping the
        // object in, so references held elsewhere see level 20.
        var stored = Cards.GetCard(102);
        var grown = new MenuMonsterUi();
        grown.SetUserAndMasterData(Row("{ 'userCardSequenceId': 102, 'cardId': 1001, 'level': 20, 'luck': 1 }"), grown);
        Cards.ReplaceMonsterUi(grown);
        Assert.Same(stored, Cards.GetCard(102));
        Assert.Equal(20, stored.Level);
        // After 101 is protected, the lookup by card id 1001 yields the stored 102.
        Cards.SetProtectionFlag(101, true);
        Assert.Same(stored, Cards.GetCardByCardId(1001));
        // 101, in a deck and protected, is listed once.
        Assert.Equal(new[] { 102, 101 }, Sequences(Cards.GetSortedCardList(1001)));

        // With 110 gone the count is 12, below the limit of 13, so the check returns false and
        // opens nothing.
        Cards.RemoveCard(new List<int> { 110 });
        Assert.Equal(12, Cards.CardAmount);
        Assert.False(Cards.CheckIsCardAmountMaxAndCreateDialog());
        var drop = new MenuMonsterUi();
        drop.SetUserAndMasterData(Row("{ 'userCardSequenceId': 114, 'cardId': 1009, 'level': 1 }"), drop);
        // RegistCard itself opens no dialog. Only the explicit check opens one, now that the count
        // is back at 13.
        Cards.RegistCard(drop);
        Assert.Equal(0, DialogViewModel.Instance.transform.childCount);
        Assert.True(Cards.CheckIsCardAmountMaxAndCreateDialog());
        Assert.Equal("カードの所持数が上限に達しています", DialogText(0, "Text0"));
        // Button0 of NormalDialog closes it, and the frame lets the close complete before the
        // child count is read.
        UICamera.Click(DialogViewModel.Instance.transform.Find("NormalDialog/Button0").gameObject);
        PlayerLoop.Frame();
        Assert.Equal(0, DialogViewModel.Instance.transform.childCount);
        Assert.Empty(errors);
    }

    [Fact]
    public void DecksReplaceTheCardsAboutToLeaveAndSendTheChangedPositions()
    {
        // Deck 2's row carries no name, so "Wizard Deck" is not taken from the reply.
        Assert.Equal(1, Decks.GetMainDeck().DeckId);
        Assert.Equal(3, Decks.GetJobTypeMainDeck(3).Id);
        Assert.Equal("Wizard Deck", Decks.GetFriendLendingDeck().Name);
        // 107 is only in deck 2. 110 is in no deck.
        Assert.True(Decks.GetIsInDeck(107));
        Assert.False(Decks.GetIsInDeck(110));

        // 11 characters less 1001's leaves 10. In the knight deck the best strong card, 1011, may
        // take its own character's place; in the wizard deck 1006 is already there, so 1007 comes.
        Assert.True(Decks.AutoReplaceInDeckCard(new List<MenuMonsterUi> { Cards.GetCard(101) }));
        Assert.False(Decks.GetIsInDeck(101));
        Assert.False(Cards.GetCard(101).IsContainedDeck);

        using (var server = new GameServer())
        {
            server.Start();
            // SERVER_URL is static, so every test that sends a request sets it again.
            AppConfig.SERVER_URL = server.Url;
            var request = new MenuQuestRequest();
            Decks.SetChangeDeckRequestParam(request, true);
            request.Send();
            PlayerLoop.Frame();
            // Only decks 1 and 2, the ones the replacement changed, are sent, each with just its
            // changed position 1. Deck 1 also keeps its name and special card list.
            Assert.Equal("{\"userDeckList\":["
                + "{\"deckId\":1,\"name\":\"Main\",\"deckCardList\":[{\"userCardSequenceId\":113,\"deckPositionId\":1}],"
                + "\"userDeckSpecialCardList\":[{\"specialCardGroupId\":1,\"deckPositionId\":1}]},"
                + "{\"deckId\":2,\"name\":\"Wizard Deck\",\"deckCardList\":[{\"userCardSequenceId\":108,\"deckPositionId\":1}],"
                + "\"userDeckSpecialCardList\":[]}]}", server.Received[0].Value);
        }
        // Once the request has been built and sent, no deck is listed as changed by deck edit.
        Assert.Empty(Decks.GetChangeDeckByDeckEdit());
        Assert.Empty(errors);
    }

    [Fact]
    public void ACardGivenAsServerRowMayGiveWayToACardOfItsOwnCharacter()
    {
        // This call takes CardData built from a raw row and returns nothing. Position 0 of the
        // main deck goes from 101 to 113.
        Decks.AutoReplaceInDeckCardNonCheck(new List<CardData> { new CardData(Row("{ 'userCardSequenceId': 101, 'cardId': 1001 }")) });
        Assert.Equal(113, Decks.GetMainDeck().sequenceIdList[0]);
    }

    [Fact]
    public void CardsPutInADeckSavedEmptyAreSent()
    {
        var deck = Decks.GetDeckById(3);
        // Index 0 becomes deckPositionId 1 in the body.
        deck.ChangeDeckCard(0, 105);
        // The monster collection is rebuilt from the changed sequence list.
        deck.DeckMonsterCollections.Clear();
        deck.SetUserCardCollections();
        // Marking the deck as changed is what puts it in the request.
        deck.IsChangedByDeckEdit = true;
        using (var server = new GameServer())
        {
            server.Start();
            AppConfig.SERVER_URL = server.Url;
            var request = new MenuQuestRequest();
            // Called without the second argument. Unlike the earlier body, this one has no name
            // and no userDeckSpecialCardList key.
            Decks.SetChangeDeckRequestParam(request);
            request.Send();
            PlayerLoop.Frame();
            Assert.Equal("{\"userDeckList\":[{\"deckId\":3,\"deckCardList\":[{\"userCardSequenceId\":105,\"deckPositionId\":1}]}]}", server.Received[0].Value);
        }
    }

    [Fact]
    public void JobsGiveTheCurrentJobAndItsAvatarThroughTheMainDeck()
    {
        var jobs = MenuUserJobUi.Instance;
        // 12 + 5 + 1, the levels of all three jobs.
        Assert.Equal(18, jobs.GetSummaryJobLevel());
        Assert.Equal(5, jobs.GetJob(2).Level);
        // Taken directly from physicalOffencePower in userJobBonus.
        Assert.Equal(15, jobs.GetBonusUi().PhysicalOffencePower);

        var wizard = jobs.GetJobTypeParameterByJobTypeId(2);
        // Type 2 is updated in the same object and type 3 is added, so the count goes from 2 to 3
        // and the earlier reference stays valid.
        jobs.SetJobTypeParameterProperties((List<object>)CollectionExtension.FromJsonString(
            "[ { 'jobTypeId': 2, 'jobAvatarId': 12 }, { 'jobTypeId': 3, 'jobAvatarId': 13 } ]"));
        Assert.Equal(3, jobs.JobTypeParameterCollections.Count);
        Assert.Same(wizard, jobs.GetJobTypeParameterByJobTypeId(2));

        // The main deck is a knight deck: avatar 11 is job 1's, shown by model 3.
        Assert.Equal(12, jobs.GetCurrentSelectedJob().Level);
        Assert.Equal("Assets/29_CommonScene/Resources/Prefabs/JobAvatar/job_3_Control", jobs.GetCurrentAvatarPrefabPath());
        Assert.Equal(3, jobs.GetCurrentSelectedJob(3).JobId);
        // The prefab number in the path is not the job id passed in.
        Assert.Equal("Assets/29_CommonScene/Resources/Prefabs/JobAvatar/job_1_Control", jobs.GetAvatarPrefabPathByJobId(2));
    }

    [Fact]
    public void SpecialSkillsMergeByGroupAndShowTheirDialogAndPicture()
    {
        var skills = MenuUserSpecialSkillUi.Instance;
        // Card 9021 belongs to group 12, the group whose picture is loaded at the end.
        Assert.Equal(12, skills.GetSpecialCardGroupId(9021));
        Assert.Equal("Healing Wind", skills.GetSpecialSkillNameBySkillId(911));

        // 9002 takes the loaded 9001's place and comes last in the list. Adding 9001 afterwards
        // leaves 9002 where it is.
        var rally2 = new MenuSpecialSkillUi();
        rally2.SetProperties(Row("{ 'cardId': 9002 }"));
        skills.AddSpecialSkillCollections(rally2);
        var rally1 = new MenuSpecialSkillUi();
        rally1.SetProperties(Row("{ 'cardId': 9001 }"));
        skills.AddSpecialSkillCollections(rally1);
        Assert.Same(rally2, skills.GetSpecialSkill(1));
        Assert.Equal(new[] { 9011, 9021, 9002 }, skills.GetUserSpSkillAll().ConvertAll(skill => skill.CardId));
        // The wizard filter keeps 9011 and 9021 and drops 9002.
        Assert.Equal(new[] { 9011, 9021 }, skills.GetUserJobTypeSpSkillAll(JobConfig.JOB.WIZARD).ConvertAll(skill => skill.CardId));

        // The list dialog becomes child 0 and the single-skill dialog child 1, which is the n
        // passed to DialogText.
        skills.CreateSpecialSkillListDialog();
        skills.CreateSpecialSkillDialog(9021);
        Assert.Equal("Rally II Lv.2", DialogText(0, "Text2"));
        Assert.Equal("Meteor", DialogText(1, "Title"));
        Assert.Equal("Deals magic damage to every enemy.", DialogText(1, "Text0"));

        Texture2D picture = null;
        // The picture arrives through the callback. RunUntil returns false if it has not come
        // within its limit of 5, and the test then fails before picture.name is read.
        skills.LoadSpSkillImageS(12, texture => picture = texture);
        Assert.True(PlayerLoop.RunUntil(() => picture != null, 5));
        // The group id 12 appears in the texture name, padded to four digits.
        Assert.Equal("0012", picture.name);
    }

    [Fact]
    public void TheBottomPanelShowsItsValuesAndItsButtonsReachTheirHandlers()
    {
        Money(500);
        var panel = new MenuCardListBottomUi();
        var screen = new GameObject("bottom");
        // The root context makes the panel the target for the child's click binding, and the frame
        // lets the binding set up before the click.
        screen.AddComponent<NguiRootContext>().SetContext(panel);
        var ok = new GameObject("ok");
        ok.transform.parent = screen.transform;
        ok.AddComponent<NguiOnClickBindingEx>().Path = "OkButtonClicked";
        PlayerLoop.Frame();

        var ran = new List<string>();
        panel.SetData(new CardListStates.BottomUiInfo
        {
            Hp = 1200, RequireCost = 501, BeforeLevel = 9, AfterLevel = 12, IsChangeLevelMaxFlag = true, IsAfterLevelMax = true,
            OnOkButtonClicked = () => ran.Add("ok"), OnClearSelectionButtonClicked = () => ran.Add("clear"),
        });
        Assert.Equal(1200, panel.Hp);
        Assert.Equal(new Color(193 / 255f, 23 / 255f, 0), panel.BuildupCostColor);
        // True here because IsAfterLevelMax was set.
        Assert.True(panel.IsBeforeOrAfterLevelMax);
        Money(501);
        // This call sets only RequireCost, yet both callbacks from the first call still run
        // afterwards.
        panel.SetData(new CardListStates.BottomUiInfo { RequireCost = 501 });
        Assert.Equal(new Color(37 / 255f, 22 / 255f, 0), panel.BuildupCostColor);
        UICamera.Click(ok);
        // FindCommand returns the handler as a delegate, called here without any button.
        panel.FindCommand("ClearSelectionButtonClicked", null)();
        Assert.Equal(new[] { "ok", "clear" }, ran);
    }

    [Fact]
    public void OwnedCharactersMayNotFallUnderTenAndTheDecksThenStayAsTheyAre()
    {
        // With 112 gone, 10 characters are left. Losing 101 would leave fewer than ten.
        Cards.RemoveCard(new List<int> { 112 });
        var leaving = new List<MenuMonsterUi> { Cards.GetCard(101) };

        Assert.False(Decks.IsCharacterIdCountValid(leaving));
        // The check and the replacement both refuse. The main deck still has 101 first, and no
        // deck is marked as changed.
        Assert.False(Decks.AutoReplaceInDeckCard(leaving));
        Assert.Equal(101, Decks.GetMainDeck().sequenceIdList[0]);
        Assert.Empty(Decks.GetChangeDeckByDeckEdit());
    }

    [Fact]
    public void AProtectedCardIsNotTheOneFoundForRemoval()
    {
        // 113 is the only card 1011, and it is protected. The removal leaves it in place, keeps
        // the count at 13 and logs that single error.
        Cards.SetProtectionFlag(113, true);
        var found = Cards.GetCardByCardId(1011);
        Cards.RemoveCard(new List<int> { found.UserCardSequenceId });

        Assert.NotNull(Cards.GetCard(113));
        Assert.Equal(13, Cards.CardAmount);
        Assert.Equal(new[] { "USER CARD REMOVE ERROR" }, errors);
    }

    [Fact]
    public void MaterialSelectionsTakeFromTheStackOnceAndAnEmptiedStackGoes()
    {
        // The three picks flagged true take from the 2001 stack, and 105 is an ordinary card.
        var picks = new List<SelectedCard> { new SelectedCard(2001, true), new SelectedCard(2001, true), new SelectedCard(2001, true), new SelectedCard(105, false) };
        Cards.RemoveCard(picks);

        Assert.Equal(2, Cards.GetMaterialCardAmount(2001));
        // The 2001 stack drops from 5 to 2. The third pick's CardId is zeroed as it is taken.
        Assert.Equal(0, picks[2].CardId);
        Assert.Equal(12, Cards.CardAmount);
        // 2002 had one copy. Taking it empties the stack, and the lookup then gives null.
        Cards.RemoveMaterialCard(new List<SelectedCard> { new SelectedCard(2002, true) });
        Assert.Null(Cards.GetMaterialCard(2002));
    }

    [Fact]
    public void EvolutionNeedsAMasterDataEntryAndEveryMaterialCopy()
    {
        // 106 (card 1005) and 113 (card 1011) cannot evolve even with all materials present.
        Assert.False(Cards.GetIsEvolutionEnable(106));
        Assert.False(Cards.GetIsEvolutionEnable(113));
        // Four of the five 2001 copies go, leaving one. Card 102 needs two, so it can no longer
        // evolve.
        Cards.RemoveMaterialCard(new List<SelectedCard> { new SelectedCard(2001, true), new SelectedCard(2001, true), new SelectedCard(2001, true), new SelectedCard(2001, true) });
        Assert.False(Cards.GetIsEvolutionEnable(102));
    }

    [Fact]
    public void MinusOneInTheBottomPanelInfoKeepsWhatIsShown()
    {
        Money(500);
        var panel = new MenuCardListBottomUi();
        var ran = new List<string>();
        panel.SetData(new CardListStates.BottomUiInfo { Hp = 1200, Exp = 30, RequireCost = 600, IsChangeLevelMaxFlag = true, IsBeforeLevelMax = true, OnOkButtonClicked = () => ran.Add("ok") });
        // Sets only Exp. Hp, RequireCost, the level flags and the OK callback stay as the first
        // call left them.
        panel.SetData(new CardListStates.BottomUiInfo { Exp = 40 });

        Assert.Equal(1200, panel.Hp);
        Assert.Equal(40, panel.Exp);
        Assert.Equal(600, panel.RequireCost);
        // Money 500 is below the cost of 600, so the colour is (193, 23, 0).
        Assert.Equal(new Color(193 / 255f, 23 / 255f, 0), panel.BuildupCostColor);
        Assert.True(panel.IsBeforeOrAfterLevelMax);
        // Calls the handler directly, without any click binding.
        panel.OkButtonClicked();
        Assert.Equal(new[] { "ok" }, ran);
    }
}
