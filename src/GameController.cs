using UnityEngine;

public class GameController : MonoBehaviour {
    public static GameController instance;
    public static Camera mainCamera;
    /// <summary>
    /// The last round's score, 0 until a round is played.
    /// </summary>
    public static int LastScore;
    /// <summary>
    /// The grid's side, in cells.
    /// </summary>
    public int gameSize = 5;
    [SerializeField] private Camera sceneCamera = null;

    private void Awake() {
        instance = this;
        mainCamera = sceneCamera;
    }
}
