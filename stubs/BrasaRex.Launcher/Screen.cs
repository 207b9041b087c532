// The launcher's screen: it stands in for the phone's display and touch. It shows as text what is on top
// (the page on top of the navigation and modal stacks, any open popup, Xamarin.Forms alerts and Android
// dialogs): titles, labels, entries, buttons, tappable views, list rows, pickers. A tap reaches a view as a
// touch does (Button.SendClicked, TapGestureRecognizer.SendTapped, ListView.NotifyRowTapped, selection).
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;
using BarcodeScannerView = BrasaRex.Views.UniversalQR.scanner.BarcodeScannerView;
using AndroidDialog = Android.App.Dialog;
using AndroidAlert = Android.App.AlertDialog;
using Page = Xamarin.Forms.Page;

using HybridWebView = BrasaRex.Views.Custom.HybridWebView;

namespace BrasaRex.Launcher
{
    /// <summary>A command that names nothing on the screen (not an error of the app).</summary>
    public class NotOnScreenException : Exception
    {
        public NotOnScreenException(string message)
            : base(message)
        {
        }
    }

    public sealed class Screen
    {
        const int MaxRows = 40;

        sealed class Target
        {
            public string Kind, Text, Name;
            public string [] Keys;
            public Action Act;
        }

        /// <summary>What one layer of the screen (page, popup, dialog) offers to the user's hands.</summary>
        sealed class Layer
        {
            public readonly List<Target> Taps = new List<Target>();
            public readonly List<Target> Disabled = new List<Target>();
            public readonly List<Target> Inputs = new List<Target>();   // Act is unused; Type gives the text
            public readonly Dictionary<Target, Action<string>> TypeInto = new Dictionary<Target, Action<string>>();
            public readonly Dictionary<Target, Picker> Pickers = new Dictionary<Target, Picker>();
        }

        static readonly Dictionary<Type, FieldInfo []> xamlFields = new Dictionary<Type, FieldInfo []>();
        static readonly Assembly forms = typeof(Element).Assembly;

        readonly List<object> alerts = new List<object>();   // AlertArguments, ActionSheetArguments, PromptArguments
        readonly List<DatePicker> dateDialogs = new List<DatePicker>();   // the pickers whose date dialog is open
        readonly Dictionary<PromptArguments, string> promptTexts = new Dictionary<PromptArguments, string>();
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        Dictionary<Element, (string name, Element owner)> names;
        StringBuilder text;
        Layer layer;

        internal Screen()
        {
            // As the Android platform does, the screen shows the alerts that pages send.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => { if (OnThisAppsScreen(page)) alerts.Add(args); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => { if (OnThisAppsScreen(page)) alerts.Add(args); });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => { if (OnThisAppsScreen(page)) alerts.Add(args); });
        }

        /// <summary>True for a page that may show an alert, as Android's platform decides: this activity has shown it
        /// and its renderer is not yet gone (a page being popped keeps it until the pop has finished). An alert from
        /// any other page (one taken off the stacks earlier, or one of an app that an earlier start in this process
        /// ran) shows nowhere.</summary>
        public static bool OnThisAppsScreen(Element page) => page is Page p && Host.HasRenderer(p);

        /// <summary>True for a page on this app's navigation, modal or popup stack.</summary>
        internal static bool OnTheStacks(Element page)
        {
            while (page.Parent != null)
                page = page.Parent;
            var app = Xamarin.Forms.Application.Current;
            return page == app || app?.MainPage != null && app.MainPage.Navigation.ModalStack.Contains(page)
                || Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(page);
        }

        /// <summary>The pages shown, from the root (MainPage or the top modal page) to the page on top.</summary>
        internal List<Page> ShownChain(Xamarin.Forms.Application app)
        {
            var modals = app.MainPage.Navigation.ModalStack;
            Page page = modals.Count > 0 ? modals [modals.Count - 1] : app.MainPage;
            var chain = new List<Page>();
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                switch (page)
                {
                    case NavigationPage n: page = n.CurrentPage; break;
                    case TabbedPage t: page = t.CurrentPage; break;
                    case CarouselPage c: page = c.CurrentPage; break;
                    case FlyoutPage f: page = f.IsPresented ? f.Flyout : f.Detail; break;
                    default: page = null; break;
                }
            }
            return chain;
        }

        internal IReadOnlyList<PopupPage> Popups() => PopupNavigation.Instance.PopupStack;

        List<Layer> layers = new List<Layer>();

        /// <summary>The screen as text. Also refreshes what the user's commands can reach.</summary>
        public string Render()
        {
            text = new StringBuilder();
            names = new Dictionary<Element, (string, Element)>();
            layers = new List<Layer>();
            var app = Xamarin.Forms.Application.Current;
            if (app?.MainPage == null)
                return "(the app shows no page yet)\n";

            var chain = ShownChain(app);
            var page = chain [chain.Count - 1];
            foreach (var p in chain)
                Scan(p);
            ShowPage(page, page.Title ?? chain.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)));
            foreach (var p in chain)
            {
                if (p is TabbedPage tabs)
                    foreach (var tab in tabs.Children)
                        AddTap("  ", "tab", tab.Title + (tab == tabs.CurrentPage ? "*" : ""), null, true, () => tabs.CurrentPage = tab, new [] { tab.Title });
                if (p is FlyoutPage flyout && !flyout.IsPresented && flyout.IsGestureEnabled)
                    AddTap("  ", "menu", flyout.Flyout?.Title ?? "menu", null, true, () => flyout.IsPresented = true, new [] { "menu" });
            }
            foreach (var popup in Popups())
                ShowPage(popup, null, "popup ");
            ShowAlerts();
            ShowNotifications();
            return text.ToString();
        }

        void ShowPage(Page page, string title, string kind = "")
        {
            layer = new Layer();
            layers.Add(layer);
            Scan(page);
            Line("", "== " + kind + page.GetType().Name + (string.IsNullOrEmpty(title) ? "" : " \"" + Clean(title) + "\"") + (page.IsBusy ? " (busy)" : "") + " ==");
            foreach (var item in page.ToolbarItems)
                AddTap("", "toolbar", item.Text, null, item.IsEnabled, () => ((IMenuItemController)item).Activate());
            foreach (var child in ((IElementController)page).LogicalChildren)
                if (!(child is Page))
                    Walk(child, "  ", false);
        }

        /// <summary>The Android dialogs on screen: those of this start's activity (an earlier start's went with its
        /// activity, as a new process shows none).</summary>
        static IEnumerable<AndroidDialog> Dialogs() => AndroidDialog.Showing.Where(d => d.Context == Host.Current?.Activity);

        void ShowAlerts()
        {
            foreach (var dialog in Dialogs())
            {
                layer = new Layer();
                layers.Add(layer);
                Line("", "== dialog" + (string.IsNullOrEmpty(dialog.Title) ? "" : " \"" + Clean(dialog.Title) + "\"") + " ==");
                if (dialog is AndroidAlert alert)
                {
                    Line("  ", Clean(alert.Message));
                    foreach (var button in alert.Buttons)
                        AddTap("  ", "button", button.Value, null, true, () => alert.Click(button.Key));
                }
                else if (dialog.ContentView != null)
                {
                    ShowNative(dialog.ContentView);
                }
            }
            foreach (var picker in dateDialogs)
            {
                layer = new Layer();
                layers.Add(layer);
                Line("", "== date dialog ==");
                AddInput("  ", "date", null, picker.Date.ToString("yyyy-MM-dd"), false, t => PickDate(picker, t), Name(picker));
            }
            foreach (var args in alerts)
            {
                layer = new Layer();
                layers.Add(layer);
                switch (args)
                {
                    case AlertArguments a:
                        Line("", "== alert" + Quote(a.Title) + " ==");
                        Line("  ", Clean(a.Message));
                        if (a.Accept != null)
                            AddTap("  ", "button", a.Accept, null, true, () => Answer(a, () => a.SetResult(true)));
                        AddTap("  ", "button", a.Cancel, null, true, () => Answer(a, () => a.SetResult(false)));
                        break;
                    case ActionSheetArguments s:
                        Line("", "== choices" + Quote(s.Title) + " ==");
                        foreach (var b in new [] { s.Destruction }.Concat(s.Buttons ?? Enumerable.Empty<string>()).Concat(new [] { s.Cancel }).Where(b => b != null))
                            AddTap("  ", "button", b, null, true, () => Answer(s, () => s.SetResult(b)));
                        break;
                    case PromptArguments p:
                        Line("", "== prompt" + Quote(p.Title) + " ==");
                        Line("  ", Clean(p.Message));
                        promptTexts.TryGetValue(p, out var typed);
                        AddInput("  ", "prompt", p.Placeholder, typed ?? p.InitialValue ?? "", false, t => promptTexts [p] = t);
                        AddTap("  ", "button", p.Accept, null, true, () => Answer(p, () => p.SetResult(promptTexts.TryGetValue(p, out var t) ? t : p.InitialValue ?? "")));
                        AddTap("  ", "button", p.Cancel, null, true, () => Answer(p, () => p.SetResult(null)));
                        break;
                }
            }
        }

        /// <summary>A dialog's Android views: texts as labels, buttons as taps (a touch clicks them).</summary>
        void ShowNative(Android.Views.View view)
        {
            switch (view)
            {
                case Android.Widget.Button b: AddTap("  ", "button", b.Text, null, true, () => b.PerformClick()); break;
                case Android.Widget.TextView t when t.Text.Length > 0: Line("  ", "label: " + Clean(t.Text)); break;
                case Android.Views.ViewGroup g:
                    for (int i = 0; i < g.ChildCount; i++)
                        ShowNative(g.GetChildAt(i));
                    break;
            }
        }

        /// <summary>The notification shade: the notifications the app has posted, newest first (the launcher's
        /// tap notification command reaches them, not tap).</summary>
        void ShowNotifications()
        {
            foreach (var n in Android.App.NotificationManager.FromContext(Android.App.Application.Context).Posted.OrderByDescending(p => p.Key).Select(p => p.Value))
            {
                Line("", "== notification" + Quote(n.Title) + " ==");
                if (!string.IsNullOrWhiteSpace(n.Text))
                    Line("  ", "text: " + Clean(n.Text));
                if (!string.IsNullOrWhiteSpace(n.SubText))
                    Line("  ", "subtext: " + Clean(n.SubText));
                foreach (var action in n.Actions)
                    Line("  ", "action: " + Clean(action.Key));
            }
        }

        void Answer(object args, Action setResult)
        {
            alerts.Remove(args);
            setResult();
        }

        static DateTime Day(string typed) => DateTime.TryParseExact(typed.Trim(), new [] { "yyyy-MM-dd", "dd/MM/yyyy" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var day)
            ? day : throw new NotOnScreenException("A date is typed as yyyy-MM-dd or dd/MM/yyyy.");

        /// <summary>A DatePicker's date dialog opens (the picker has the focus while it is open) or closes.</summary>
        internal void DateDialog(DatePicker picker, bool open)
        {
            dateDialogs.Remove(picker);
            if (open)
                dateDialogs.Add(picker);
            ((IElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, open);
        }

        /// <summary>The date picked in the dialog, and OK: the picker takes it and the dialog closes.</summary>
        void PickDate(DatePicker picker, string typed)
        {
            picker.Date = Day(typed);
            DateDialog(picker, false);
        }

        /// <summary>The back button on an open dialog: a Forms alert is dismissed, an Android dialog canceled.</summary>
        internal bool CancelDialog()
        {
            switch (alerts.LastOrDefault())
            {
                case AlertArguments a: Answer(a, () => a.SetResult(false)); return true;
                case ActionSheetArguments s: Answer(s, () => s.SetResult(null)); return true;
                case PromptArguments p: Answer(p, () => p.SetResult(null)); return true;
            }
            if (dateDialogs.Count > 0)
            {
                DateDialog(dateDialogs.Last(), false);
                return true;
            }
            var dialog = Dialogs().LastOrDefault();
            if (dialog == null)
                return false;
            dialog.Cancel();
            return true;
        }

        void Walk(Element e, string indent, bool inTappable)
        {
            // A view moved a screen's width aside (a panel that slides in) is off the screen.
            if (e is VisualElement ve && (!ve.IsVisible || Device.Info != null && Math.Abs(ve.TranslationX) >= Device.Info.ScaledScreenSize.Width))
                return;
            Scan(e);
            string name = Name(e);
            if (e is View v && !(e is Button) && !(e is ImageButton))
            {
                var tap = v.GestureRecognizers.OfType<TapGestureRecognizer>().OrderBy(t => t.NumberOfTapsRequired).FirstOrDefault();
                if (tap != null)
                {
                    // A view around other controls is a tappable area; else it reads as its texts, as a button.
                    bool area = Controls(e).Skip(1).Any();
                    string label = e is Image img ? ImageName(img.Source) : area ? "" : Clean(string.Join(" ", Texts(e)));
                    // A touch on a text inside an area lands on the area: its texts name it too.
                    AddTap(indent, "tap", label.Length == 0 ? "(area)" : label, name, v.IsEnabled, () => tap.SendTapped(v), Texts(e).ToArray());
                    foreach (var child in ((IElementController)e).LogicalChildren)
                        Walk(child, indent + "  ", !area);
                    return;
                }
            }
            switch (e)
            {
                case Label l:
                    var spanTaps = l.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()).ToList();
                    if (!inTappable && !string.IsNullOrWhiteSpace(LabelText(l)) && (spanTaps == null || spanTaps.Count < l.FormattedText.Spans.Count))
                        Line(indent, "label: " + Clean(LabelText(l)), name);
                    foreach (var span in spanTaps ?? new List<Span>())
                        AddTap(indent, "tap", span.Text, null, l.IsEnabled, () => span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(l));
                    return;
                case Button b:
                    AddTap(indent, "button", !string.IsNullOrEmpty(b.Text) ? b.Text : b.ImageSource != null ? ImageName(b.ImageSource) : "(button)", name, b.IsEnabled, () => { b.SendPressed(); b.SendReleased(); b.SendClicked(); });
                    return;
                case ImageButton ib:
                    AddTap(indent, "button", ImageName(ib.Source), name, ib.IsEnabled, () => { ib.SendPressed(); ib.SendReleased(); ib.SendClicked(); });
                    return;
                case SearchBar sb:
                    AddInput(indent, "search", sb.Placeholder, sb.Text, false, t => TypeInto(sb, t, sb.OnSearchButtonPressed), name, sb.IsEnabled && !sb.IsReadOnly);
                    return;
                case Entry en:
                    AddInput(indent, "entry", en.Placeholder, en.Text, en.IsPassword, t => TypeInto(en, t, en.SendCompleted), name, en.IsEnabled && !en.IsReadOnly);
                    return;
                case Editor ed:
                    AddInput(indent, "editor", ed.Placeholder, ed.Text, false, t => TypeInto(ed, t, ed.SendCompleted), name, ed.IsEnabled && !ed.IsReadOnly);
                    return;
                case Picker p:
                    var picker = new Target { Kind = "picker", Text = p.Title, Name = name, Keys = new [] { name, p.Title } };
                    layer.Pickers [picker] = p;
                    Line(indent, "picker: " + string.Join(" | ", p.Items.Select((item, i) => Clean(item) + (i == p.SelectedIndex ? "*" : ""))) + Quote(p.Title), name);
                    return;
                case CheckBox cb:
                    AddTap(indent, "check", (cb.IsChecked ? "[x]" : "[ ]"), name, cb.IsEnabled, () => cb.IsChecked = !cb.IsChecked);
                    return;
                case Switch sw:
                    AddTap(indent, "switch", (sw.IsToggled ? "[on]" : "[off]"), name, sw.IsEnabled, () => sw.IsToggled = !sw.IsToggled);
                    return;
                case RadioButton rb:
                    AddTap(indent, "radio", (rb.IsChecked ? "(o) " : "( ) ") + rb.Content, name, rb.IsEnabled, () => rb.IsChecked = true, new [] { rb.Content?.ToString() });
                    return;
                case DatePicker dp:
                    // The user picks a date in the picker's dialog: `type <name> <yyyy-MM-dd or dd/MM/yyyy>`.
                    AddInput(indent, "date", null, dp.Date.ToString(string.IsNullOrEmpty(dp.Format) ? "d" : dp.Format), false, t => dp.Date = Day(t), name, dp.IsEnabled);
                    return;
                case TimePicker tp:
                    Line(indent, "time: " + tp.Time, name);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning)
                        Line(indent, "busy: (working)", name);
                    return;
                case WebView wv:
                    Line(indent, "web: " + (wv.Source is HtmlWebViewSource html ? HtmlText(html.Html) : (wv.Source as UrlWebViewSource)?.Url), name);
                    ShowLinks(wv, indent);
                    return;
                case HybridWebView hw:
                    Line(indent, "web: " + (WebAddresses.TryGetValue(hw, out string opened) && opened != null ? opened : !string.IsNullOrEmpty(hw.Uri) ? hw.Uri : HtmlText(hw.HtmlSource ?? hw.Source?.Html)), name);
                    ShowLinks(hw, indent);
                    return;
                case ZXingScannerView z:
                    Line(indent, "scanner: camera" + (z.IsScanning && z.IsAnalyzing ? "" : " (not scanning)"), name);
                    return;
                case BarcodeScannerView bs:
                    Line(indent, "scanner: camera" + (bs.IsAnalyzing ? "" : " (not scanning)"), name);
                    return;
                case ListView lv:
                    ShowList(lv, indent, name);
                    return;
                case ItemsView iv:
                    ShowItems(iv, indent, name);
                    return;
            }
            foreach (var child in ((IElementController)e).LogicalChildren)
                if (!(child is Page))
                    Walk(child, indent, inTappable);
        }

        void ShowList(ListView lv, string indent, string name)
        {
            Line(indent, "list:" + ((lv.ItemsSource ?? new object [0]).Cast<object>().Any() ? "" : " (empty)"), name);
            if (lv.Header is View header)
                Walk(header, indent + "  ", false);
            var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            int shown = 0;
            if (lv.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    if (group.HeaderContent != null)
                        Line(indent + "  ", "group: " + Clean(string.Join(" ", CellTexts(group.HeaderContent))));
                    if (group.HeaderContent is ViewCell headerCell && headerCell.View != null)   // a header that a touch opens or closes
                        Walk(headerCell.View, indent + "    ", true);
                    for (int i = 0; i < group.Count; i++)
                    {
                        int gi = g, ii = i;
                        var cell = group [i];
                        if (shown++ < MaxRows)
                            ShowCell(lv, cell, indent + "  ", () => lv.NotifyRowTapped(gi, ii, cell));
                    }
                }
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                {
                    int ii = i;
                    var cell = items [i];
                    if (shown++ < MaxRows)
                        ShowCell(lv, cell, indent + "  ", () => lv.NotifyRowTapped(ii, cell));
                }
            }
            if (shown > MaxRows)
                Line(indent + "  ", "(" + (shown - MaxRows) + " more rows)");
            if (lv.Footer is View footer)
                Walk(footer, indent + "  ", false);
        }

        void ShowCell(ListView lv, Cell cell, string indent, Action tapped)
        {
            var texts = CellTexts(cell).ToArray();
            string row = Clean(string.Join(" ", texts));   // a row of images alone reads "(row)": `tap (row) #<n>`
            AddTap(indent, "row", row.Length > 0 ? row : "(row)", null, lv.IsEnabled && cell.IsEnabled, tapped, texts);
            foreach (var item in cell.ContextActions)   // a row's swipe or long-press actions, one tap each
                AddTap(indent + "  ", "action", item.Text + " " + Clean(string.Join(" ", texts)), null, lv.IsEnabled && item.IsEnabled, () => ((IMenuItemController)item).Activate());
            if (cell is ViewCell vc && vc.View != null)
            {
                Scan(vc.View);
                foreach (var child in ((IElementController)vc.View).LogicalChildren)
                    Walk(child, indent + "  ", true);
            }
        }

        IEnumerable<string> CellTexts(Cell cell)
        {
            switch (cell)
            {
                case TextCell t: return new [] { t.Text, t.Detail }.Where(s => !string.IsNullOrEmpty(s));
                case SwitchCell s: return new [] { s.Text, s.On ? "[on]" : "[off]" };
                case EntryCell en: return new [] { en.Label, en.Text };
                case ViewCell v when v.View != null: return Texts(v.View);
            }
            return Enumerable.Empty<string>();
        }

        void ShowItems(ItemsView iv, string indent, string name)
        {
            var items = new List<object>();
            foreach (var item in iv.ItemsSource ?? new object [0])
            {
                if (iv is GroupableItemsView g && g.IsGrouped && item is IEnumerable group && !(item is string))
                    items.AddRange(group.Cast<object>());
                else
                    items.Add(item);
            }
            if (iv is CarouselView carousel)
            {
                Line(indent, "carousel: " + (items.Count == 0 ? "(empty)" : (carousel.Position + 1) + "/" + items.Count), name);
                if (carousel.Position >= 0 && carousel.Position < items.Count)
                    Walk(ItemView(iv, items [carousel.Position]), indent + "  ", false);
                return;
            }
            Line(indent, "list:" + (items.Count == 0 ? " (empty)" : ""), name);
            if (items.Count == 0 && iv.EmptyView is string empty)
                Line(indent + "  ", "label: " + Clean(empty));
            else if (items.Count == 0 && iv.EmptyView is View emptyView)
                Walk(emptyView, indent + "  ", false);
            var selectable = iv as SelectableItemsView;
            foreach (var item in items.Take(MaxRows))
            {
                var view = ItemView(iv, item);
                if (!view.IsVisible)
                    continue;
                Action act = null;
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (selectable != null && selectable.SelectionMode == SelectionMode.Single)
                    act = () => selectable.SelectedItem = item;
                else if (selectable != null && selectable.SelectionMode == SelectionMode.Multiple)
                    act = () => { if (!selectable.SelectedItems.Remove(item)) selectable.SelectedItems.Add(item); };
                else if (tap != null)
                    act = () => tap.SendTapped(view);
                var texts = Texts(view).ToArray();
                string row = Clean(string.Join(" ", texts));
                if (act != null)
                    AddTap(indent + "  ", "row", row, null, iv.IsEnabled, act, texts);
                else
                    Line(indent + "  ", "row: " + row);
                Scan(view);
                foreach (var child in ((IElementController)view).LogicalChildren)
                    Walk(child, indent + "    ", true);
            }
            if (items.Count > MaxRows)
                Line(indent + "  ", "(" + (items.Count - MaxRows) + " more rows)");
        }

        /// <summary>The view that the item template makes for an item, made once as the platform's list does.</summary>
        View ItemView(ItemsView iv, object item)
        {
            var views = itemViews.GetOrCreateValue(iv);
            if (item != null && views.TryGetValue(item, out var view))
                return view;
            var template = iv.ItemTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, iv);
            view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            view.Parent = iv;
            if (item != null)
                views [item] = view;
            return view;
        }

        static void TypeInto(InputView view, string text, Action completed)
        {
            var controller = (IElementController)view;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            if (view.MaxLength >= 0 && text.Length > view.MaxLength)
                text = text.Substring(0, view.MaxLength);
            view.Text = text;
            completed();
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>The texts a view shows (its labels, buttons and entries), as a touch on it would read.</summary>
        IEnumerable<string> Texts(Element e)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                yield break;
            switch (e)
            {
                case Label l: yield return LabelText(l); yield break;
                case Button b: yield return b.Text; yield break;
            }
            foreach (var child in ((IElementController)e).LogicalChildren)
                foreach (var t in Texts(child))
                    if (!string.IsNullOrWhiteSpace(t))
                        yield return t;
        }

        /// <summary>The controls in a view (itself included): buttons, entries, lists, tappable views.</summary>
        static IEnumerable<Element> Controls(Element e)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                yield break;
            if (e is Button || e is ImageButton || e is InputView || e is Picker || e is ListView || e is ItemsView
                || e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                yield return e;
            foreach (var child in ((IElementController)e).LogicalChildren)
                foreach (var c in Controls(child))
                    yield return c;
        }

        /// <summary>The text that a web page's HTML shows: without its tags, scripts and styles, its entities decoded.</summary>
        static string HtmlText(string html) => Clean(System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html ?? "",
            @"<(script|style)\b.*?</\1\s*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]*>", " ")));

        /// <summary>The links of the page that each web view has loaded (their addresses), which the screen shows under it.</summary>
        internal readonly ConditionalWeakTable<View, string []> WebLinks = new ConditionalWeakTable<View, string []>();

        /// <summary>The address of the page that a link opened in a HybridWebView (null when it shows what the app gave it).</summary>
        internal readonly ConditionalWeakTable<View, string> WebAddresses = new ConditionalWeakTable<View, string>();

        internal static string [] Links(string html, string url) => Regex.Matches(html ?? "", @"<a\b[^>]*?\bhref\s*=\s*[""']([^""']*)[""']", RegexOptions.IgnoreCase)
            .Select(m => System.Net.WebUtility.HtmlDecode(m.Groups [1].Value))
            .Select(h => Uri.TryCreate(url, UriKind.Absolute, out var b) && Uri.TryCreate(b, h, out var a) ? a.ToString() : h).ToArray();

        void ShowLinks(View view, string indent)
        {
            if (WebLinks.TryGetValue(view, out var links))
                foreach (string link in links)
                    Line(indent + "  ", "link: " + link);
        }

        static string LabelText(Label l) => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource f when f.File != null: return f.File;
                case UriImageSource u when u.Uri != null: return u.Uri.ToString();
            }
            return "(image)";
        }

        void AddTap(string indent, string kind, string label, string name, bool enabled, Action act, string [] more = null)
        {
            var target = new Target { Kind = kind, Text = Clean(label), Name = name, Act = act, Keys = new [] { name, label }.Concat(Parts(name)).Concat(more ?? new string [0]).ToArray() };
            (enabled ? layer.Taps : layer.Disabled).Add(target);
            Line(indent, kind + ": " + target.Text + (enabled ? "" : " (disabled)"), name);
        }

        void AddInput(string indent, string kind, string placeholder, string value, bool password, Action<string> typeInto, string name = null, bool enabled = true)
        {
            var target = new Target { Kind = kind, Text = placeholder, Name = name, Keys = new [] { name, placeholder, kind }.Concat(Parts(name)).ToArray() };
            if (enabled)
            {
                layer.Inputs.Add(target);
                layer.TypeInto [target] = typeInto;
            }
            string shown = password ? new string('•', (value ?? "").Length) : value ?? "";
            Line(indent, kind + ": " + Quote(placeholder).Trim() + " = \"" + shown + "\"" + (enabled ? "" : " (read-only)"), name);
        }

        void Line(string indent, string line, string name = null)
        {
            text.Append(indent).Append(line);
            if (name != null)
                text.Append("  [").Append(name).Append(']');
            text.Append('\n');
        }

        string Name(Element e)
        {
            if (!names.TryGetValue(e, out var n))
                return string.IsNullOrEmpty(e.AutomationId) ? null : e.AutomationId;
            // A name inside a view of the app's (a XAML control) is shown after the control's own name.
            string owner = n.owner is Page ? null : Name(n.owner);
            return owner == null ? n.name : owner + "." + n.name;
        }

        /// <summary>x:Name: the fields that XamlG generates in the page (and in XAML views) name their elements;
        /// pages built in code name them by their fields too; else the AutomationId names an element.</summary>
        void Scan(Element e)
        {
            for (var type = e.GetType(); type != null && type.Assembly != forms && type != typeof(object); type = type.BaseType)
            {
                if (!xamlFields.TryGetValue(type, out var fields))
                    xamlFields [type] = fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Element).IsAssignableFrom(f.FieldType) && !f.Name.Contains("<"))
                        .OrderBy(f => f.GetCustomAttribute<GeneratedCodeAttribute>()?.Tool?.Contains("XamlG") == true ? 0 : 1)
                        .ToArray();
                foreach (var f in fields)
                    if (f.GetValue(e) is Element named && named != e && !names.ContainsKey(named) && !IsAncestor(named, e))
                        names [named] = (f.Name, e);
            }
        }

        // A view's field that holds a view around it (a back reference) names nothing: names go from outer to inner.
        static bool IsAncestor(Element a, Element e)
        {
            for (var p = e.Parent; p != null; p = p.Parent)
                if (p == a)
                    return true;
            return false;
        }

        static string [] Parts(string name) => name?.Split('.') ?? new string [0];

        static string Quote(string s) => string.IsNullOrEmpty(s) ? "" : " \"" + Clean(s) + "\"";

        static string Clean(string s) => s == null ? "" : Regex.Replace(s, @"\s+", " ").Trim();

        Layer Top()
        {
            if (layers.Count == 0)
                Render();
            return layers.LastOrDefault() ?? throw new NotOnScreenException("The app shows nothing yet.");
        }

        static Target Find(IEnumerable<Target> targets, string what, string kind, IEnumerable<Target> disabled = null)
        {
            string w = Clean(what);
            var list = targets.ToList();
            // "<text> #<n>": the n-th of the views that read so, in the screen's order (rows' look-alike areas).
            var nth = Regex.Match(w, @"^(.*\S)\s+#(\d+)$");
            if (nth.Success && !list.Any(t => t.Keys.Any(k => string.Equals(Clean(k), w, StringComparison.OrdinalIgnoreCase))))
                return list.Where(t => t.Keys.Any(k => string.Equals(Clean(k), nth.Groups [1].Value, StringComparison.OrdinalIgnoreCase)))
                    .ElementAtOrDefault(int.Parse(nth.Groups [2].Value) - 1) ?? throw new NotOnScreenException("No " + kind + " '" + what + "' on top of the screen.");
            // A view whose whole text is the word wins over a list row that merely holds a label of that text; of two
            // views with the same text, the later one is drawn over the earlier (a page's panels overlap).
            // A view's own x:Name comes first (a named view's children carry its name as a part of theirs).
            var exact = list.LastOrDefault(t => string.Equals(t.Name, w, StringComparison.OrdinalIgnoreCase))
                ?? list.LastOrDefault(t => string.Equals(Clean(t.Text), w, StringComparison.OrdinalIgnoreCase))
                ?? list.LastOrDefault(t => t.Keys.Any(k => string.Equals(Clean(k), w, StringComparison.OrdinalIgnoreCase)));
            if (exact != null)
                return exact;
            // A disabled view of exactly that name or text is not tapped, nor one whose name only contains it.
            if (disabled?.Any(t => t.Keys.Any(k => string.Equals(Clean(k), w, StringComparison.OrdinalIgnoreCase))) == true)
                throw new NotOnScreenException("The " + kind + " '" + what + "' is disabled.");
            var near = list.Where(t => t.Keys.Any(k => !string.IsNullOrEmpty(k) && Clean(k).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            if (near.Count == 1)
                return near [0];
            if (near.Count > 1)
                throw new NotOnScreenException("'" + what + "' fits several " + kind + "s: " + string.Join(", ", near.Select(t => t.Name ?? t.Text)));
            throw new NotOnScreenException("No " + kind + " '" + what + "' on top of the screen.");
        }

        /// <summary>The web view (a WebView, the app's HybridWebView) on top of the screen that lists this link, else the
        /// one on top, or null.</summary>
        internal View WebPage(string link)
        {
            var app = Xamarin.Forms.Application.Current;
            if (app?.MainPage == null)
                return null;
            // A view that the screen shows: it and its parents visible.
            IEnumerable<Element> all(Element e) => e is VisualElement ve && !ve.IsVisible ? new Element [0] : new [] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(all));
            var pages = Popups().Reverse().Cast<Page>().Concat(new [] { ShownChain(app).Last() });
            return pages.Select(p => all(p).OfType<View>().Where(v => v is WebView || v is HybridWebView).ToList())
                .Select(shown => shown.LastOrDefault(v => WebLinks.TryGetValue(v, out var links) && links.Contains(link)) ?? shown.LastOrDefault()).FirstOrDefault(v => v != null);
        }

        /// <summary>The camera scanner view that the top popup, else the page on top, shows (visible, in its
        /// shown part); null when none.</summary>
        internal View Scanner()
        {
            var app = Xamarin.Forms.Application.Current;
            if (app?.MainPage == null)
                return null;
            var pages = Popups().Reverse().Cast<Page>().Concat(new [] { ShownChain(app).Last() });
            return pages.Select(p => Scanners(p).LastOrDefault()).FirstOrDefault(v => v != null);
        }

        static IEnumerable<View> Scanners(Element e)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                yield break;
            if (e is ZXingScannerView || e is BarcodeScannerView)
                yield return (View)e;
            foreach (var child in ((IElementController)e).LogicalChildren)
                if (!(child is Page))
                    foreach (var v in Scanners(child))
                        yield return v;
        }

        internal void Tap(string what)
        {
            Render();
            Find(Top().Taps, what, "tappable view", Top().Disabled).Act();
        }

        internal void Type(string what, string value)
        {
            Render();
            var top = Top();
            top.TypeInto [Find(top.Inputs, what, "entry")] (value);
        }

        /// <summary>A swipe that scrolls the page's (or the named) scroll view to its end.</summary>
        internal void Scroll(string what)
        {
            Render();
            var app = Xamarin.Forms.Application.Current;
            Page page = Popups().LastOrDefault() ?? ShownChain(app).Last();
            IEnumerable<Element> all(Element e) => new [] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(all));
            var view = all(page).OfType<ScrollView>().FirstOrDefault(v => v.IsVisible && (what == null || Parts(Name(v)).Contains(what)));
            if (view == null)
            {
                // A page's own web view (HybridWebView) learns from its platform renderer that the user read to its end.
                var web = all(page).OfType<View>().Where(v => v.IsVisible && (what == null || Parts(Name(v)).Contains(what)))
                    .Select(v => (v, m: v.GetType().GetMethod("OnScrolledToBottom", new [] { typeof(object), typeof(EventArgs) }))).FirstOrDefault(x => x.m != null);
                if (web.m == null)
                    throw new NotOnScreenException("No scroll view" + (what == null ? "" : " '" + what + "'") + " on top of the screen.");
                web.m.Invoke(web.v, new object [] { web.v, EventArgs.Empty });
                return;
            }
            // Its end is where its laid-out content ends: the page is laid out at the screen's size, each view measured by
            // the platform as its renderer would be.
            foreach (var v in all(page).OfType<View>())
                v.IsPlatformEnabled = true;
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            // After the layouts that enabling the views queued on the main loop (a page already laid out at this size).
            Device.BeginInvokeOnMainThread(() => ((IScrollViewController)view).SetScrolledPosition(view.ScrollX, Math.Max(0, view.ContentSize.Height - view.Height)));
        }

        /// <summary>A finger's swipe over the named CarouselView on top (or the only one), else over the CarouselPage
        /// shown: to the left it brings the next item, to the right the one before (a looping carousel goes round), as
        /// the carousel's renderer sets it.</summary>
        internal void Swipe(string what, bool left)
        {
            Render();
            var chain = ShownChain(Xamarin.Forms.Application.Current);
            Page page = Popups().LastOrDefault() ?? chain.Last();
            IEnumerable<Element> all(Element e) => new [] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(all));
            var views = all(page).OfType<CarouselView>().Where(v => v.IsVisible && (what == null || Parts(Name(v)).Contains(what))).ToList();
            var carouselPage = chain.OfType<CarouselPage>().LastOrDefault();
            if (views.Count == 1 && views [0].IsSwipeEnabled)
            {
                var view = views [0];
                var items = (view.ItemsSource ?? new object [0]).Cast<object>().ToList();
                int to = view.Position + (left ? 1 : -1);
                if (view.Loop && items.Count > 0)
                    to = (to + items.Count) % items.Count;
                if (to < 0 || to >= items.Count)
                    return;   // the carousel's end: it bounces back
                var controller = (IElementController)view;
                view.SetIsDragging(true);
                controller.SetValueFromRenderer(CarouselView.PositionProperty, to);
                controller.SetValueFromRenderer(CarouselView.CurrentItemProperty, items [to]);
                view.SetIsDragging(false);
            }
            else if (views.Count == 0 && carouselPage != null && what == null)
            {
                int to = carouselPage.Children.IndexOf(carouselPage.CurrentPage) + (left ? 1 : -1);
                if (to >= 0 && to < carouselPage.Children.Count)
                    carouselPage.CurrentPage = carouselPage.Children [to];
            }
            else
            {
                throw new NotOnScreenException(views.Count > 1 ? "Several carousels on top of the screen: " + string.Join(", ", views.Select(Name))
                    : "No carousel" + (what == null ? "" : " '" + what + "'") + " that swipes on top of the screen.");
            }
        }

        internal void Pick(string what, string item)
        {
            Render();
            var picker = Top().Pickers [Find(Top().Pickers.Keys, what, "picker")];
            var near = picker.Items.Where(i => Clean(i).IndexOf(Clean(item), StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            string found = picker.Items.FirstOrDefault(i => string.Equals(Clean(i), Clean(item), StringComparison.OrdinalIgnoreCase)) ?? (near.Count == 1 ? near [0] : null);
            int index = picker.Items.IndexOf(found ?? throw new NotOnScreenException("The picker has no single item '" + item + "'."));
            // As the phone's picker dialog does: the picker has the focus while its dialog is open, and loses it when the item is chosen.
            var controller = (IElementController)picker;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            picker.SelectedIndex = index;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }
    }
}
