using System;
using System.Collections.Generic;

/// <summary>
/// Asks to use an item for a party battle ticket when none is left. Once the server took the item,
/// the dialog closes and tells its caller.
/// </summary>
public class BattleTicketDialogViewModel : SingletonDialogViewModel<BattleTicketDialogViewModel>
{
    private Action mOnUsed;

    public void Show(Action tOnUsed)
    {
        mOnUsed = tOnUsed;
        gameObject.SetActive(true);
    }

    public void OnUseClicked()
    {
        BattleTicketUseRequest request = new BattleTicketUseRequest();
        request.OnResult = OnUseResult;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
    }

    private void OnUseResult(Dictionary<string, object> tDict)
    {
        Close();
        if (mOnUsed != null)
        {
            mOnUsed();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
