/*
 * Edits a category tree in a WPF control, together with two ranked lists drawn from it: one
 * ordered by each node's top value and one by its popular value. setCategoryTree has to run first.
 * It loads the tree and fills both lists, which the command handlers then change in place as they
 * add, delete and rerank nodes. The handlers find nodes by id with a recursive search over the
 * List held as the tree's ItemsSource, so the tree, the edit panel and both lists share the same
 * node objects. Save hands that List to the work item.
 */
using torsaTo.common;
using torsaTo.modules.products.services;
using torsaTo.webservice.products;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace torsaTo.modules.products.views
{
    /// <summary>
    /// Interaction logic for CategoryTreeView.xaml
    /// </summary>
    public partial class CategoryTreeView : UserControl, ICategoryTreeView
    {
        /// <summary>
        /// Builds the control without a work item. The data context is the control itself, so the
        /// XAML binds to its public properties.
        /// </summary>
        public CategoryTreeView()
        {
            InitializeComponent();

            DataContext = this;
        }

        /// <summary>
        /// The work item given here is the one Save later passes the edited tree to.
        /// </summary>
        public CategoryTreeView(ICategoryTreeWorkItem workItem)
        {
            InitializeComponent();

            WorkItem = workItem;

            DataContext = this;
        }

        private ICategoryTreeWorkItem WorkItem { get; set; }

        /// <summary>
        /// Next id for a new node. It starts at -1 and drops by one per added node, so new nodes
        /// get ids -1, -2 and so on, which find can tell apart until the next setCategoryTree
        /// resets it.
        /// </summary>
        private long newCategoryIndex;

        /// <summary>
        /// Loads a new tree and rebuilds both ranked lists from the nodes' top and popular values.
        /// </summary>
        public void setCategoryTree(IList<categoryResponse> categories)
        {
            CategoryTree.ItemsSource = categories;

            newCategoryIndex = -1;


            // New empty lists are pushed to their views before filling. The properties raise no
            // change notice, so without this the views would keep showing the old lists.
            TopCategoryList = new List<categoryResponse>();
            TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            fillTopCategories(categories);

            PopularCategoryList = new List<categoryResponse>();
            PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            fillPopularCategories(categories);
        }

        public categoryResponse CategoryEdit { get; set; }

        /// <summary>
        /// Looks up the node whose id came as the command parameter and shows it in the edit panel;
        /// an unknown id leaves the panel as it is.
        /// </summary>
        private void openEditCategory(object sender, ExecutedRoutedEventArgs e)
        {
            var c = find((long)e.Parameter);
            if (c != null)
            {
                EditPanel.Visibility = Visibility.Visible;
                CategoryEdit = c;
                // Re-reads the edit grid's data-context binding so it picks up the new
                // CategoryEdit.
                CategoryData.GetBindingExpression(Grid.DataContextProperty).UpdateTarget();
            }
        }

        /// <summary>
        /// Searches the whole tree by id. The source is read as a List, so if it holds some other
        /// IList type the cast gives null and nothing is found.
        /// </summary>
        private categoryResponse find(long id)
        {
            var categories = CategoryTree.ItemsSource as List<categoryResponse>;
            if (categories != null)
            {
                return find(id, categories);
            }
            return null;
        }

        /// <summary>
        /// Searches depth-first, parent before children, and returns the first node with the id.
        /// Each children array is copied to a list for the recursive call.
        /// </summary>
        private categoryResponse find(long id, List<categoryResponse> categories)
        {
            if (categories != null)
            {
                foreach (categoryResponse c in categories)
                {
                    if (c.id == id)
                    {
                        return c;
                    }

                    if (c.children != null)
                    {
                        var subResult = find(id, c.children.ToList());
                        if (subResult != null) return subResult;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the node whose children hold the id, checking each top-level subtree in turn. A
        /// top-level node has no parent, so its own id gives null.
        /// </summary>
        private categoryResponse findParent(long id, List<categoryResponse> categories)
        {
            foreach (categoryResponse p in categories)
            {
                var r = findParent(id, p);
                if (r != null)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the direct children first, then recurses into each child. For example, with R
        /// &gt; A &gt; B, findParent(B's id, R) misses among R's children, recurses into A and
        /// returns A.
        /// </summary>
        private categoryResponse findParent(long id, categoryResponse parent)
        {
            if (parent.children != null)
            {
                foreach (categoryResponse c in parent.children)
                {
                    if (c.id == id)
                    {
                        return parent;
                    }

                    var r = findParent(id, c);
                    if (r != null)
                    {
                        return r;
                    }
                }
            }

            return null;
        }

		/// <summary>
		/// Closes the edit panel and clears the edited node, re-reading the grid binding so its
		/// fields empty.
		/// </summary>
		private void Image_MouseDown(object sender, MouseButtonEventArgs e)
		{
			EditPanel.Visibility = Visibility.Hidden;
			CategoryEdit = null;

			CategoryData.GetBindingExpression(Grid.DataContextProperty).UpdateTarget();
		}

        /// <summary>
        /// With no parameter, a new top-level node is appended. With a node id as parameter, the
        /// new node becomes that node's last child and the path down to the parent is expanded.
        /// </summary>
        private void addCategory(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                var categories = CategoryTree.ItemsSource as List<categoryResponse>;
                var category = new categoryResponse();
                category.name = "Nowe drzewo";
                category.id = newCategoryIndex;
                category.language = Settings.DEFAULT_LANGUAGE;
                newCategoryIndex--;
                categories.Add(category);
                // The source is reset to null and back because a List sends no change notice;
                // without this the tree would not show the new node.
                CategoryTree.ItemsSource = null;
                CategoryTree.ItemsSource = categories;
            }
            else
            {
                var parent = find((long)e.Parameter);
                var categories = CategoryTree.ItemsSource as List<categoryResponse>;

                var category = new categoryResponse();
                category.name = "Nowe drzewo";
                category.id = newCategoryIndex;
                category.language = Settings.DEFAULT_LANGUAGE;

                // children is an array, so it is rebuilt with the new node appended rather than
                // grown in place.
                if (parent.children == null)
                {
                    var children = new List<categoryResponse>();
                    children.Add(category);
                    parent.children = children.ToArray();
                }
                else
                {
                    var children = parent.children.ToList();
                    children.Add(category);
                    parent.children = children.ToArray();
                }

                newCategoryIndex--;
                CategoryTree.ItemsSource = null;
                CategoryTree.ItemsSource = categories;
                // Expands every node from the root down to the parent so the new child is visible.
                findRouteByCategory(parent);
            }
        }

        /// <summary>
        /// Builds the path from the root down to the category by climbing through findParent. For R
        /// &gt; A &gt; B it gives [R, A, B]; a top-level category gives a one-item list.
        /// </summary>
        private List<categoryResponse> buildRouteCategory(categoryResponse category)
        {
            var categories = CategoryTree.ItemsSource as List<categoryResponse>;
            var parent = categories != null ? findParent(category.id.Value, categories) : null;
            if (parent != null)
            {
                var route = buildRouteCategory(parent);
                route.Add(category);
                return route;
            }
            else
            {
                return new List<categoryResponse>() { category };
            }
        }

        /// <summary>
        /// Walks the route through the item containers, expanding each one, and returns the
        /// containers found from the root down. Any exception ends the walk, and the containers
        /// found so far are returned.
        /// </summary>
        private List<TreeViewItem> findRouteByCategory(categoryResponse category)
        {
            List<TreeViewItem> result = new List<TreeViewItem>();

            try
            {
                var route = buildRouteCategory(category);

                // The tree's source may just have been set again: its containers are made first.
                CategoryTree.UpdateLayout();
                TreeViewItem item = CategoryTree.ItemContainerGenerator.ContainerFromItem(route[0]) as TreeViewItem;

                result.Add(item);

                // Layout is updated after expanding so the child containers exist before
                // ContainerFromIndex asks for them.
                item.IsExpanded = true;
                item.UpdateLayout();

                // Each later step finds, by reference, the index of the next node among its
                // parent's children, then takes the child container at that index from the
                // previous container.
                for (int q = 1; q < route.Count; q++)
                {
                    for (int i = 0; i < route[q - 1].children.Length; i++)
                    {
                        if (route[q - 1].children[i] == route[q])
                        {
                            item = item.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;

                            result.Add(item);

                            item.IsExpanded = true;
                            item.UpdateLayout();
                        }
                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Asks a Yes/No question naming the category, then removes the node and its whole subtree
        /// from the top-level list or from its parent's children array.
        /// </summary>
        private void deleteCategory(object sender, ExecutedRoutedEventArgs e)
        {
            var category = find((long)e.Parameter);
            if (category != null)
            {
                var result = MessageBox.Show("Czy chcesz usunąć kategorię: " + category.name + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    var categories = CategoryTree.ItemsSource as List<categoryResponse>;

                    if (categories != null)
                    {
                        var parent = findParent(category.id.Value, categories);
                        if (parent == null)
                        {
                            categories.Remove(category);
                        }
                        else
                        {
                            var children = parent.children.ToList();
                            children.Remove(category);
                            parent.children = children.ToArray();
                        }

                        CategoryTree.ItemsSource = null;
                        CategoryTree.ItemsSource = categories;

                        // The ranked lists are filled again from the tree, without what was
                        // deleted, and numbered again.
                        TopCategoryList = new List<categoryResponse>();
                        fillTopCategories(categories);
                        for (int i = 0; i < TopCategoryList.Count; i++) TopCategoryList[i].top = i + 1;
                        PopularCategoryList = new List<categoryResponse>();
                        fillPopularCategories(categories);
                        for (int i = 0; i < PopularCategoryList.Count; i++) PopularCategoryList[i].popular = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the edited top-level list to the work item, then runs the command that opens the
        /// product list.
        /// </summary>
        private void Save(object sender, RoutedEventArgs e)
        {
            var categories = CategoryTree.ItemsSource as List<categoryResponse>;
            WorkItem.saveCategoryTree(categories);
            AppCommand.OpenProductList.Execute(null, null);
        }

        public List<categoryResponse> TopCategoryList { get; set; }

        public List<categoryResponse> PopularCategoryList { get; set; }

        /// <summary>
        /// Walks the tree depth-first and inserts each node with popular above zero in ascending
        /// order; the position is chosen as in fillTopCategories.
        /// </summary>
        private void fillPopularCategories(IList<categoryResponse> categories)
        {
            foreach (categoryResponse cr in categories)
            {
                if (cr.popular > 0)
                {
                    int max = 0;
                    foreach (categoryResponse c in PopularCategoryList)
                    {
                        if (cr.popular < c.popular) break;
                        max++;
                    }
                    PopularCategoryList.Insert(max, cr);
                }
                if (cr.children != null)
                {
                    fillPopularCategories(cr.children.ToList());
                }
            }

            // Runs at the end of every call, including each recursive one, so the view is
            // refreshed once per level visited.
            PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        }

        /// <summary>
        /// Insertion sort by top over the whole tree: a node goes after every entry whose rank is
        /// not higher. For example, with list ranks [1, 3] and a node with 2, the test 2 &lt; 1
        /// fails (max becomes 1) and 2 &lt; 3 breaks, so it goes in at 1, giving [1, 2, 3]. An
        /// equal rank goes after the existing entry, so ties keep tree order.
        /// </summary>
        private void fillTopCategories(IList<categoryResponse> categories)
        {
            foreach (categoryResponse cr in categories)
            {
                if (cr.top > 0)
                {
                    int max = 0;
                    foreach (categoryResponse c in TopCategoryList)
                    {
                        if (cr.top < c.top) break;
                        max++;
                    }
                    TopCategoryList.Insert(max, cr);
                }
                if (cr.children != null)
                {
                    fillTopCategories(cr.children.ToList());
                }
            }

            TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        }

        /// <summary>
        /// Toggles a node in the top list. A Button as source forces top to 0, so the node is
        /// removed and the rest are renumbered 1 to n. Otherwise a node whose top is already
        /// nonzero is appended, and its top is set to the new count.
        /// </summary>
        private void SetTopCategory(object sender, ExecutedRoutedEventArgs e)
        {
            var l = TopCategoryList;
            var category = find((long)e.Parameter);
            if (category != null)
            {
                var button = e.OriginalSource as Button;
                if (button != null)
                {
                    category.top = 0;
                }

                if (category.top == 0)
                {
                    l.Remove(category);
                    // The entries left are numbered again, so ranks follow list order.
                    for (int i = 0; i < l.Count; i++) l[i].top = i + 1;
                }
                else
                {
                    l.Add(category);
                    category.top = l.Count;
                }

                // Binding the view to null and back forces it to re-read the same list instance,
                // whose changes raise no notice.
                TopCategoryList = null;
                TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
                TopCategoryList = l;
                TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            }
        }

        /// <summary>
        /// Swaps the node with the one before it, in both list order and rank. For example, moving
        /// C in [A1, B2, C3]: index is 2, C is removed, C.top becomes 2, C is inserted at 1 giving
        /// [A, C, B], and l[2] (B) goes to 3. The first entry, or a node not in the list, stays
        /// put.
        /// </summary>
        private void TopCategoryUp(object sender, ExecutedRoutedEventArgs e)
        {
            var l = TopCategoryList;
            var category = find((long)e.Parameter);
            if (category != null)
            {
                var index = l.IndexOf(category);
                if (index > 0)
                {
                    l.Remove(category);
                    category.top--;
                    l.Insert(index - 1, category);
                    l[index].top++;
                }
            }
            TopCategoryList = null;
            TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            TopCategoryList = l;
            TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        }

        /// <summary>
        /// Mirror of TopCategoryUp. For example, moving A in [A1, B2, C3] removes A, makes A.top 2,
        /// inserts it at 1 giving [B, A, C], and drops l[0] (B) to 1. The last entry stays put.
        /// </summary>
        private void TopCategoryDown(object sender, ExecutedRoutedEventArgs e)
        {
            var l = TopCategoryList;
            var category = find((long)e.Parameter);
            if (category != null)
            {
                var index = l.IndexOf(category);
                if (index >= 0 && index < l.Count - 1)
                {
                    l.Remove(category);
                    category.top++;
                    l.Insert(index + 1, category);
                    l[index].top--;
                }
            }
            TopCategoryList = null;
            TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            TopCategoryList = l;
            TopCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        }

        /// <summary>
        /// Same toggle as SetTopCategory, applied to popular and PopularCategoryList.
        /// </summary>
        private void SetPopularCategory(object sender, ExecutedRoutedEventArgs e)
        {
            var l = PopularCategoryList;
            var category = find((long)e.Parameter);
            if (category != null)
            {
                var button = e.OriginalSource as Button;
                if (button != null)
                {
                    category.popular = 0;
                }

                if (category.popular == 0)
                {
                    l.Remove(category);
                    for (int i = 0; i < l.Count; i++) l[i].popular = i + 1;
                }
                else
                {
                    l.Add(category);
                    category.popular = l.Count;
                }

                PopularCategoryList = null;
                PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
                PopularCategoryList = l;
                PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            }
        }

        /// <summary>
        /// Same swap as TopCategoryUp, on the popular ranks.
        /// </summary>
        private void PopularCategoryUp(object sender, ExecutedRoutedEventArgs e)
        {
            var l = PopularCategoryList;
            var category = find((long)e.Parameter);
            if (category != null)
            {
                var index = l.IndexOf(category);
                if (index > 0)
                {
                    l.Remove(category);
                    category.popular--;
                    l.Insert(index - 1, category);
                    l[index].popular++;
                }
            }

            PopularCategoryList = null;
            PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            PopularCategoryList = l;
            PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();

        }

        /// <summary>
        /// Same swap as TopCategoryDown, on the popular ranks.
        /// </summary>
        private void PopularCategoryDown(object sender, ExecutedRoutedEventArgs e)
        {
            var l = PopularCategoryList;
            var category = find((long)e.Parameter);
            if (category != null)
            {
                var index = l.IndexOf(category);
                if (index >= 0 && index < l.Count - 1)
                {
                    l.Remove(category);
                    category.popular++;
                    l.Insert(index + 1, category);
                    l[index].popular--;
                }
            }

            PopularCategoryList = null;
            PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            PopularCategoryList = l;
            PopularCategoryListView.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        }
    }
}
