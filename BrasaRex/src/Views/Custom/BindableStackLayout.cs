/*
 * Keeps a StackLayout's children in step with an observable collection of views assigned to
 * AddedItems. Assigning a collection runs AddedItemsPropertyChanged, which removes the previous
 * collection's views, adds the new collection's views, and subscribes to the new collection's
 * change notifications. Later adds and removes in that collection are then applied to Children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom {
    public class BindableStackLayout : StackLayout {
        public static readonly BindableProperty AddedItemsProperty =
    BindableProperty.Create(
            "AddedItems",
            typeof(ObservableCollection<View>),
            typeof(BindableStackLayout), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), new BindableProperty.BindingPropertyChangedDelegate(AddedItemsPropertyChanged), default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate), default(BindableProperty.CreateDefaultValueDelegate));

        public BindableStackLayout() {
        }

        public ObservableCollection<View> AddedItems {
            get => (ObservableCollection<View>)GetValue(AddedItemsProperty);
            set => SetValue(AddedItemsProperty, value);
        }

        /// <summary>
        /// Mirrors only Add and Remove; Replace, Move and Reset leave the children unchanged.
        /// Existing items are copied when a collection is set, replacing those of the previous collection.
        /// </summary>
        private static void AddedItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            BindableStackLayout stacklayout = bindable as BindableStackLayout;
            // A null value leaves the current children in place, because removal only happens when
            // a new collection is supplied.
            if(newValue is ObservableCollection<View> newCollection) {
                // Only views that belong to the previous collection are removed; children added to
                // the layout by other means stay.
                if(oldValue is ObservableCollection<View> oldCollection) {
                    foreach(View item in oldCollection) {
                        stacklayout.Children.Remove(item);
                    }
                }
                foreach(View item in newCollection) {
                    stacklayout.Children.Add(item);
                }
                // The handler captures this layout, so every later change raised by this
                // collection is mirrored into it.
                newCollection.CollectionChanged += (coll, arg) =>
                {
                    switch(arg.Action) {
                        case NotifyCollectionChangedAction.Add:
                            // New views are appended at the end of Children whatever their index
                            // in the collection, so an insert at position 0 still shows last.
                            foreach(View newItem in arg.NewItems) {
                                stacklayout.Children.Add(newItem);
                            }
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            foreach(View oldItem in arg.OldItems) {
                                stacklayout.Children.Remove(oldItem);
                            }
                            break;
                    }
                };
            }
        }



    }
}
