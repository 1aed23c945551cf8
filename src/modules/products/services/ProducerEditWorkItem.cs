/*
 * Drives the producer edit screen. The constructor resolves producerService from Container,
 * initialize creates the ProducerEdit view and gives it this work item, and onSetPanel loads the
 * producer list into that view. save forwards the name, logo and active flag to the service and
 * returns the producer it gives back. The logo is first turned from a WPF BitmapImage into PNG
 * bytes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;
using torsaTo.common;
using torsaTo.modules.products.services;
using torsaTo.modules.dataSource.valrabex;
using torsaTo.webservice.products;

namespace torsaTo.modules.products.services
{
    public class ProducerEditWorkItem : WorkItem, IProducerEditWorkItem
    {
        #region Serwisy
        ProducerService producerService;
        #endregion
        public ProducerEditWorkItem(SetContent method) : base(method)
        {
            producerService = Container.GetService<ProducerService>("producerService");
        }
        private views.IProducerEdit ProducerEdit
        {
            get
            {
                return (views.IProducerEdit)panel;
            }
        }

        protected override void initialize()
        {
            views.ProducerEdit producerEdit = new views.ProducerEdit();
            // The view receives this work item so it can reach it, and panel is set only after
            // that link is made.
            producerEdit.WorkItem = this;
            panel = producerEdit;
        }
        protected override void setParam(Object param)
        {

        }
        protected override void onSetPanel()
        {
            ProducerEdit.fillProducers(producerService.getList());
        }
        /// <summary>
        /// The logo is passed to the service as PNG-encoded bytes; no image is passed as no logo.
        /// </summary>
        public producer save(String name, BitmapImage bitmap, bool active)
        {
            return producerService.save(name, bitmap != null ? ImageToPng(bitmap) : null, active);
        }
        /// <summary>
        /// Encodes the bitmap as a single-frame PNG in memory, and ToArray copies the bytes out
        /// before the using block disposes the stream.
        /// </summary>
        private byte[] ImageToPng(BitmapImage bitmap)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            BitmapFrame outputFrame = BitmapFrame.Create(bitmap);
            encoder.Frames.Add(outputFrame);
            using (MemoryStream outStream = new MemoryStream())
            {
                encoder.Save(outStream);
                return outStream.ToArray();
            }
        }
    }
}
