namespace Story.Common
{
    /// <summary>
    /// The story screen's kinds of story.
    /// </summary>
    public class StoryActivity
    {
        public enum EStoryType
        {
            NORMAL,
            EXTRA,
        }
    }
}
