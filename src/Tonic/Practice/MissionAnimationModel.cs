using System.Collections;
using System.Collections.Generic;

namespace Tonic.Practice
{
    /// <summary>
    /// The "missionAnimation" part of a quest reply: the mission groups the quest completed and the
    /// practice bonus time it started (minutes). A reply without it completed nothing.
    /// </summary>
    public class MissionAnimationModel
    {
        readonly List<int> completeMissionGroupIdList = new List<int>();

        public int PracticeBonusMinutes { get; private set; }

        public MissionAnimationModel(IDictionary tDic)
        {
            if (tDic == null)
            {
                return;
            }
            IList tIdList = tDic.GetList("completeMissionGroupIdList");
            if (tIdList != null)
            {
                foreach (object tId in tIdList)
                {
                    completeMissionGroupIdList.Add(System.Convert.ToInt32(tId));
                }
            }
            PracticeBonusMinutes = tDic.GetInt("practiceBonusTime");
        }

        /// <summary>
        /// Leaves the completed groups in appData for the missions tab.
        /// </summary>
        public void UpdateCompleteMissionGroupId()
        {
            SystemManager.Instance.appData.completeMissionGroupIdList = new List<int>(completeMissionGroupIdList);
        }

        public bool HasPracticeBonusTime()
        {
            return PracticeBonusMinutes > 0;
        }
    }
}
