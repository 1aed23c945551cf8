/*
 * Exercises the product side against the in-memory Shop: the search service, the SaveProduct and
 * SaveCategory jobs on the program's queue, deleting a product, and saving a producer logo. Every
 * search goes through request, so a product saved by a job is found again by searching for its
 * code. Results are read back through the product, category and producer services, and through the
 * cache keys attributes and categoriesTree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.dataSource.valrabex;
using torsaTo.modules.products.document;
using torsaTo.webservice;
using torsaTo.webservice.products;
using Xunit;

namespace torsaTo.Tests
{
    [Collection("program")]
    public class ProductTests
    {
        readonly ProgramFixture program;

        public ProductTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>The request as ProductListWorkItem.getRequest builds it.</summary>
        static searchProductsRequest request(string phrase, params string[] colors)
        {
            var request = new searchProductsRequest { criteria = new criteria() };
            // The request asks for one page of up to 50 items, with prices from 0 to 5000 in the
            // default currency and language. Its stats ask for the counts of kolor, Rozmiar and
            // producers.
            request.criteria.page = new page { current = 1, limit = 50 };
            request.criteria.text = phrase;
            // With no colours given, the attribute filter is an empty array rather than null.
            request.criteria.conditions = new conditions
            {
                language = Settings.DEFAULT_LANGUAGE,
                attributes = colors.Length > 0 ? new[] { new attributeParam { name = "kolor", values = colors } } : new attributeParam[0],
                price = new priceCondition { currency = Settings.DEFAULT_CURRENCY, priceFrom = 0, priceTo = 5000 }
            };
            request.criteria.stats = new stats { attributes = new[] { "kolor", "Rozmiar" }, producers = true };
            return request;
        }

        [Fact]
        public void SearchFindsByPhraseAndColourWithTheCountsAsked()
        {
            Shop.Reset();
            var response = Container.GetService<ISearchService>("searchService").search(request("lnian", "biały"));

            // The codes are sorted before the comparison, so the order of the service's list does
            // not matter.
            Assert.Equal(new[] { "KL-01", "SL-02" }, response.result.productList.Select(p => p.code).OrderBy(c => c));
            Assert.Equal(2, response.result.page.count);
            var colors = response.result.stats.attributes.Single(a => a.name == "kolor").values;
            Assert.Equal(2, colors.Single(v => v.key == "biały").count);
            // Counts come back for values other than the filtered one: zielony is listed with 1
            // even though the search filters on biały.
            Assert.Equal(1, colors.Single(v => v.key == "zielony").count);
            Assert.Equal(2, response.result.stats.attributes.Single(a => a.name == "Rozmiar").values.Single(v => v.key == "M").count);
            Assert.Equal(2, response.result.stats.producers.Single(p => p.key == "Lniana").count);
        }

        [Fact]
        public void SaveProductJobSavesTheProductWithItsVariantThenRefreshesAttributes()
        {
            Shop.Reset();
            // new Product().ProductApi provides the service-side product object that the job
            // sends. The test fills in only the fields it checks.
            product product = new Product().ProductApi;
            product.name = "Kapelusz";
            product.code = "KA-09";
            product.producer = "Lniana";
            product.categories = new long?[] { 4 };
            product.variants = new[] { new variant { code = "KA-09-CZ", ean = "5901234000009", quantity = 3,
                attributes = new[] { new attribute { name = "kolor", value = "czerwony" } } } };

            // RunOnQueue returns the queue's messages, and the job reports both the save and the
            // attribute refresh among them.
            var messages = program.RunOnQueue(new SaveProduct(product));

            Assert.Contains("Zapisano product KA-09", messages);
            Assert.Contains("Dostępne atrybuty zostały pobrane", messages);
            // The new product's id is found by searching for its code. Its stored name, category 4
            // and variant attribute are then read back.
            long id = Container.GetService<ISearchService>("searchService").search(request("KA-09")).result.productList.Single().id;
            productResponse saved = Container.GetService<IProductService>("productService").getProduct(id);
            Assert.Equal("Kapelusz", saved.name);
            Assert.Equal(new long[] { 4 }, saved.categories);
            Assert.Equal("czerwony", saved.variants.Single().attributes.Single().value);
            var attributes = Container.GetService<ICache>("cache").get<List<attributeType>>("attributes");
            // The attributes cache entry must now hold czerwony, the new colour of the variant.
            Assert.Contains("czerwony", attributes.Single(a => a.name == "kolor").values);
        }

        [Fact]
        public void DeleteProductRenewsAnExpiredSessionAndDeletes()
        {
            var search = Container.GetService<ISearchService>("searchService");
            Shop.Reset();
            // This search opens a session with the first Shop.
            long id = search.search(request("KL-01")).result.productList.Single().id;
            // A new shop knows none of the sessions handed out before.
            Shop.Reset();

            // The second Shop knows none of the earlier sessions, so deleteProduct must get a new
            // session before it deletes. The empty search afterwards shows that the delete reached
            // the Shop.
            Container.GetService<IProductService>("productService").deleteProduct(id);

            Assert.Empty(search.search(request("KL-01")).result.productList);
        }

        [Fact]
        public void SaveCategoryJobGivesANewChildAnIdFromTheService()
        {
            Shop.Reset();
            // GetCategriesTree fills the categoriesTree cache entry that the test edits next.
            program.RunOnQueue(new GetCategriesTree());
            var tree = Container.GetService<ICache>("cache").get<List<categoryResponse>>("categoriesTree");
            var parent = tree.Single(c => c.id == 4);
            // The id of -1 marks the child as new. After SaveCategory, the tree read back from the
            // category service must show the child under parent 4 with a positive id from the
            // service.
            parent.children = new[] { new categoryResponse { id = -1, name = "Sandały", language = "pl" } };

            var messages = program.RunOnQueue(new SaveCategory(tree));

            Assert.Contains("Zapisano drzewo kategorii", messages);
            var child = Container.GetService<ICategoryService>("categoryService").getCategoryTree()
                .Single(c => c.id == 4).children.Single();
            Assert.Equal("Sandały", child.name);
            Assert.True(child.id > 0);
        }

        [Fact]
        public void ProducerSavedWithALogoIsListedWithIt()
        {
            Shop.Reset();
            var producers = Container.GetService<ProducerService>("producerService");
            byte[] logo = { 1, 2, 3 };

            // The third argument, true, is the active flag that is read back as saved.active.
            producers.save("Sosnowy", logo, true);

            var saved = producers.getList().Single(p => p.name == "Sosnowy");
            Assert.True(saved.active);
            // logoUrl is a file URI, and the file at its local path must hold exactly the saved
            // bytes.
            Assert.Equal(logo, File.ReadAllBytes(new System.Uri(saved.logoUrl).LocalPath));
        }
    }
}
