using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ixbenix.Helper
{
    public static class LinqUpdates
    {
        /// <summary>
        /// Runs the action on every item, for example to set one property on each line.
        /// </summary>
        public static void Update<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Finds the open window of type T; false, and a null window, when none is open.
        /// </summary>
        public static bool IsWindowOpen<T>(out T window) where T : Window
        {
            window = Application.Current.Windows.OfType<T>().FirstOrDefault();
            return window != null;
        }
    }
}
