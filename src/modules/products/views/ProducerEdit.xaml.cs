/*
 * Lists producers and lets the user change each one's logo or active flag from its row. Both
 * handlers take the producer from the row's DataContext and send its name, an image and the active
 * state to WorkItem.save. They then store the returned logoUrl back on the producer, so a later
 * save can reload that logo. Any exception in either handler is shown to the user in a message
 * box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using torsaTo.webservice.products;
using torsaTo.modules.products.services;


namespace torsaTo.modules.products.views
{
    public partial class ProducerEdit : UserControl, IProducerEdit
    {
        public ProducerEdit()
        {
            InitializeComponent();
        }

        public IProducerEditWorkItem WorkItem { get; set; }

        public void fillProducers(List<producer> producers)
        {
            this.ProducerList.ItemsSource = producers;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button clicked = sender as Button;
                // The button's DataContext is the producer of its row; anything else leaves the
                // handler without saving.
                producer prod = clicked.DataContext as producer;
                if (prod != null)
                {
                    OpenFileDialog f = new OpenFileDialog();

                    f.Multiselect = false;
                    f.Filter = "JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";
                    f.Title = "Please select an image file to encrypt.";

                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        BitmapImage b = new BitmapImage(new Uri(f.FileName));
                        // A null active flag counts as inactive, so the new logo is saved without
                        // turning the producer on.
                        var active = prod.active.HasValue && prod.active.Value;
                        // The returned logoUrl replaces the local one; the check box handler later
                        // decodes the image from that URL.
                        prod.logoUrl = WorkItem.save(prod.name, b, active).logoUrl;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox clicked = sender as CheckBox;
                // The binding sets the box of an active producer while its row is made: that is
                // no change to save.
                if (!clicked.IsLoaded) return;
                producer prod = clicked.DataContext as producer;
                // A null IsChecked counts as false.
                var active = clicked.IsChecked.HasValue && clicked.IsChecked.Value;

                BitmapImage image = null;
                // With a null or empty logo URL, the image passed to save stays null.
                if (prod.logoUrl != null && prod.logoUrl != "")
                {
                    // The stored logo is read as a PNG and its first frame re-encoded as JPEG in
                    // memory, giving save a freshly loaded image rather than a URL.
                    PngBitmapDecoder decoder = new PngBitmapDecoder(new Uri(prod.logoUrl), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    MemoryStream memoryStream = new MemoryStream();
                    image = new BitmapImage();
                    encoder.Frames.Add(BitmapFrame.Create(decoder.Frames[0]));
                    encoder.Save(memoryStream);
                    
                    image.BeginInit();
                    // The image reads from its own copy of the encoded bytes, apart from
                    // memoryStream, which is closed next.
                    image.StreamSource = new MemoryStream(memoryStream.ToArray());
                    image.EndInit();
                    memoryStream.Close();
                }

                prod.logoUrl = WorkItem.save(prod.name, image, active).logoUrl;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
