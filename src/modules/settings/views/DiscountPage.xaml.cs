/*
 * Manages discount coupons. start() loads the categories, producers, current page of discounts and
 * a blank NewDiscount, then raises PropertyChanged for each, because the auto-properties send no
 * notifications themselves. addDiscount validates NewDiscount, fills its requirements from the
 * product-code box and the checked producers and categories, sends it through WorkItem, and on
 * success calls start() again. The page field drives paging through getDiscounts. WorkItem must be
 * set and start() called before any handler runs.
 */
using torsaTo.modules.products.document;
using torsaTo.modules.settings.model;
using torsaTo.modules.settings.services;
using torsaTo.webservice.products;
using torsaTo.webservice.settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace torsaTo.modules.settings.views
{
    /// <summary>
    /// Interaction logic for DiscountPage.xaml
    /// </summary>
    public partial class DiscountPage : UserControl ,INotifyPropertyChanged
    {

        /// <summary>
        /// This 1-based page number is passed to getDiscounts. prevClick stops at 1, but nextClick
        /// has no upper bound.
        /// </summary>
        private int page = 1;
        public ISettingsWorkItem WorkItem { get; set; }

        public DiscountPage()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String info)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        public void start()
        {
            // The wrappers give each category and producer a checkbox state. Because start()
            // rebuilds them after a successful add, every check is cleared.
            this.Categories = WorkItem.getCategories().Select(c => new CategoryTreeCheck(c)).ToList();
            this.Producers = WorkItem.getProducers().Select(p => new CheckedDecorator<producer>(p)).ToList();
            this.Discounts = WorkItem.getDiscounts(page);
            this.NewDiscount = new discount();

            OnPropertyChanged("Categories");
            OnPropertyChanged("Producers");
            OnPropertyChanged("Discounts");
            OnPropertyChanged("NewDiscount");
        }

        public discount NewDiscount { get; set; }
        public List<discount> Discounts { get; set; }
        public List<CategoryTreeCheck> Categories { get; set; }
        public List<CheckedDecorator<producer>> Producers { get; set; }

        private void addDiscount(object sender, RoutedEventArgs e)
        {
            if (validateDisocunt())
            {
                fillCondition();
                // A null result counts as failure. On success, start() resets the form to a new
                // blank discount.
                discount result = WorkItem.createDiscount(NewDiscount);
                if (result != null)
                    start();
                else
                    MessageBox.Show("Błąd podczas dodawania kuponu");
            }
        }

        /// <summary>
        /// Adds one requirement for a non-blank product code, one for each checked producer id and
        /// one for each id from a category's getChecked. For example, a code, two producers and one
        /// category give four entries. The result replaces NewDiscount's whole requirement list.
        /// </summary>
        private void fillCondition()
        {
            List<discountRequirement> list = new List<discountRequirement>();
            if(ProductCode.Text.Trim() != "")
            {
                discountRequirement dr = new discountRequirement();
                dr.type = "PRODUCT";
                dr.code = ProductCode.Text.Trim();
                list.Add(dr);
            }

            foreach(var producerCheck in this.Producers)
            {
                if(producerCheck.IsChecked)
                {
                    discountRequirement dr = new discountRequirement();
                    dr.type = "PRODUCER";
                    dr.code = producerCheck.Object.id.ToString();
                    list.Add(dr);
                }
            }

            foreach(var category in this.Categories)
            {
                foreach(var id in category.getChecked())
                {
                    discountRequirement dr = new discountRequirement();
                    dr.type = "CATEGORY";
                    dr.code = id.ToString();
                    list.Add(dr);
                }
            }

            NewDiscount.discountRequirementList = list.ToArray();
        }

        /// <summary>
        /// Trims the name and code of NewDiscount in place, so those edits stay even when a later
        /// check fails.
        /// </summary>
        private bool validateDisocunt()
        {
            if(NewDiscount.name == null || NewDiscount.name.Trim() == "")
            {
                MessageBox.Show("Nazwa kuponu nie może być pusta");
                return false;
            }
            else
                NewDiscount.name = NewDiscount.name.Trim();

            // An empty code passes. A non-empty code must be exactly 12 characters after trimming.
            if(NewDiscount.code != null)
            {
                NewDiscount.code = NewDiscount.code.Trim();
                if(NewDiscount.code != "")
                {
                    if(NewDiscount.code.Length != 12)
                    {
                        MessageBox.Show("Kod kuponu musi mieć 12 znaków");
                        return false;
                    }

                    try
                    {
                        // If the lookup returns, a coupon with this code already exists. Any
                        // exception from the lookup is taken to mean the code is free.
                        WorkItem.getDiscount(NewDiscount.code);
                        MessageBox.Show("Kod kuponu musi być unikalny");
                        return false;
                    }catch
                    {
                        // brak kuponu
                    }
                }
            }

            if(NewDiscount.minValue < 0d)
            {
                MessageBox.Show("Minimalna kwota zamówienia nie może być mniejsza od zera");
                return false;
            }

            // Together with the next check, the percent must lie in (0, 100]. For example, 100
            // passes and 0 fails.
            if(NewDiscount.percent <= 0d)
            {
                MessageBox.Show("Procent rabatu musi być większy od zera");
                return false;
            }

            if(NewDiscount.percent > 100d)
            {
                MessageBox.Show("Procent rabatu nie może być większy niż sto");
                return false;
            }

            return true;
        }

        private void prevClick(object sender, RoutedEventArgs e)
        {
            if(page > 1)
            {
                page--;
                Discounts = WorkItem.getDiscounts(page);
                OnPropertyChanged("Discounts");
            }
        }

        private void nextClick(object sender, RoutedEventArgs e)
        {
            // Moving past the last page just shows whatever getDiscounts returns for that page
            // number.
            page++;
            Discounts = WorkItem.getDiscounts(page);
            OnPropertyChanged("Discounts");
        }

        private void removeDiscount(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if(btn != null)
            {
                discount d = btn.DataContext as discount;
                if(d != null)
                {
                    // The coupon is removed by its code, and then the same page is reloaded.
                    WorkItem.removeDiscount(d.code);
                    Discounts = WorkItem.getDiscounts(page);
                    OnPropertyChanged("Discounts");
                }
            }
        }
    }
}
