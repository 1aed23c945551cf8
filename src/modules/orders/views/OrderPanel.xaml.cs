using torsaTo.modules.orders.services;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using torsaTo.modules.orders.entity;

namespace torsaTo.modules.orders.views
{
    /// <summary>
    /// Interaction logic for OrderPanel.xaml
    /// </summary>
    public partial class OrderPanel : UserControl, IOrderPanel
    {
        private IOrderPanelWorkItem workItem;

        public OrderPanel()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public OrderPanel(IOrderPanelWorkItem workItem)
        {
            InitializeComponent();
            this.workItem = workItem;
            
            // The panel is its own DataContext so the ComboBox binding to OrderStatuses resolves
            // through the element name.
            this.DataContext = this;
        }

        public void fillOrders(IList<Order> orders)
        {
            // The list is assigned directly, so later edits to it are not shown without a reset.
            OrderView.ItemsSource = orders;
        }

        public List<OrderStatus> OrderStatuses
        {
            get;
            set;
        }

        /// <summary>
        /// Shows the orders whose id contains the typed text; an empty text shows all.
        /// </summary>
        private void txtFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = ((TextBox)sender).Text;
            OrderView.Items.Filter = o => ((Order)o).Id.ToString().Contains(text);
        }

        /// <summary>
        /// Queues a status change only when the selection differs from the row's current status,
        /// then updates the row so a repeated event does nothing.
        /// </summary>
        private void changeStatus(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox element = sender as ComboBox;

                if (element != null)
                {
                    Order dataContext = element.DataContext as Order;
                    if (dataContext != null)
                    {
                        // The row's status is compared by Id; the binding is OneWay, so the row is
                        // updated by hand below. An order without a status takes any choice.
                        if (dataContext.OrderStatus == null || dataContext.OrderStatus.Id != (int) element.SelectedValue)
                        {
                            // The change is queued before the row is updated.
                            workItem.ChangeStatus(dataContext.Id, (OrderStatus) element.SelectedItem);
                            dataContext.OrderStatus = (OrderStatus) element.SelectedItem;
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
