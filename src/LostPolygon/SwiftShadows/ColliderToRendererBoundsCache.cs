/*
 * Caches the Renderer bounds found on a collider's GameObject, keyed by collider, so GetComponent
 * and renderer.bounds are read once per collider until Clear empties the cache.
 */
using System.Collections.Generic;
using LostPolygon.SwiftShadows.Internal;
using UnityEngine;

namespace LostPolygon.SwiftShadows {
    public class ColliderToRendererBoundsCache {
        private readonly ColliderEqualityComparer _colliderEqualityComparer = new ColliderEqualityComparer();
        private readonly ExposedDictionary<Collider, Bounds> _map;

        public ColliderToRendererBoundsCache() {
            _map = new ExposedDictionary<Collider, Bounds>(_colliderEqualityComparer);
        }

        /// <summary>
        /// Returns true with cached or freshly read bounds. Returns false when no Renderer is
        /// found; that miss is not stored, so the next call repeats GetComponent.
        /// </summary>
        public bool GetRendererBoundsFromCollider(Collider collider, out Bounds bounds) {
            if (!_map.TryGetValue(collider, out bounds)) {
                Renderer renderer = collider.GetComponent<Renderer>();
                if (renderer == null) {
                    return false;
                }

                // Bounds is a struct, so the stored copy does not follow later renderer moves
                // until Clear.
                bounds = renderer.bounds;
                _map.Add(collider, bounds);
            }

            return true;
        }

        public void Clear() {
            _map.Clear();
        }

        private sealed class ColliderEqualityComparer : IEqualityComparer<Collider> {
            public bool Equals(Collider x, Collider y) {
                // Keys match by Unity instance ID.
                return x.GetInstanceID() == y.GetInstanceID();
            }

            public int GetHashCode(Collider obj) {
                return 0;
            }
        }
    }
}
