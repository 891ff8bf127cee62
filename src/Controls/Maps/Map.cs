/*
 * Declares a map view's bindable state: whether the user is shown, a zoom level, a current
 * position and an observable pin collection. It also turns raw cluster and cluster-item taps into
 * Store-typed events. Assigning Pins moves the collection-changed subscription from the old
 * collection to the new one. Each change is checked so that added pins carry a Label. Enumerating
 * the map walks the private _pins collection, which is a separate instance from Pins.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Synolin.Maps;
using System;
using Synolin.Models;

namespace Synolin.Controls.Maps {

	/// <summary>
	/// Holds every store in a tapped cluster, in the order the caller supplied.
	/// </summary>
	public class ClusterClickedEventArgs : EventArgs {
		public List<Store> Items { get; set; }
	}

	/// <summary>
	/// Holds the single store behind a tapped cluster item.
	/// </summary>
	public class ClusterItemClickedEventArgs : EventArgs {
		public Store Item { get; set; }
	}

	public class Map : View, IEnumerable<Pin> {

		public static readonly BindableProperty IsShowingUserProperty = BindableProperty.CreateAttached(
			nameof(IsShowingUser),
			typeof(bool),
			typeof(Map),
			false);

		public bool IsShowingUser {
			get { return (bool)GetValue(IsShowingUserProperty); }
			set { SetValue(IsShowingUserProperty, value); }
		}

		public static readonly BindableProperty ZoomLevelProperty = BindableProperty.CreateAttached(
			nameof(ZoomLevel),
			typeof(int),
			typeof(Map),
			0);

		public int ZoomLevel {
			get { return (int)GetValue(ZoomLevelProperty); }
			set { SetValue(ZoomLevelProperty, value); }
		}

		public static readonly BindableProperty CurrentPositionProperty = BindableProperty.CreateAttached(
			nameof(CurrentPosition),
			typeof(Position),
			typeof(Map),
			null);

		public Position CurrentPosition {
			get { return (Position)GetValue(CurrentPositionProperty); }
			set { SetValue(CurrentPositionProperty, value); }
		}

		public static readonly BindableProperty PinsProperty = BindableProperty.CreateAttached(
			nameof(Pins),
			typeof(ObservableCollection<Pin>),
			typeof(Map),
			null,
			propertyChanged: OnPinsChanged);

		public ObservableCollection<Pin> Pins {
			get { return (ObservableCollection<Pin>)GetValue(PinsProperty); }
			set { SetValue(PinsProperty, value); }
		}

		private static void OnPinsChanged(BindableObject bindable, object oldValue, object newValue) {
			if (oldValue != null) {
				// The old value is only unsubscribed, so the interface cast is enough here.
				var observableCollection = (INotifyCollectionChanged)oldValue;
				observableCollection.CollectionChanged -= ((Map)bindable).OnPinsCollectionChanged;
			}

			// The handler is the map's own method, so the static OnCollectionChanged knows which map
			// the collection belongs to, and the same handler comes off the old collection.
			if (newValue != null) {
				var observableCollection = (ObservableCollection<Pin>)newValue;
				observableCollection.CollectionChanged += ((Map)bindable).OnPinsCollectionChanged;
			}
		}

		void OnPinsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => OnCollectionChanged(sender, e, this);


		private static void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, BindableObject bindable) {
			// Added pins are checked first, whatever the action. A single pin with a null Label
			// makes the whole notification throw ArgumentException after the collection has
			// already changed.
			if (e.NewItems != null) {
				if (e.NewItems.Cast<Pin>().Any(pin => pin.Label == null)) {
					throw new ArgumentException("Pin must have a Label to be added to a map");
				}

			}

			switch (e.Action) {
				case NotifyCollectionChangedAction.Add:
					break;


				case NotifyCollectionChangedAction.Remove:
					break;
				case NotifyCollectionChangedAction.Replace:
					break;
				case NotifyCollectionChangedAction.Move:
					break;
				case NotifyCollectionChangedAction.Reset:
					break;
			}
		}

		public void ClusterClicked(List<object> data) {
			// Cast throws InvalidCastException if any element is not a Store. A list of three
			// stores yields Items with those three in the same order.
			var items = data.Cast<Store>().ToList();
			ClusterClickedEvent?.Invoke(this, new ClusterClickedEventArgs { Items = items });
		}

		public void ClusterItemClicked(object data) {
			// Unlike ClusterClicked, non-Store data gives a null Item instead of throwing.
			var item = data as Store;
			ClusterItemClickedEvent?.Invoke(this, new ClusterItemClickedEventArgs { Item = item });
		}

		#region // IEnumerable
		public event EventHandler<ClusterClickedEventArgs> ClusterClickedEvent;
		public event EventHandler<ClusterItemClickedEventArgs> ClusterItemClickedEvent;

		/// <summary>
		/// This is the collection that GetEnumerator walks. It is a different instance from the one
		/// held by the Pins property.
		/// </summary>
		readonly ObservableCollection<Pin> _pins = new ObservableCollection<Pin>();

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>
		/// A foreach over a Map therefore yields the _pins items, not the items in Pins.
		/// </summary>
		public IEnumerator<Pin> GetEnumerator() {
			return _pins.GetEnumerator();
		}

		#endregion
	}
}
