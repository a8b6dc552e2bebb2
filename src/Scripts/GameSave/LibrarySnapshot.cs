/*
 * Saves and restores a message library's flow position and its list of restricted situation
 * indexes. Set has the library fill the snapshot's own list, and DumpTo writes both values back
 * onto an existing library.
 */
using System;
using System.Collections.Generic;

namespace GameSave
{
    [Serializable]
    public class LibrarySnapshot
    {
        public int flowIndex;
        List<int> restrictedSituationIndexes = new List<int>();

        public LibrarySnapshot()
        {
        }

        public static LibrarySnapshot Set(MessageLibrary library)
        {
            var result = new LibrarySnapshot();
            result.flowIndex = library.currentFlowIndex;
            library.GetRestrictedSituationIndexes(result.restrictedSituationIndexes);
            return result;
        }

        public void DumpTo(MessageLibrary library)
        {
            library.currentFlowIndex = flowIndex;
            library.RestrictSituationIndexes(restrictedSituationIndexes);
        }
    }
}
