/*
 * A numeric spinner control that keeps a non-negative int Quantity in a dependency property and
 * shows it as text. Every path in this class goes through the Quantity setter: the ValueText
 * setter, typed text and the two image clicks. That setter clamps negatives to 0 and raises change
 * events for both Quantity and ValueText, so the text follows the number.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace torsaTo.common.controls
{
    public partial class QuantityBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The property is registered without metadata, so a value that arrives through a binding
        /// does not run the CLR setter; FillProperyty exists to raise the ValueText change in that
        /// case.
        /// </summary>
        public static DependencyProperty QuantityProperty = DependencyProperty.Register("Quantity", typeof(int), typeof(QuantityBox));

        public QuantityBox()
        {
            InitializeComponent();
            // Being its own DataContext lets bindings in its XAML resolve against Quantity and
            // ValueText directly.
            DataContext = this;
        }

        public void FillProperyty()
        {
            OnPropertyChanged("ValueText");
        }
        public int Quantity
        {
            get
            {
                return (int)GetValue(QuantityProperty);
            }

            set
            {
                SetValue(QuantityProperty, value < 0 ? 0 : value);
                OnPropertyChanged("Quantity");
                OnPropertyChanged("ValueText");
            }
        }
        public String ValueText
        {
            get
            {
                return Quantity.ToString();
            }
            set
            {
                try
                {
                    // Empty, non-numeric or out-of-int-range text throws, and the catch turns it
                    // into 0; "-3" parses and is clamped to 0.
                    int v = Convert.ToInt32(value);
                    Quantity = v < 0 ? 0 : v;
                }
                catch
                {
                    Quantity = 0;
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        private void ValueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // This follows the same rule as the ValueText setter: for example "12" gives 12
                // and "x" gives 0.
                int v = Convert.ToInt32(ValueTextBox.Text);
                Quantity = v < 0 ? 0 : v;
            }
            catch
            {
                Quantity = 0;
            }
        }

        private void Image_Down(object sender, MouseButtonEventArgs e)
        {
            // At 0 this gives -1, which the setter clamps back to 0.
            Quantity = Quantity - 1;
        }

        private void Image_Up(object sender, MouseButtonEventArgs e)
        {
            // At int.MaxValue the sum wraps to a negative number, which the setter turns into 0.
            Quantity = Quantity + 1;
        }
    }
}
