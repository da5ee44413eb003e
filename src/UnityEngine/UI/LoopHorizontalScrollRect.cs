/*
 * A horizontal LoopScrollRect that measures items by width and maps the scroll axis to negated x.
 * On each UpdateItems call it adds or removes items at the right and left ends. Items are added
 * while the view reaches past the content, and removed once the content overhangs the view by more
 * than threshold.
 */
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
    [DisallowMultipleComponent]
    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            // The size is the spacing plus the grid cell width, or the item's preferred width when
            // there is no grid; with spacing 10 and cells 100 wide, the step is 110.
            float size = contentSpacing;
            if (m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.x;
            }
            else
            {
                size += LayoutUtility.GetPreferredWidth(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            // GetDimension and GetVector are inverses on x: GetVector(5) is (-5, 0), and
            // GetDimension of that gives 5.
            return -vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(-value, 0);
        }

        protected override void Awake()
        {
            base.Awake();

            directionSign = +1;

            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            // Only FixedRowCount grids are supported; any other constraint logs an error, but
            // Awake carries on.
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            if (viewBounds.max.x > contentBounds.max.x - threshold * 0.5f)
            {  // add
                float size = NewItemAtEnd();
                float totalSize = size;
                // Keeps appending while the view still reaches past the content's right edge plus
                // the width already added; a returned size of 0 means nothing was added and ends
                // the loop.
                while (size > 0 && viewBounds.max.x > contentBounds.max.x + totalSize)
                {
                    size = NewItemAtEnd();
                    totalSize += size;
                }

                if (totalSize > 0)
                    changed = true;
            }
            else if (viewBounds.max.x < contentBounds.max.x - threshold)
            {  // remove
                // Adding starts at half the threshold but removing needs the full threshold, which
                // leaves a band where neither happens. With threshold 100, items are added when
                // the view's right edge passes content max - 50 and removed only when it falls
                // short of content max - 100.
                float size = DeleteItemAtEnd();
                float totalSize = size;
                while (size > 0 && viewBounds.max.x < contentBounds.max.x - threshold - totalSize)
                {
                    size = DeleteItemAtEnd();
                    totalSize += size;
                }

                if (totalSize > 0)
                    changed = true;
            }

            if (viewBounds.min.x < contentBounds.min.x + threshold * 0.5f)
            {   // add
                float size = NewItemAtStart();
                float totalSize = size;
                while (size > 0 && viewBounds.min.x < contentBounds.min.x - totalSize)
                {
                    size = NewItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0)
                    changed = true;
            }
            else if (viewBounds.min.x > contentBounds.min.x + threshold)
            {  //  remove
                float size = DeleteItemAtStart();
                float totalSize = size;
                while (size > 0 && viewBounds.min.x > contentBounds.min.x + threshold + totalSize)
                {
                    size = DeleteItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0)
                    changed = true;
            }

            return changed;
        }
    }
}
