// Stand-in for Xamarin.Forms, which no registry here serves: only the members that src/ and its XAML use. It keeps each
// page's elements, their values and bindings, and the navigation stack; it draws nothing. The platform (stubs/Phone)
// sets Device.PlatformServices, registers the DependencyService implementations and lays out the page on screen.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Element
    {
        object bindingContext;
        readonly List<Binding> bindings = new List<Binding>();

        // the x:Name
        public string StyleId { get; set; }
        // the elements inside this one in its XAML; they inherit its BindingContext
        public List<Element> LogicalChildren { get; } = new List<Element>();
        public bool HasBindings => bindings.Count > 0;

        public object BindingContext
        {
            get { return bindingContext; }
            set
            {
                bindingContext = value;
                foreach (var binding in bindings)
                    binding.Apply(value);
                // Every child gets the new context, even one whose own BindingContext was set
                // before. Xamarin.Forms keeps a context that was set on the child itself.
                foreach (var child in LogicalChildren)
                    child.BindingContext = value;
            }
        }

        internal void SetBinding(PropertyInfo property, string path)
        {
            var binding = new Binding(this, property, path);
            bindings.Add(binding);
            binding.Apply(bindingContext);
        }
    }

    // {Binding path}: sets the target's property from the path on the BindingContext, again whenever an object on the path changes
    class Binding
    {
        readonly object target;
        readonly PropertyInfo property;
        readonly string[] path;
        readonly List<INotifyPropertyChanged> observed = new List<INotifyPropertyChanged>();
        object context;

        public Binding(object target, PropertyInfo property, string path)
        {
            this.target = target;
            this.property = property;
            this.path = path.Split('.');
        }

        public void Apply(object context)
        {
            lock (observed)
            {
                this.context = context;
                foreach (var source in observed)
                    source.PropertyChanged -= OnSourceChanged;
                observed.Clear();
                object value = context;
                foreach (var name in path)
                {
                    if (value == null)
                        break;
                    if (value is INotifyPropertyChanged source)
                    {
                        source.PropertyChanged += OnSourceChanged;
                        observed.Add(source);
                    }
                    // A name the object lacks throws here, because GetProperty gives null.
                    // Xamarin.Forms only logs a binding error and goes on.
                    value = value.GetType().GetProperty(name).GetValue(value);
                }
                if (value != null || !property.PropertyType.IsValueType)
                    property.SetValue(target, value);
            }
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e) => Apply(context);
    }

    public class VisualElement : Element
    {
        public bool IsVisible { get; set; } = true;
        public double HeightRequest { get; set; } = -1;
        public double Width { get; private set; } = -1;
        public double Height { get; private set; } = -1;

        /// <summary>
        /// This takes a width and a height. Xamarin.Forms takes a Rectangle.
        /// </summary>
        public void Layout(double width, double height)
        {
            if (width == Width && height == Height)
                return;
            Width = width;
            Height = height;
            OnSizeAllocated(width, height);
        }

        protected virtual void OnSizeAllocated(double width, double height)
        {
        }
    }

    public class View : VisualElement
    {
        internal int Row { get; set; }
    }

    public interface INavigation
    {
        Task PushAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    // a page's Navigation before and after it joins a NavigationPage
    class NavigationProxy : INavigation
    {
        internal INavigation Inner { get; set; }
        public Task PushAsync(Page page, bool animated) => Inner.PushAsync(page, animated);
        public void RemovePage(Page page) => Inner.RemovePage(page);
    }

    public class Page : VisualElement
    {
        readonly Dictionary<string, Element> names = new Dictionary<string, Element>();

        public INavigation Navigation { get; } = new NavigationProxy();

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        protected virtual bool OnBackButtonPressed() => false;

        internal void RegisterName(string name, Element element) => names[name] = element;

        public T FindByName<T>(string name) where T : Element => names.TryGetValue(name, out var element) ? (T)element : null;
    }

    public class ContentPage : Page
    {
    }

    public class NavigationPage : Page, INavigation
    {
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            Add(root);
        }

        public Page CurrentPage => stack[stack.Count - 1];

        // there is no navigation bar to draw
        public static void SetHasNavigationBar(Page page, bool value)
        {
        }

        void Add(Page page)
        {
            ((NavigationProxy)page.Navigation).Inner = this;
            stack.Add(page);
        }

        /// <summary>
        /// The animated flag is ignored and the task is already done. In Xamarin.Forms the task
        /// finishes when the push does.
        /// </summary>
        Task INavigation.PushAsync(Page page, bool animated)
        {
            Add(page);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A page that is not on the stack is silently ignored here. Xamarin.Forms throws an
        /// ArgumentException.
        /// </summary>
        void INavigation.RemovePage(Page page) => stack.Remove(page);

        // the current page's own handling first; else back pops the stack, or, on its last page, leaves the app
        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage.SendBackButtonPressed())
                return true;
            if (stack.Count == 1)
                return false;
            stack.RemoveAt(stack.Count - 1);
            return true;
        }
    }

    public class Application
    {
        public Page MainPage { get; set; }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute)
        {
        }

        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public override string ToString() => GridUnitType == GridUnitType.Auto ? "Auto" : GridUnitType == GridUnitType.Star ? $"{Value}*" : $"{Value}";
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class Grid : View
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public static void SetRow(View view, int value) => view.Row = value;
    }

    public enum StackOrientation { Vertical, Horizontal }

    public class StackLayout : View
    {
        public StackOrientation Orientation { get; set; }
    }

    public class Label : View
    {
        public string Text { get; set; }
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public ImageSource ImageSource { get; set; }
        public ICommand Command { get; set; }
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
    }

    public class TapGestureRecognizer : Element
    {
        public ICommand Command { get; set; }
    }

    public class Command : ICommand
    {
        readonly Action execute;
        readonly Func<bool> canExecute;

        public Command(Action execute) : this(execute, () => true)
        {
        }

        public Command(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute();

        public void Execute(object parameter) => execute();

        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract class ImageSource
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImageSource FromResource(string resource, Assembly sourceAssembly = null)
        {
            sourceAssembly = sourceAssembly ?? Assembly.GetCallingAssembly();
            return FromStream(() => sourceAssembly.GetManifestResourceStream(resource));
        }

        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = token => Task.FromResult(stream()) };
    }

    public class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        /// <summary>
        /// Only types passed to Register can be found here. Xamarin.Forms also finds classes marked
        /// with the Dependency assembly attribute.
        /// </summary>
        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (instances)
                implementations[typeof(T)] = typeof(TImpl);
        }

        // one global instance of each registered implementation, made when it is first asked for
        public static T Get<T>() where T : class
        {
            lock (instances)
            {
                if (!instances.TryGetValue(typeof(T), out var instance) && implementations.TryGetValue(typeof(T), out var type))
                    instances[typeof(T)] = instance = Activator.CreateInstance(type);
                return (T)instance;
            }
        }
    }

    public interface IPlatformServices
    {
        void BeginInvokeOnMainThread(Action action);
        void StartTimer(TimeSpan interval, Func<bool> callback);
    }

    public static class Device
    {
        public static IPlatformServices PlatformServices { get; set; }

        public static void BeginInvokeOnMainThread(Action action) => PlatformServices.BeginInvokeOnMainThread(action);

        // calls back on the main thread after each interval while the callback returns true
        public static void StartTimer(TimeSpan interval, Func<bool> callback) => PlatformServices.StartTimer(interval, callback);
    }
}
