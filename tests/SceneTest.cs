using UnityEngine;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts on a new world with the example's scene loaded.</summary>
public abstract class SceneTest {
    protected readonly Scene s;

    protected SceneTest () {
        Host.Reset ();
        GameController.LastScore = 0;
        s = new Scene ();
    }

    protected static void Run (float seconds, float frame = Program.Frame) {
        Program.Run (seconds, frame);
    }
}
