/*
 * Pools particle systems for the cross-shaped bomb blast. An explosion draws four systems, places
 * them at the blast point under the given parent, and starts a coroutine for each direction. Each
 * coroutine steps its system outward and replays it at every step, then returns it to the queue
 * once the next step would leave the ±2 local area. The static calls reach the pool through the
 * instance set in Awake, so that must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CrossBombWavePool : MonoBehaviour {
    public static CrossBombWavePool instance;
    [SerializeField] private ParticleSystem source = null;
    private Queue<ParticleSystem> pool = new Queue<ParticleSystem>();
    [SerializeField] private float movementMaxDuration = .5f;

    private void Awake() {
        instance = this;
        // The template is kept inactive; clones are switched on in GetParticles.
        source.gameObject.SetActive (false);
    }

    public static ParticleSystem GetParticles () {
        ParticleSystem particleSystem = null;
        if (instance.pool.Count > 0) {
            particleSystem = instance.pool.Dequeue ();
        } else {
            particleSystem = Instantiate (instance.source);
        }
        particleSystem.gameObject.SetActive (true);

        return particleSystem;
    }

    public static void RecycleParticles (ParticleSystem particleSystem) {
        particleSystem.Stop ();
        instance.pool.Enqueue (particleSystem);
    }

    public static void CrossBombExpode (Vector3 position, Transform parent) {
        var coordinates = new Coordinate[] {
            Coordinate.Left,
            Coordinate.Right,
            Coordinate.Up,
            Coordinate.Down
        };

        for (int i = 0 ; i < coordinates.Length ; i++) {
            var particleSystem = GetParticles ();
            particleSystem.transform.parent = parent;
            particleSystem.transform.position = position;
            particleSystem.Play ();
            instance.StartCoroutine (instance.WaveMove (particleSystem, particleSystem.transform.localPosition, coordinates[i]));
        }
    }

    private IEnumerator WaveMove (ParticleSystem particleSystem, Vector3 start, Coordinate dir) {
        // The step interval splits the maximum movement time by the board size; for example, 0.5
        // with a size of 5 gives 0.1 seconds per step.
        var frequency = movementMaxDuration / GameController.instance.gameSize;
        int step = 0;
        var nextPos = start;
        do {
            particleSystem.transform.localPosition = nextPos;
            step++;
            nextPos = start + (step * dir.ToVector3 ());

            particleSystem.Play ();
            yield return new WaitForSeconds (frequency);

        } while (Mathf.Max(Mathf.Abs (nextPos.x), Mathf.Abs (nextPos.z)) <= 2f);
        RecycleParticles (particleSystem);
    }
}
