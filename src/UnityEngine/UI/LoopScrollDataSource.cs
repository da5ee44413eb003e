/*
 * A data source fills a recycled cell transform for an index. The two implementations here send a
 * Unity message to the cell, carrying either the index itself or the array element at that index.
 */
namespace UnityEngine.UI
{
    public abstract class LoopScrollDataSource
    {
        public abstract void ProvideData(Transform transform, int idx);
    }


    public class LoopScrollSendIndexSource : LoopScrollDataSource
    {
        private LoopScrollSendIndexSource() { }
        public static readonly LoopScrollSendIndexSource Instance = new LoopScrollSendIndexSource();
        public override void ProvideData(Transform transform, int idx)
        {
            transform.SendMessage("ScrollCellIndex", idx);
        }
    }

    public class LoopScrollArraySource<T> : LoopScrollDataSource
    {
        private T[] objectsToFill;
        public LoopScrollArraySource(T[] objectsToFill)
        {
            this.objectsToFill = objectsToFill;
        }
        public override void ProvideData(Transform transform, int idx)
        {
            // idx must lie inside the array.
            transform.SendMessage("ScrollCellContent", objectsToFill[idx]);
        }
    }
}
