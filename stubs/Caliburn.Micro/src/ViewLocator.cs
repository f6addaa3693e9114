// Stands in for Caliburn.Micro's ViewLocator, ViewModelBinder and the XAML attached property View.Model.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]

namespace Caliburn.Micro
{
    public static class ViewLocator
    {
        /// <summary>
        /// Finds the view of a view model by name: "ViewModel" becomes "View" (namespace and class),
        /// and a class ending in "Screen"/"Model" is tried with "View" too. Searched in the model's
        /// assembly, then in AssemblySource.Instance.
        /// </summary>
        public static Type LocateTypeForModelType(Type modelType)
        {
            var name = modelType.FullName ?? modelType.Name;
            var candidates = new[]
            {
                name.Replace("ViewModels", "Views").Replace("ViewModel", "View"),
                name.Replace("ViewModel", "View"),
                name.EndsWith("Model") ? name.Substring(0, name.Length - "Model".Length) : null,
            }.Where(n => n != null && n != name).Distinct().ToList();

            var assemblies = new[] { modelType.Assembly }.Concat(AssemblySource.Instance).Distinct();
            foreach (var candidate in candidates)
            {
                foreach (var assembly in assemblies)
                {
                    var type = assembly.GetType(candidate, false);
                    if (type != null && typeof(UIElement).IsAssignableFrom(type)) return type;
                }
                // Same class name in any namespace of the searched assemblies.
                var shortName = candidate.Substring(candidate.LastIndexOf('.') + 1);
                var match = assemblies.SelectMany(SafeTypes)
                    .FirstOrDefault(t => t.Name == shortName && typeof(UIElement).IsAssignableFrom(t));
                if (match != null) return match;
            }
            return null;
        }

        private static Type[] SafeTypes(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null).ToArray(); }
        }

        public static UIElement LocateForModel(object model, object context)
        {
            // A view the model already has is reused, except a window (a closed window can't be shown again).
            if (model is IViewAware aware && aware.GetView(context) is UIElement existing && !(existing is Window))
                return existing;

            var viewType = LocateTypeForModelType(model.GetType());
            if (viewType == null)
                return new TextBlock { Text = "Cannot find view for " + model.GetType() + "." };
            return (UIElement)Activator.CreateInstance(viewType);
        }
    }

    public static class ViewModelBinder
    {
        /// <summary>Sets the view's DataContext to the model and tells an IViewAware model about its view.</summary>
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            if (view is FrameworkElement element) element.DataContext = viewModel;
            (viewModel as IViewAware)?.AttachView(view, context);
        }
    }

    public static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static readonly DependencyProperty ContextProperty = DependencyProperty.RegisterAttached(
            "Context", typeof(object), typeof(View), new PropertyMetadata(null));

        public static object GetModel(DependencyObject d) => d.GetValue(ModelProperty);
        public static void SetModel(DependencyObject d, object value) => d.SetValue(ModelProperty, value);
        public static object GetContext(DependencyObject d) => d.GetValue(ContextProperty);
        public static void SetContext(DependencyObject d, object value) => d.SetValue(ContextProperty, value);

        /// <summary>Puts the located, bound view of the new model into the host's content.</summary>
        private static void OnModelChanged(DependencyObject targetLocation, DependencyPropertyChangedEventArgs args)
        {
            if (args.OldValue == args.NewValue) return;
            var host = targetLocation as ContentControl;
            if (host == null) return;
            if (args.NewValue == null) { host.Content = null; return; }

            var context = GetContext(targetLocation);
            var view = ViewLocator.LocateForModel(args.NewValue, context);
            ViewModelBinder.Bind(args.NewValue, view, context);
            host.Content = view;
        }
    }
}
