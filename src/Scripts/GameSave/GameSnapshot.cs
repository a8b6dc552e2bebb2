/*
 * Bundles the state needed to resume a game into one object: the player, seven location libraries,
 * quests, faction reputation, and the message progression's current card, queued cards and next
 * situation name. BinaryFormatter writes this object to one fixed file under
 * Application.persistentDataPath. Set copies the live objects into snapshot pieces, and
 * SaveSnapshot stamps the running version and writes the file. LoadSaveFromFile reads the file
 * back through SaveBinder, which rejects any type outside the allowed set, optionally refuses a
 * version mismatch, and then DumpTo pushes every piece back into the same five live objects.
 * ClearSave deletes the file.
 */
using CardMessages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace GameSave
{
    [Serializable]
    public class GameSnapshot
    {
        /// <summary>
        /// Appended to Application.persistentDataPath by plain string concatenation, so the leading
        /// slash supplies the path separator.
        /// </summary>
        const string saveFileName = "/game_snapshot.sav";

        /// <summary>
        /// Filled only inside SaveToFile, just before serializing; LoadFromPath compares it with
        /// Application.version when resetIfWrongVersion is true.
        /// </summary>
        string versionName;
        private PlayerSnapshot playerSnapshot;
        private LibrarySnapshot generalSnapshot;
        private LibrarySnapshot balderossaSnapshot;
        private LibrarySnapshot julianStarSnapshot;
        private LibrarySnapshot atlantIceSnapshot;
        private LibrarySnapshot omegaOutpostSnapshot;
        private LibrarySnapshot farRimSnapshot;
        private LibrarySnapshot nilsPointSnapshot;
        private QuestsSnapshot questsSnapshot;
        private ReputationSnapshot repSnapshot;
        /// <summary>
        /// The plain current message is captured only when both the situation and effect snapshots
        /// are null, and DumpTo restores just one of the three, checking situation first, then
        /// effect, then message.
        /// </summary>
        private MessageSnapshot currentMessageSnapshot;
        private SituationSnapshot currentSituationSnapshot;
        private CardEffectSnapshot currentCardEffectSnapshot;
        /// <summary>
        /// Each queued array is null rather than empty when the matching queue had no entries at
        /// save time.
        /// </summary>
        private MessageSnapshot[] queuedMessageSnapshots;
        private SituationSnapshot[] queuedSituationSnapshots;
        private CardEffectSnapshot[] queuedCardEffectSnapshots;
        private string nextSituationName;

        public GameSnapshot()
        {
        }

        /// <summary>
        /// Only reads the five live objects and copies them into a new snapshot; nothing reaches
        /// disk until SaveSnapshot is called on the result.
        /// </summary>
        public static GameSnapshot Set(PlayerState playerState, GalaxyLibrary galaxyLibrary, QuestManager questManager, FactionManager factionManager, MessageProgression messageProgression)
        {
            var result = new GameSnapshot();
            result.playerSnapshot = PlayerSnapshot.Set(playerState);
            result.generalSnapshot = LibrarySnapshot.Set(galaxyLibrary.generalLibrary);
            result.balderossaSnapshot = LibrarySnapshot.Set(galaxyLibrary.balderossaLibrary);
            result.julianStarSnapshot = LibrarySnapshot.Set(galaxyLibrary.julianStarLibrary);
            result.atlantIceSnapshot = LibrarySnapshot.Set(galaxyLibrary.atlantIceLibrary);
            result.omegaOutpostSnapshot = LibrarySnapshot.Set(galaxyLibrary.omegaOutpostLibrary);
            result.farRimSnapshot = LibrarySnapshot.Set(galaxyLibrary.farRimLibrary);
            result.nilsPointSnapshot = LibrarySnapshot.Set(galaxyLibrary.nilsPointLibrary);

            result.currentSituationSnapshot = SituationSnapshot.Set(messageProgression.CurrentSituation, playerState, factionManager);
            result.currentCardEffectSnapshot = CardEffectSnapshot.Set(messageProgression.CurrentEffect, playerState, factionManager);
            // Situation and effect take precedence over the plain message, matching the order
            // DumpTo checks, so at most one current card is restored.
            result.currentMessageSnapshot = (result.currentSituationSnapshot == null && result.currentCardEffectSnapshot == null) ? MessageSnapshot.Set(messageProgression.CurrentMessage, playerState, factionManager) : null;

            var currentQueuedMessages = messageProgression.GetQueuedMessages;
            // A queue of three messages gives an array of three snapshots in the same order, while
            // an empty queue leaves the field null, which DumpTo skips.
            result.queuedMessageSnapshots = (currentQueuedMessages.Length > 0) ? new MessageSnapshot[currentQueuedMessages.Length] : null;
            if (result.queuedMessageSnapshots != null)
            {
                for (int i = 0; i < currentQueuedMessages.Length; i++)
                {
                    result.queuedMessageSnapshots[i] = MessageSnapshot.Set(currentQueuedMessages[i], playerState, factionManager);
                }
            }

            var currentQueuedSituations = messageProgression.GetQueuedSituations;
            result.queuedSituationSnapshots = (currentQueuedSituations.Length > 0) ? new SituationSnapshot[currentQueuedSituations.Length] : null;
            if (result.queuedSituationSnapshots != null)
            {
                for (int i = 0; i < currentQueuedSituations.Length; i++)
                {
                    result.queuedSituationSnapshots[i] = SituationSnapshot.Set(currentQueuedSituations[i], playerState, factionManager);
                }
            }

            var currentQueuedEffects = messageProgression.GetQueuedEffects;
            result.queuedCardEffectSnapshots = (currentQueuedEffects.Length > 0) ? new CardEffectSnapshot[currentQueuedEffects.Length] : null;
            if (result.queuedCardEffectSnapshots != null)
            {
                for (int i = 0; i < currentQueuedEffects.Length; i++)
                {
                    result.queuedCardEffectSnapshots[i] = CardEffectSnapshot.Set(currentQueuedEffects[i], playerState, factionManager);
                }
            }

            result.questsSnapshot = QuestsSnapshot.Set(questManager);
            result.repSnapshot = ReputationSnapshot.Set(factionManager);
            result.nextSituationName = messageProgression.GetNextSituationName;
            return result;
        }

        /// <summary>
        /// Restores into the same objects that Set reads. Player, libraries, quests and reputation
        /// are written through their own snapshots, while cards are re-added one by one through
        /// AddMessage: the current card first, then queued messages, then queued situations, then
        /// queued effects. Queued items of different kinds therefore come back grouped by kind.
        /// </summary>
        void DumpTo(PlayerState playerState, GalaxyLibrary galaxyLibrary, QuestManager questManager, FactionManager factionManager, MessageProgression messageProgression)
        {
            playerSnapshot.DumpTo(playerState);

            generalSnapshot.DumpTo(galaxyLibrary.generalLibrary);
            balderossaSnapshot.DumpTo(galaxyLibrary.balderossaLibrary);
            julianStarSnapshot.DumpTo(galaxyLibrary.julianStarLibrary);
            atlantIceSnapshot.DumpTo(galaxyLibrary.atlantIceLibrary);
            omegaOutpostSnapshot.DumpTo(galaxyLibrary.omegaOutpostLibrary);
            farRimSnapshot.DumpTo(galaxyLibrary.farRimLibrary);
            nilsPointSnapshot.DumpTo(galaxyLibrary.nilsPointLibrary);

            if (currentSituationSnapshot != null)
            {
                messageProgression.AddMessage(currentSituationSnapshot.Dump(playerState, factionManager));
            }
            else if (currentCardEffectSnapshot != null)
            {
                messageProgression.AddMessage(currentCardEffectSnapshot.Dump(playerState, factionManager));
            }
            else if (currentMessageSnapshot != null)
            {
                messageProgression.AddMessage(currentMessageSnapshot.Dump(playerState, factionManager));
            }

            if (queuedMessageSnapshots != null)
            {
                foreach (var snapshot in queuedMessageSnapshots)
                {
                    messageProgression.AddMessage(snapshot.Dump(playerState, factionManager));
                }
            }
            if (queuedSituationSnapshots != null)
            {
                foreach (var snapshot in queuedSituationSnapshots)
                {
                    messageProgression.AddMessage(snapshot.Dump(playerState, factionManager));
                }
            }
            if (queuedCardEffectSnapshots != null)
            {
                foreach (var snapshot in queuedCardEffectSnapshots)
                {
                    messageProgression.AddMessage(snapshot.Dump(playerState, factionManager));
                }
            }

            questsSnapshot.DumpTo(questManager);
            repSnapshot.DumpTo(factionManager);
            // A null or empty saved name leaves the progression's own next situation name
            // untouched.
            if (!String.IsNullOrEmpty(nextSituationName))
            {
                messageProgression.SetNextSituationName(nextSituationName);
            }
        }

        /// <summary>
        /// Writes this instance to the fixed save path; File.Create replaces any earlier save
        /// there.
        /// </summary>
        public void SaveSnapshot()
        {
            SaveToFile(this);
        }

        static void SaveToFile(GameSnapshot snapshot)
        {
            string saveLocation = Application.persistentDataPath + saveFileName;

            try
            {
                // Stamped here, so the version recorded in the file is always that of the build
                // that wrote it.
                snapshot.versionName = Application.version;
                BinaryFormatter bf = new BinaryFormatter();
                using FileStream file = File.Create(saveLocation);
                // Serializes the whole object graph, including the private fields of every nested
                // snapshot.
                bf.Serialize(file, snapshot);
                file.Close();
            }
            catch (Exception error)
            {
                // Failures are only logged, so SaveSnapshot returns normally whether or not the
                // write succeeded.
                Debug.LogErrorFormat("GameSnapshot: Error when saving to file: {0}", error.Message);
            }
        }

        /// <summary>
        /// Loads the fixed save file and keeps it afterwards, because clearSave is false. Returns
        /// true only when the file existed, deserialized, passed the version check if one was asked
        /// for, and was fully applied.
        /// </summary>
        public static bool LoadSaveFromFile(PlayerState playerState, GalaxyLibrary galaxyLibrary, QuestManager questManager, FactionManager factionManager, MessageProgression messageProgression, bool resetIfWrongVersion)
        {
            return LoadFromPath(Application.persistentDataPath + saveFileName, false, playerState, galaxyLibrary, questManager, factionManager, messageProgression, resetIfWrongVersion);
        }

        static bool LoadFromPath(string path, bool clearSave, PlayerState playerState, GalaxyLibrary galaxyLibrary, QuestManager questManager, FactionManager factionManager, MessageProgression messageProgression, bool resetIfWrongVersion)
        {
            if (File.Exists(path))
            {
                try
                {
                    // The binder is set before Deserialize, so every type name read from the
                    // stream goes through SaveBinder.BindToType.
                    BinaryFormatter bf = new BinaryFormatter { Binder = new SaveBinder() };
                    using FileStream file = File.Open(path, FileMode.Open);
                    var snapshot = (GameSnapshot)bf.Deserialize(file);
                    file.Close();

                    // The check runs before DumpTo, so on a mismatch the live state is untouched
                    // and the file stays on disk.
                    if (resetIfWrongVersion && snapshot.versionName != Application.version)
                    {
                        Debug.LogWarning("Found save file with wrong game version. Not loading.");
                        return false;
                    }

                    // If DumpTo throws partway, the catch below reports failure, but the pieces
                    // already restored stay applied.
                    snapshot.DumpTo(playerState, galaxyLibrary, questManager, factionManager, messageProgression);

                    // Deletion happens only after a full restore.
                    if (clearSave)
                    {
                        File.Delete(path);
                    }

                    return true;
                }
                catch(Exception e)
                {
                    // The popup is shown only when its instance exists; the error is logged either
                    // way.
                    if (AchievementsPopupWindow.instance)
                    {
                        AchievementsPopupWindow.instance.ShowSimple("Load Game Failed", "Could not load last game. " + e.Message);
                    }
                    Debug.LogErrorFormat("Error when loading from file: {0}", e.Message);
                    return false;
                }
            }

            // A missing file returns false with nothing logged.
            return false;
        }

        /// <summary>
        /// Removes the save file if it exists; a failed delete is logged and not rethrown.
        /// </summary>
        public static void ClearSave()
        {
            string saveLocation = Application.persistentDataPath + saveFileName;
            if (File.Exists(saveLocation))
            {
                try
                {
                    File.Delete(saveLocation);
                }
                catch (Exception error)
                {
                    Debug.LogErrorFormat("Error when loading from file: {0}", error.Message);
                }
            }
        }
    }

    // A save holds only the game's own types, their arrays and lists, and plain values: a file that names any other type is not read.
    public sealed class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType with the assembly-qualified name returns null when the type cannot be
            // resolved, and that case is refused the same way as a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsSaveType(type))
            {
                // The exception aborts Deserialize and is caught by LoadFromPath, which then
                // returns false.
                throw new SerializationException("Type not allowed in a save: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Recurses through array element types and List&lt;T&gt; arguments, so MessageSnapshot[]
        /// or List&lt;FactionSnapshot&gt; pass, while a Dictionary or any other generic type is
        /// refused.
        /// </summary>
        static bool IsSaveType(Type type)
        {
            if (type.IsArray)
            {
                return IsSaveType(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSaveType(type.GetGenericArguments()[0]);
            }
            // Enums and classes defined in the same assembly as SaveBinder pass the assembly
            // check; IsPrimitive covers int, bool, float and similar built-in values.
            return type.IsPrimitive || type == typeof(string) || type.Assembly == typeof(SaveBinder).Assembly;
        }
    }
}
