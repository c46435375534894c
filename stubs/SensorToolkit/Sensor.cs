// Stand-in for SensorToolkit's Sensor: a pulse finds the objects with an enabled 2D collider, on the
// detected layers, within range of this object (not this object itself), nearest first.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SensorToolkit
{
    public class Sensor : MonoBehaviour
    {
        public float SensorRange = 10;
        public LayerMask DetectsOnLayers = ~0;
        List<GameObject> detected = new List<GameObject>();

        public void Pulse()
        {
            Vector2 at = transform.position;
            detected = FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && c.gameObject != gameObject && (DetectsOnLayers & 1 << c.gameObject.layer) != 0)
                .Select(c => c.gameObject).Distinct()
                .Where(g => Vector2.Distance(at, g.transform.position) <= SensorRange)
                .OrderBy(g => Vector2.Distance(at, g.transform.position)).ToList();
        }

        public GameObject GetNearest() => detected.FirstOrDefault(g => g != null);
        public GameObject GetNearestByTag(string tag) => detected.FirstOrDefault(g => g != null && g.tag == tag);
    }
}
