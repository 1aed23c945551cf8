// Stand-in for the products part of the shop's SOAP web service and its generated client:
// the data classes with the members torsaTo uses, and productsPortClient, whose operations
// work on the in-memory Shop.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace torsaTo.webservice.products
{
    public class ticket { public string session { get; set; } }

    public class attributeType
    {
        public string name { get; set; }
        public string[] values { get; set; }
    }

    /// <summary>Raises PropertyChanged, as the classes generated from the service's description do.</summary>
    public abstract class Notifying : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }

    public class categoryResponse : Notifying
    {
        string nameField;
        public long? id { get; set; }
        public string name
        {
            get { return nameField; }
            set { nameField = value; OnPropertyChanged("name"); }
        }
        public string language { get; set; }
        public int top { get; set; }
        public int popular { get; set; }
        public string description { get; set; }
        public categoryResponse[] children { get; set; }
    }

    public class category
    {
        public long? id { get; set; }
        public string name { get; set; }
        public string language { get; set; }
        public int top { get; set; }
        public int popular { get; set; }
        public string description { get; set; }
        public category[] children { get; set; }
    }

    public class producer : Notifying
    {
        string logoUrlField;
        public long? id { get; set; }
        public string name { get; set; }
        public string logoUrl
        {
            get { return logoUrlField; }
            set { logoUrlField = value; OnPropertyChanged("logoUrl"); }
        }
        public bool? active { get; set; }
    }

    public class tax { public double value { get; set; } }

    public class unit { public string shortName { get; set; } }

    public class price
    {
        public string currency { get; set; }
        public string type { get; set; }
        public double value { get; set; }
        public double valueWithTax { get; set; }
        public double maxValue { get; set; }
        public double maxValueWithTax { get; set; }
    }

    public class attribute
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class variant
    {
        public string code { get; set; }
        public string ean { get; set; }
        public double quantity { get; set; }
        public attribute[] attributes { get; set; }
        public byte[][] images { get; set; }
        public byte[] swatch { get; set; }
    }

    public class variantResponse
    {
        public string code { get; set; }
        public string ean { get; set; }
        public double quantity { get; set; }
        public attribute[] attributes { get; set; }
        public string[] imagesUrl { get; set; }
        public string swatchUrl { get; set; }
    }

    public class product
    {
        public long? id { get; set; }
        public string language { get; set; }
        public string name { get; set; }
        public string shortDescription { get; set; }
        public string description { get; set; }
        public double tax { get; set; }
        public string unit { get; set; }
        public string producer { get; set; }
        public string pkwiu { get; set; }
        public string code { get; set; }
        public string ean { get; set; }
        public double weight { get; set; }
        public price[] prices { get; set; }
        public long?[] categories { get; set; }
        public variant[] variants { get; set; }
    }

    public class productResponse
    {
        public long? id { get; set; }
        public string language { get; set; }
        public string name { get; set; }
        public string shortDescription { get; set; }
        public string description { get; set; }
        public tax tax { get; set; }
        public unit unit { get; set; }
        public producer producer { get; set; }
        public string pkwiu { get; set; }
        public string code { get; set; }
        public string ean { get; set; }
        public double weight { get; set; }
        public price[] prices { get; set; }
        public long[] categories { get; set; }
        public variantResponse[] variants { get; set; }
    }

    public class page
    {
        public long current { get; set; }
        public long limit { get; set; }
        public long count { get; set; }
    }

    public class priceCondition
    {
        public string currency { get; set; }
        public double priceFrom { get; set; }
        public double priceTo { get; set; }
    }

    public class attributeParam
    {
        public string name { get; set; }
        public string[] values { get; set; }
    }

    public class conditions
    {
        public string language { get; set; }
        public bool active { get; set; }
        public bool news { get; set; }
        public bool promotion { get; set; }
        public attributeParam[] attributes { get; set; }
        public string[] producer { get; set; }
        public priceCondition price { get; set; }
        public bool withoutCategory { get; set; }
    }

    public class stats
    {
        public string[] attributes { get; set; }
        public bool categories { get; set; }
        public bool producers { get; set; }
    }

    public class criteria
    {
        public page page { get; set; }
        public string text { get; set; }
        public conditions conditions { get; set; }
        public stats stats { get; set; }
    }

    public class statsParam
    {
        public string key { get; set; }
        public long count { get; set; }
    }

    public class attributeStats
    {
        public string name { get; set; }
        public statsParam[] values { get; set; }
    }

    public class statsResult
    {
        public attributeStats[] attributes { get; set; }
        public statsParam[] producers { get; set; }
    }

    public class priceList
    {
        public string type { get; set; }
        public string currency { get; set; }
        public double? valueWithTax { get; set; }
        public double? maxValueWithTax { get; set; }
    }

    public class productList
    {
        public long id { get; set; }
        public string producer { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string ean { get; set; }
        public string imageLink { get; set; }
        public double quantity { get; set; }
        public string description { get; set; }
        public priceList[] prices { get; set; }
    }

    public class searchResult
    {
        public productList[] productList { get; set; }
        public statsResult stats { get; set; }
        public page page { get; set; }
    }

    public class getAttributesRequest { public ticket ticket { get; set; } public string language { get; set; } }
    public class getCategoriesTreeRequest { public ticket ticket { get; set; } public string language { get; set; } }
    public class setCategoriesTreeRequest { public ticket ticket { get; set; } public category[] categories { get; set; } }
    public class setCategoriesTreeResponse { public bool result { get; set; } }
    public class getProducersListRequest { public ticket ticket { get; set; } }
    public class saveProducerRequest
    {
        public ticket ticket { get; set; }
        public string name { get; set; }
        public byte[] logo { get; set; }
        public bool active { get; set; }
    }
    public class saveProducerResponse { public producer producer { get; set; } }
    public class getProductRequest { public ticket ticket { get; set; } public long productId { get; set; } public string language { get; set; } }
    public class getProductResponse { public productResponse product { get; set; } }
    public class editProductRequest { public ticket ticket { get; set; } public product product { get; set; } }
    public class editProductResponse { public productResponse product { get; set; } }
    public class updateVariantRequest { public ticket ticket { get; set; } public variant variant { get; set; } public string language { get; set; } }
    public class updateVariantResponse { public variantResponse variant { get; set; } }
    public class deleteProductRequest { public ticket ticket { get; set; } public long productId { get; set; } }
    public class deleteProductResponse { public bool result { get; set; } }
    public class searchProductsRequest { public ticket ticket { get; set; } public criteria criteria { get; set; } }
    public class searchProductsResponse { public searchResult result { get; set; } }

    /// <summary>
    /// The products port: each operation checks the ticket's session and works on Shop.Current.
    /// </summary>
    public class productsPortClient
    {
        public attributeType[] getAttributes(getAttributesRequest request)
        {
            return Shop.Run(request.ticket.session, shop => shop.products
                .SelectMany(p => p.data.variants ?? new variantResponse[0])
                .SelectMany(v => v.attributes ?? new attribute[0])
                .GroupBy(a => a.name)
                .Select(g => new attributeType { name = g.Key, values = g.Select(a => a.value).Distinct().ToArray() })
                .ToArray());
        }

        public categoryResponse[] getCategoriesTree(getCategoriesTreeRequest request)
        {
            return Shop.Run(request.ticket.session, shop => Shop.Copy(shop.categories).ToArray());
        }

        public setCategoriesTreeResponse setCategoriesTree(setCategoriesTreeRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                shop.categories = request.categories.Select(c => toResponse(shop, c)).ToList();
                return new setCategoriesTreeResponse { result = true };
            });
        }

        private static categoryResponse toResponse(Shop shop, category c)
        {
            return new categoryResponse
            {
                id = c.id ?? shop.NextId(),
                name = c.name,
                language = c.language,
                top = c.top,
                popular = c.popular,
                description = c.description,
                children = c.children == null ? null : c.children.Select(child => toResponse(shop, child)).ToArray()
            };
        }

        public producer[] getProducersList(getProducersListRequest request)
        {
            return Shop.Run(request.ticket.session, shop => Shop.Copy(shop.producers).ToArray());
        }

        public saveProducerResponse saveProducer(saveProducerRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                producer found = shop.producers.Find(p => p.name == request.name);
                if (found == null)
                {
                    found = new producer { id = shop.NextId(), name = request.name };
                    shop.producers.Add(found);
                }
                found.active = request.active;
                if (request.logo != null) found.logoUrl = Shop.WriteFile(request.logo);
                return new saveProducerResponse { producer = Shop.Copy(found) };
            });
        }

        public getProductResponse getProduct(getProductRequest request)
        {
            return Shop.Run(request.ticket.session, shop => new getProductResponse { product = Shop.Copy(shop.FindProduct(request.productId).data) });
        }

        public editProductResponse editProduct(editProductRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                product p = request.product;
                ShopProduct stored = p.id.HasValue ? shop.FindProduct(p.id.Value) : null;
                if (stored == null)
                {
                    stored = new ShopProduct { data = new productResponse { id = shop.NextId() }, active = true, news = true };
                    shop.products.Add(stored);
                }
                productResponse data = stored.data;
                data.language = p.language;
                data.name = p.name;
                data.shortDescription = p.shortDescription;
                data.description = p.description;
                data.tax = new tax { value = p.tax };
                data.unit = new unit { shortName = p.unit };
                data.producer = shop.producers.Find(x => x.name == p.producer) ?? new producer { name = p.producer };
                data.pkwiu = p.pkwiu;
                data.code = p.code;
                data.ean = p.ean;
                data.weight = p.weight;
                data.prices = Shop.Copy(p.prices);
                data.categories = p.categories == null ? new long[0] : p.categories.Where(c => c.HasValue).Select(c => c.Value).ToArray();
                if (p.variants != null) data.variants = p.variants.Select(v => toResponse(v, null)).ToArray();
                return new editProductResponse { product = Shop.Copy(data) };
            });
        }

        private static variantResponse toResponse(variant v, variantResponse old)
        {
            return new variantResponse
            {
                code = v.code,
                ean = v.ean,
                quantity = v.quantity,
                attributes = Shop.Copy(v.attributes),
                imagesUrl = v.images != null ? v.images.Select(Shop.WriteFile).ToArray() : old != null ? old.imagesUrl : null,
                swatchUrl = v.swatch != null ? Shop.WriteFile(v.swatch) : old != null ? old.swatchUrl : null
            };
        }

        public updateVariantResponse updateVariant(updateVariantRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                foreach (ShopProduct p in shop.products.Where(p => p.data.variants != null))
                {
                    for (int i = 0; i < p.data.variants.Length; i++)
                    {
                        if (p.data.variants[i].code == request.variant.code)
                        {
                            p.data.variants[i] = toResponse(request.variant, p.data.variants[i]);
                            return new updateVariantResponse { variant = Shop.Copy(p.data.variants[i]) };
                        }
                    }
                }
                throw new InvalidOperationException("Unknown variant: " + request.variant.code);
            });
        }

        public deleteProductResponse deleteProduct(deleteProductRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                new deleteProductResponse { result = shop.products.Remove(shop.FindProduct(request.productId)) });
        }

        public searchProductsResponse searchProducts(searchProductsRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                criteria criteria = request.criteria;
                List<ShopProduct> found = shop.products.Where(p => matches(p, criteria)).ToList();
                var result = new searchResult
                {
                    page = new page { current = criteria.page.current, limit = criteria.page.limit, count = found.Count },
                    stats = new statsResult(),
                    productList = found.Skip((int)((criteria.page.current - 1) * criteria.page.limit)).Take((int)criteria.page.limit)
                        .Select(p => toList(p.data)).ToArray()
                };
                if (criteria.stats != null && criteria.stats.attributes != null)
                {
                    result.stats.attributes = criteria.stats.attributes.Select(name => new attributeStats
                    {
                        name = name,
                        values = count(found.Select(p => attributeValues(p.data, name)))
                    }).ToArray();
                }
                if (criteria.stats != null && criteria.stats.producers)
                {
                    result.stats.producers = count(found.Select(p => p.data.producer != null ? new[] { p.data.producer.name } : new string[0]));
                }
                return new searchProductsResponse { result = result };
            });
        }

        private static statsParam[] count(IEnumerable<IEnumerable<string>> valuesOfEachProduct)
        {
            return valuesOfEachProduct.SelectMany(values => values.Distinct()).GroupBy(v => v)
                .Select(g => new statsParam { key = g.Key, count = g.Count() }).ToArray();
        }

        private static IEnumerable<string> attributeValues(productResponse p, string name)
        {
            return (p.variants ?? new variantResponse[0]).SelectMany(v => v.attributes ?? new attribute[0])
                .Where(a => string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)).Select(a => a.value);
        }

        private static bool contains(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool matches(ShopProduct p, criteria criteria)
        {
            productResponse data = p.data;
            string text = criteria.text ?? "";
            if (text != "" && !contains(data.name, text) && !contains(data.code, text) && !contains(data.ean, text)) return false;
            conditions c = criteria.conditions;
            if (c == null) return true;
            if (c.active && !p.active) return false;
            if (c.news && !p.news) return false;
            if (c.promotion && !(data.prices ?? new price[0]).Any(x => x.type == "promotion" && x.valueWithTax > 0)) return false;
            if (c.withoutCategory && data.categories != null && data.categories.Length > 0) return false;
            if (c.producer != null && c.producer.Length > 0 && (data.producer == null || !c.producer.Contains(data.producer.name))) return false;
            if (c.attributes != null && c.attributes.Any(a => !attributeValues(data, a.name).Any(v => a.values.Contains(v)))) return false;
            if (c.price != null)
            {
                price primary = (data.prices ?? new price[0]).FirstOrDefault(x => x.type == "primary" && x.currency == c.price.currency);
                double value = primary != null ? primary.valueWithTax : 0;
                if (value < c.price.priceFrom || (c.price.priceTo > 0 && value > c.price.priceTo)) return false;
            }
            return true;
        }

        private static productList toList(productResponse p)
        {
            variantResponse[] variants = p.variants ?? new variantResponse[0];
            return new productList
            {
                id = p.id.Value,
                producer = p.producer != null ? p.producer.name : null,
                name = p.name,
                code = p.code,
                ean = p.ean,
                imageLink = variants.Where(v => v.imagesUrl != null).SelectMany(v => v.imagesUrl).FirstOrDefault(),
                quantity = variants.Sum(v => v.quantity),
                description = p.description,
                prices = (p.prices ?? new price[0]).Select(x => new priceList
                {
                    type = x.type, currency = x.currency, valueWithTax = x.valueWithTax, maxValueWithTax = x.maxValueWithTax
                }).ToArray()
            };
        }
    }
}
