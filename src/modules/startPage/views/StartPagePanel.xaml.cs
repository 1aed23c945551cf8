/*
 * Code-behind for the start page view. The constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace torsaTo.modules.startPage.views
{
    /// <summary>
    /// Interaction logic for StartPagePanel.xaml
    /// </summary>
    public partial class StartPagePanel : UserControl
    {
        public StartPagePanel()
        {
            InitializeComponent();
        }
    }
}
