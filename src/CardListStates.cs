/// <summary>
/// The card list screen's states.
/// </summary>
public class CardListStates
{
	/// <summary>
	/// What a state shows in the bottom panel. An int left at -1, a level max pair with
	/// IsChangeLevelMaxFlag false and a null handler keep what the panel shows.
	/// </summary>
	public class BottomUiInfo
	{
		public int Hp = -1;
		public int PhysicalOffencePower = -1;
		public int MagicalOffencePower = -1;
		public int HealPower = -1;
		public int Money = -1;
		public int RequireCost = -1;
		public int BeforeLevel = -1;
		public int AfterLevel = -1;
		public int Exp = -1;
		public int SellMoney = -1;
		public bool IsChangeLevelMaxFlag;
		public bool IsBeforeLevelMax;
		public bool IsAfterLevelMax;
		public System.Action OnOkButtonClicked;
		public System.Action OnClearSelectionButtonClicked;
	}
}
