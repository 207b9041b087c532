/*
 * Builds a fixed table of Id2/Class pairs and shows it as a pick list for an entry field. Focusing
 * the entry shows the frame that holds the list. Picking a row copies that row's Id2 into the
 * entry and hides the frame again. Id2Class is a plain holder with two text properties.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex
{
	public partial class UniformPage : ContentPage
	{
		public UniformPage ()
		{
			// This must run before any named element such as id2ClassListView is touched, because
			// those fields are set during component initialization.
			InitializeComponent ();
			// This hides the bar only when the page is shown inside a NavigationPage. Elsewhere it
			// has no visible effect.
			NavigationPage.SetHasNavigationBar (this, false);


            // These 32 pairs, in ascending Class order, are built on each construction of the
            // page. A plain List gives the view no change notifications, so items added to it
            // after assignment would not show as new rows.
            id2ClassListView.ItemsSource = new List<Id2Class>
            {
                new Id2Class
                {
                    // Both values stay as text so that leading zeros survive. Parsed as numbers,
                    // "08035400235" and "02" would lose their leading 0.
                    Id2 = "08035400235",
                    Class = "02"
                },
                new Id2Class
                {
                    Id2 = "08041700139",
                    Class = "03"
                },
                new Id2Class
                {
                    Id2 = "08035400241",
                    Class = "04"
                },
                new Id2Class
                {
                    Id2 = "18044600018",
                    Class = "05"
                },
                new Id2Class
                {
                    Id2 = "18042200291",
                    Class = "06"
                },
                new Id2Class
                {
                    Id2 = "08040100327",
                    Class = "07"
                },
                new Id2Class
                {
                    Id2 = "08040300766",
                    Class = "08"
                },
                new Id2Class
                {
                    Id2 = "08044100191",
                    Class = "09"
                },
                new Id2Class
                {
                    Id2 = "08035400249",
                    Class = "10"
                },
                new Id2Class
                {
                    Id2 = "08040200536",
                    Class = "11"
                },
                new Id2Class
                {
                    Id2 = "08040900599",
                    Class = "12"
                },
                new Id2Class
                {
                    Id2 = "08035500053",
                    Class = "31"
                },
                new Id2Class
                {
                    Id2 = "08035400155",
                    Class = "32"
                },
                new Id2Class
                {
                    Id2 = "08035600057",
                    Class = "33"
                },
                new Id2Class
                {
                    Id2 = "08040700114",
                    Class = "35"
                },
                new Id2Class
                {
                    Id2 = "18040500032",
                    Class = "54"
                },
                new Id2Class
                {
                    Id2 = "08035400164",
                    Class = "91"
                },
                new Id2Class
                {
                    Id2 = "18040500026",
                    Class = "92"
                },
                new Id2Class
                {
                    Id2 = "08040100195",
                    Class = "93"
                },
                new Id2Class
                {
                    Id2 = "08040100151",
                    Class = "94"
                },
                new Id2Class
                {
                    Id2 = "08035700031",
                    Class = "95"
                },
                new Id2Class
                {
                    Id2 = "08035400157",
                    Class = "97"
                },
                new Id2Class
                {
                    Id2 = "08040300143",
                    Class = "98"
                },
                new Id2Class
                {
                    Id2 = "08040300110",
                    Class = "99"
                },
                new Id2Class
                {
                    Id2 = "08040800014",
                    Class = "100"
                },
                new Id2Class
                {
                    Id2 = "08040800016",
                    Class = "128"
                },
                new Id2Class
                {
                    Id2 = "08040800013",
                    Class = "129"
                },
                new Id2Class
                {
                    Id2 = "08040800010",
                    Class = "156"
                },
                new Id2Class
                {
                    Id2 = "08040800015",
                    Class = "157"
                },
                new Id2Class
                {
                    Id2 = "08040800008",
                    Class = "176"
                },
                new Id2Class
                {
                    Id2 = "08040800007",
                    Class = "177"
                },
                new Id2Class
                {
                    Id2 = "08040800012",
                    Class = "178"
                },
            };
        }

        /// <summary>
        /// Only Id2 reaches the entry. Class is shown in the list but is never copied.
        /// </summary>
        private void Id2ClassListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires with a null item when the selection is cleared. That case
            // must not overwrite the entry.
            if (e.SelectedItem == null)
                return;

            // The "as" cast gives null rather than throwing when the item is not an Id2Class. The
            // next check then ignores such items.
            var selected = e.SelectedItem as Id2Class;
            if(selected == null)
                return;

            id2Entry.Text = selected.Id2;
            // The list's selection is not cleared here. Choosing the same row again while it stays
            // selected does not raise ItemSelected a second time.
            id2ClassListFrame.IsVisible = false;
        }

        /// <summary>
        /// Every time the element wired to this handler gains focus, the list reappears, even after
        /// an earlier pick hid it.
        /// </summary>
        private void Entry_OnFocused(object sender, FocusEventArgs e)
        {
            id2ClassListFrame.IsVisible = true;
        }
    }

    public class Id2Class
    {
        public string Id2 { get; set; }
        public string Class { get; set; }
    }
}
