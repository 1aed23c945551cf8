/*
 * Loads a product, or a blank one, into a product edit panel together with the category tree,
 * attribute list and variants, and queues a save job when the panel saves a product. The
 * constructor looks up four services by name. `initialize` creates the panel. `setParam` then
 * fetches and converts the product, marks its categories in the tree and pushes everything into
 * the panel. `save` hands the product to the queue rather than to the product service.
 */
using torsaTo.common;
using torsaTo.modules.products.document;
using torsaTo.modules.products.views;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.products;
using System;
using System.Collections.Generic;
using System.Linq;


namespace torsaTo.modules.products.services
{
    public class ProductEditWorkItem : WorkItem, IProductEditWorkItem
    {
        IProductService productService;
        ICategoryService categoryService;
        IAttributeService attributeService;
        IQueue queue;

        public ProductEditWorkItem(SetContent method) : base(method)
        {
            productService = Container.GetService<IProductService>("productService");
            categoryService = Container.GetService<ICategoryService>("categoryService");
            attributeService = Container.GetService<IAttributeService>("attributeService");
            queue = Container.GetService<IQueue>("queue");
        }

        /// <summary>
        /// Casts the base `panel` to `IProductEdit`; this relies on `initialize` having set it to a
        /// `ProductEdit`, otherwise the cast throws.
        /// </summary>
        IProductEdit ProductEditPanel { get { return (IProductEdit)panel; } }

        protected override void initialize()
        {
            panel = new ProductEdit(this);
        }

        protected override void setParam(Object param)
        {
            // The parameter must be a boxed `long`; a boxed `int` or null makes the unboxing
            // throw. An id of 0 means a new product, so no fetch is made.
            var productId = (long)param;

            productResponse productResp = productId != 0 ? productService.getProduct(productId) : null;

            // A blank product is used both for id 0 and when the service returns null.
            Product product = productResp != null ? convertFromResponse(productResp) : getEmptyProduct();
            List<CategoryTreeCheck> tree = new List<CategoryTreeCheck>();
            foreach (categoryResponse response in categoryService.getCategoryTree())
            {
                CategoryTreeCheck item = new CategoryTreeCheck(response);
                // When the product has no categories, every tree node stays unchecked.
                if (product.ProductApi.categories != null)
                {
                    // The ids are passed as plain longs; `convertFromResponse` fills them from
                    // non-null values, so `.Value` finds none missing there.
                    item.setChecked(product.ProductApi.categories.Select(x => x.Value).ToList());
                }
                tree.Add(item);
                
            }

            ProductEditPanel.fillAttributes(attributeService.getAttributes());
            ProductEditPanel.fillCategoryTree(tree);
            ProductEditPanel.ProductData = product;
            // Variants come only from a fetched response; a new product gets an empty list.
            ProductEditPanel.fillVarinats(productResp != null ? getVariants(productResp.variants) : new List<Variant>());
        }

        protected override void onSetPanel()
        {

        }

        public void save(product product)
        {
            // Saving is deferred: the `SaveProduct` job runs whenever the queue processes it, not
            // before this method returns.
            queue.Enqueue(new SaveProduct(product));
        }

        private Product getEmptyProduct()
        {
            Product product = new Product();
            return product;
        }

        private Product convertFromResponse(productResponse response)
        {

            Product product = new Product();
            product.ProductApi = new product();
            product.ProductApi.id = response.id;
            product.ProductApi.language = response.language;
            product.ProductApi.name = response.name;
            product.ProductApi.shortDescription = response.shortDescription;
            product.ProductApi.description = response.description;
            // Nested response objects are flattened to single values: the tax value, the unit's
            // short name and the producer's name.
            product.ProductApi.tax = response.tax.value;
            product.ProductApi.unit = response.unit.shortName;
            product.ProductApi.producer = response.producer.name;
            product.ProductApi.pkwiu = response.pkwiu;
            product.ProductApi.code = response.code;
            product.ProductApi.ean = response.ean;
            product.ProductApi.weight = response.weight;

            // The prices array always has two entries, with "primary" at index 0 and "abroad" at
            // index 1, both in the default currency.
            product.ProductApi.prices = new price[2];
            product.ProductApi.prices[0] = getPrice(response.prices, "primary");
            product.ProductApi.prices[1] = getPrice(response.prices, "abroad");

            if (response.categories != null)
            {
                // Widens each category id to `long?` to match the API field type.
                product.ProductApi.categories = response.categories.Select(x => (long?)x).ToArray();
            }

            return product;
        }

        private List<Variant> getVariants(variantResponse[] response)
        {
            List<attributeType> attributes = attributeService.getAttributes();
            attributeType sizeType = attributes.Find(a => a.name.ToLower() == "rozmiar");

            List<Variant> list = new List<Variant>();
            // A null variant array yields an empty list.
            if (response != null)
            {
                foreach (variantResponse item in response)
                {
                    Variant variant = new Variant(item);
                    list.Add(variant);
                }
            }
            return list;
        }

        private price getPrice(price[] prices, string type)
        {
            List<price> pricesList = prices == null ? new List<price>() : prices.ToList();
            // Both type and currency must match. For example, a "primary" price in a non-default
            // currency is not found, so a zero-valued price is returned instead.
            price retPrice = pricesList.Find(p => (p.type == type) && (p.currency == Settings.DEFAULT_CURRENCY));
            if (retPrice == null)
            {
                // The fallback price has all value fields at 0, so the panel always receives a
                // price for each type.
                retPrice = new price();
                retPrice.currency = Settings.DEFAULT_CURRENCY;
                retPrice.type = type;
                retPrice.value = 0;
                retPrice.valueWithTax = 0;
                retPrice.maxValue = 0;
                retPrice.maxValueWithTax = 0;
            }
            return retPrice;
        }
    }
}
