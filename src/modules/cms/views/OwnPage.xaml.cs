/*
 * Edits the CMS pages held in Pages. Selecting a page in PagesCombo runs ChangePage, which copies
 * its type, title and content into the text boxes. Save writes the boxes back into the page and
 * sends it through CmsPageWorkItem. NewPage appends an unsaved page with id 0 and selects it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


using torsaTo.modules.cms.services;
using torsaTo.webservice.settings;


namespace torsaTo.modules.cms.views
{
    public partial class OwnPage : UserControl
    {
        public OwnPage()
        {
            InitializeComponent();

            // Bindings in the markup resolve against this control, so they see Pages and Languages
            // once those are set.
            this.DataContext = this;
        }

        public CmsPageWorkItem CmsPageWorkItem { get; set; }

        public List<ownPage> Pages { get; set; }
        public List<string> Languages { get; set; }


        private void NewPage(object sender, RoutedEventArgs e)
        {
            ownPage p = new ownPage();
            p.id = 0;
            p.type = NewTypeName.Text;
            p.title = "new page" ;
            p.content = "<div class=\"container\" >";
            p.content += "\n</div>";
            Pages.Add(p);
            // Pages is a plain List: the combo box is told to read it again.
            PagesCombo.Items.Refresh();
            PagesCombo.SelectedIndex = Pages.Count - 1;
        }


        private void ChangePage(object sender, SelectionChangedEventArgs e)
        {

            ownPage page = PagesCombo.SelectedItem as ownPage;
            if (page != null)
            {
                PageType.Text = page.type;
                PageTitle.Text = page.title;

                // Save stores content wrapped as <![CDATA[ ... ]]>, and this strips the 9
                // characters in front and the 3 behind, so "<![CDATA[<p/>]]>" shows as "<p/>". The
                // page object itself is changed, not just the text box.
                if (page.content.IndexOf ("<![CDATA[")==0) {
                    page.content = page.content.Substring(9);
                    page.content = page.content.Substring(0,page.content.Length-3);
                 }

                PageContent.Text = page.content;
            }
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            ownPage page = PagesCombo.SelectedItem as ownPage;
            if (page != null)
            {
                try
                {
                    page.type = PageType.Text;
                    page.title = PageTitle.Text;
                    page.content = "<![CDATA["+PageContent.Text+ "]]>";
                    page.description = "description";
                    // A new page takes the id the service gave it, so the next save updates it.
                    page.id = CmsPageWorkItem.savePage(page).id;
                    MessageBox.Show("Stron została zapisana");
                }
                catch (Exception)
                {
                    // Any failure, whether from the fields or from the service, only shows this
                    // box; the page keeps the values already copied into it.
                    MessageBox.Show("Błąd podczas zapisu strony");
                }
            }
        }
    }
}
