// Stand-in for Silverlight's XAML parser: builds an embedded XAML file's elements onto its component.
// What only the phone draws (sizes, styles, theme resources, attached properties) is skipped.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static XElement Read(Assembly assembly, string name)
        {
            using Stream stream = assembly.GetManifestResourceStream(name);
            return stream == null ? null : XElement.Load(stream);
        }

        /// <summary>
        /// Builds "/Assembly;component/File.xaml" onto the component that its x:Class makes.
        /// </summary>
        internal static void Load(object component, Uri uri)
        {
            string[] parts = uri.OriginalString.TrimStart('/').Split(";component/");
            Fill(component, Read(Assembly.Load(parts[0]), parts[1]), component);
        }

        private static object Create(XElement element, object component)
        {
            Assembly stubs = typeof(XamlLoader).Assembly;
            string ns = element.Name.NamespaceName, name = element.Name.LocalName;
            Type type = ns.StartsWith("clr-namespace:")
                ? stubs.GetType(ns.Substring(14).Split(';')[0] + "." + name)
                : stubs.GetType("System.Windows.Controls." + name) ?? stubs.GetType("System.Windows." + name);
            object created = Activator.CreateInstance(type);
            Fill(created, element, component);
            return created;
        }

        private static void Fill(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.Name == X + "Name")
                    ((FrameworkElement)target).Name = value;
                if (attribute.Name.Namespace != XNamespace.None || name.Contains('.'))
                    continue;
                EventInfo handled = target.GetType().GetEvent(name);
                PropertyInfo property = target.GetType().GetProperty(name);
                // Only events, {Binding} paths, {StaticResource} keys and plain strings are
                // applied here. Other values such as Visibility="Collapsed" stay at their
                // defaults, anything after a binding's path, such as Mode or Converter, is
                // dropped, and a missing resource gives null. Silverlight's parser instead
                // converts the value, honors the binding's settings and throws for a missing
                // resource.
                if (handled != null)
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, value));
                else if (property == null)
                    continue;
                else if (value.StartsWith("{Binding "))
                    ((FrameworkElement)target).Bindings.Add((property, value[9..].Split(',', '}')[0]));
                else if (value.StartsWith("{StaticResource "))
                    property.SetValue(target, ((FrameworkElement)component).Resources.GetValueOrDefault(value[16..^1]));
                else if (property.PropertyType == typeof(string))
                    property.SetValue(target, value);
            }
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    object collection = target.GetType().GetProperty(child.Name.LocalName.Split('.')[1])?.GetValue(target);
                    foreach (XElement item in child.Elements())
                    {
                        if (collection is IDictionary resources)
                            resources.Add(item.Attribute(X + "Key").Value, Create(item, component));
                        else
                            (collection as IList)?.Add(Create(item, component));
                    }
                }
                else if (target is DataTemplate template)
                    template.Build = () => (FrameworkElement)Create(child, component);
                else if (target is Panel panel)
                    panel.Children.Add((FrameworkElement)Create(child, component));
                else
                    ((ContentControl)target).Content = Create(child, component);
            }
        }
    }
}
