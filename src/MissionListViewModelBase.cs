using EZData;

/// <summary>
/// A page of the missions tab that lists missions. Shown, it asks the tab for a PAGE reset (the
/// first after the tab's prepare arrives as INIT); the tab calls OnResetListMissionData whenever its
/// lists change.
/// </summary>
public class MissionListViewModelBase : MonoBehaviourContext
{
    protected virtual void OnEnable()
    {
        MissionTabViewModel.Instance.ResetListMissionData(MissionTabViewModel.RESET.PAGE);
    }

    public virtual void OnResetListMissionData(MissionTabViewModel.RESET reset)
    {
    }
}
