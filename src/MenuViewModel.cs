using System.Collections.Generic;

/// <summary>
/// The menu scene's root view model.
/// </summary>
public class MenuViewModel : SingletonMonoBehaviour<MenuViewModel>
{
	/// <summary>
	/// The header over the menu screens.
	/// </summary>
	public MenuHeaderUi Header
	{
		get { return MenuHeaderUi.Instance; }
	}

	/// <summary>
	/// Opens the chat on the tab it keeps.
	/// </summary>
	public void OnChatButtonClicked()
	{
		ChatViewModel.Instance.Show();
	}

	// The tabs by eMenuTabType, as the inspector lists them.
	public List<MenuTabViewModelBase> tabList = new List<MenuTabViewModelBase>();
	public MenuHeaderTitleUi headerTitle;

	public eMenuTabType currentTabType = eMenuTabType.Home;
	// The page a back button returns to; empty for none.
	public string prevPageName = string.Empty;

	public MenuTabViewModelBase CurrentTab
	{
		get { return tabList[(int)currentTabType]; }
	}

	/// <summary>
	/// Hides the current tab and opens the other in its prepare state.
	/// </summary>
	public void ChangeTab(eMenuTabType tabType)
	{
		CurrentTab.Hide();
		currentTabType = tabType;
		CurrentTab.Prepare();
	}
}
