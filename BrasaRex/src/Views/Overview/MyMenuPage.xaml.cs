/*
 * Lets the user pick a personal set of shortcut menus, shown in a top grid (MyGrid), from category
 * grids of fixed menu IDs below it. The constructor loads the saved comma-separated ID list into
 * _menuList, and each tap adds or removes an ID there. Each change rebuilds MyGrid from _menuList
 * and flips the tapped button's checked icon. On Done, the list is saved back to PrinoMex.Current,
 * reported as an event and broadcast through MessagingCenter before the page closes. The new
 * overview layout allows 7 picks instead of 11.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyMenuPage : ContentPage
	{
        /// <summary>
        /// When true, picked items show a delete icon. allowRemoveEverywhere decides whether the
        /// whole button or only that icon removes the item.
        /// </summary>
        private bool allowRemove;
        private bool allowRemoveEverywhere;

        public bool IsShowInstruction { get; set; }

        /// <summary>
        /// When false, tapping a checked item in the lower grids leaves it selected. It can then
        /// only be removed from MyGrid.
        /// </summary>
        private bool allowDeselect = true;
        /// <summary>
        /// Upper limit on picks and on the cells drawn in MyGrid, four per row: 11 fills rows 0–2.
        /// </summary>
        private int maxMenuCount = 11;

        /// <summary>
        /// Ordered menu IDs picked by the user. Their order sets each item's cell in MyGrid.
        /// </summary>
        private List<string> _menuList = new List<string>();

        public MyMenuPage(string previousPageTitle)
		{
            // The binding context is set before the XAML loads, so bindings such as
            // IsShowInstruction resolve against this page.
            BindingContext = this;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            if (PrinoMex.IsUseNewOverviewGridPage)
            {
                // The new layout gets two 100-high rows, eight cells. maxMenuCount of 7 leaves the
                // last cell as a white box.
                MyGrid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = 100 }
                };
                MyGridLayout.HeightRequest = 200;
                MyGrid.HeightRequest = 200;

                maxMenuCount = 7;
            }

            BackNavigationBar.Text = previousPageTitle;

            string menuString = PrinoMex.Current.CustomMenuString;
            if (!string.IsNullOrEmpty(menuString))
            {
                // IDs that MenuUtils reports as removed are dropped on load. Duplicates in the
                // stored string are kept as they are.
                foreach (string loaditem in menuString.Split(','))
                {
                    if (!MenuUtils.IsRemoved(loaditem))
                    {
                        _menuList.Add(loaditem);
                    }
                }
            }

            // Both grids need _menuList to be filled first, because the lower grids read it to set
            // each checked icon.
            UpdateMyMenu();
            UpdateMenu();
		}

        private void UpdateMyMenu()
        {
            MyGrid.Children.Clear();

            AddMenuToMyGrid(_menuList.ToArray());
            if (PrinoMex.IsUseNewOverviewGridPage)
            {
                // The auto-property raises no change event itself, so the explicit
                // OnPropertyChanged below is what updates the binding. In the old layout, the
                // instruction stays visible until five or more items are picked.
                IsShowInstruction = _menuList.Count <= 0;
            }
            else
            {
                IsShowInstruction = _menuList.Count <= 4;
            }
            OnPropertyChanged("IsShowInstruction");
        }

        private void UpdateMenu()
        {
            // Each category grid is cleared and refilled from a fixed ID list. The new layout uses
            // shorter lists and returns early.
            if (PrinoMex.IsUseNewOverviewGridPage)
            {
                CommonGrid.Children.Clear();
                AddMenuToGrid(CommonGrid, "9,7,6,21,10,11,35,40,49,46,51".Split(','));

                PromptPayGrid.Children.Clear();
                AddMenuToGrid(PromptPayGrid, "14,23,25".Split(','));

                CreditCardGrid.Children.Clear();
                AddMenuToGrid(CreditCardGrid, "15,16,17,18".Split(','));

                ApplyGrid.Children.Clear();
                AddMenuToGrid(ApplyGrid, "19,20,8,52,38,39".Split(','));

                MutualFundGrid.Children.Clear();
                AddMenuToGrid(MutualFundGrid, "26,33,31".Split(','));

                return;
            }

            CommonGrid.Children.Clear();
            AddMenuToGrid(CommonGrid, "1,2,3,4,5,6,7,9,10,11,21,22,35,40,46,51".Split(','));

            PromptPayGrid.Children.Clear();
            AddMenuToGrid(PromptPayGrid, "14,23,25".Split(','));

            CreditCardGrid.Children.Clear();
            AddMenuToGrid(CreditCardGrid, "15,16,17,18".Split(','));

            ApplyGrid.Children.Clear();
            AddMenuToGrid(ApplyGrid, "19,20,8,34,52,39".Split(','));

            MutualFundGrid.Children.Clear();
            AddMenuToGrid(MutualFundGrid, "26,33,31".Split(','));
        }

        /// <summary>
        /// Draws exactly maxMenuCount cells. Items past the limit are not shown, and empty cells
        /// get a white BoxView. For example, with 5 items and a limit of 7, cells 5 and 6 (row 1,
        /// columns 1–2) are white.
        /// </summary>
        private void AddMenuToMyGrid(string[] menuArray)
        {
            List<string> filtered = new List<string>();
            foreach (string item in menuArray)
            {
                if (!MenuUtils.IsRemoved(item))
                {
                    filtered.Add(item);
                }
            }

            menuArray = filtered.ToArray();

            for (var i = 0; i < maxMenuCount; i++)
            {
                var col = i % 4;
                var row = i / 4;
                if (i < menuArray.Length)
                {
                    // The last argument is true only when removal goes through the icon alone,
                    // which matches the IconClicked wiring below.
                    var menuButton = new CustomMenu(menuArray[i], 10, false, allowRemove && !allowRemoveEverywhere);
                   
                    if (allowRemove)
                    {
                        menuButton.SetIconDelete();
                        if (allowRemoveEverywhere)
                        {
                            menuButton.Clicked += MyMenuButton_Tapped;
                        }
                        else
                        {
                            menuButton.IconClicked += MyMenuButton_Tapped;
                        }
                    }
                
                    MyGrid.Children.Add(menuButton, col, row);
                }
                else
                {
                    var whiteBox = new BoxView
                    {
                        Color = Color.White
                    };

                    MyGrid.Children.Add(whiteBox, col, row);
                }
            }
        }

        private void AddMenuToGrid(Grid grid, string[] menuArray)
        {
            List<string> filtered = new List<string>();
            foreach (string item in menuArray)
            {
                if (!MenuUtils.IsRemoved(item))
                {
                    filtered.Add(item);
                }
            }

            menuArray = filtered.ToArray();

            if (grid == CommonGrid)
            {
                // CommonGrid gets one 85-high row per four items, rounded up. For example, 11
                // items give ceil(2.75) = 3 rows and 16 give 4. The rows are added to any that
                // already exist.
                double rowCount = Math.Ceiling((double)menuArray.Length / 4);
                for (int i = 0; i < rowCount; i++)
                {
                    CommonGrid.RowDefinitions.Add(new RowDefinition { Height = 85 });
                }
            }

            for (var i = 0; i < menuArray.Length; i++)
            {
                var col = i % 4;
                var row = i / 4;
                string menu = menuArray[i];

                var menuButton = new CustomMenu(menu, 10, true, false);
                menuButton.Clicked += MenuButton_Tapped;

                if (menu == "39")
                {
                    // The negative horizontal margin widens this one button by 2 on each side.
                    menuButton.Margin = new Thickness(-2, 0, -2, 0);
                }

                // The checked state comes from membership in _menuList, so the grids match the
                // saved picks.
                if (_menuList.Contains(menu))
                {
                    menuButton.SetIconChecked();
                }
                else
                {
                    menuButton.SetIconUnchecked();
                }
              
                grid.Children.Add(menuButton, col, row);
                
            }
        }

        private CustomMenu FindMenu(string menu)
        {
            CustomMenu found;

            // search Common list
            found = FindMenuInGrid(CommonGrid, menu);
            if (found != null)
            {
                return found;
            }

            // search PromptPay list
            found = FindMenuInGrid(PromptPayGrid, menu);
            if (found != null)
            {
                return found;
            }

            // search Credit Card list
            found = FindMenuInGrid(CreditCardGrid, menu);
            if (found != null)
            {
                return found;
            }

            // search Apply list
            found = FindMenuInGrid(ApplyGrid, menu);
            if (found != null)
            {
                return found;
            }

            return null;
        }

        /// <summary>
        /// Returns the first CustomMenu child with a matching ID, or null. Other child views are
        /// skipped.
        /// </summary>
        private CustomMenu FindMenuInGrid(Grid grid, string menu)
        {
            foreach (View child in grid.Children)
            {
                if (child is CustomMenu)
                {
                    CustomMenu childMenu = child as CustomMenu;
                    if (childMenu.Menu == menu)
                    {
                        // found Menu
                        return childMenu;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Handles removal from MyGrid. After the rebuild, it unchecks the matching button in the
        /// lower grids, if FindMenu finds one, so both views agree.
        /// </summary>
        public void MyMenuButton_Tapped(object sender, EventArgs e)
        {
            if (sender is CustomMenu)
            {
                string menu = (sender as CustomMenu).Menu;
                if (_menuList.Contains(menu))
                {
                    _menuList.Remove(menu);
                    UpdateMyMenu();

                    CustomMenu childMenu = FindMenu(menu);
                    if (childMenu != null)
                    {
                        childMenu.SetIconUnchecked();
                    }
                }
            }
        }

        public void MenuButton_Tapped(object sender, System.EventArgs e)
        {
            if (sender is CustomMenu)
            {
                var menuButton = sender as CustomMenu;
                string menu = menuButton.Menu;
                // The ID is added only when it is not yet picked and the limit is not reached. A
                // tap at the limit on an unpicked item does nothing.
                if (!_menuList.Contains(menu) && _menuList.Count < maxMenuCount)
                {
                    // The count is read before Add, so i is the new item's index. For example,
                    // with 5 picks the new one goes to column 1, row 1.
                    int i = _menuList.Count;
                    _menuList.Add(menu);
                    UpdateMyMenu();

                    var col = i % 4;
                    var row = i / 4;

                    var addButton = new CustomMenu(menu, 10, false, allowRemove && !allowRemoveEverywhere);

                    if (allowRemove)
                    {
                        addButton.SetIconDelete();
                        if (allowRemoveEverywhere)
                        {
                            addButton.Clicked += MyMenuButton_Tapped;
                        }
                        else
                        {
                            addButton.IconClicked += MyMenuButton_Tapped;
                        }
                    }

                    MyGrid.Children.Add(addButton, col, row);
                    menuButton.SetIconChecked();
                }
                else if (_menuList.Contains(menu) && allowDeselect)
                {
                    _menuList.Remove(menu);
                    UpdateMyMenu();
                    menuButton.SetIconUnchecked();
                }
            }
        }

        public void DoneButton_Clicked(object sender, System.EventArgs e)
        {
            // The IDs are stored comma-joined in pick order, the same format the constructor
            // splits on load.
            string menustr = string.Join(",", _menuList);
            PrinoMex.Current.CustomMenuString = menustr;

            if (_menuList != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string menu in _menuList)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("|");
                    }

                    // The resource lookup uses the invariant culture, so the event carries the
                    // same names whatever the UI language. Names are joined with "|".
                    string menuName = OverviewResources.ResourceManager.GetString("grid_menu_" + menu, CultureInfo.InvariantCulture);
                    sb.Append(menuName);
                }
                PrinoMex.Current.PostEvent("ChangeMenu", "ClickDoneInAllMenu", sb.ToString());
            }

            // Listeners get the new comma-joined list before this page is popped and navigation
            // returns to the overview page.
            MessagingCenter.Send<object, string>(this, "mymenu-updated", menustr);
            this.PopPage();
            NavigationUtils.GoToOverviewPage();
        }
    }
}
