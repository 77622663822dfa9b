using System.Collections.Generic;
using UnityEngine;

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

	public class ChangeTabOption
	{
		// The tab opens without a background of its own over the one shown now.
		public bool IsForceOverwriteNoneBackground { get; set; }
	}

	// How the current tab was opened.
	public ChangeTabOption currentTabOption = new ChangeTabOption();

	public void ChangeTab(eMenuTabType tabType, ChangeTabOption option)
	{
		currentTabOption = option;
		ChangeTab(tabType);
	}

	private readonly Dictionary<string, GameObject> blockPanels = new Dictionary<string, GameObject>();
	private readonly Dictionary<string, int> blockCounts = new Dictionary<string, int>();

	/// <summary>
	/// A collider over the screen at the depth that takes the taps meant for what lies below. Each
	/// create under a key is undone by one destroy under it; the panel goes with the last.
	/// </summary>
	public void CreateBlockPanel(string key, int depth)
	{
		int count;
		blockCounts.TryGetValue(key, out count);
		blockCounts[key] = count + 1;
		if (count > 0)
		{
			return;
		}
		GameObject panel = new GameObject("BlockPanel_" + key);
		panel.transform.SetParent(transform, false);
		panel.AddComponent<UIPanel>().depth = depth;
		panel.AddComponent<BoxCollider>();
		blockPanels[key] = panel;
	}

	public void DestroyBlockPanel(string key)
	{
		int count;
		blockCounts.TryGetValue(key, out count);
		if (count == 0)
		{
			return;
		}
		blockCounts[key] = count - 1;
		if (count == 1)
		{
			Destroy(blockPanels[key]);
			blockPanels.Remove(key);
		}
	}
}
