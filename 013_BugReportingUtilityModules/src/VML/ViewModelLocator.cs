/*
 * Hooks a view model onto a view when the AutoHookedUpViewModel attached property changes in XAML.
 * The change callback turns the view's full type name into a view model type name in the same
 * assembly, creates that type with its parameterless constructor, and sets it as the element's
 * DataContext. If the new view model can take a dispatcher, it is handed the element's Dispatcher
 * so it can reach the UI thread.
 */
using System;
using System.Globalization;
using System.Windows;

namespace BugReportingUtilityModules.VML
{
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoHookedUpViewModelProperty =
            DependencyProperty.RegisterAttached("AutoHookedUpViewModel",
                typeof(bool),
                typeof(ViewModelLocator),
                new PropertyMetadata(false, AutoHookedUpViewModelChanged));

        public static bool GetAutoHookedUpViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoHookedUpViewModelProperty);
        }

        public static void SetAutoHookedUpViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoHookedUpViewModelProperty, value);
        }

        private static void AutoHookedUpViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Type type = d.GetType();
            string typeName = type.FullName;
            // Example: a view type A.Views.ProblemReport becomes A.ViewModel.ProblemReport here,
            // and the suffix below makes it A.ViewModel.ProblemReportViewModel.
            typeName = typeName.Replace(".Views.", ".ViewModel.");
            string[] suffixArray =
            {
                "ViewModel"
            };
            foreach (string suffix in suffixArray)
            {
                string typeFullName = string.Format(CultureInfo.InvariantCulture, "{0}{1}, {2}", typeName, suffix,
                    type.Assembly.FullName);
                // If no type with that assembly-qualified name exists, Type.GetType returns null
                // and CreateInstance throws. The callback runs on any change of the property,
                // including a change to false.
                object dataContext = Activator.CreateInstance(Type.GetType(typeFullName));
                FrameworkElement element = (FrameworkElement)d;
                element.DataContext = dataContext;
                if (dataContext is ViewModel.IDispatcherSettable setter)
                {
                    setter.SetDispatcher(element.Dispatcher);
                }
                // Returning here means only the first suffix is ever tried, so the loop body runs
                // at most once.
                return;
            }
        }
    }
}
