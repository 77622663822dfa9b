using System;
using System.Collections.Generic;

namespace Story.Common
{
    /// <summary>
    /// Plays a story stage and reports its end to the server. The story itself (a novel scene) is
    /// art and not here: it counts as read and closed at once, then the quest end request goes out
    /// and its reply raises OnStoryQuestEndRequest.
    /// </summary>
    public class StoryRequest
    {
        public event Action OnStoryClosed;
        public event Action<StoryCompleteResultData> OnStoryQuestEndRequest;

        readonly SystemManager owner;

        public StoryRequest(SystemManager owner)
        {
            this.owner = owner;
        }

        public void RequestAndLoadStory(QuestStageModel stage, StoryActivity.EStoryType storyType)
        {
            if (OnStoryClosed != null)
            {
                OnStoryClosed();
            }
            var request = new StoryQuestEndRequest(stage.id, storyType);
            request.OnResult = result =>
            {
                if (OnStoryQuestEndRequest != null)
                {
                    OnStoryQuestEndRequest(new StoryCompleteResultData());
                }
            };
            owner.StartCoroutine(request.IE_Send());
        }

        class StoryQuestEndRequest : DefaultRequest<Dictionary<string, object>>
        {
            public StoryQuestEndRequest(int questStageId, StoryActivity.EStoryType storyType)
            {
                AddParam("questStageId", questStageId);
                AddParam("storyTypeId", (int)storyType);
            }

            public override string path { get { return "/story/quest_end"; } }

            protected override Dictionary<string, object> parseContents(object content)
            {
                return content as Dictionary<string, object>;
            }
        }
    }
}
