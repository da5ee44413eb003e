/*
 * Touch control for the model. One finger rotates it about the world axis matching the dominant
 * swipe direction. Two fingers scale it by the change in distance between them, using the touches
 * saved from the previous frame.
 */
using UnityEngine;

public class ModelController : MonoBehaviour
{
    Touch oldTouch1;
    Touch oldTouch2;

    public float speed = 6f;

    void Update()
    {

        if (Input.touchCount == 1)
        {
            Touch touch1 = Input.GetTouch(0);

            //获得触摸期间的偏移量
            Vector2 deltaPos = touch1.deltaPosition;
            // The larger of the horizontal and vertical pixel deltas picks the axis; rotation is
            // delta × deltaTime × speed degrees, negated.
            if (Mathf.Abs(deltaPos.x) > Mathf.Abs(deltaPos.y))
            {
                //左右滑动    屏幕的高度-滑动的方向和物体的旋转方向相反（Vector3.up）
                transform.Rotate(-Vector3.up * deltaPos.x * Time.deltaTime*speed, Space.World);
            }
            else if (Mathf.Abs(deltaPos.y) >= Mathf.Abs(deltaPos.x))
            {
                //上下滑动
                transform.Rotate(-Vector3.right * deltaPos.y * Time.deltaTime * speed, Space.World);
            }
        }


        // Rotation already ran for a single touch; pinch logic needs two touches.
        if (Input.touchCount < 2)
        {
            return;
        }

        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);

        //第2点刚开始接触屏幕, 只记录，不做处理
        if (newTouch2.phase == TouchPhase.Began)
        {
            // A new second finger has no previous frame, so this frame only records the positions.
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }

        //计算老的两点距离和新的两点间距离，变大要放，变小要缩小
        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        // A positive difference means the fingers spread apart (zoom in), and a negative one means
        // they pinched (zoom out).
        float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

        //两个距离之差，为正表示放大手势， 为负表示缩小手势
        float offset = newDistance - oldDistance;

        //放大因子， 一个像素按 0.01倍来算(100可调整)
        float scaleFactor = offset / 100f;

        // Each pixel of distance change adds 0.01 to every axis: spreading 50 px adds 0.5.
        Vector3 localScale = transform.localScale;
        Vector3 scale = new Vector3(localScale.x + scaleFactor,
                                    localScale.y + scaleFactor,
                                    localScale.z + scaleFactor);

        //最小缩放到 0.2 倍
        if (scale.x >= 0.2f && scale.y >= 0.2f && scale.z >= 0.2f)
        {
            // Applied only if every axis stays at 0.2 or above; otherwise the scale is left
            // unchanged.
            transform.localScale = scale;
        }


        //记住最新的触摸点，下次使用
        oldTouch1 = newTouch1;
        // Saved so the next frame measures its distance change against this one.
        oldTouch2 = newTouch2;
    }
}
