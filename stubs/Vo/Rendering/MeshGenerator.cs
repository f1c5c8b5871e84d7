// Stand-in for the maker's framework Vo (not published): MeshGenerator (global namespace), builds the mesh of a
// flat polygon from its outline (local points): the outline's points are the vertices and ear clipping gives the
// triangles (clockwise, Unity's front face). The mesh goes to the object's MeshFilter and the material to its
// MeshRenderer (both added when missing).
using System.Collections.Generic;
using UnityEngine;

public class MeshGenerator : MonoBehaviour
{
    public List<Vector2> outline = new List<Vector2>();
    public Material material;
    public RenderOrder renderOrder = new RenderOrder();

    private MeshRenderer cachedRenderer;

    public MeshRenderer meshRenderer
    {
        get
        {
            if (cachedRenderer == null)
            {
                cachedRenderer = GetComponent<MeshRenderer>();
            }
            return cachedRenderer;
        }
    }

    public void Generate()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        if (meshRenderer == null)
        {
            cachedRenderer = gameObject.AddComponent<MeshRenderer>();
        }

        List<Vector2> points = outline ?? new List<Vector2>();
        Vector3[] vertices = new Vector3[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            vertices[i] = points[i];
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = Triangulate(points);
        filter.sharedMesh = mesh;

        if (material != null)
        {
            meshRenderer.sharedMaterial = material;
        }
    }

    // Ear clipping of a simple polygon; what is left when no ear is found (a self-touching outline) is fanned.
    private static int[] Triangulate(List<Vector2> points)
    {
        List<int> triangles = new List<int>();
        if (points.Count < 3)
        {
            return triangles.ToArray();
        }

        float twiceArea = 0f;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 a = points[i];
            Vector2 b = points[(i + 1) % points.Count];
            twiceArea += a.x * b.y - b.x * a.y;
        }
        float winding = twiceArea >= 0f ? 1f : -1f;

        List<int> remaining = new List<int>();
        for (int i = 0; i < points.Count; i++)
        {
            remaining.Add(i);
        }

        while (remaining.Count > 3)
        {
            bool clipped = false;
            for (int i = 0; i < remaining.Count; i++)
            {
                int prev = remaining[(i + remaining.Count - 1) % remaining.Count];
                int cur = remaining[i];
                int next = remaining[(i + 1) % remaining.Count];
                if (IsEar(points, remaining, prev, cur, next, winding))
                {
                    AddTriangle(triangles, prev, cur, next, winding);
                    remaining.RemoveAt(i);
                    clipped = true;
                    break;
                }
            }
            if (!clipped)
            {
                break;
            }
        }

        for (int i = 1; i + 1 < remaining.Count; i++)
        {
            AddTriangle(triangles, remaining[0], remaining[i], remaining[i + 1], winding);
        }
        return triangles.ToArray();
    }

    private static bool IsEar(List<Vector2> points, List<int> remaining, int prev, int cur, int next, float winding)
    {
        Vector2 a = points[prev];
        Vector2 b = points[cur];
        Vector2 c = points[next];
        if (Cross(a, b, c) * winding <= 0f)
        {
            return false;
        }
        foreach (int index in remaining)
        {
            if (index == prev || index == cur || index == next)
            {
                continue;
            }
            Vector2 p = points[index];
            if (Cross(a, b, p) * winding >= 0f && Cross(b, c, p) * winding >= 0f && Cross(c, a, p) * winding >= 0f)
            {
                return false;
            }
        }
        return true;
    }

    private static float Cross(Vector2 a, Vector2 b, Vector2 c)
    {
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
    }

    // Adds the triangle clockwise in the xy plane.
    private static void AddTriangle(List<int> triangles, int a, int b, int c, float winding)
    {
        triangles.Add(a);
        if (winding > 0f)
        {
            triangles.Add(c);
            triangles.Add(b);
        }
        else
        {
            triangles.Add(b);
            triangles.Add(c);
        }
    }
}
