/*
 * Layout and draw-order helpers: re-running the organizers below an object, lining up children in
 * a row or a column by the size of their renderers, and shifting the sorting orders below an object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALLAVEL.Utils.Unity
{
    public static class Algorithm
    {
        /// <summary>
        /// The deepest first, so each organizer lays out children that are already laid out.
        /// </summary>
        public static void UpdateChildrenOrganizers(GameObject go)
        {
            // This overload skips inactive objects, and it includes an organizer on go itself.
            BaseOrganizer[] organizers = go.GetComponentsInChildren<BaseOrganizer>();
            for (int i = organizers.Length - 1; i >= 0; i--)
            {
                organizers[i].UpdateOrganization();
            }
        }

        /// <summary>
        /// Shifts the sorting orders of all renderers below the object so the lowest becomes minOrder.
        /// </summary>
        public static void SetSortingOrderUpTo(GameObject go, int minOrder)
        {
            // Passing true includes renderers on inactive children, so hidden parts keep their
            // order relative to the rest when shown.
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
            // With no renderers, lowest would stay int.MaxValue and the delta would overflow, so
            // return early.
            if (renderers.Length == 0)
            {
                return;
            }

            int lowest = int.MaxValue;
            for (int i = 0; i < renderers.Length; i++)
            {
                lowest = Mathf.Min(lowest, renderers[i].sortingOrder);
            }

            // The gaps between orders are kept: orders 3, 5 and 8 with minOrder 10 give a delta of
            // 7 and become 10, 12 and 15.
            int delta = minOrder - lowest;
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingOrder += delta;
            }
        }

        public static void HorizontalOrganizer(Transform parent, float spacing = 0f, EOrganizerSort sort = EOrganizerSort.DIRECT)
        {
            Organize(parent, spacing, sort, 0, 1f);
        }

        public static void VerticalOrganizer(Transform parent, float spacing = 0f, EOrganizerSort sort = EOrganizerSort.DIRECT)
        {
            // Direction -1 runs the column down the y axis, so the first child ends up on top.
            Organize(parent, spacing, sort, 1, -1f);
        }

        /// <summary>
        /// axis: 0 = x, 1 = y; direction: 1 along the axis, -1 against it.
        /// </summary>
        private static void Organize(Transform parent, float spacing, EOrganizerSort sort, int axis, float direction)
        {
            List<Transform> children = ActiveChildren(parent, sort);
            // Bounds are in world units, so sizes are divided by the parent's scale on that axis
            // to give local units; a zero scale falls back to 1 to avoid dividing by zero.
            float scale = parent.lossyScale[axis] != 0f ? parent.lossyScale[axis] : 1f;

            float[] sizes = new float[children.Count];
            float[] offsets = new float[children.Count];
            float total = 0f;
            for (int i = 0; i < children.Count; i++)
            {
                float min;
                float max;
                Extent(children[i], axis, out min, out max);
                sizes[i] = (max - min) / scale;
                // This is the gap between the child's pivot and the centre of its bounds;
                // subtracting it below places the visual centre, not the pivot, so an off-centre
                // sprite still lines up.
                offsets[i] = ((min + max) / 2f - children[i].position[axis]) / scale;
                // Spacing goes only between children: three of size 1 with spacing 0.5 give a
                // total of 4.
                total += sizes[i] + (i > 0 ? spacing : 0f);
            }

            // The row is centred on the parent. With a total of 4 and direction 1, at starts at
            // -2, the children land at -1.5, 0 and 1.5, and at advances by 1.5 each time.
            float at = -direction * total / 2f;
            for (int i = 0; i < children.Count; i++)
            {
                Vector3 position = children[i].localPosition;
                position[axis] = at + direction * sizes[i] / 2f - offsets[i];
                children[i].localPosition = position;
                at += direction * (sizes[i] + spacing);
            }
        }

        private static List<Transform> ActiveChildren(Transform parent, EOrganizerSort sort)
        {
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                // A child switched off by its own flag takes no room in the row.
                if (child.gameObject.activeSelf)
                {
                    children.Add(child);
                }
            }
            if (sort == EOrganizerSort.INVERSE)
            {
                children.Reverse();
            }
            return children;
        }

        private static void Extent(Transform t, int axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                // Disabled renderers are skipped, so hidden parts don't widen the extent.
                if (!renderers[i].enabled)
                {
                    continue;
                }
                Bounds bounds = renderers[i].bounds;
                min = Mathf.Min(min, bounds.min[axis]);
                max = Mathf.Max(max, bounds.max[axis]);
            }
            // When no enabled renderer is found, min stays above max, and the child counts as a
            // point of zero size at its own position.
            if (min > max)
            {
                min = t.position[axis];
                max = min;
            }
        }
    }
}
