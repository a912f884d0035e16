// Stand-in for Vectrosity (see README.md): a line keeps its points, colour, width and canvas;
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    // --- MapPanelItem (issue 8): a continuous line with welded joins, on a canvas ---
    public enum LineType
    {
        Continuous,
    }

    public enum Joins
    {
        Weld,
    }

    public class VectorLine
    {
        readonly GameObject m_gameObject;   // named after the line, under its canvas once set

        public VectorLine(string name, List<Vector2> points, float width, LineType lineType, Joins joins)
        {
            m_gameObject = new GameObject(name);
            points2 = points;
            lineWidth = width;
        }

        public string name { get { return m_gameObject.name; } }
        public List<Vector2> points2 { get; private set; }
        public float lineWidth { get; private set; }
        public Color color { get; private set; } = Color.white;
        public Canvas canvas { get; private set; }
        public RectTransform rectTransform { get { return (RectTransform)m_gameObject.transform; } }

        public void SetColor(Color color) { this.color = color; }

        public void SetCanvas(Canvas canvas)
        {
            this.canvas = canvas;
            m_gameObject.transform.SetParent(canvas.transform, false);
        }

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
    // --- end issue 8 ---
}
