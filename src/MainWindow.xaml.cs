/*
 * Main window of the program, which hosts every screen in its central content area. The
 * constructor gives the Container four callbacks: one lets work items replace that content, and
 * three let the queue show a message and start or stop a busy indicator. Once loaded, the window
 * asks the authorization service to log in and closes if that fails; otherwise it queues the data
 * jobs and opens the start page. Most menu commands look up a work item by name and open it. On
 * closing, the window ends the queue before closing the Container.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using torsaTo.common;
using torsaTo.modules.authorization.services;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.dataSource.services;

namespace torsaTo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // This runs in the constructor, so the Container has its callbacks before
            // Window_Loaded or any work item asks it for a service.
            Container.Initialize(setContent, setQueueMessage, stopProgress, startProgress);
        }

        /// <summary>
        /// Logs in; without a login the window closes and the program ends.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IAuthorization authorization = Container.GetService<IAuthorization>("authorization");
            authorization.open();
            // If this is false, Close raises Window_Closing, so the queue and the Container are
            // shut down there before the program exits.
            if (!authorization.isAuthorized())
            {
                Close();
                return;
            }
            // The screens read the cache that these jobs fill.
            refreshData(this, null);
            open("startPageWorkItem");
        }

        /// <summary>
        /// The queue's thread keeps the process alive until the queue ends.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // End is called before Container.Close, while the Container can still hand out the
            // queue.
            Container.GetService<IQueue>("queue").End();
            Container.Close();
        }

        private void setContent(UserControl panel)
        {
            MainContent.Content = panel;
        }

        // The queue calls these three from its own thread.
        private void setQueueMessage(string message)
        {
            // BeginInvoke posts the change to the window's thread and returns at once, so the
            // queue's thread never waits for the UI. Setting the TextBlock directly from that
            // thread would throw InvalidOperationException.
            Dispatcher.BeginInvoke(new Action(() => QueueMessage.Text = message));
        }

        private void startProgress()
        {
            // An indeterminate bar animates with no known end, which shows that a job is running.
            Dispatcher.BeginInvoke(new Action(() => QueueProgress.IsIndeterminate = true));
        }

        private void stopProgress()
        {
            Dispatcher.BeginInvoke(new Action(() => QueueProgress.IsIndeterminate = false));
        }

        private void open(string workItem)
        {
            Container.GetService<IWorkItem>(workItem).open();
        }

        /// <summary>
        /// Each key is the name under which the Container holds a work item, so it must match that
        /// registration exactly.
        /// </summary>
        private void openStartPage(object sender, ExecutedRoutedEventArgs e) { open("startPageWorkItem"); }
        private void openProductList(object sender, ExecutedRoutedEventArgs e) { open("productListWorkItem"); }
        private void openCategoryTree(object sender, ExecutedRoutedEventArgs e) { open("startCategoryTree"); }
        private void openProducerPage(object sender, ExecutedRoutedEventArgs e) { open("producerEditWorkItem"); }
        private void openOrderPage(object sender, ExecutedRoutedEventArgs e) { open("orderPanelWorkItem"); }
        private void openUserPage(object sender, ExecutedRoutedEventArgs e) { open("userPanelWorkItem"); }
        private void openCmsPage(object sender, ExecutedRoutedEventArgs e) { open("openCmsPage"); }
        private void openSettingsPage(object sender, ExecutedRoutedEventArgs e) { open("settingsWorkItem"); }

        /// <summary>
        /// The parameter is the product's id; none (or "0" from the menu) opens a new product.
        /// </summary>
        private void openProductEdit(object sender, ExecutedRoutedEventArgs e)
        {
            // Convert.ToInt64 gives 0 for a null parameter and turns a string such as "42" into
            // 42. Text that is not a number throws FormatException, and nothing here catches it.
            Container.GetService<IWorkItem>("productEditWorkItem").open(Convert.ToInt64(e.Parameter));
        }

        private void deleteProduct(object sender, ExecutedRoutedEventArgs e)
        {
            // Any failure of the delete is shown as a message, including a parameter that does not
            // convert to a number.
            try
            {
                Container.GetService<IProductService>("productService").deleteProduct(Convert.ToInt64(e.Parameter));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // The product list is opened whether or not the delete succeeded.
            open("productListWorkItem");
        }

        private void refreshData(object sender, ExecutedRoutedEventArgs e)
        {
            // This method only enqueues the six jobs and returns, and the queue's own thread runs
            // them. The start page opened after this call can therefore appear before the data is
            // in.
            IQueue queue = Container.GetService<IQueue>("queue");
            queue.Enqueue(new GetCategriesTree());
            queue.Enqueue(new GetAttributes());
            queue.Enqueue(new GetLanguages());
            queue.Enqueue(new GetCurrencies());
            queue.Enqueue(new GetUsers());
            queue.Enqueue(new GetOrders());
        }

        private void showMessageException(object sender, ExecutedRoutedEventArgs e)
        {
            // Convert.ToString turns a null parameter into an empty string, so the message box
            // then shows no text.
            MessageBox.Show(Convert.ToString(e.Parameter));
        }
    }
}
