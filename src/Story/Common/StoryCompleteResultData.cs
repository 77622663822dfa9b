namespace Story.Common
{
    /// <summary>
    /// What a finished story quest hands to the menu.
    /// </summary>
    public class StoryCompleteResultData
    {
        public QuestStageModel AttentionReleaseQuestStage { get; set; }
    }
}
