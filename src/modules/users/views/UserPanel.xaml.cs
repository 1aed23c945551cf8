/*
 * A user administration grid: fillUsers shows the clients, and the panel, as its own DataContext,
 * offers the sales representatives and every UserLevel value to the row combo boxes. Each row
 * control's handler reads its client from its DataContext, sends a changed setting to the work
 * item by client id, and then writes the new value back to that client.
 */
using torsaTo.modules.users.entity;
using torsaTo.modules.users.model;
using torsaTo.modules.users.services;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace torsaTo.modules.users.views
{
    public interface IUserPanel
    {
        void fillUsers(IList<Client> clients);
        List<SalesRepresentative> SalesRepresentatives { get; set; }
    }

    /// <summary>
    /// Interaction logic for UserPanel.xaml
    /// </summary>
    public partial class UserPanel : UserControl, IUserPanel
    {
        private IUserPanelWorkItem workItem;

        public UserPanel(IUserPanelWorkItem workItem)
        {
            InitializeComponent();
            this.workItem = workItem;
            this.DataContext = this;
        }

        public void fillUsers(IList<Client> clients)
        {
            // The list is shown as given, and later edits change these same client objects.
            UserView.ItemsSource = clients;
        }

        public List<SalesRepresentative> SalesRepresentatives
        {
            get;
            set;
        }

        public Array UserLevels
        {
            // This lists all seven levels, from UNUSED to DELETED, in order of their numeric
            // value.
            get { return Enum.GetValues(typeof(UserLevel)); }
        }

        /// <summary>
        /// Each handler queues its change only when the value differs from the row's, then updates
        /// the row, so the events raised while the row binds do nothing.
        /// </summary>
        private void changeStatus(object sender, SelectionChangedEventArgs e)
        {
            var element = (ComboBox)sender;
            Client client = element.DataContext as Client;
            // The cast relies on the combo box items being UserLevel values, as UserLevels
            // supplies.
            if (client != null && element.SelectedItem != null && client.UserLevel != (UserLevel)element.SelectedItem)
            {
                workItem.ChangeStatus(client.Id, (UserLevel)element.SelectedItem);
                client.UserLevel = (UserLevel)element.SelectedItem;
            }
        }

        private void changeDiscount(object sender, RoutedEventArgs e)
        {
            var element = (TextBox)sender;
            Client client = element.DataContext as Client;
            int discount;
            // Text that does not parse, such as "10%", is ignored and the row keeps its discount;
            // "10" against a current 5 sends ChangeDiscount(id, 10).
            if (client != null && int.TryParse(element.Text, out discount) && client.Discount != discount)
            {
                workItem.ChangeDiscount(client.Id, discount);
                client.Discount = discount;
            }
        }

        private void changeZeusId(object sender, RoutedEventArgs e)
        {
            var element = (TextBox)sender;
            Client client = element.DataContext as Client;
            // Any text that differs is sent, including empty text.
            if (client != null && client.OptimaCode != element.Text)
            {
                workItem.ChangeZeusId(client.Id, element.Text);
                client.OptimaCode = element.Text;
            }
        }

        private void changeAbroadPrice(object sender, RoutedEventArgs e)
        {
            var element = (CheckBox)sender;
            Client client = element.DataContext as Client;
            // An indeterminate check box counts as unchecked.
            bool mark = element.IsChecked == true;
            if (client != null && client.AbroadPrice != mark)
            {
                workItem.ChangeAbroadPrice(client.Id, mark);
                client.AbroadPrice = mark;
            }
        }

        private void bindSalesRepresentative(object sender, SelectionChangedEventArgs e)
        {
            var element = (ComboBox)sender;
            Client client = element.DataContext as Client;
            SalesRepresentative sales = element.SelectedItem as SalesRepresentative;
            // Representatives are compared by Id, so another object with the same Id sends
            // nothing. A client with no representative sends on the first selection, and a cleared
            // selection never unbinds.
            if (client != null && sales != null && (client.SalesRepresentative == null || client.SalesRepresentative.Id != sales.Id))
            {
                workItem.BindSalesRepresentative(client.Id, sales.Id);
                client.SalesRepresentative = sales;
            }
        }
    }
}
