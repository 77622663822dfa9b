using System;
using System.Collections.Generic;

/// <summary>
/// Helpers the menu's screens share.
/// </summary>
public static class MenuUtility
{
    /// <summary>
    /// The action of a dialog button that only closes its dialog, which the button's close flag does.
    /// </summary>
    public static void OnCommonButtonTapped(DialogButtonUi tUi)
    {
    }

    /// <summary>
    /// Plays the tween from its start.
    /// </summary>
    public static void PlayTween(UITweener tTweener)
    {
        tTweener.enabled = true;
        tTweener.ResetToBeginning();
        tTweener.PlayForward();
    }

    /// <summary>
    /// Tells the player that multi play is still locked.
    /// </summary>
    public static void CreateLockMultiDialog()
    {
        List<string> textList = new List<string> { "マルチプレイはまだ解放されていません" };
        List<TEXT_COLOR> textColorList = new List<TEXT_COLOR> { TEXT_COLOR.BROWN };
        DialogViewModel.CreateNormalDialog("未解放", textList, textColorList, new List<string> { "閉じる" }, new List<BUTTON_COLOR> { BUTTON_COLOR.GREEN }, new List<bool> { true }, new List<Action<DialogButtonUi>> { OnCommonButtonTapped });
    }
}
