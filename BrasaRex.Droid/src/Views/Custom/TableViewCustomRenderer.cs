/*
 * Removes row dividers from the native ListView behind a TableView and enables nested scrolling so
 * it can scroll inside a scrolling parent. With no control the method returns early, and any
 * exception while styling is ignored.
 */
using Android.Widget;
using BrasaRex.Droid.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace BrasaRex.Droid.Views.Custom
{
    public class TableViewCustomRenderer : TableViewRenderer
    {
        public TableViewCustomRenderer(Android.Content.Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                return;
            }
            try
            {
                Android.Widget.ListView listView = Control;
                listView.Divider = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
                listView.DividerHeight = 0;
                listView.SetHeaderDividersEnabled(false);
                // Lets the list take part in nested scrolling with the parent that contains it.
                listView.NestedScrollingEnabled = true;
            }
            catch (Exception)
            {
                
            }
        }
    }
}
