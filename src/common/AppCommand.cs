/*
 * Holds the application's routed UI commands as static singletons that views bind to and handle
 * through WPF command routing. Every command is created once, by a field initializer or by the
 * static constructor, and exposed through a read-only getter that returns the same instance on
 * each read. The static constructor runs before the first access to any member, so every getter
 * returns a non-null command. Each command uses one string as both its text and its name and is
 * owned by this class; three of them carry keyboard gestures.
 */
using System.Windows.Input;

namespace torsaTo.common
{
	public static class AppCommand
	{
		
		/// <summary>
		/// Built by its field initializer, which runs before the static constructor body; it is the
		/// one command the constructor below does not create.
		/// </summary>
		static RoutedUICommand showMessageException = new RoutedUICommand("showMessageException", "showMessageException", typeof(AppCommand));
		public static RoutedUICommand ShowMessageException {
			get { return showMessageException; }
		}

		static RoutedUICommand openProductList;
		public static RoutedUICommand OpenProductList {
			get { return openProductList; }
		}

		static RoutedUICommand openProductEdit;
		public static RoutedUICommand OpenProductEdit {
			get { return openProductEdit; }
		}
		
		static RoutedUICommand openStartPage;
		public static RoutedUICommand OpenStartPage {
			get { return openStartPage; }
		}
		
		static RoutedUICommand deleteProduct;
		public static RoutedUICommand DeleteProduct {
			get { return deleteProduct; }
		}
		
		static RoutedUICommand openCategoryTree;
		public static RoutedUICommand OpenCategoryTree {
			get { return openCategoryTree; }
		}
		
		static RoutedUICommand openEditCategory;
		public static RoutedUICommand OpenEditCategory {
			get { return openEditCategory; }
		}
		
		static RoutedUICommand addCategory;
		public static RoutedUICommand AddCategory {
			get { return addCategory; }
		}
		
		static RoutedUICommand deleteCategory;
		public static RoutedUICommand DeleteCategory {
			get { return deleteCategory; }
		}


        static RoutedUICommand setTopCategory;
        public static RoutedUICommand SetTopCategory {
            get { return setTopCategory; }
        }

		static RoutedUICommand topCategoryUp;
		public static RoutedUICommand TopCategoryUp {
			get { return topCategoryUp; }
		}

		static RoutedUICommand topCategoryDown;
        public static RoutedUICommand TopCategoryDown {
            get { return topCategoryDown; }
        }


        static RoutedUICommand setPopularCategory;
        public static RoutedUICommand SetPopularCategory {
            get { return setPopularCategory; }
        }

        static RoutedUICommand popularCategoryUp;
        public static RoutedUICommand PopularCategoryUp {
            get { return popularCategoryUp; }
        }

        static RoutedUICommand popularCategoryDown;
        public static RoutedUICommand PopularCategoryDown {
            get { return popularCategoryDown; }
        }


        static RoutedUICommand openCmsPage;
		public static RoutedUICommand OpenCmsPage {
			get { return openCmsPage; }
		}


		static RoutedUICommand openBannerSystemPage;
        public static RoutedUICommand OpenBannerSystemPage {
            get { return openBannerSystemPage; }
        }
		
		static RoutedUICommand openImagePage;
        public static RoutedUICommand OpenImagePage {
            get { return openImagePage; }
        }
		
		static RoutedUICommand openOwnPage;
        public static RoutedUICommand OpenOwnPage {
            get { return openOwnPage; }
        }

        static RoutedUICommand openProducerPage;
        public static RoutedUICommand OpenProducerPage {
            get { return openProducerPage; }
        }

        static RoutedUICommand openUserPage;
        public static RoutedUICommand OpenUserPage {
            get { return openUserPage; }
        }

        static RoutedUICommand openOrderPage;
        public static RoutedUICommand OpenOrderPage {
            get { return openOrderPage; }
        }

        static RoutedUICommand openSettingsPage;
        public static RoutedUICommand OpenSettingsPage {
            get { return openSettingsPage; }
        }


        static RoutedUICommand openDeliveryPage;
        public static RoutedUICommand OpenDeliveryPage {
            get { return openDeliveryPage; }
        }

        static RoutedUICommand openDiscountPage;
        public static RoutedUICommand OpenDiscountPage {
            get { return openDiscountPage; }
        }

        static RoutedUICommand refreshData;
        public static RoutedUICommand RefreshData {
            get { return refreshData; }
        }

		/// <summary>
		/// Creates every other command. When an InputGestureCollection is passed, the shortcut is
		/// attached to the command itself, so it reaches the command through an element's command
		/// bindings without a separate KeyBinding.
		/// </summary>
		static AppCommand()
		{
			// Ctrl+P opens the product list; the third KeyGesture argument is only the display
			// text shown beside the command, e.g. in a menu item.
			InputGestureCollection inputs1 = new InputGestureCollection();
			inputs1.Add(new KeyGesture(Key.P, ModifierKeys.Control, "Ctrl+P"));
			// Name and text are ProductList, which a MenuItem shows as its header when it takes
			// the header from the command.
			openProductList = new RoutedUICommand("ProductList", "ProductList", typeof(AppCommand), inputs1);
			
			// The commands from here on carry no gesture and are raised only by controls or code
			// that name them.
			openProductEdit = new RoutedUICommand("ProductEdit", "ProductEdit", typeof(AppCommand));
			deleteProduct = new RoutedUICommand("DeleteProduct", "DeleteProduct", typeof(AppCommand));
			openCategoryTree = new RoutedUICommand("OpenCategoryTree", "OpenCategoryTree", typeof(AppCommand));
			openEditCategory = new RoutedUICommand("OpenEditCategory", "OpenEditCategory", typeof(AppCommand));
			addCategory = new RoutedUICommand("AddCategory", "AddCategory", typeof(AppCommand));
			deleteCategory = new RoutedUICommand("DeleteCategory", "DeleteCategory", typeof(AppCommand));


            // Set, Up and Down come as two triplets, one for top and one for popular categories;
            // each is a separate command, so each needs its own handler.
            setTopCategory = new RoutedUICommand("SetTopCategory", "SetTopCategory", typeof(AppCommand));
            topCategoryUp = new RoutedUICommand("TopCategoryUp", "TopCategoryUp", typeof(AppCommand));
            topCategoryDown = new RoutedUICommand("TopCategoryDown", "TopCategoryDown", typeof(AppCommand));


            setPopularCategory = new RoutedUICommand("SetPopularCategory", "SetPopularCategory", typeof(AppCommand));
            popularCategoryUp = new RoutedUICommand("PopularCategoryUp", "PopularCategoryUp", typeof(AppCommand));
            popularCategoryDown = new RoutedUICommand("PopularCategoryDown", "PopularCategoryDown", typeof(AppCommand));
			
			openProducerPage = new RoutedUICommand("OpenProducerPage", "OpenProducerPage", typeof(AppCommand));
			openUserPage = new RoutedUICommand("OpenUserPage", "OpenUserPage", typeof(AppCommand));
			openOrderPage = new RoutedUICommand("OpenOrderPage", "OpenOrderPage", typeof(AppCommand));
			
			openCmsPage = new RoutedUICommand("OpenCmsPage", "OpenCmsPage", typeof(AppCommand));
			openBannerSystemPage = new RoutedUICommand("OpenBannerSystemPage", "OpenBannerSystemPage", typeof(AppCommand));
			openImagePage = new RoutedUICommand("OpenImagePage", "OpenImagePage", typeof(AppCommand));
			openOwnPage = new RoutedUICommand("OpenOwnPage", "OpenOwnPage", typeof(AppCommand));
			
			// Ctrl+R opens the start page; Alt+R, below, differs only in the modifier, so the two
			// shortcuts do not clash.
			InputGestureCollection inputs2 = new InputGestureCollection();
			inputs2.Add(new KeyGesture(Key.R, ModifierKeys.Control, "Ctrl+R"));
			openStartPage = new RoutedUICommand("StartPage", "StartPage", typeof(AppCommand), inputs2);
			
			
            openSettingsPage = new RoutedUICommand("OpenSettingsPage", "OpenSettingsPage", typeof(AppCommand));


            openDeliveryPage = new RoutedUICommand("OpenDeliveryPage", "OpenDeliveryPage", typeof(AppCommand));
			
            openDiscountPage = new RoutedUICommand("OpenDiscountPage", "OpenDiscountPage", typeof(AppCommand));


            // No display string is given, so the shown gesture text is the one KeyGesture builds
            // from key and modifier.
            InputGestureCollection inputs4 = new InputGestureCollection();
            inputs4.Add(new KeyGesture(Key.R, ModifierKeys.Alt));
            // Alt+R is this command's only gesture.
            refreshData = new RoutedUICommand("RefreshData", "RefreshData", typeof(AppCommand), inputs4);
        }
	}
}
