/*
 * Screen logic for banners and own pages, passing each call straight on to the setting service.
 */
using torsaTo.common;
using torsaTo.modules.cms.views;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.settings;
using System.Collections.Generic;

namespace torsaTo.modules.cms.services
{
    public class CmsPageWorkItem : WorkItem, ICmsPageWorkItem
	{
		ISettingService settingService;

		public CmsPageWorkItem(SetContent method) : base(method)
        {
			settingService = Container.GetService<ISettingService>("settingService");
		}

		/// <summary>
		/// The base constructor calls this before the body above runs, so CmsPage is created while
		/// settingService is still null and must not call these methods from its constructor.
		/// </summary>
		protected override void initialize() {
            panel = new CmsPage(this);
        }

		/// <summary>
		/// Both hooks do nothing, so opening with or without a parameter behaves the same.
		/// </summary>
		protected override void setParam(object param) { }

		protected override void onSetPanel() { }

		public List<bannerLink> getBanners()
		{
			return settingService.getBanners();
		}

        public bannerLink saveBanner(banner banner)
        {
            return settingService.saveBanner(banner);
        }

        public bool deleteBanners(banner banner)
		{
			return settingService.deleteBanner(banner);
		}

        public List<ownPage> getPages()
        {
            return settingService.getPages();
        }

        public List<string> getLanguages()
        {
            return settingService.getLanguages();
        }

        public ownPage savePage(ownPage page)
        {
            return settingService.savePage(page);
        }
    }
}
