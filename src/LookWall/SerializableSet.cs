using UnityEngine;

namespace LookWall
{
    /// <summary>
    /// The asset Resources/SerializableSet that holds the rows of the target config.
    /// </summary>
    public class SerializableSet : ScriptableObject
    {
        public TargetConfigSheet[] TargetConfigSheets;
    }
}
