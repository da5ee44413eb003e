namespace LookWall
{
    public static class Deserializer
    {
        /// <summary>
        /// Fills TargetConfigSheet's dictionary with the rows of the set, by id.
        /// </summary>
        public static void Deserialize(SerializableSet set)
        {
            TargetConfigSheet.GetDictionary().Clear();
            for (int i = 0; i < set.TargetConfigSheets.Length; i++)
            {
                TargetConfigSheet.GetDictionary()[set.TargetConfigSheets[i].id] = set.TargetConfigSheets[i];
            }
        }
    }
}
