// Stand-in for Modern UI for WPF (FirstFloor.ModernUI): ModernTab shows each of its Links as a
// tab holding the linked XAML page, which takes the tab control's DataContext (the window's).
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Navigation;

[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Controls")]
[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Presentation")]

namespace FirstFloor.ModernUI.Presentation
{
    public class Link
    {
        public string DisplayName { get; set; }
        public Uri Source { get; set; }
    }
}

namespace FirstFloor.ModernUI.Windows.Controls
{
    using FirstFloor.ModernUI.Presentation;

    public class ModernTab : TabControl
    {
        public ModernTab()
        {
            Links.CollectionChanged += OnLinksChanged;
        }

        public ObservableCollection<Link> Links { get; } = new ObservableCollection<Link>();

        private void OnLinksChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Items.Clear();
            foreach (Link link in Links)
            {
                // This builds a Frame for every link at once, so all pages load together; Modern
                // UI's ModernTab instead shows only the selected link's page, in one ModernFrame.
                var frame = new Frame { NavigationUIVisibility = NavigationUIVisibility.Hidden, Source = link.Source };
                frame.Navigated += (s, args) =>
                    (args.Content as FrameworkElement)?.SetBinding(DataContextProperty, new Binding(nameof(DataContext)) { Source = this });
                Items.Add(new TabItem { Header = link.DisplayName, Content = frame });
            }
        }
    }
}
