/*
 * Shows CMS banners of one type as editable panels in the Banners panel, lets the user add,
 * reorder and delete them, and saves them through CmsPageWorkItem. FillBanners stores the list,
 * and setBanners rebuilds the panels whenever the type in TybeSelect changes. Each panel is built
 * by createBanerPanel and carries its banner id in the border's Tag. Button_Click adds a panel for
 * a picked image file, and up_MouseDown moves a panel up one slot. Save_Click walks the panels in
 * screen order, reads their controls back by child index and sends each one as a banner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using torsaTo.modules.cms.services;
using torsaTo.webservice.settings;
using torsaTo.common;


namespace torsaTo.modules.cms.views
{
    public partial class BannerView : UserControl
    {
        /// <summary>
        /// Holds the full list from FillBanners, with banners of every type; setBanners filters it
        /// and Usun_Click drops deleted ids from it. Panels added by Button_Click are not put in
        /// it.
        /// </summary>
        private List<bannerLink> banners;

        public CmsPageWorkItem CmsPageWorkItem { get; set; }

        public BannerView()
        {
            InitializeComponent();

            // setBanners compares these strings with bannerLink.type exactly, so only banners
            // whose type equals one of them are ever shown.
            TybeSelect.Items.Add("BIG_BANNER");
            TybeSelect.Items.Add("BANNER");
            TybeSelect.SelectedIndex = 0;
        }

        public void FillBanners(List<bannerLink> banners)
        {
            this.banners = banners;
            setBanners();
        }

        private void setBanners()
        {
            // The null check lets this run before FillBanners has supplied a list; in that case
            // the existing panels are left as they are.
            if (banners != null)
            {
                Banners.Children.Clear();
                banners.FindAll(b => b.type == TybeSelect.SelectedValue.ToString()).OrderBy(b => b.order).ToList().ForEach(b => createBanerPanel(b));
            }
        }

        private void createBanerPanel(bannerLink banner)
        {
            Border border = new Border();
            border.BorderBrush = new SolidColorBrush(Colors.Gray);
            border.BorderThickness = new Thickness(1, 1, 1, 1);
            

            // Columns are 200, 200, 150, 150 and auto wide, and rows are 25, 25, 25, 125 and 25
            // high. The image spans columns 2–3 and rows 0–3, so it gets a 300 by 200 area.
            Grid itemGrid = new Grid();
            border.Child = itemGrid;

            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions[0].Width = new GridLength(200);
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions[1].Width = new GridLength(200);
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions[2].Width = new GridLength(150);
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions[3].Width = new GridLength(150);
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions[4].Width =  GridLength.Auto;

            itemGrid.RowDefinitions.Add(new RowDefinition());
            itemGrid.RowDefinitions[0].Height = new GridLength(25);
            itemGrid.RowDefinitions.Add(new RowDefinition());
            itemGrid.RowDefinitions[1].Height = new GridLength(25);
            itemGrid.RowDefinitions.Add(new RowDefinition());
            itemGrid.RowDefinitions[2].Height = new GridLength(25);
            itemGrid.RowDefinitions.Add(new RowDefinition());
            itemGrid.RowDefinitions[3].Height = new GridLength(125);
            itemGrid.RowDefinitions.Add(new RowDefinition());
            itemGrid.RowDefinitions[4].Height = new GridLength(25);

            // Children are added in a fixed order: label, label, text box, check box, image,
            // button, arrow. Save_Click reads them back as Children[2], [3] and [4], so changing
            // this order breaks its casts.
            Label lb1 = new Label();
            lb1.Content = "Link";
            Grid.SetRow(lb1, 0);
            Grid.SetColumn(lb1, 0);
            itemGrid.Children.Add(lb1);

            Label lb3 = new Label();
            lb3.Content = "Aktywny";
            Grid.SetRow(lb3, 1);
            Grid.SetColumn(lb3, 0);
            itemGrid.Children.Add(lb3);

            TextBox tb1 = new TextBox();
            tb1.Margin = new Thickness(0, 3, 10, 3);
            tb1.Text = banner.link;
            Grid.SetRow(tb1, 0);
            Grid.SetColumn(tb1, 1);
            itemGrid.Children.Add(tb1);

            CheckBox cb1 = new CheckBox();
            cb1.Margin = new Thickness(5, 5, 10, 4);
            cb1.IsChecked = banner.status;
            Grid.SetRow(cb1, 1);
            Grid.SetColumn(cb1, 1);
            itemGrid.Children.Add(cb1);

            Image im1 = new Image();
            // imageLink is read as an absolute URI, which is a local file path for banners added
            // by Button_Click.
            im1.Source = new BitmapImage(new Uri(banner.imageLink));
            Grid.SetRow(im1, 0);
            Grid.SetColumn(im1, 2);
            Grid.SetRowSpan(im1, 4);
            Grid.SetColumnSpan(im1, 2);
            itemGrid.Children.Add(im1);


            Button but1 = new Button();
            but1.Margin = new Thickness(2, 2, 2, 2);
            but1.Content ="Usuń";
            but1.Tag = banner.id;
            but1.Click += Usun_Click;
            Grid.SetRow(but1, 4);
            Grid.SetColumn(but1, 2);
            itemGrid.Children.Add(but1);


            Image upImg = new Image();           
            upImg.Width = 30;
            upImg.Height = 30;
            upImg.Cursor = System.Windows.Input.Cursors.Hand;
            upImg.MouseDown += up_MouseDown;
            upImg.Source = new BitmapImage(new Uri("/torsaTo;component/Images/icon/up.png", UriKind.Relative));
            Grid.SetRow(upImg, 2);
            Grid.SetColumn(upImg, 1);
            itemGrid.Children.Add(upImg);

            // The border's Tag is the panel's id. It stays 0 for a new banner until Save_Click
            // stores the id the service returns.
            border.Tag = banner.id;

            Banners.Children.Add(border);           
        }

        void up_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The arrow sits in the item grid, and that grid is the border's child, so two Parent
            // steps reach the panel.
            Image image = (Image)sender;

            Grid grid = (Grid)image.Parent;
            Border border = (Border)grid.Parent;

            // The first panel (index 0) stays put. Any other panel trades places with the one
            // above it, so index 3 moves to 2. The new position is stored only when Save_Click
            // sends each panel's index as its order.
            int i = Banners.Children.IndexOf(border);
            if (i > 0)
            {
                Banners.Children.Remove(border);
                Banners.Children.Insert(i - 1, border);
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            ofd.Multiselect = false;

            ofd.Filter = "JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";

            //Set title
            ofd.Title = "Please select an image file to encrypt.";

            // Display the dialog and wait for a response
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A new banner gets id 0, which marks it as unsaved, and an order equal to the
                // current panel count. With three panels shown that is 3, the last position. The
                // banner is only displayed; it is not added to the banners list.
                bannerLink banner = new bannerLink();
                banner.status = true;
                banner.language = Settings.DEFAULT_LANGUAGE;
                banner.id = 0;
                banner.description = "";
                banner.order = Banners.Children.Count;
                banner.type = TybeSelect.SelectedValue.ToString();
                banner.imageLink = ofd.FileName;
                createBanerPanel(banner);
            }

        }

        /// <summary>
        /// Deletes the banner of the clicked panel and removes the panel. The id is read from the
        /// border, whose Tag Save_Click keeps current; a banner not saved yet (id 0) only loses its
        /// panel.
        /// </summary>
        void Usun_Click(object sender, RoutedEventArgs e)
        {
            Border border = (Border)((Grid)((Button)sender).Parent).Parent;
            long id = (long)border.Tag;
            if (id != 0)
            {
                webservice.settings.banner banner = new webservice.settings.banner();
                banner.id = id;
                CmsPageWorkItem.deleteBanners(banner);
                banners.RemoveAll(b => b.id == id);
            }
            Banners.Children.Remove(border);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Panels are sent in on-screen order, so each panel's index becomes its order; a third
            // panel moved up once is sent with order 1. Every panel gets the selected type, since
            // only panels of that type are shown.
            foreach (Border b in Banners.Children)
            { 
                Grid grid = (Grid)b.Child;
                   TextBox lb1 = (TextBox)grid.Children[2];                   
                   CheckBox cb1 = (CheckBox)grid.Children[3];
                   Image im1 = (Image)grid.Children[4];
                   
                   webservice.settings.banner  banner = new webservice.settings.banner();
                   banner.id = (long)b.Tag;
                   banner.language = Settings.DEFAULT_LANGUAGE;
                   banner.description = "";
                   banner.order = Banners.Children.IndexOf(b);
                   banner.type = TybeSelect.SelectedValue.ToString();
                   banner.link = lb1.Text;
                   banner.status = cb1.IsChecked;
                   // The image is re-encoded as PNG whatever format it was loaded from.
                   banner.image = ImageToPng((BitmapImage)im1.Source);
                   // Writing back the returned id turns a new panel (id 0) into a stored one, so a
                   // later save or delete uses the real id.
                   b.Tag = CmsPageWorkItem.saveBanner(banner).id;                 
            }
            MessageBox.Show("Banery zostały zapisane");
        }

        private byte[] ImageToPng(BitmapImage bitmap)
        {
            // Encodes the bitmap as a single PNG frame into a memory stream and returns the
            // stream's bytes.
            PngBitmapEncoder encoder = new PngBitmapEncoder(); 
            BitmapFrame outputFrame = BitmapFrame.Create(bitmap);
            encoder.Frames.Add(outputFrame);

            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray(); 
            }
        }

        private void TybeSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each type change discards the current panels and rebuilds them from the stored list,
            // so unsaved edits and panels added by Button_Click are not kept.
            setBanners();
        }

    }
}
