using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows
{
    /// <summary>
    /// Visual tree look-ups: the nearest ancestor of a type and all descendants of a type.
    /// </summary>
    public static class DependencyObjectExtension
    {
        /// <summary>
        /// The nearest ancestor of type T (the element itself excluded), or null. Elements that
        /// are not visuals (content elements) continue through their logical parent.
        /// </summary>
        public static T GetParent<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = getParentObject(element);
            while (parent != null)
            {
                var typed = parent as T;
                if (typed != null)
                {
                    return typed;
                }
                parent = getParentObject(parent);
            }
            return null;
        }

        /// <summary>
        /// All visual descendants of type T, depth first, parents before their children.
        /// </summary>
        public static IEnumerable<T> GetChildObjects<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                yield break;
            }
            var count = element is Visual || element is Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(element) : 0;
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                var typed = child as T;
                if (typed != null)
                {
                    yield return typed;
                }
                foreach (var descendant in child.GetChildObjects<T>())
                {
                    yield return descendant;
                }
            }
        }

        private static DependencyObject getParentObject(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }
            if (element is Visual || element is Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
