/*
 * Edits delivery options for the settings screen. Clicking Edit, or AddDelivery, passes a
 * deliveryDetails to setEditDelivery, which puts it in the edit panel and binds working lists
 * built from its two cost arrays and from Paymnets. The cost add and delete handlers change those
 * lists in place and rebind them. Save copies the text boxes and lists back into the same object,
 * sends it through WorkItem and shows the returned list in DeliveryList. WorkItem and Paymnets
 * must be set before editing starts.
 */
using torsaTo.modules.settings.model;
using torsaTo.modules.settings.services;
using torsaTo.webservice.orders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace torsaTo.modules.settings.views
{
    /// <summary>
    /// Interaction logic for DeliveryPage.xaml
    /// </summary>
    public partial class DeliveryPage : UserControl
    {
        public DeliveryPage()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this page's own properties, such as Paymnets
            // and Deliveries.
            this.DataContext = this;
        }

        public ISettingsWorkItem WorkItem { get; set; }
        /// <summary>
        /// Each entry becomes one checkbox row in setEditDelivery. Save turns the checked rows back
        /// into payment objects for the delivery.
        /// </summary>
        public List<tinyPayment> Paymnets { get; set; }
        public List<deliveryDetails> Deliveries { get; set; }
        /// <summary>
        /// Each delivery row's button carries that row's deliveryDetails as its DataContext, which
        /// is how the clicked delivery is found.
        /// </summary>
        private void EditClick(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if(btn != null)
            {
                deliveryDetails delivery = btn.DataContext as deliveryDetails;
                if (delivery != null)
                    setEditDelivery(delivery);
            }
            
        }

        private void setEditDelivery(deliveryDetails delivery)
        {
            // Save reads the delivery back from this DataContext, so edits land on this same
            // instance. For an existing delivery, that is the object already shown in
            // DeliveryList.
            this.EditPanel.DataContext = delivery;
            DeliveryNameBox.Text = delivery.name;
            this.DeliveryCodeBox.Text = delivery.code;
            // ToList copies the array into a new List, so adding and deleting rows leaves the
            // delivery's arrays alone until Save. A null array becomes an empty list, which keeps
            // the later casts to List<deliveryCost> from yielding null.
            this.DeliveryCostList.ItemsSource = delivery.deliveryPrice != null ? delivery.deliveryPrice.ToList() : new List<deliveryCost>();
            this.DeliveryCostList2.ItemsSource = delivery.postPayDeliveryPrice != null ? delivery.postPayDeliveryPrice.ToList() : new List<deliveryCost>();
            // One row per known payment. For example, if Paymnets holds ids 1, 2 and 3 and the
            // delivery lists only id 2, then only the second row is checked.
            this.DeliveryPaymnets.ItemsSource = Paymnets.Select(p => getPaymentCheck(p, delivery.payments)).ToList();
        }

        /// <summary>
        /// Matching is by id only. With a null checkedList, Check keeps whatever value a new
        /// PaymentCheck starts with.
        /// </summary>
        private PaymentCheck getPaymentCheck(tinyPayment payment, payment[] checkedList)
        {
            PaymentCheck pc = new PaymentCheck();
            pc.Payment = payment;
            if (checkedList != null)
                pc.Check = checkedList.ToList().Find(p => p.id == payment.id) != null;

            return pc;
        }

        private void DeleteCost(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if(btn != null)
            {
                deliveryCost cost = btn.DataContext as deliveryCost;
                if(cost != null)
                {
                    // The cast works because setEditDelivery always binds a List<deliveryCost>
                    // here.
                    var costs = this.DeliveryCostList.ItemsSource as List<deliveryCost>;
                    costs.Remove(cost);
                    // A plain List raises no change notifications, so the source is cleared and
                    // set again to make the control rebuild its rows.
                    DeliveryCostList.ItemsSource = null;
                    DeliveryCostList.ItemsSource = costs;

                }
            }
        }

        private void AddCost(object sender, RoutedEventArgs e)
        {
            try
            {
            deliveryCost newCost = new deliveryCost();
            // New rows start at zero threshold and zero price, for the user to fill in within the
            // list.
            newCost.threshold = 0d;
            newCost.price = 0d;
            var costs = this.DeliveryCostList.ItemsSource as List<deliveryCost>;
            costs.Add(newCost);
            DeliveryCostList.ItemsSource = null;
            DeliveryCostList.ItemsSource = costs;

            }catch(Exception exc)
            {

            }
            
        }

        /// <summary>
        /// Same as DeleteCost, but it works on the second list, which comes from
        /// postPayDeliveryPrice.
        /// </summary>
        private void DeleteCost2(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                deliveryCost cost = btn.DataContext as deliveryCost;
                if (cost != null)
                {
                    var costs = this.DeliveryCostList2.ItemsSource as List<deliveryCost>;
                    costs.Remove(cost);
                    DeliveryCostList2.ItemsSource = null;
                    DeliveryCostList2.ItemsSource = costs;

                }
            }
        }

        private void AddCost2(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as AddCost, but it appends a zero row to the post-pay cost list.
                deliveryCost newCost = new deliveryCost();
                newCost.threshold = 0d;
                newCost.price = 0d;
                var costs = this.DeliveryCostList2.ItemsSource as List<deliveryCost>;
                costs.Add(newCost);
                DeliveryCostList2.ItemsSource = null;
                DeliveryCostList2.ItemsSource = costs;

            }
            catch (Exception exc)
            {

            }
            
        }

        private void AddDelivery(object sender, RoutedEventArgs e)
        {
            // The new delivery is not in DeliveryList until it is saved. Its empty arrays make
            // setEditDelivery bind empty cost lists and leave every payment unchecked.
            deliveryDetails delivery = new deliveryDetails();
            delivery.name = "nowy dostawca";
            delivery.type = "kurier";
            delivery.payments = new payment[] { };
            delivery.deliveryPrice = new deliveryCost[] { };
            delivery.postPayDeliveryPrice = new deliveryCost[] { };
            setEditDelivery(delivery);
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            // This is null until Edit or AddDelivery has put a delivery into the panel. In that
            // case only the error message is shown.
            deliveryDetails deliveryDetails = this.EditPanel.DataContext as deliveryDetails;
            if(deliveryDetails != null)
            {
                try
                {
                    deliveryDetails.name = DeliveryNameBox.Text;
                    deliveryDetails.code = DeliveryCodeBox.Text;

                    List<deliveryCost> deliveryCosts = this.DeliveryCostList.ItemsSource as List<deliveryCost>;
                    // ToArray takes a snapshot of the list as it stands when Save is clicked.
                    deliveryDetails.deliveryPrice = deliveryCosts.ToArray();

                    List<deliveryCost> deliveryCosts2 = this.DeliveryCostList2.ItemsSource as List<deliveryCost>;
                    deliveryDetails.postPayDeliveryPrice = deliveryCosts2.ToArray();

                    var pc = this.DeliveryPaymnets.ItemsSource as List<PaymentCheck>;
                    // Only checked rows are kept, and getPayment converts each one back into the
                    // payment type the delivery stores.
                    deliveryDetails.payments =  pc.FindAll(c => c.Check).Select(c => c.getPayment()).ToArray();

                    // The save call returns the refreshed delivery list, which replaces the
                    // displayed one; a failed save leaves the displayed one.
                    var deliveries = WorkItem.saveDelivery(deliveryDetails);
                    DeliveryList.ItemsSource = null;
                    DeliveryList.ItemsSource = deliveries;

                    MessageBox.Show("Dostawca został zapisany");
                }
                catch(Exception exc)
                {
                    MessageBox.Show("Błąd podczas zapisu");
                }
            }else
                MessageBox.Show("Błąd podczas zapisu");
        }

        private void DeleteClick(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                deliveryDetails delivery = btn.DataContext as deliveryDetails;
                if (delivery != null)
                {
                    try
                    {
                        // The service is called only after the user answers Yes. If it throws, the
                        // error message is shown and DeliveryList keeps its current contents.
                        if (MessageBox.Show("Czy chcesz usunąć dostawcę: " + delivery.name, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            var deliveries = WorkItem.deleteDelivery(delivery);
                            DeliveryList.ItemsSource = null;
                            DeliveryList.ItemsSource = deliveries;
                            MessageBox.Show("Dostawca został usunięty");
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Błąd podczas usuwania dostwacy");
                    }

                }
            }
        }
    }
}
