/*
 * Hosts the settings screens. Each command handler builds a page, hands it the work item and its
 * data, and places it as the single child of CenterCMS, replacing whatever was shown there.
 */
using torsaTo.common;
using torsaTo.modules.settings.services;
using torsaTo.webservice.orders;
using torsaTo.webservice.settings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace torsaTo.modules.settings.views
{
    /// <summary>
    /// Interaction logic for SettingsPage.xaml
    /// </summary>
    public partial class SettingsPage : UserControl
    {
        private ISettingsWorkItem workItem;

        public SettingsPage()
        {
            InitializeComponent();
        }

        public SettingsPage(ISettingsWorkItem workItem)
        {
            InitializeComponent();

            this.workItem = workItem;

            DataContext = this;
        }

        /// <summary>
        /// Payments and deliveries are loaded through the work item before the page is shown.
        /// </summary>
        private void openDeliveryPage(object sender, ExecutedRoutedEventArgs e)
        {
            var deliveryView = new DeliveryPage();
            deliveryView.WorkItem = workItem;
            deliveryView.Paymnets = workItem.getPaymnets();
            deliveryView.Deliveries = workItem.getDeliveries();

            CenterCMS.Child = deliveryView;
        }

        /// <summary>
        /// The discount page gets the work item first, since start loads its own data through it.
        /// </summary>
        private void openDiscountPage(object sender, ExecutedRoutedEventArgs e)
        {
            var discountView = new DiscountPage();
            discountView.WorkItem = workItem;
            discountView.start();

            CenterCMS.Child = discountView;
        }
    }
}
