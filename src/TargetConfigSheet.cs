using System.Collections.Generic;

/// <summary>
/// One row of the target config: the card's image and the models, animation and sound it shows.
/// </summary>
[System.Serializable]
public class TargetConfigSheet
{
    public int id;
    public string imagePath;
    public string imageName;
    public string arPrefabPath;
    public string arPrefabName;
    public string arProfilePrefabPath;
    public string arProfilePrefabName;
    public string idleAnimationName;
    public string sound1;

    private static Dictionary<int, TargetConfigSheet> dicTargetConfigSheet = new Dictionary<int, TargetConfigSheet>();

    /// <summary>
    /// The rows by id, filled by Deserializer.Deserialize.
    /// </summary>
    public static Dictionary<int, TargetConfigSheet> GetDictionary()
    {
        return dicTargetConfigSheet;
    }
}
