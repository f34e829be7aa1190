using UnityEngine;

/// <summary>
/// A cell or direction on the grid, which lies in the x-z plane: y maps to the z axis.
/// </summary>
[System.Serializable]
public struct Coordinate {
    public float x;
    public float y;

    public Coordinate (float x, float y) {
        this.x = x;
        this.y = y;
    }

    public static readonly Coordinate Left = new Coordinate (-1, 0);
    public static readonly Coordinate Right = new Coordinate (1, 0);
    public static readonly Coordinate Up = new Coordinate (0, 1);
    public static readonly Coordinate Down = new Coordinate (0, -1);

    public Vector3 ToVector3 () {
        return new Vector3 (x, 0f, y);
    }

    public static bool operator == (Coordinate a, Coordinate b) {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator != (Coordinate a, Coordinate b) {
        return !(a == b);
    }

    public override bool Equals (object obj) {
        return obj is Coordinate && this == (Coordinate) obj;
    }

    public override int GetHashCode () {
        return x.GetHashCode () ^ (y.GetHashCode () << 2);
    }
}
