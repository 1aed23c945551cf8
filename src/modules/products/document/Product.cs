/*
 * Wraps a product object of the web service and starts it with two zeroed prices in the default
 * currency, one primary and one promotion. The wrapped object is exposed whole through ProductApi,
 * so assigning a new one drops these defaults.
 */
using torsaTo.common;
using torsaTo.modules.products.views;
using torsaTo.webservice.products;

namespace torsaTo.modules.products.document
{
    /// <summary>
    /// Products object
    /// </summary>
    public class Product
    {
        private torsaTo.webservice.products.product productApi = new webservice.products.product();

        public Product()
        {
            // Index 0 holds the primary price and index 1 the promotion price; ProductListWorkItem
            // looks for the same primary type string in search results.
            productApi.prices = new price[2];
            productApi.prices[0] = new price();
            productApi.prices[0].currency = Settings.DEFAULT_CURRENCY;
            productApi.prices[0].type = "primary";
            productApi.prices[0].value = 0;
            productApi.prices[0].valueWithTax = 0.00;
            productApi.prices[0].maxValue = 0.00;
            productApi.prices[0].maxValueWithTax = 0.00;
            productApi.prices[1] = new price();
            productApi.prices[1].currency = Settings.DEFAULT_CURRENCY;
            productApi.prices[1].type = "promotion";
            productApi.prices[1].value = 0;
            productApi.prices[1].valueWithTax = 0.00;
            productApi.prices[1].maxValue = 0.00;
            productApi.prices[1].maxValueWithTax = 0.00;
        }

        public torsaTo.webservice.products.product ProductApi
        {
            get { return productApi; }
            set { productApi = value; }
        }
    }
}
