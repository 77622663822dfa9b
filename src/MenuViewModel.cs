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
}
