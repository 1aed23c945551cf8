/*
 * Drives the product list panel. Each search builds a request from the panel's filters, calls the
 * search service, and writes back the listed products, the facet counts for colour, size and
 * producer, and the page numbers. The facet lists are rebuilt from the response's stats on every
 * search, but names that were ticked before stay ticked, so a selection survives a refresh. The
 * first time the panel is shown, the upper price bound is set to 5000 before searching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.products.document;
using torsaTo.modules.products.views;
using torsaTo.webservice.products;

namespace torsaTo.modules.products.services
{
    public class ProductListWorkItem : WorkItem, IProductListWorkItem
    {
        private ISearchService searchService;
        /// <summary>
        /// Casts the panel that initialize creates.
        /// </summary>
        private IProductPanel ProductPanel { get { return (IProductPanel)panel; } }
        /// <summary>
        /// Cleared after the first onSetPanel, so the default upper price is applied once and a
        /// value the user sets later is kept.
        /// </summary>
        private bool firstUse = true;

        public ProductListWorkItem(SetContent method) 
            : base(method)
        {
            searchService = Container.GetService<ISearchService>("searchService");
        }

        protected override void initialize()
        {
            panel = new ProductsPanel(this);
        }

        protected override void setParam(object param)
        {
            
        }

        public void searchProducts()
        {
            searchProductsResponse response = searchService.search(getRequest());
            // The result, its stats and its page are read without null checks, so the response
            // must carry them.
            fillProductsListing(response.result.productList);
            if (response.result.stats.attributes != null)
            {
                foreach (attributeStats attribute in response.result.stats.attributes)
                {
                    // Stat names are compared case-sensitively: colour must come back as kolor and
                    // size as Rozmiar, the spellings getRequest asks for.
                    if (attribute.name == "kolor") fillColors(attribute.values);
                    if (attribute.name == "Rozmiar") fillSizes(attribute.values);
                }
            }
            // When producer stats are missing, the previous producer list is left as it was; the
            // colour and size lists are likewise kept when attribute stats are missing.
            if (response.result.stats.producers != null) fillProducers(response.result.stats.producers);
            ProductPanel.Count = Convert.ToInt32(response.result.page.count);
            ProductPanel.Page = Convert.ToInt32(response.result.page.current);
        }

        private void fillProducers(statsParam[] stats)
        {
            // Names ticked in the old list carry over. A producer that no longer appears in the
            // stats drops out, and its tick goes with it.
            List<String> selected = ProductPanel.Producers != null ? ProductPanel.Producers.FindAll(c => c.Check)
                        .Select(c => c.Name).ToList() : new List<string>();
            List<AttributeCheck> list = new List<AttributeCheck>();
            // Unlike fillSizes and fillColors, this method has no null check; searchProducts calls
            // it only with non-null stats.
            foreach (statsParam stat in stats)
            {
                AttributeCheck attribute = new AttributeCheck();
                attribute.Name = stat.key;
                attribute.Count = stat.count;
                attribute.Check = selected.Contains(attribute.Name);
                list.Add(attribute);
            }

            ProductPanel.Producers = list;
        }

        private void fillSizes(statsParam[] stats)
        {
            List<String> selected = ProductPanel.Sizes != null ? ProductPanel.Sizes.FindAll(c => c.Check)
                            .Select(c => c.Name).ToList() : new List<string>();
            List<AttributeCheck> list = new List<AttributeCheck>();
            if (stats != null)
            {
                foreach (statsParam stat in stats)
                {
                    AttributeCheck attribute = new AttributeCheck();
                    attribute.Name = stat.key;
                    attribute.Count = stat.count;
                    attribute.Check = selected.Contains(attribute.Name);
                    list.Add(attribute);
                }
            }

            ProductPanel.Sizes = list;
        }

        private void fillColors(statsParam[] stats)
        {
            List<String> selected = ProductPanel.Colors != null ? ProductPanel.Colors.FindAll(c => c.Check)
                            .Select(c => c.Name).ToList() : new List<string>();
            List<AttributeCheck> list = new List<AttributeCheck>();
            if (stats != null)
            {
                foreach (statsParam stat in stats)
                {
                    AttributeCheck attribute = new AttributeCheck();
                    attribute.Name = stat.key;
                    attribute.Count = stat.count;
                    attribute.Check = selected.Contains(attribute.Name);
                    list.Add(attribute);
                }
            }

            ProductPanel.Colors = list;
        }

        protected override void onSetPanel()
        {
            if (firstUse)
            {
                // This is the starting upper bound of the price range, sent as priceTo.
                ProductPanel.HigherValue = 5000;
                firstUse = false;
            }
            searchProducts();
        }

        private void fillProductsListing(productList[] products)
        {
            List<ProductList> list = new List<ProductList>();
            if (products != null)
            {
                foreach (productList product in products)
                {
                    ProductList item = new ProductList();
                    item.Id = product.id;
                    item.Producer = product.producer;
                    item.Name = product.name;
                    item.Code = product.code;
                    item.Ean = product.ean;
                    item.ImageUrl = product.imageLink;
                    // Fractional stock is rounded down, so 2.7 becomes 2, whereas Variant rounds
                    // up.
                    item.Quantity = Convert.ToInt32(Math.Floor(product.quantity));
                    item.IsPromotion = false;
                    item.EmptyDescription = true;
                    // A description that is null, empty or only whitespace counts as empty.
                    if (!String.IsNullOrWhiteSpace(product.description))
                    {
                        item.EmptyDescription = false;
                    }
                    if (product.prices != null)
                    {
                        foreach (priceList price in product.prices)
                        {
                            // Only primary and abroad prices are shown, with tax, in n2 format
                            // followed by the currency; 1234.5 in EUR reads 1,234.50 EUR under an
                            // English culture. valueWithTax and maxValueWithTax must be set,
                            // because .Value throws on a null nullable.
                            if (price.type == "primary")
                            {
                                item.Price = price.valueWithTax.Value.ToString("n2") + " " + price.currency;
                                item.MaxPrice = price.maxValueWithTax.Value.ToString("n2") + " " + price.currency;
                            }
                            if (price.type == "abroad")
                            {
                                item.AbroadPrice = price.valueWithTax.Value.ToString("n2") + " " + price.currency;
                                item.MaxAbroadPrice = price.maxValueWithTax.Value.ToString("n2") + " " + price.currency;
                            }
                        }
                    }
                    
                    list.Add(item);
                }
            }

            ProductPanel.fillProducts(list);
        }

        private searchProductsRequest getRequest()
        {
            searchProductsRequest request = new searchProductsRequest();
            request.criteria = new criteria();
            request.criteria.page = new page();
            // The panel's current page is sent as it is, so a repeated search asks for the same
            // page.
            request.criteria.page.current = ProductPanel.Page;
            // Fixed page size of 50 products.
            request.criteria.page.limit = 50;
            // A null phrase is sent as empty text.
            request.criteria.text = ProductPanel.Phrase != null ? ProductPanel.Phrase : "";
            request.criteria.conditions = new conditions();
            request.criteria.conditions.language = Settings.DEFAULT_LANGUAGE;
            request.criteria.conditions.active = ProductPanel.Active;
            request.criteria.conditions.news = ProductPanel.NewItems;
            request.criteria.conditions.promotion = ProductPanel.Promotion;
            request.criteria.conditions.attributes = getRequestAttribute();
            request.criteria.conditions.producer = getRequestProducers();
            request.criteria.conditions.price = new priceCondition();
            request.criteria.conditions.price.currency = Settings.DEFAULT_CURRENCY;
            request.criteria.conditions.price.priceFrom = ProductPanel.LowerValue;
            request.criteria.conditions.price.priceTo = ProductPanel.HigherValue;
            request.criteria.conditions.withoutCategory = ProductPanel.WithoutCategory;
            request.criteria.stats = new stats();
            // Stats are requested for colour and size under these exact spellings, which
            // searchProducts then matches. Producer stats are requested; category stats are not.
            request.criteria.stats.attributes = new string[] { "kolor", "Rozmiar" };
            request.criteria.stats.categories = false;
            request.criteria.stats.producers = true;
            return request;
        }

        private string[] getRequestProducers()
        {
            // Returns null when there is no producer list or it is empty, and an empty array when
            // producers are listed but none is ticked.
            if (ProductPanel.Producers != null && ProductPanel.Producers.Count > 0)
            {
                return ProductPanel.Producers.FindAll(c => c.Check).Select(c => c.Name).ToArray();
            }
            return null;
        }

        private attributeParam[] getRequestAttribute()
        {
            // A colour or size condition is added only if at least one of its values is ticked;
            // with nothing ticked, the result is an empty array.
            List<attributeParam> list = new List<attributeParam>();
            if (ProductPanel.Colors != null && ProductPanel.Colors.Count > 0)
            {
                attributeParam color = new attributeParam();
                color.name = "kolor";
                color.values = ProductPanel.Colors.FindAll(c=>c.Check).Select(c=>c.Name).ToArray();
                if (color.values.Length > 0)
                {
                    list.Add(color);
                }
            }

            if (ProductPanel.Sizes != null && ProductPanel.Sizes.Count > 0)
            {
                attributeParam size = new attributeParam();
                size.name = "rozmiar";
                size.values = ProductPanel.Sizes.FindAll(c => c.Check).Select(c => c.Name).ToArray();
                if (size.values.Length > 0)
                {
                    list.Add(size);
                }
            }

            return list.ToArray();
        }
    }
}
