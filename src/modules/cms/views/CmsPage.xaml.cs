using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using torsaTo.modules.cms.services;
using torsaTo.webservice.settings;
using System.Runtime.CompilerServices;


namespace torsaTo.modules.cms.views
{
    public partial class CmsPage : UserControl,ICmsPage
    {
        private CmsPageWorkItem cmsPageWorkItem;

        public CmsPage()
        {
            InitializeComponent();
        }


        /// <summary>
        /// This is the constructor to use; the parameterless one leaves the work item null, and the
        /// commands here then fail.
        /// </summary>
        public CmsPage(CmsPageWorkItem cmsPageWorkItem)
        {
            InitializeComponent();

            this.cmsPageWorkItem = cmsPageWorkItem;
        }


        /// <summary>
        /// Each open creates a new view with freshly loaded banners.
        /// </summary>
        private void openBannerSystemPage(object sender, ExecutedRoutedEventArgs e)
        {
            BannerView baView = new BannerView();
            baView.CmsPageWorkItem = cmsPageWorkItem;
            baView.FillBanners(cmsPageWorkItem.getBanners());

            CenterCMS.Child = baView;            
        }

        private void openImagePage(object sender, ExecutedRoutedEventArgs e)
        {
        }


        /// <summary>
        /// Languages and Pages are set before the page is shown, so the bindings see them. Pages is
        /// a plain List, so OwnPage refreshes the combo box when it adds a page.
        /// </summary>
        private void openOwnPage(object sender, ExecutedRoutedEventArgs e)
        {
            OwnPage page = new OwnPage();
            page.CmsPageWorkItem = cmsPageWorkItem;
            page.Languages = cmsPageWorkItem.getLanguages();

            page.Pages = cmsPageWorkItem.getPages();            

            CenterCMS.Child = page;
        }

    }
}
