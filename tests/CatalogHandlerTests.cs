/*
 * Each test drives setup-screen events through Handlers.Run against the database shared by the
 * Database collection, and checks the outcome by reading it back with find events. Records get
 * names from Handlers.Unique, and assertions locate them by the id the first Merge or Add hands
 * back. Service categories are always created under the service root through NewServiceCat, so the
 * service test starts from a category with nothing in it. The customer-field test writes the whole
 * field list for a model and puts the earlier list back afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using AppEvent.Event;
using AppEvent.Result;
using Common.Util;
using Dto;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What the setup screens send: products, categories, services, taxes and the customer
    /// fields.
    /// </summary>
    [Collection("Database")]
    public class CatalogHandlerTests
    {
        private readonly DatabaseFixture db;

        /// <summary>
        /// xUnit passes the DatabaseFixture shared by the Database collection; taking it as a
        /// parameter is what ties this class to that fixture.
        /// </summary>
        public CatalogHandlerTests(DatabaseFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// The service root category, which a new database holds from the start.
        /// </summary>
        private static CatItemDto ServiceRoot()
        {
            return Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.GetServiceRootCat)).ProdCat;
        }

        private static string NewServiceCat(string name)
        {
            // Each call looks the service root up again and adds a child under it; every category
            // made here starts with code C1 and differs only by name, and the new id comes back in
            // CatId.
            return Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.AddCat) { ParentId = ServiceRoot().Id, Name = name, Code = "C1", Op = "admin" }).CatId;
        }

        [Fact]
        public void ProductMergedTwiceIsAddedThenUpdatedAndRemoved()
        {
            var product = new MyProductDto { Name = Handlers.Unique("Shampoo"), Barcode = Handlers.Unique("B"), Price = 9.5m, IsActive = true };

            // The product has no id yet, so Merge adds it; the lines after read product.Id, so the
            // test relies on Merge writing the new id into this same DTO.
            Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.Merge) { product = product, Op = "admin" });

            Assert.Contains(Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.FindAll)).Products, p => p.Id == product.Id);
            // FindById returns its own copy, which is the object changed and merged next.
            var stored = Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.FindById) { ProductId = product.Id }).Product;
            Assert.Equal(9.5m, stored.Price);

            stored.Price = 11m;
            // The stored copy carries its id, so this second Merge updates the row, and FindById
            // then shows 11 instead of 9.5.
            Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.Merge) { product = stored, Op = "admin" });
            Assert.Equal(11m, Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.FindById) { ProductId = product.Id }).Product.Price);

            // The merchandise tab removes a product by its id.
            Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.DeleteById) { ProductId = product.Id, Op = "admin" });
            // After deletion FindById still returns a result, with a null Product rather than a
            // failure.
            Assert.Null(Handlers.Run<ProductEventResult>(new ProductEvent(ProductEvent.FindById) { ProductId = product.Id }).Product);
        }

        [Fact]
        public void CategoryIsAddedUnderTheRootRenamedAndRemoved()
        {
            var root = ServiceRoot();
            string catId = NewServiceCat(Handlers.Unique("Hair"));

            var cat = Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.GetCatById) { CatId = catId }).ProdCat;
            Assert.Equal(root.Id, cat.ParentId);
            // Parents runs from the category itself up to the root, so a direct child of the root
            // gives exactly its own id, then the root's id.
            Assert.Equal(new[] { catId, root.Id }, cat.Parents.Select(p => p.Id));
            Assert.Contains(Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.GetChildCats) { CatId = root.Id }).ProdCats, c => c.Id == catId);

            // The rename changes both fields, Hair to Colour and C1 to C2, and both are checked on
            // a fresh read.
            Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.UpdateCat) { CatId = catId, Name = "Colour", Code = "C2", Op = "admin" });
            var renamed = Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.GetCatById) { CatId = catId }).ProdCat;
            Assert.Equal("Colour", renamed.Name);
            Assert.Equal("C2", renamed.Code);

            Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.RemoveCatById) { CatId = catId });
            Assert.Null(Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.GetCatById) { CatId = catId }).ProdCat);
        }

        [Fact]
        public void ProductRootCategoryComesWithANewDatabase()
        {
            var root = Handlers.Run<ProdCatEventResult>(new ProdCatEvent(ProdCatEvent.GetProdRootCat)).ProdCat;

            Assert.Equal(ConstantUtil.REGULAR_ROOT_NAME, root.Name);
            // The product root is the top of its tree, so it has no ParentId.
            Assert.Null(root.ParentId);
        }

        [Fact]
        public void ServiceMergedIntoACategoryIsFoundThereAndUpdated()
        {
            string catId = NewServiceCat(Handlers.Unique("Nails"));
            var service = new ServiceDto { Name = Handlers.Unique("Manicure"), Fee = 25m, Duration = 30, IsActive = true };

            // Merging with CatId both stores the service and files it under the new category.
            Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.Merge) { Service = service, CatId = catId });

            // The category was created just above, so the merged service must be its only entry.
            Assert.Equal(service.Id, Assert.Single(Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindByCatId) { CatId = catId }).Services).Id);
            Assert.Contains(Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindAvailByVender)).Services, s => s.Id == service.Id);
            var stored = Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.Find) { Id = service.Id }).Service;
            Assert.Equal(25m, stored.Fee);

            stored.Fee = 28m;
            // The stored copy keeps its id, so merging it again into the same category updates the
            // fee from 25 to 28.
            Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.Merge) { Service = stored, CatId = catId });
            Assert.Equal(28m, Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.Find) { Id = service.Id }).Service.Fee);
            // Still a single entry after the second merge, so the update did not add a duplicate
            // under the category.
            Assert.Single(Handlers.Run<MyServEventResult>(new MyServEvent(MyServEvent.FindByCatId) { CatId = catId }).Services);
        }

        [Fact]
        public void TaxItemIsAddedChangedAndDeleted()
        {
            var tax = new TaxItemDto { Name = Handlers.Unique("GST"), TaxValue = 5m };
            // The lambda re-reads all tax items on each call and picks this one by id;
            // SingleOrDefault gives null once it is deleted and throws if two rows share the id.
            System.Func<TaxItemDto> stored = () => Handlers.Run<TaxItemEventResult>(new TaxItemEvent(TaxItemEvent.GetAll)).TaxItems.SingleOrDefault(t => t.Id == tax.Id);

            Handlers.Run<TaxItemEventResult>(new TaxItemEvent(TaxItemEvent.Merge) { TaxItem = tax });
            Assert.Equal(5m, stored().TaxValue);

            // The same DTO is changed in place; it carries the id from the first Merge, so the
            // next Merge updates 5 to 7.
            tax.TaxValue = 7m;
            Handlers.Run<TaxItemEventResult>(new TaxItemEvent(TaxItemEvent.Merge) { TaxItem = tax });
            Assert.Equal(7m, stored().TaxValue);

            Handlers.Run<TaxItemEventResult>(new TaxItemEvent(TaxItemEvent.DeleteById) { ItemId = tax.Id });
            Assert.Null(stored());
        }

        [Fact]
        public void CustomerFieldsAreSavedAndLoadedBack()
        {
            var before = Handlers.Run<DyFieldEventResult>(new DyFieldEvent(DyFieldEvent.LoadAllFields) { ModelName = "CLIENT" }).DyFields;
            var field = new DyFieldDto { Name = Handlers.Unique("Allergy"), Label = "Allergy" };

            // UpdateAllFields replaces the whole CLIENT field list, so the new field is sent along
            // with every field that was already there.
            Handlers.Run<DyFieldEventResult>(new DyFieldEvent(DyFieldEvent.UpdateAllFields) { ModelName = "CLIENT", DyFields = before.Concat(new[] { field }).ToList() });
            var after = Handlers.Run<DyFieldEventResult>(new DyFieldEvent(DyFieldEvent.LoadAllFields) { ModelName = "CLIENT" }).DyFields;
            // The earlier list is written back before any assertion runs, so a failing assertion
            // still leaves the field list as it was.
            Handlers.Run<DyFieldEventResult>(new DyFieldEvent(DyFieldEvent.UpdateAllFields) { ModelName = "CLIENT", DyFields = before });

            // Exactly one more field than before shows the save added the new field and dropped
            // none.
            Assert.Equal(before.Count + 1, after.Count);
            Assert.Equal("Allergy", Assert.Single(after, f => f.Name == field.Name).Label);
        }
    }
}
