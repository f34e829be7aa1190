/*
 * Plays pooled distortion effects. Play starts a coroutine on the single instance, which takes a
 * Distortion from the queue or clones the prefab under this object. The coroutine moves the effect
 * to the position, waits for its explode animation, then packs it and queues it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DistortionManager : MonoBehaviour {
    private static DistortionManager instance;
    [SerializeField] private Distortion prefab = null;

    private void Awake() {
        instance = this;
        // The scene prefab stays hidden; Init activates each copy as it is handed out.
        prefab.gameObject.SetActive (false);
    }

    /// <summary>
    /// Static, so the queue is shared; it only holds packed, inactive distortions.
    /// </summary>
    private static Queue<Distortion> distortionPool = new Queue<Distortion> ();

    public static Coroutine Play (Vector3 position) {
        return instance.StartCoroutine (instance.DistortionTracker (position));
    }

    private IEnumerator DistortionTracker (Vector3 position) {
        Distortion distortion = GetDistortion ();
        distortion.transform.position = position;
        yield return distortion.PlayExplode ();
        Push (distortion);
    }

    private static Distortion GetDistortion () {
        Distortion result;
        if (distortionPool.Count > 0) {
            result = distortionPool.Dequeue ();
        } else {
            result = CreateNew ();
        }
        result.Init ();
        return result;
    }

    private static Distortion CreateNew () {
        return Instantiate (instance.prefab, instance.transform);
    }

    private static void Push (Distortion distortion) {
        distortion.Pack ();
        distortionPool.Enqueue (distortion);
    }
}
