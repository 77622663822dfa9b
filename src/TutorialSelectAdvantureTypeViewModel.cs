using UnityEngine;

/// <summary>
/// The tutorial screen where the player names the adventurer. The name dialogs open under it.
/// </summary>
public class TutorialSelectAdvantureTypeViewModel : SingletonMonoBehaviour<TutorialSelectAdvantureTypeViewModel>
{
	public GameObject nameEditDialogPrefab;

	public TutorialSelectAdvantureTypeDataContext Context { get; private set; } = new TutorialSelectAdvantureTypeDataContext();
}
