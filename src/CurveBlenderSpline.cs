/*
 * Bends copies of a straight rail mesh along a cubic Bézier spline whose control points are this
 * object's children. Awake reads the points first, then builds Count copies. For each vertex it
 * maps z to a curve parameter, places the vertex at that curve point, and turns the vertex's x
 * offset to follow the curve's heading. GetPoint and GetDirection share one segment lookup: points
 * form groups of four in which neighbouring segments share an end point (3n+1 points).
 */
using UnityEngine;

public class CurveBlenderSpline : MonoBehaviour
{
    public Transform Rail;
    Mesh mesh;

    public int Count = 1;
    public float Size = 100;

    /// <summary>
    /// t in [0,1] spans the whole curve. Example: 7 points give (7-1)/3 = 2 segments. t = 0.75
    /// becomes 1.5, so i = 1 and local t = 0.5, then i = 3, which uses points 3 to 6. Any t of 1 or
    /// more is clamped to the end of the last segment. The segment count uses integer division.
    /// </summary>
    public Vector3 GetPoint(Vector3[] points, float t)
    {

        int i;
        if (t >= 1f)
        {
            t = 1f;
            i = points.Length - 4;
        }
        else
        {
            t *= ((points.Length - 1) / 3);
            i = (int)t;
            t -= i;
            i *= 3;
        }
        float oneMinusT = 1f - t;
        return transform.TransformPoint(oneMinusT * oneMinusT * oneMinusT * points[i] + 3f * oneMinusT * oneMinusT * t * points[i + 1] + 3f * oneMinusT * t * t * points[i + 2] + t * t * t * points[i + 3]);
    }

    /// <summary>
    /// Uses the derivative of the same cubic. Subtracting transform.position after TransformPoint
    /// leaves only rotation and scale applied, and normalizing gives a unit tangent.
    /// </summary>
    public Vector3 GetDirection(Vector3[] points, float t)
    {
        int i;
        if (t >= 1f)
        {
            t = 1f;
            i = points.Length - 4;
        }
        else
        {
            t *= ((points.Length - 1) / 3);
            i = (int)t;
            t -= i;
            i *= 3;
        }
        float oneMinusT = 1f - t;
        return (transform.TransformPoint(
            3f * oneMinusT * oneMinusT * (points[i + 1] - points[i])
            + 6f * oneMinusT * t * (points[i + 2] - points[i + 1])
            + 3f * t * t * (points[i + 3] - points[i + 2])) - transform.position).normalized;
    }

    Vector3 GP;
    Vector3 GD;
    float angle;
    float x;
    private Vector3 pos;

    void Awake()
    {
        // No rail prefab assigned means nothing is built.
        if (Rail == null)
            return;
        int length = transform.childCount;
        Vector3[] points = new Vector3[length];
        for (int i = 0; i < length; i++)
            points[i] = transform.GetChild(i).gameObject.transform.position;

        for (int i = 0; i < Count; i++)
        {
            Transform railCopy = Instantiate(Rail);
            // Reading .mesh gives this instance its own mesh copy, so editing vertices does not
            // change the prefab's shared mesh.
            mesh = railCopy.GetComponent<MeshFilter>().mesh;
            Vector3[] v = mesh.vertices;
            for (int j = 0; j < v.Length; j++)
            {
                // Example: Count = 2, Size = 100, copy i = 1, vertex z = 50 gives (50+100)/2/100 =
                // 0.75. Each copy covers 1/Count of the curve when the rail mesh spans z 0 to
                // Size.
                v[j].z = (v[j].z + Size * i) / Count / Size;
                GP = GetPoint(points, v[j].z) - transform.position;
                GD = GetDirection(points, v[j].z);
                // Vector3.Angle is unsigned (0 to 180). The side of transform.right that the
                // tangent falls on gives the angle its sign.
                if (Vector3.Angle(transform.right, GD) < 90)
                {
                    angle = -Vector3.Angle(transform.forward, GD);
                }
                else
                {
                    angle = Vector3.Angle(transform.forward, GD);
                }
                angle = angle * Mathf.Deg2Rad;
                x = v[j].x;
                // The x offset is turned in the horizontal plane. The old z is dropped because
                // position along the curve now comes from GP.
                v[j].x = x * Mathf.Cos(angle);
                v[j].z = x * Mathf.Sin(angle);
                v[j] += GP;
            }
            mesh.vertices = v;
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            railCopy.transform.parent = transform;
        }
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(10, 20, 200, 20), "");
    }
}
