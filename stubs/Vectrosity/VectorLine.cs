// Stand-in for Vectrosity (see README.md): a line keeps its points, colour, width and canvas;
// nothing is drawn. The line lives on a GameObject named after it, under its canvas.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public partial class VectorLine
    {
        public List<Vector2> points2;
        public float lineWidth;
        public Color color = Color.white;
        readonly GameObject m_gameObject;

        public VectorLine(string name, List<Vector2> points, float width, LineType lineType, Joins joins = Joins.None)
        {
            points2 = points;
            lineWidth = width;
            m_gameObject = new GameObject(name);
            m_gameObject.AddComponent<VectorObject2D>().vectorLine = this;
        }

        public RectTransform rectTransform { get { return (RectTransform)m_gameObject.transform; } }

        public void SetColor(Color c) { color = c; }

        public void SetCanvas(Canvas canvas) { m_gameObject.transform.SetParent(canvas.transform, false); }

        public void Draw() { }

        public static void Destroy(ref VectorLine line)
        {
            if (line != null)
            {
                Object.Destroy(line.m_gameObject);
                line = null;
            }
        }
    }
}
