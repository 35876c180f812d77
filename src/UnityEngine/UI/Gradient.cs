/*
 * UI mesh effect that tints a graphic from bottom to top. ModifyMesh pulls the vertex stream, and
 * ModifyVertices multiplies each vertex colour by a blend from bottomColor to topColor chosen by
 * the vertex's height. The mesh is then rebuilt from the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseMeshEffect
    {
        [SerializeField]
        private Color topColor = Color.white;

        [SerializeField]
        private Color bottomColor = Color.black;

        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if(!IsActive())
            {
                return;
            }

            var vertexList = new List<UIVertex>();
            vertexHelper.GetUIVertexStream(vertexList);

            ModifyVertices(vertexList);

            // GetUIVertexStream gives three vertices per triangle, so after clearing, the list
            // goes back in as a triangle stream.
            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(vertexList);
        }

        public void ModifyVertices(List<UIVertex> vertexList)
        {
            if (!IsActive())
            {
                return;
            }

            int vertexCount = vertexList.Count;
            if (vertexCount == 0)
            {
                return;
            }

            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            // Both bounds start at the first vertex, so one comparison per vertex is enough.
            for (int i = 1; i < vertexCount; i++)
            {
                float y = vertexList[i].position.y;

                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            // A flat mesh, all of one y, takes the bottom colour instead of dividing by zero.
            var uiElementHeight = topY > bottomY ? topY - bottomY : 1;

            for (int i = 0; i < vertexCount; i++)
            {
                UIVertex v = vertexList[i];
                // Multiplying keeps the vertex's own colour, so white text takes the gradient as
                // it is. Example: with bottom -10 and top 10, a vertex at 0 gets the halfway
                // blend.
                v.color *= Color.Lerp(bottomColor, topColor, (v.position.y - bottomY) / uiElementHeight);
                vertexList[i] = v;
            }
        }
    }
}
