using System.Collections.Generic;

namespace Tonic.Practice
{
    /// <summary>
    /// Announces a practice bonus time that a mission started.
    /// </summary>
    public static class PracticeBonusViewHelper
    {
        /// <summary>
        /// Opens the announcement dialog; its close button runs tOnClosed.
        /// </summary>
        public static void Manifestation(DialogViewModel tDialog, MissionAnimationModel tModel, System.Action tOnClosed)
        {
            List<string> lTextList = new List<string>();
            lTextList.Add("練習ボーナスタイムが発動しました");
            lTextList.Add(tModel.PracticeBonusMinutes + "分間");
            List<TEXT_COLOR> lTextColorList = new List<TEXT_COLOR> { TEXT_COLOR.BROWN, TEXT_COLOR.RED };
            List<System.Action<DialogButtonUi>> lCallbackList = new List<System.Action<DialogButtonUi>> { tUi => tOnClosed() };
            DialogViewModel.CreateNormalDialog("練習ボーナス", lTextList, lTextColorList, new List<string> { "閉じる" },
                new List<BUTTON_COLOR> { BUTTON_COLOR.BLUE }, new List<bool> { true }, lCallbackList);
        }
    }
}
