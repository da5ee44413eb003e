/*
 * A UI mesh effect that tints each vertex of its Graphic between a bottom and a top color by the
 * vertex height. ModifyMesh reads the triangle vertex stream, and ModifyVertices finds the lowest
 * and highest y and recolors each vertex. The mesh is then rebuilt from the changed list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class Gradient : BaseMeshEffect
{
    /// <summary> 顶部颜色 </summary>
    [SerializeField]
    private Color _topColor = Color.white;
    /// <summary> 底部颜色 </summary>
    [SerializeField]
    private Color _buttomColor = Color.white;
    [SerializeField, Range(-1, 1)]
    /// <summary> 颜色干扰系数 </summary>
    private float _colorScale;

    /// <summary>
    /// 修改Mesh
    /// </summary>
    /// <param name="vh"></param>
    public override void ModifyMesh(VertexHelper vh)
    {
        //如果当前组件失效则返回
        if (!IsActive()) return;
        //获取所有顶点
        var vList = new List<UIVertex>();
        vh.GetUIVertexStream(vList);
        //调用修改
        ModifyVertices(vList);
        //修改Mesh
        vh.Clear();
        vh.AddUIVertexTriangleStream(vList);
    }

    /// <summary>
    /// 修改顶点
    /// </summary>
    private void ModifyVertices(List<UIVertex> vList)
    {
        if (!IsActive() || vList == null || vList.Count == 0) return;
        //获取最高点于最低点的Y值
        var topY = vList[0].position.y;
        var bottomY = vList[0].position.y;
        for (int i = 0; i < vList.Count; i++)
        {
            var uiVertex = vList[i];
            topY = Mathf.Max(topY, uiVertex.position.y);
            bottomY = Mathf.Min(bottomY, uiVertex.position.y);
        }
        //得到总高度 用于计算
        var height = topY - bottomY;
        for (int i = 0; i < vList.Count; i++)
        {
            //接收当前点
            var uiVertex = vList[i];
            // The factor is the vertex height scaled to 0..1 plus _colorScale, and Color.Lerp
            // clamps it. With bottomY 0, topY 100 and y 25 it is 0.25, and a _colorScale of 0.5
            // raises it to 0.75. A flat mesh (height 0) uses _colorScale alone.
            uiVertex.color = Color.Lerp(_buttomColor, _topColor, (height > 0 ? (uiVertex.position.y - bottomY) / height : 0) + _colorScale);
            vList[i] = uiVertex;
        }
    }
}
