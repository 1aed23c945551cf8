/*
 * A product editor view that shows one product's fields, two prices, its variants and a checkable
 * category tree, and sends the edited product to its work item. Setting ProductData binds the
 * fields and copies in the prices, and the fill methods supply the colour and size choices, the
 * variant list and the tree. The handlers change the variants list in place and then refresh the
 * list view. Save writes the prices, the checked categories and the variants back into the API
 * product before calling the work item, so ProductData, fillVarinats and fillCategoryTree must all
 * have run first.
 */
using torsaTo.modules.products.document;
using torsaTo.modules.products.services;
using torsaTo.common.controls;
using torsaTo.webservice.products;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace torsaTo.modules.products.views
{
    /// <summary>
    /// The view contract the work item fills; the product, attribute choices, variants and category
    /// tree each arrive through one member.
    /// </summary>
    public interface IProductEdit
    {
        Product ProductData { get; set; }
        void fillAttributes(List<attributeType> attributes);
        void fillVarinats(List<torsaTo.modules.products.document.Variant> variants);
        void fillCategoryTree(List<CategoryTreeCheck> categories);
    }

    /// <summary>
    /// Interaction logic for ProductEdit.xaml
    /// </summary>
    public partial class ProductEdit : UserControl, IProductEdit
    {
        private IProductEditWorkItem workItem;
        private Product productData;
        /// <summary>
        /// These are the same list instances given as ItemsSource, so edits in the view and the
        /// reads in Save see one set of objects.
        /// </summary>
        private List<CategoryTreeCheck> categories;
        private List<Variant> variants;

        public ProductEdit(IProductEditWorkItem workItem)
        {
            InitializeComponent();
            this.workItem = workItem;
        }

        /// <summary>
        /// Values offered for the colour and size of a variant.
        /// </summary>
        public List<string> Colors { get; set; }
        public List<string> Sizes { get; set; }

        /// <summary>
        /// The fields bind to the API product; the two prices go to the currency boxes by hand.
        /// </summary>
        public Product ProductData
        {
            get { return productData; }
            set
            {
                productData = value;
                // ProductData needs a product whose API object has at least two prices; index 0
                // feeds PriceBox and index 1 feeds SecondPriceBox, and Save uses the same indexes.
                ProductFields.DataContext = value.ProductApi;
                setPrice(PriceBox, value.ProductApi.prices[0]);
                setPrice(SecondPriceBox, value.ProductApi.prices[1]);
            }
        }

        private void setPrice(CurrencytBox box, price price)
        {
            box.CurrencyValue = price.valueWithTax;
            box.CurrencySymbol = price.currency;
            box.FillProperyty();
        }

        public void fillAttributes(List<attributeType> attributes)
        {
            Colors = values(attributes, "kolor");
            Sizes = values(attributes, "rozmiar");
        }

        private List<string> values(List<attributeType> attributes, string name)
        {
            // This takes the first attribute type whose lowercased name equals name, so "Kolor"
            // and "KOLOR" both match "kolor".
            attributeType type = attributes.Find(a => a.name.ToLower() == name);
            // A missing type, or one with null values, yields an empty list, so the result is
            // never null.
            return type != null && type.values != null ? type.values.ToList() : new List<string>();
        }

        public void fillVarinats(List<Variant> variants)
        {
            this.variants = variants;
            VariantList.ItemsSource = variants;
        }

        public void fillCategoryTree(List<CategoryTreeCheck> categories)
        {
            this.categories = categories;
            CategoryTree.ItemsSource = categories;
        }

        private void QuantityLoaded(object sender, RoutedEventArgs e)
        {
            // The quantity comes in through the binding, not the setter, so the text is refreshed.
            ((QuantityBox)sender).FillProperyty();
        }

        private void AddVariant(object sender, RoutedEventArgs e)
        {
            // A plain List raises no change events, so the view is refreshed after every add or
            // remove.
            variants.Add(new Variant());
            VariantList.Items.Refresh();
        }

        private void RemoveVariant(object sender, RoutedEventArgs e)
        {
            // The button sits in a variant row, so its DataContext is that variant; Remove drops
            // the first equal item and does nothing if the variant is absent.
            variants.Remove(((Button)sender).DataContext as Variant);
            VariantList.Items.Refresh();
        }

        private void AddAttribute(object sender, RoutedEventArgs e)
        {
            Variant variant = ((Button)sender).DataContext as Variant;
            // The new attribute starts with an empty name and value for the user to fill in.
            variant.Attributes.Add(new document.Attribute { Name = "", Value = "" });
            VariantList.Items.Refresh();
        }

        /// <summary>
        /// The select box is its own DataContext, so the variant is read from the row around it.
        /// </summary>
        private Variant selectedVariant(object sender, SelectionChangedEventArgs e)
        {
            var row = (FrameworkElement)((FrameworkElement)sender).Parent;
            // A selection change that only removes items gives null, so the handlers below skip
            // it.
            return e.AddedItems.Count > 0 ? row.DataContext as Variant : null;
        }

        private void ColorSelected(object sender, SelectionChangedEventArgs e)
        {
            Variant variant = selectedVariant(sender, e);
            if (variant != null)
            {
                // The added item is a string from Colors, and the refresh redraws the row with it.
                variant.Color = (string)e.AddedItems[0];
                VariantList.Items.Refresh();
            }
        }

        private void SizeSelected(object sender, SelectionChangedEventArgs e)
        {
            Variant variant = selectedVariant(sender, e);
            if (variant != null)
            {
                // Likewise the added item is a string from Sizes.
                variant.Size = (string)e.AddedItems[0];
                VariantList.Items.Refresh();
            }
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            product product = productData.ProductApi;
            product.prices[0].valueWithTax = PriceBox.CurrencyValue;
            product.prices[1].valueWithTax = SecondPriceBox.CurrencyValue;
            // Each tree node contributes the ids its getChecked returns; they are flattened and
            // widened to nullable longs, so nodes giving [3] and [7, 9] produce {3, 7, 9}.
            product.categories = categories.SelectMany(c => c.getChecked()).Select(id => (long?)id).ToArray();
            // Each view variant is converted by getVariant, and the result replaces the product's
            // earlier variants array.
            product.variants = variants.Select(v => v.getVariant()).ToArray();
            workItem.save(product);
        }
    }
}
