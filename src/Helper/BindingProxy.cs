/*
 * Holds any object in the Data dependency property. Deriving from Freezable lets an instance
 * placed in resources take bindings and pass the value on to elements.
 */
using System.Windows;

namespace Ixbenix.Helper
{
    public class BindingProxy : Freezable
    {
        // Dependency property for binding
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        /// <summary>
        /// Freezable needs this to create copies of the proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
