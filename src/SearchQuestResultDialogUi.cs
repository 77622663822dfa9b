/*
 * Result popup for search quests; it uses item template 35 and hides its title.
 */
using UnityEngine;

using DG.Tweening;
using GameDataTableInternal;
using UnityEngine.Dravitec;

/// <summary>
/// 検索クエスト結果ポップアップ
/// </summary>
public class SearchQuestResultDialogUi : BaseDialogUi
{
    public SearchQuestResultDialogUi()
    {
        ItemTemplateIndex = 35;
        IsTitleShow = false;
    }
}
