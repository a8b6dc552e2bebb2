/*
 * Saves the quest manager's current quest tags into a list and restores them by handing that list
 * back to the manager.
 */
using System;
using System.Collections.Generic;

namespace GameSave
{
    [Serializable]
    public class QuestsSnapshot
    {
        List<QuestTag> questTags = new List<QuestTag>();

        public QuestsSnapshot()
        {
        }

        public static QuestsSnapshot Set(QuestManager questManager)
        {
            var result = new QuestsSnapshot();
            // The manager fills the snapshot's own list.
            questManager.GetCurrentQuestTags(result.questTags);
            return result;
        }

        public void DumpTo(QuestManager questManager)
        {
            questManager.SetCurrentQuestTags(questTags);
        }
    }
}
