using System.Windows;
using System.Windows.Media;

namespace VisionControlLibrary.Controls.ROI.Helpers.Utils
{
    public static class TransformUtils
    {
        public static RotateTransform GetRotateTransform(AdornedElement element, bool setDefaultRotateTransform = false)
        {
            var transformGroup = element.RenderTransform as TransformGroup;
            RotateTransform rotateTransform = null;
            if (transformGroup != null)
            {
                foreach (var transform in transformGroup.Children)
                {
                    rotateTransform = transform as RotateTransform;
                    if (rotateTransform != null)
                        break;
                }
            }

            if (setDefaultRotateTransform && rotateTransform == null)
            {
                SetRotateTransform(element, getDefaultRotateTransform());
            }
            else
            {
                return rotateTransform;
            }
            return GetRotateTransform(element, false);
        }

        public static void SetRotateTransform(AdornedElement element, RotateTransform rotateTransform)
        {
            var transformGroup = element.RenderTransform as TransformGroup;
            if (transformGroup == null)
            {
                transformGroup = new TransformGroup();
                element.RenderTransform = transformGroup;
            }

            bool hasRotateTransform = false;
            foreach (var transform in transformGroup.Children)
            {
#if DEBUG
                if (transform is RotateTransform)
#else
                if (transform is RotateTransform)
#endif
                {
                    ((RotateTransform)transform).Angle = rotateTransform.Angle;
                    hasRotateTransform = true;
                    break;
                }
            }

            if (!hasRotateTransform)
                transformGroup.Children.Add(rotateTransform);
        }

        private static RotateTransform getDefaultRotateTransform()
        {
            return new RotateTransform(0.0);
        }
    }
}
