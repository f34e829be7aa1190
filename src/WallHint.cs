/*
 * Flashes wall sprites on the four sides. A direction picks one wall, or all four flash together.
 * Each flash is a coroutine that raises the wall's y scale and shifts its colour from black toward
 * wallColor along alphaCurve over duration seconds, then makes the wall fully transparent. Awake
 * hides every wall by zeroing its alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallHint : MonoBehaviour {
    [Header ("0-Up,1-Down,2-Left,3-Right")]
    [SerializeField] private SpriteRenderer[] walls = null;
    [SerializeField] private AnimationCurve alphaCurve = null;
    [SerializeField] private Vector3 scale;
    [SerializeField] private float duration = 1f;
    [SerializeField] private Color wallColor = Color.grey;
    /// <summary>
    /// Values index walls, and Count (4) bounds FadeAllWall's loop, so walls needs at least four
    /// entries in this order.
    /// </summary>
    enum Face {
        Up = 0,
        Down,
        Left,
        Right,
        Count
    }

    private void Awake() {
        for (int i = 0 ; i < walls.Length ; i++ ) {
            var color = walls[i].color;
            color.a = 0f;
            walls[i].color = color;
        }
    }

    public void FadeWall (Coordinate dir) {
        Face face;
        if (GetFaceByCoordinateVect (dir, out face)) {
            var wall = walls[(int) face];
            StartCoroutine (Fade (wall));
        }
    }

    /// <summary>
    /// Only the four named directions match; any other coordinate returns false, and FadeWall then
    /// does nothing.
    /// </summary>
    private bool GetFaceByCoordinateVect (Coordinate dir, out Face result) {
        result = Face.Up;
        if (dir == Coordinate.Up) {
            result = Face.Up;
        } else if (dir == Coordinate.Down) {
            result = Face.Down;
        } else if (dir == Coordinate.Left) {
            result = Face.Left;
        } else if (dir == Coordinate.Right) {
            result = Face.Right;
        } else {
            return false;
        }
        return true;
    }

    private IEnumerator Fade (SpriteRenderer wall) {
        var v = 1f / duration;
        float progress = 0f;
        while (progress < 1f) {
            progress += Time.deltaTime * v;
            float value = alphaCurve.Evaluate (progress);
            // At a curve value of 0 the wall is opaque black with zero height; at 1 it has
            // wallColor and full height.
            wall.color = Color.Lerp (Color.black, wallColor, value);
            wall.transform.localScale = new Vector3 (scale.x, scale.y* value, scale.z);
            yield return null;
        }
        // Cleared on finishing, which hides the wall until the next flash.
        wall.color = Color.clear;
    }

    /// <summary>
    /// Each call starts new coroutines, so a repeated call animates a wall from two coroutines at
    /// once.
    /// </summary>
    public void FadeAllWall () {
        for (int i = 0 ; i < (int) Face.Count ; i++) {
            StartCoroutine (Fade (walls[i]));
        }
    }
}
