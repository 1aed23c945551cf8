/*
 * A selection control that exposes a string list as a dependency property and a plain IsNew flag,
 * both of which raise PropertyChanged. It is its own DataContext, so its XAML binds to them.
 * Clicking its image re-announces the list and sets IsNew to true, the only change to IsNew made
 * inside this class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace torsaTo.common.controls
{
    public partial class SelectBox : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// The list object itself is not watched, so changes made inside it show only after a
        /// StringList change event, such as the one FillProperyty raises.
        /// </summary>
        public static DependencyProperty StringListProperty = DependencyProperty.Register("StringList", typeof(List<string>), typeof(SelectBox));
        private bool isNew = false;
        public SelectBox()
        {
            InitializeComponent();
            DataContext = this;
        }

        public void FillProperyty()
        {
            OnPropertyChanged("StringList");
        }

        public List<string> StringList
        {
            get
            {
                return (List<string>)GetValue(StringListProperty);
            }

            set
            {
                SetValue(StringListProperty, value);
                OnPropertyChanged("StringList");
            }
        }

        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                isNew = value;
                OnPropertyChanged("IsNew");
            }
        }

        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            OnPropertyChanged("StringList");
            IsNew = true;
        }
    }
}
