/*
 * Unity Transform helpers for hierarchies: destroying direct children, setting a layer on a whole
 * subtree, and collecting or searching every descendant. FindChildRecursively builds the full
 * descendant list first, then takes the first name match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BlogModule
{
    public static class TransformExtension
    {
        public static string MOTD() => "Baal Post!";

        public static void DestroyChildren(this Transform transform)
        {
            for (int c = 0; c < transform.childCount; c++)
            {
                // Destroy is deferred until the end of the frame, so childCount and the indices
                // stay stable while looping.
                GameObject.Destroy(transform.GetChild(c).gameObject);
            }
        }

        public static void SetLayerRecursively(this Transform transform, LayerMask mask)
        {
            // Converts a single-bit mask into its layer index, e.g. value 256 gives log2 = 8.
            transform.gameObject.layer = (int)Mathf.Log(mask.value, 2);
            foreach (Transform t in transform)
            {
                t.SetLayerRecursively(mask);
            }
        }

        public static List<GameObject> GetAllChildsRecursively(this Transform transform)
        {
            List<GameObject> allchild = new List<GameObject>();
            foreach (Transform t in transform)
            {
                // Each child's descendants are added before the child itself, and the root
                // transform is never included.
                allchild.AddRange(t.GetAllChildsRecursively());
                allchild.Add(t.gameObject);
            }
            return allchild;
        }

        public static GameObject FindChildRecursively(this Transform transform, string name)
        {
            // Returns null when no descendant has that name; with duplicate names, the
            // deepest-first list order decides which match is returned.
            return transform.GetAllChildsRecursively().FirstOrDefault(o => o.name == name);
        }

        public static void ResetTransformation(this Transform transform)
        {
            // Position is reset in world space, while rotation and scale are reset locally.
            transform.position = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
