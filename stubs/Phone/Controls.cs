// Stand-in for Silverlight's elements as the phone has them: only those that the app's XAML names,
// holding their content, values and {Binding}s. No layout or drawing.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public class FrameworkElement
    {
        internal readonly List<(PropertyInfo Property, string Path)> Bindings = new List<(PropertyInfo, string)>();
        private object _dataContext;
        private object _source;

        public string Name { get; set; }
        public Visibility Visibility { get; set; }
        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>();
        /// <summary>
        /// Silverlight raises Loaded on every element as it enters the tree; in this stub it fires
        /// only through RaiseLoaded.
        /// </summary>
        public event EventHandler<RoutedEventArgs> Loaded;

        /// <summary>
        /// The elements inside this one, in the order that the XAML gives them.
        /// </summary>
        public virtual IEnumerable<FrameworkElement> Parts => Enumerable.Empty<FrameworkElement>();

        /// <summary>
        /// Fills the {Binding}s of this element and of its parts that have no DataContext of their own.
        /// </summary>
        public object DataContext
        {
            get { return _dataContext; }
            set { _dataContext = value; Bind(value); }
        }

        public object FindName(string name)
        {
            return Name == name ? this : Parts.Select(part => part.FindName(name)).FirstOrDefault(found => found != null);
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }

        private void Bind(object source)
        {
            if (_source is INotifyPropertyChanged old)
                old.PropertyChanged -= Source_PropertyChanged;
            _source = source;
            if (_source is INotifyPropertyChanged changing && Bindings.Count > 0)
                changing.PropertyChanged += Source_PropertyChanged;
            Bindings.ForEach(Apply);
            foreach (FrameworkElement part in Parts.Where(part => part._dataContext == null))
                part.Bind(source);
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Bindings.Where(binding => binding.Path == e.PropertyName).ToList().ForEach(Apply);
        }

        private void Apply((PropertyInfo Property, string Path) binding)
        {
            binding.Property.SetValue(this, _source?.GetType().GetProperty(binding.Path)?.GetValue(_source));
        }
    }

    public class DataTemplate
    {
        internal Func<FrameworkElement> Build;

        public FrameworkElement LoadContent()
        {
            return Build();
        }
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
        public override IEnumerable<FrameworkElement> Parts => Children;
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
        public override IEnumerable<FrameworkElement> Parts => Content is FrameworkElement element ? new[] { element } : base.Parts;
    }

    public class ScrollViewer : ContentControl { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class CheckBox : FrameworkElement
    {
        public bool? IsChecked { get; set; }
    }

    public class Image : FrameworkElement
    {
        /// <summary>
        /// Silverlight's Image.Source is an ImageSource; here it is an object that keeps whatever
        /// is bound to it, such as a file name, which the host prints as is.
        /// </summary>
        public object Source { get; set; }
    }

    /// <summary>
    /// Silverlight's version carries AddedItems and RemovedItems; this one carries nothing.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs { }

    public class ListBox : FrameworkElement
    {
        private object _selectedItem;

        public DataTemplate ItemTemplate { get; set; }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// One row for each item, made from ItemTemplate with the item as its DataContext.
        /// </summary>
        public List<FrameworkElement> Rows { get; } = new List<FrameworkElement>();
        public override IEnumerable<FrameworkElement> Parts => Rows;

        /// <summary>
        /// Unlike Silverlight's ListBox, this one has no getter, needs ItemTemplate set first,
        /// throws on null and builds rows only once, so later changes to the collection are not
        /// shown, even for an ObservableCollection.
        /// </summary>
        public IEnumerable ItemsSource
        {
            set
            {
                Rows.Clear();
                foreach (object item in value)
                {
                    Rows.Add(ItemTemplate.LoadContent());
                    Rows.Last().DataContext = item;
                }
            }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value == _selectedItem)
                    return;
                _selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }
}
