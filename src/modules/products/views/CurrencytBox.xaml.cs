/*
 * Shows a currency amount with a symbol, keeping the number in the CurrencyValue dependency
 * property, which also raises PropertyChanged. ValueText is its two-decimal string form for
 * bindings to read and write. Text that fails to parse as a double resets the amount to 0, whether
 * the box text changes or ValueText is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace torsaTo.modules.products.views
{
    public partial class CurrencytBox : UserControl, INotifyPropertyChanged
    {
        public static DependencyProperty CurrencyValueProperty = DependencyProperty.Register("CurrencyValue", typeof(double), typeof(CurrencytBox));
        public static DependencyProperty CurrencySymbolProperty = DependencyProperty.Register("CurrencySymbol", typeof(string), typeof(CurrencytBox));

        public CurrencytBox()
        {
            InitializeComponent();
            // Bindings without their own source resolve against this control's own properties,
            // such as ValueText and CurrencySymbol.
            this.DataContext = this;
        }

        /// <summary>
        /// Raises change notices so bound targets re-read ValueText and CurrencySymbol.
        /// </summary>
        public void FillProperyty()
        {
            this.OnPropertyChanged("ValueText");
            this.OnPropertyChanged("CurrencySymbol");
        }

        public double CurrencyValue
        {
            get { return (double)GetValue(CurrencyValueProperty); }
            set { SetValue(CurrencyValueProperty, value); this.OnPropertyChanged("CurrencyValue"); }
        }

        public string CurrencySymbol
        {
            // Null until a symbol is set.
            get { return (string)GetValue(CurrencySymbolProperty); }
            set { SetValue(CurrencySymbolProperty, value); this.OnPropertyChanged("CurrencySymbol"); }
        }

        public string ValueText
        {
            // Formats with the current culture to two decimals and group separators, e.g. 1234.5
            // gives "1,234.50" under en-US.
            get { return this.CurrencyValue.ToString("N2"); }
            set
            {
                try
                {
                    // The assigned value is not used; the number is parsed from the text box
                    // itself.
                    this.CurrencyValue = System.Convert.ToDouble(CurrencyValueBox.Text);
                }
                catch {
                    this.CurrencyValue = 0;
                }
            }
        }

        private void CurrencyValueBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Only tests the text: on success the parsed number is dropped and CurrencyValue
                // stays as it was.
                System.Convert.ToDouble(CurrencyValueBox.Text);
            }
            catch
            {
                this.CurrencyValue = 0;
            }

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            // Copying the handler first keeps a subscriber that leaves between the null check and
            // the call from causing a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
