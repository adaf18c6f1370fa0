/*
 * Declares two attached WPF properties of type CornerRadius that any element can carry and that
 * styles or templates can read back. Each property has a static registration field plus a static
 * Get/Set pair, which XAML uses when the attached syntax appears on an element.
 */
using System.Windows;

namespace PreUninstall.Attributes
{
    public class CommonAttribute
    {
        /// <summary>
        /// Inherits lets a value set on an ancestor reach descendants that set none of their own,
        /// and AffectsRender makes a change redraw the element.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached(
                "CornerRadius",
                typeof(CornerRadius),
                typeof(CommonAttribute),
                new FrameworkPropertyMetadata(
                    default(CornerRadius),
                    FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// The attribute only limits where designers offer the property; GetValue itself works on
        /// any DependencyObject.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Registered with the same options as CornerRadiusProperty but as a separate property, so
        /// one element can hold two independent radii.
        /// </summary>
        public static readonly DependencyProperty BtnCornerRadiusProperty =
            DependencyProperty.RegisterAttached(
                "BtnCornerRadius",
                typeof(CornerRadius),
                typeof(CommonAttribute),
                new FrameworkPropertyMetadata(
                    default(CornerRadius),
                    FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetBtnCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(BtnCornerRadiusProperty);
        }

        public static void SetBtnCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(BtnCornerRadiusProperty, value);
        }
    }
}
