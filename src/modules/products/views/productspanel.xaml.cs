/*
 * WPF code-behind for a product list panel that keeps its filter state as properties and raises
 * PropertyChanged for each one. That state covers the search phrase, flags, price range, color,
 * size and producer check lists, and paging. User actions end in WorkItem.searchProducts(): Enter
 * in the search box, a checkbox, the end of a range-slider drag, a paging click, or removing a
 * filter chip. WorkItem must therefore be set before any of these can fire. Setting Count or Page
 * rebuilds the SearchCondition panel with one removable chip per checked attribute. A chip's
 * delete button unchecks every attribute with that name, rebuilds the chips and searches again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using torsaTo.modules.products.services;
using torsaTo.modules.products.document;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls.Primitives;

namespace torsaTo.modules.products.views
{
    /// <summary>
    /// Interaction logic for ProductsPanel.xaml
    /// </summary>
    public partial class ProductsPanel : UserControl, IProductPanel, INotifyPropertyChanged
    {
        /// <summary>
        /// Total number of matching products; with 50 per page it decides whether a next page
        /// exists.
        /// </summary>
        int count;
        string phrase;
        List<AttributeCheck> producers, colors, sizes;
        bool newItems, promotion, active,withoutCategory;
        /// <summary>
        /// page starts at 1, which PagePrev treats as the first page.
        /// </summary>
        int lowerValue, higherValue, page = 1;
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String info)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public IProductListWorkItem WorkItem { get; set; }
        /// <summary>
        /// With this constructor WorkItem stays null until assigned, yet every search-triggering
        /// handler dereferences it.
        /// </summary>
        public ProductsPanel()
        {
            InitializeComponent();
            // XAML bindings resolve against this panel's own properties.
            DataContext = this;
            // The lists start empty so fillSearchCondition and unCheckSearch can loop before any
            // list is assigned.
            colors = new List<AttributeCheck>();
            sizes = new List<AttributeCheck>();
            producers = new List<AttributeCheck>();
        }

        public ProductsPanel(IProductListWorkItem workItem)
        {
            InitializeComponent();
            this.WorkItem = workItem;
            DataContext = this;
            colors = new List<AttributeCheck>();
            sizes = new List<AttributeCheck>();
            producers = new List<AttributeCheck>();
        }
        public List<AttributeCheck> Colors
        {
            get
            {
                return colors;
            }
            set
            {
                // Null is replaced with an empty list so the loops never meet null, and the
                // notification is raised either way.
                if (value != null)
                {
                    colors = value;
                }
                else
                {
                    colors = new List<AttributeCheck>();
                }
                OnPropertyChanged("Colors");
            }
        }
        public List<AttributeCheck> Sizes
        {
            get
            {
                return sizes;
            }
            set
            {
                if (value != null)
                {
                    sizes = value;
                }
                else
                {
                    sizes = new List<AttributeCheck>();
                }
                OnPropertyChanged("Sizes");
            }
        }
        public List<AttributeCheck> Producers
        {
            get
            {
                return producers;
            }
            set
            {
                // A null list is replaced with an empty one, as for Colors and Sizes.
                producers = value != null ? value : new List<AttributeCheck>();
                OnPropertyChanged("Producers");
            }
        }
        public String Phrase
        {
            get
            {
                return phrase;
            }
            set
            {
                phrase = value;
                OnPropertyChanged("Phrase");
            }
        }
        public bool NewItems
        {
            get
            {
                return newItems;
            }
            set
            {
                newItems = value;
                OnPropertyChanged("NewItems");
            }
        }
        public bool Promotion
        {
            get
            {
                return promotion;
            }
            set
            {
                promotion = value;
                OnPropertyChanged("Promotion");
            }
        }
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
                OnPropertyChanged("Active");
            }
        }
        public int LowerValue
        {
            get
            {
                return lowerValue;
            }
            set
            {
                lowerValue = value;
                OnPropertyChanged("LowerValue");
            }
        }
        public int HigherValue
        {
            get
            {
                return higherValue;
            }
            set
            {
                higherValue = value;
                OnPropertyChanged("HigherValue");
            }
        }
        public bool WithoutCategory
        {
            get
            {
                return withoutCategory;
            }
            set
            {
                withoutCategory = value;
                OnPropertyChanged("WithoutCategory");
            }
        }
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                // PageNext depends on Count, so its binding is refreshed too, and the chips are
                // rebuilt from the current check states.
                OnPropertyChanged("Count");
                OnPropertyChanged("PageNext");
                fillSearchCondition();
            }
        }

        public int Page
        {
            get
            {
                return page;
            }
            set
            {
                // PageNext and PagePrev are both derived from page, so all three notifications are
                // raised.
                page = value;
                OnPropertyChanged("Page");
                OnPropertyChanged("PageNext");
                OnPropertyChanged("PagePrev");
                fillSearchCondition();
            }
        }
        public bool PageNext
        {
            get
            {
                // Pages hold 50 items. Count 120 gives Ceiling(2.4) = 3 pages, so PageNext is true
                // on pages 1 and 2 and false on page 3. Count 0 gives 0 pages and PageNext false.
                return Convert.ToInt32(Math.Ceiling(Count / 50.0)) > Page;
            }
        }
        public bool PagePrev
        {
            get
            {
                return Page > 1;
            }
        }
        private void fillSearchCondition()
        {
            // The panel is cleared first so repeated calls do not pile up duplicate chips, and
            // chips follow the order colors, sizes, producers.
            SearchCondition.Children.Clear();
            foreach (var color in colors)
            {
                if (color.Check)
                {
                    addConditionToSearchCondition(color.Name);
                }
            }
            foreach (var size in sizes)
            {
                if (size.Check)
                {
                    addConditionToSearchCondition(size.Name);
                }
            }
            foreach (var producer in producers)
            {
                if (producer.Check)
                {
                    addConditionToSearchCondition(producer.Name);
                }
            }
        }
        /// <summary>
        /// Builds one chip: a beige horizontal StackPanel holding the name in a Label and a
        /// transparent delete button with an icon. The label must stay the first child because
        /// button_Click reads Children[0].
        /// </summary>
        private void addConditionToSearchCondition(string name)
        {
            StackPanel stack = new StackPanel();
            stack.Margin = new Thickness(5, 0, 5, 4);
            stack.Orientation = Orientation.Horizontal;
            stack.HorizontalAlignment = HorizontalAlignment.Left;
            stack.VerticalAlignment = VerticalAlignment.Bottom;
            // WPF colors and System.Drawing colors are different types, so Beige is copied channel
            // by channel.
            stack.Background = new SolidColorBrush(Color.FromRgb(System.Drawing.Color.Beige.R, System.Drawing.Color.Beige.G, System.Drawing.Color.Beige.B));
            Label label = new Label();
            label.Content = name;
            Image icon = new Image();
            // Relative pack URI to an image resource in the torsaTo assembly.
            Uri path = new Uri(@"/torsaTo;component/Images/details/delete.png", UriKind.Relative);
            icon.Source = new BitmapImage(path);
            icon.Width = 15;
            icon.Height = 15;
            icon.ToolTip = "Usuń";
            icon.HorizontalAlignment = HorizontalAlignment.Center;
            icon.VerticalAlignment = VerticalAlignment.Center;
            Button button = new Button();
            // Background and border are both fully transparent, so only the icon shows.
            button.Background = new SolidColorBrush(Color.FromArgb(System.Drawing.Color.Transparent.A, System.Drawing.Color.Transparent.R, System.Drawing.Color.Transparent.G, System.Drawing.Color.Transparent.B));
            button.BorderBrush = new SolidColorBrush(Color.FromArgb(System.Drawing.Color.Transparent.A, System.Drawing.Color.Transparent.R, System.Drawing.Color.Transparent.G, System.Drawing.Color.Transparent.B));
            button.Content = icon;
            button.Click += new RoutedEventHandler(button_Click);
            stack.Children.Add(label);
            stack.Children.Add(button);
            SearchCondition.Children.Add(stack);
        }
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            // Relies on the layout built in addConditionToSearchCondition: the button's parent is
            // the chip, and the chip's first child is the label holding the name.
            StackPanel searchElement = (StackPanel)button.Parent;
            Label name = (Label)searchElement.Children[0];
            unCheckSearch(name.Content.ToString());
        }
        /// <summary>
        /// Matches by name across all three lists, so an attribute with the same name in colors and
        /// producers is unchecked in both. The chips are then rebuilt and a new search runs.
        /// </summary>
        private void unCheckSearch(string name)
        {
            foreach (var color in colors)
            {
                if (color.Name == name)
                {
                    color.Check = false;
                }
            }
            foreach (var size in sizes)
            {
                if (size.Name == name)
                {
                    size.Check = false;
                }
            }
            foreach (var producer in producers)
            {
                if (producer.Name == name)
                {
                    producer.Check = false;
                }
            }
            fillSearchCondition();
            WorkItem.searchProducts();
        }
        public void fillProducts(List<ProductList> products)
        {
            // Replaces the list's items with the new set of results.
            listViewProducts.ItemsSource = products;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // Clears the selection right after it is made, so the combo box never keeps a selected
            // item.
            comboBox.SelectedItem = null;
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter copies the text into Phrase and searches; other keys leave Phrase
            // unchanged.
            if (e.Key == Key.Return)
            {
                TextBox textBox = (TextBox)sender;
                Phrase = textBox.Text;
                WorkItem.searchProducts();
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Each check starts a new search with the current filter state.
            WorkItem.searchProducts();
        }

        private void rangeSlider_LowerValueChanged(object sender, RoutedEventArgs e)
        {
            // N0 rounds to no decimals and uses the current culture's grouping, so 1234.6 shows as
            // "1,235 zł" under en-US.
            var value = rangeSlider.LowerValue.ToString("N0") + " zł";
            lowValue.Text = value;
        }
        private void rangeSlider_HigherValueChanged(object sender, RoutedEventArgs e)
        {
            var value = rangeSlider.HigherValue.ToString("N0") + " zł";
            if (highValue != null) highValue.Text = value;
        }

        private void rangeSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The search waits for the drag to end rather than running on every value change.
            WorkItem.searchProducts();
        }

        private void Prev_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This changes the field, not Page, so no PropertyChanged for Page, PageNext or
            // PagePrev is raised and the chips are not rebuilt here.
            page--;
            WorkItem.searchProducts();
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // As in Prev_MouseDown, the backing field changes without notification before the
            // search runs.
            page++;
            WorkItem.searchProducts();
        }
    }
}
