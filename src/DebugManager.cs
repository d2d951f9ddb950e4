/*
 * Keeps a list of transform pairs and draws each one as a gizmo line on every OnDrawGizmos,
 * reading positions each time so lines follow moving objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugManager : MonoBehaviour {
    /// <summary>
    /// Distance and Middle are computed on each read from the current positions.
    /// </summary>
    public class Pair
    {
        public Transform From;
        public Transform To;

        public Pair(Transform from, Transform to) {
            From = from;
            To = to;
        }

        public float Distance { get { return Vector3.Distance(From.position, To.position); } }
        public Vector3 Middle { get { return (To.position + From.position) * 0.5f; } }
    }

    private void Start() {
        pairs = new List<Pair>();
    }

    /// <summary>
    /// An existing identical pair is ignored; pairs are directional, so (a, b) and (b, a) are
    /// stored separately.
    /// </summary>
    public void AddLine(Transform from, Transform to) {
        foreach(var pair in pairs) {
            if (pair.From == from && pair.To == to) {
                return;
            }
        }

        pairs.Add(new Pair(from, to));
    }

    /// <summary>
    /// Removes only the first match and does nothing when no pair matches.
    /// </summary>
    public void RemoveLine(Transform from, Transform to) {
        int index = -1;
        for(int i = 0; i < pairs.Count; ++i) {
            if (pairs[i].From == from && pairs[i].To == to) {
                index = i;
                break;
            }
        }

        if (index >= 0) {
            pairs.RemoveAt(index);
        }
    }

    private void DrawLineAll() {
        foreach (var pair in pairs) {
            Gizmos.DrawLine(pair.From.position, pair.To.position);
        }
    }

    private void OnDrawGizmos() {
        DrawLineAll();
    }

    private List<Pair> pairs;
}
