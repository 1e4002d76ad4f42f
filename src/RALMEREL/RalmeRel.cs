using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace RALMEREL
{
    /// <summary>
    /// Builds the scene's parts. Design values are doubled, and X and Z negated, as
    /// RalmeRelModel.Load does.
    /// </summary>
    public class RalmeRel
    {
        /// <summary>
        /// The anchor's three comma-separated numbers as they are; callers double and negate them.
        /// </summary>
        public Vector3 LocalPostion(string anchor)
        {
            string[] values = anchor.Split(',');
            return new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture),
                               float.Parse(values[1], CultureInfo.InvariantCulture),
                               float.Parse(values[2], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The axis of the parent part, or of the cabinet where the parent is one.
        /// </summary>
        public string ParentAxis(GameObject parent)
        {
            Children_Data part = parent.GetComponent<Children_Data>();
            return part ? part.axis : parent.GetComponent<GG_Model_Data>().axis;
        }

        /// <summary>
        /// The smallest of width, height and depth, times scale: the plank thickness.
        /// </summary>
        public float GetMin(Children part, int scale)
        {
            return Math.Min(part.width, Math.Min(part.height, part.depth)) * scale;
        }

        public GameObject AddEmptyGameObject(string name)
        {
            return new GameObject(name);
        }

        /// <summary>
        /// Gives the node the part's data and puts it under parent at the converted anchor,
        /// unrotated.
        /// </summary>
        public void SetParent(Children part, GameObject node, GameObject parent)
        {
            node.AddComponent<Children_Data>().setData(part);
            node.transform.parent = parent.transform;
            Vector3 anchor = LocalPostion(part.anchor);
            node.transform.localPosition = new Vector3(-anchor.x * 2, anchor.y * 2, -anchor.z * 2);
            node.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// A box over x from -2·width to 0, y from 0 to 2·height and z from -2·depth to 0.
        /// </summary>
        public GameObject BoxGeometry(Children part, GameObject parent)
        {
            float width = -part.width * 2;
            float height = part.height * 2;
            List<Vector2> outline = new List<Vector2>
            {
                new Vector2(width, 0), new Vector2(0, 0), new Vector2(0, height), new Vector2(width, height)
            };
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            Extrude(outline, -part.depth * 2, 0, vertices, triangles);
            return Geometry(part, parent, vertices, triangles);
        }

        /// <summary>
        /// The part's lastCurve outline, and each of its extras, extruded from z = 0 to the plank
        /// thickness. PartAdjustment.LastCurve then turns and places it.
        /// </summary>
        public GameObject CurveGeometry(Children part, GameObject parent)
        {
            List<List<CurveData>> curves = new List<List<CurveData>> { part.lastCurve.vertex };
            curves.AddRange(part.lastCurve.extras);
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            foreach (List<CurveData> curve in curves)
            {
                Extrude(Outline(curve), 0, GetMin(part, 2), vertices, triangles);
            }
            return Geometry(part, parent, vertices, triangles);
        }

        GameObject Geometry(Children part, GameObject parent, List<Vector3> vertices, List<int> triangles)
        {
            GameObject node = new GameObject(part.partName);
            SetParent(part, node, parent);
            node.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
            node.AddComponent<MeshRenderer>();
            node.AddComponent<BoxCollider>();
            return node;
        }

        /// <summary>
        /// A closed outline in which each point's b is the bulge of the arc to the next point (tan of a
        /// quarter of its angle, counterclockwise when positive; 0 is a straight edge). Arcs are split
        /// into chords of at most 15°, then every point is doubled and X negated.
        /// </summary>
        List<Vector2> Outline(List<CurveData> curve)
        {
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < curve.Count; i++)
            {
                CurveData from = curve[i];
                CurveData to = curve[(i + 1) % curve.Count];
                points.Add(new Vector2(-from.x * 2, from.y * 2));
                if (from.b == 0)
                {
                    continue;
                }
                double angle = 4 * Math.Atan(from.b);
                double centre = (1 - from.b * from.b) / (4 * from.b);
                double centreX = (from.x + to.x) / 2.0 - (to.y - from.y) * centre;
                double centreY = (from.y + to.y) / 2.0 + (to.x - from.x) * centre;
                double radius = Math.Sqrt((from.x - centreX) * (from.x - centreX) + (from.y - centreY) * (from.y - centreY));
                double start = Math.Atan2(from.y - centreY, from.x - centreX);
                int chords = (int)Math.Ceiling(Math.Abs(angle) / (Math.PI / 12));
                for (int k = 1; k < chords; k++)
                {
                    double turn = start + angle * k / chords;
                    points.Add(new Vector2((float)(-(centreX + radius * Math.Cos(turn)) * 2), (float)((centreY + radius * Math.Sin(turn)) * 2)));
                }
            }
            return points;
        }

        /// <summary>
        /// Adds the outline's faces at back and front, and a wall of four vertices for each edge.
        /// </summary>
        void Extrude(List<Vector2> outline, float back, float front, List<Vector3> vertices, List<int> triangles)
        {
            List<int> face = Triangulate(outline);
            foreach (float z in new[] { back, front })
            {
                int first = vertices.Count;
                foreach (Vector2 point in outline)
                {
                    vertices.Add(new Vector3(point.x, point.y, z));
                }
                face.ForEach(index => triangles.Add(first + index));
            }
            for (int i = 0; i < outline.Count; i++)
            {
                Vector2 a = outline[i];
                Vector2 b = outline[(i + 1) % outline.Count];
                int first = vertices.Count;
                vertices.Add(new Vector3(a.x, a.y, back));
                vertices.Add(new Vector3(b.x, b.y, back));
                vertices.Add(new Vector3(b.x, b.y, front));
                vertices.Add(new Vector3(a.x, a.y, front));
                triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
            }
        }

        /// <summary>
        /// Ear clipping, so a concave outline is filled too.
        /// </summary>
        List<int> Triangulate(List<Vector2> outline)
        {
            List<int> left = new List<int>();
            double area = 0;
            for (int i = 0; i < outline.Count; i++)
            {
                left.Add(i);
                area += Cross(new Vector2(0, 0), outline[i], outline[(i + 1) % outline.Count]);
            }
            List<int> triangles = new List<int>();
            while (left.Count >= 3)
            {
                int ear = 0;
                while (ear < left.Count && !IsEar(outline, left, ear, Math.Sign(area)))
                {
                    ear++;
                }
                // An outline with no ear left (only straight or repeated points) is clipped anyway.
                ear %= left.Count;
                triangles.Add(left[(ear + left.Count - 1) % left.Count]);
                triangles.Add(left[ear]);
                triangles.Add(left[(ear + 1) % left.Count]);
                left.RemoveAt(ear);
            }
            return triangles;
        }

        bool IsEar(List<Vector2> outline, List<int> left, int ear, int turn)
        {
            int[] corners = { left[(ear + left.Count - 1) % left.Count], left[ear], left[(ear + 1) % left.Count] };
            Vector2 a = outline[corners[0]];
            Vector2 b = outline[corners[1]];
            Vector2 c = outline[corners[2]];
            if (Cross(a, b, c) * turn <= 0)
            {
                return false;
            }
            // No other point may lie inside the ear or on its edges.
            foreach (int i in left.Except(corners))
            {
                Vector2 p = outline[i];
                if (Cross(a, b, p) * turn >= 0 && Cross(b, c, p) * turn >= 0 && Cross(c, a, p) * turn >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        double Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (double)(a.x - o.x) * (b.y - o.y) - (double)(a.y - o.y) * (b.x - o.x);
        }
    }
}
