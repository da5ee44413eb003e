/*
 * Lists JSON node kinds, with numbers split into Int, Long and Double.
 */
namespace briribex
{
    /// <summary>
    /// Json节点类型
    /// </summary>
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean,
    }
}
