/*
 * Saves, lists and deletes CMS banners and own pages through the setting service, each test
 * against a freshly reset Shop.
 */
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice;
using torsaTo.webservice.settings;
using Xunit;

namespace torsaTo.Tests
{
    [Collection("program")]
    public class CmsTests
    {
        public CmsTests(ProgramFixture program) { }

        [Fact]
        public void BannerIsSavedListedAndDeleted()
        {
            Shop.Reset();
            var settings = Container.GetService<ISettingService>("settingService");

            // An id of 0 asks for a new banner. The returned bannerLink carries the id the service
            // assigned, which the list and delete checks below use.
            bannerLink saved = settings.saveBanner(new banner { id = 0, type = "BANNER", language = Settings.DEFAULT_LANGUAGE,
                description = "", order = 0, link = "http://localhost/promocja", status = true, image = new byte[] { 7 } });

            Assert.Equal("http://localhost/promocja", settings.getBanners().Single(b => b.id == saved.id).link);
            // Deleting needs only the id; true reports that the banner was removed.
            Assert.True(settings.deleteBanner(new banner { id = saved.id }));
            Assert.DoesNotContain(settings.getBanners(), b => b.id == saved.id);
        }

        [Fact]
        public void NewOwnPageIsSavedAndListedWithItsContent()
        {
            Shop.Reset();
            var settings = Container.GetService<ISettingService>("settingService");

            ownPage saved = settings.savePage(new ownPage { id = 0, type = "o-nas", title = "O nas",
                content = "<![CDATA[<div>Sklep</div>]]>", description = "description" });

            Assert.True(saved.id > 0);
            Assert.Equal("<![CDATA[<div>Sklep</div>]]>", settings.getPages().Single(p => p.id == saved.id).content);
        }
    }
}
