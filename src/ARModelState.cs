/// <summary>
/// AR模型的显示状态
/// </summary>
public enum ARModelState
{
    /// <summary>
    /// Members use implicit values, so Normal is 0 and is the default value.
    /// </summary>
    Normal,
    Profile,
    IdleAnimation,
    DeCard,
}
