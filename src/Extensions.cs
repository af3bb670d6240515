/*
 * Value helpers for Vector3, Color and tk2dTextMesh text; the vector and colour ones build a new
 * struct and leave the receiver as it was.
 */
using UnityEngine;

/// <summary>
/// s* return the vector with those components replaced, p* with the values added to them.
/// </summary>
public static class Extensions
{
    public static Vector3 sX(this Vector3 v, float x)
    {
        return new Vector3(x, v.y, v.z);
    }

    public static Vector3 sY(this Vector3 v, float y)
    {
        return new Vector3(v.x, y, v.z);
    }

    /// <summary>
    /// z defaults to 0, so v.sZ() flattens a position onto the z = 0 plane: (1, 2, 5) becomes (1,
    /// 2, 0).
    /// </summary>
    public static Vector3 sZ(this Vector3 v, float z = 0f)
    {
        return new Vector3(v.x, v.y, z);
    }

    public static Vector3 sXY(this Vector3 v, float x, float y)
    {
        return new Vector3(x, y, v.z);
    }

    public static Vector3 sXZ(this Vector3 v, float x, float z)
    {
        return new Vector3(x, v.y, z);
    }

    public static Vector3 sYZ(this Vector3 v, float y, float z)
    {
        return new Vector3(v.x, y, z);
    }

    /// <summary>
    /// The receiver's components are all replaced, so this is the same as new Vector3(x, y, z).
    /// </summary>
    public static Vector3 sXYZ(this Vector3 v, float x, float y, float z)
    {
        return new Vector3(x, y, z);
    }

    public static Vector3 pX(this Vector3 v, float x)
    {
        return new Vector3(v.x + x, v.y, v.z);
    }

    public static Vector3 pY(this Vector3 v, float y)
    {
        return new Vector3(v.x, v.y + y, v.z);
    }

    public static Vector3 pZ(this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, v.z + z);
    }

    /// <summary>
    /// Adds per component: (1, 2, 3).pXYZ(1, 0, -3) gives (2, 2, 0).
    /// </summary>
    public static Vector3 pXYZ(this Vector3 v, float x, float y, float z)
    {
        return new Vector3(v.x + x, v.y + y, v.z + z);
    }

    public static Color sA(this Color c, float a)
    {
        return new Color(c.r, c.g, c.b, a);
    }

    public static void SetText(this tk2dTextMesh mesh, string text)
    {
        mesh.text = text;
    }
}
