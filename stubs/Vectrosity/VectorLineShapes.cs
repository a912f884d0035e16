// Stand-in for Vectrosity (see README.md): shapes made of discrete segments, two points each;
// curves take as many segments as the points list has room for (half its capacity).
using System;
using UnityEngine;

namespace Vectrosity
{
    public partial class VectorLine
    {
        //MakeText 的文字
        public string text;

        public void MakeRect(Vector2 bottomLeft, Vector2 topRight)
        {
            Vector2 br = new Vector2(topRight.x, bottomLeft.y), tl = new Vector2(bottomLeft.x, topRight.y);
            points2.Clear();
            points2.AddRange(new[] { bottomLeft, br, br, topRight, topRight, tl, tl, bottomLeft });
        }

        public void MakeCircle(Vector2 origin, float radius) { MakeArc(origin, radius, radius, 0, 360); }

        public void MakeEllipse(Vector2 origin, float xRadius, float yRadius) { MakeArc(origin, xRadius, yRadius, 0, 360); }

        public void MakeArc(Vector2 origin, float xRadius, float yRadius, float startDegrees, float endDegrees)
        {
            int segments = Math.Max(points2.Capacity / 2, 1);
            points2.Clear();
            for (int i = 0; i < 2 * segments; i++)
            {
                double a = (startDegrees + (endDegrees - startDegrees) * ((i + 1) / 2) / segments) * Math.PI / 180;
                points2.Add(origin + new Vector2((float)Math.Cos(a) * xRadius, (float)Math.Sin(a) * yRadius));
            }
        }

        public void MakeText(string text, Vector2 position, float size)
        {
            this.text = text;
            points2.Clear();
            points2.Add(position);
        }
    }
}
