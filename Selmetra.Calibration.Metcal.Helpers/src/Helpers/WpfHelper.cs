/*
 * Searches a WPF visual tree depth-first for descendants of a requested type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public class WpfHelper
    {
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                // The search is lazy, and a null root yields nothing. Children are visited in
                // index order, and each match is yielded before its own descendants.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Recursion goes as deep as the visual tree, and each nested iterator passes
                    // its matches up.
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first match in that depth-first order, or null. It stops after the first
        /// match without walking the rest of the tree.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            foreach (childItem child in FindVisualChildren<childItem>(obj))
            {
                return child;
            }

            return null;
        }
    }
}
