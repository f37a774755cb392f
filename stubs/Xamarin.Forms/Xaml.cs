// Stand-in for Xamarin.Forms.Xaml: the run-time half of XAML. A page's InitializeComponent (made at build time by
// Xamarin.Forms.targets) calls LoadFromXaml, which inflates the page's embedded .xaml into its elements: attribute
// values, attached properties (Grid.Row), {Binding path} and markup extensions through IMarkupExtension and ContentProperty.
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public static class Extensions
    {
        const string FormsNamespace = "http://xamarin.com/schemas/2014/forms";
        static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2009/xaml";

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) where TXaml : Page
        {
            // The resource is found by the bare class name plus .xaml. Xamarin.Forms finds a
            // page's XAML through its XamlResourceId attribute.
            using (var stream = callingType.Assembly.GetManifestResourceStream(callingType.Name + ".xaml"))
                Inflate(view, XDocument.Load(stream).Root, view, callingType.Assembly);
            return view;
        }

        static void Inflate(Element element, XElement xml, Page page, Assembly assembly)
        {
            foreach (var attribute in xml.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.IsNamespaceDeclaration || attribute.Name == XamlNamespace + "Class")
                    continue;
                if (attribute.Name == XamlNamespace + "Name")
                {
                    element.StyleId = value;
                    page.RegisterName(value, element);
                }
                else if (name.Contains('.'))
                {
                    var setter = TypeOf(xml.GetDefaultNamespace(), name.Split('.')[0], assembly).GetMethod("Set" + name.Split('.')[1]);
                    setter.Invoke(null, new[] { element, Convert(value, setter.GetParameters()[1].ParameterType) });
                }
                else if (value.StartsWith("{Binding "))
                    element.SetBinding(element.GetType().GetProperty(name), value.Substring(9).TrimEnd('}').Trim());
                else
                {
                    var property = element.GetType().GetProperty(name);
                    property.SetValue(element, value.StartsWith("{") ? ProvideValue(xml, value, assembly) : Convert(value, property.PropertyType));
                }
            }
            foreach (var child in xml.Elements())
            {
                // a property element such as <Image.GestureRecognizers> holds the elements of that property
                foreach (var item in child.Name.LocalName.Contains('.') ? child.Elements() : new[] { child })
                {
                    var childElement = (Element)Activator.CreateInstance(TypeOf(item.Name.Namespace, item.Name.LocalName, assembly));
                    element.LogicalChildren.Add(childElement);
                    Inflate(childElement, item, page, assembly);
                }
            }
        }

        // the forms namespace, or clr-namespace:NAMESPACE[;assembly=ASSEMBLY]
        static Type TypeOf(XNamespace xmlns, string name, Assembly assembly)
        {
            if (xmlns.NamespaceName == FormsNamespace)
                return typeof(Element).Assembly.GetType("Xamarin.Forms." + name, true);
            var parts = xmlns.NamespaceName.Split(';');
            if (parts.Length > 1)
                assembly = Assembly.Load(parts[1].Substring("assembly=".Length));
            return assembly.GetType(parts[0].Substring("clr-namespace:".Length) + "." + name, true);
        }

        // {prefix:Name value} or {prefix:Name Property=value}: the class NameExtension
        static object ProvideValue(XElement xml, string markup, Assembly assembly)
        {
            var words = markup.Trim('{', '}').Trim().Split(new[] { ' ' }, 2);
            var typeName = words[0].Split(':');
            var type = TypeOf(typeName.Length > 1 ? xml.GetNamespaceOfPrefix(typeName[0]) : xml.GetDefaultNamespace(), typeName[typeName.Length - 1] + "Extension", assembly);
            var extension = (IMarkupExtension)Activator.CreateInstance(type);
            if (words.Length > 1)
            {
                var argument = words[1].Split(new[] { '=' }, 2);
                var property = argument.Length > 1 ? argument[0].Trim() : type.GetCustomAttribute<ContentPropertyAttribute>().Name;
                type.GetProperty(property).SetValue(extension, argument[argument.Length - 1].Trim());
            }
            // The extension gets a null service provider here. Xamarin.Forms passes one that can
            // answer service requests.
            return extension.ProvideValue(null);
        }

        /// <summary>
        /// Only enums and types that Convert.ChangeType handles can be converted. Xamarin.Forms
        /// also uses type converters, such as those for Color or Thickness.
        /// </summary>
        static object Convert(string value, Type type) =>
            type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
