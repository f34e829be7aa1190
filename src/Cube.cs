/*
 * Gives a board object its grid coordinate.
 */
using UnityEngine;

public class Cube : MonoBehaviour {
    public Coordinate coordinate;
}
