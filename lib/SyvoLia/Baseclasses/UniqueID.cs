using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Hands out integer IDs that are unique within a running model. Loading an object reports its
    /// stored ID through SetMinID, so IDs given out afterwards never repeat a loaded one.
    /// </summary>
    public static class UniqueID
    {
        private static int lastID = 0;
        private static readonly object locker = new object();

        public static int GetID()
        {
            lock (locker)
            {
                return ++lastID;
            }
        }

        public static void SetMinID(int id)
        {
            lock (locker)
            {
                if (id > lastID)
                    lastID = id;
            }
        }
    }
}
