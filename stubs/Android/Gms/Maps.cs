// Stand-in for Google Play services maps (Android.Gms.Maps and Android.Gms.Maps.Model): the map
// fragment and its GoogleMap, the camera, and the shapes put on the map (markers, circles,
// polylines, ground overlays). Plain: there are no tiles and nothing is drawn; the map holds its
// type, settings, camera and shapes, and raises its click events when they are told to it
// (TapMap, TapMarker, TapInfoWindow).
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
	public class MapFragment : Android.App.Fragment
	{
		public GoogleMap Map { get; } = new GoogleMap ();
	}

	public class UiSettings : Java.Lang.Object
	{
		/// <summary>
		/// False by default here, while in Google Maps the my-location button is enabled by default
		/// and shows once the my-location layer is turned on.
		/// </summary>
		public bool MyLocationButtonEnabled { get; set; }
		public bool TiltGesturesEnabled { get; set; } = true;
	}

	/// <summary>Where the camera is to go: a new target, zoom kept, or a whole camera position.</summary>
	public class CameraUpdate : Java.Lang.Object
	{
		internal LatLng Target;
		internal CameraPosition Position;
	}

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewLatLng (LatLng latLng) { return new CameraUpdate { Target = latLng }; }
		public static CameraUpdate NewCameraPosition (CameraPosition cameraPosition) { return new CameraUpdate { Position = cameraPosition }; }
	}

	public class GoogleMap : Java.Lang.Object
	{
		public const int MapTypeNormal = 1;
		public const int MapTypeSatellite = 2;

		public interface IInfoWindowAdapter
		{
			Android.Views.View GetInfoContents (Marker marker);
			Android.Views.View GetInfoWindow (Marker marker);
		}

		public class MarkerClickEventArgs : EventArgs
		{
			public MarkerClickEventArgs (bool handled, Marker marker) { Handled = handled; Marker = marker; }
			public bool Handled { get; set; }
			public Marker Marker { get; private set; }
		}

		public class MapClickEventArgs : EventArgs
		{
			public MapClickEventArgs (LatLng point) { Point = point; }
			public LatLng Point { get; private set; }
		}

		public class InfoWindowClickEventArgs : EventArgs
		{
			public InfoWindowClickEventArgs (Marker marker) { Marker = marker; }
			public Marker Marker { get; private set; }
		}

		public event EventHandler<MarkerClickEventArgs> MarkerClick;
		public event EventHandler<MapClickEventArgs> MapClick;
		public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

		public int MapType { get; set; } = MapTypeNormal;
		public UiSettings UiSettings { get; } = new UiSettings ();
		public bool MyLocationEnabled { get; set; }
		public CameraPosition CameraPosition { get; private set; } = new CameraPosition (new LatLng (0, 0), 2);
		internal IInfoWindowAdapter InfoWindowAdapter { get; private set; }

		/// <summary>The shapes on the map, in the order they were added.</summary>
		public List<Java.Lang.Object> Shapes { get; } = new List<Java.Lang.Object> ();

		public void SetInfoWindowAdapter (IInfoWindowAdapter adapter) { InfoWindowAdapter = adapter; }

		public void MoveCamera (CameraUpdate update)
		{
			CameraPosition = update.Position ?? new CameraPosition (update.Target, CameraPosition.Zoom);
		}

		/// <summary>No animation to show: the camera is at once where it is sent.</summary>
		public void AnimateCamera (CameraUpdate update) { MoveCamera (update); }

		public void Clear () { Shapes.Clear (); }

		public Marker AddMarker (MarkerOptions options) { return Add (new Marker (this, options)); }
		public Circle AddCircle (CircleOptions options) { return Add (new Circle (options)); }
		public Polyline AddPolyline (PolylineOptions options) { return Add (new Polyline (options)); }
		public GroundOverlay AddGroundOverlay (GroundOverlayOptions options) { return Add (new GroundOverlay (options)); }

		T Add<T> (T shape) where T : Java.Lang.Object
		{
			Shapes.Add (shape);
			return shape;
		}

		/// <summary>A tap on the map at the point.</summary>
		public void TapMap (LatLng point) { MapClick?.Invoke (this, new MapClickEventArgs (point)); }

		/// <summary>A tap on the marker: unless a handler took it, its info window opens and the
		/// camera goes to it.</summary>
		public void TapMarker (Marker marker)
		{
			var args = new MarkerClickEventArgs (false, marker);
			MarkerClick?.Invoke (this, args);
			if (!args.Handled) {
				marker.ShowInfoWindow ();
				AnimateCamera (CameraUpdateFactory.NewLatLng (marker.Position));
			}
		}

		/// <summary>A tap on the marker's open info window.</summary>
		public void TapInfoWindow (Marker marker) { InfoWindowClick?.Invoke (this, new InfoWindowClickEventArgs (marker)); }
	}
}

namespace Android.Gms.Maps.Model
{
	public class LatLng : Java.Lang.Object
	{
		/// <summary>
		/// Values are kept as given, unlike Google Maps' LatLng, which clamps latitude to -90..90
		/// and wraps longitude into -180..180. This class also does not override Equals, so two
		/// equal points still compare by reference.
		/// </summary>
		public LatLng (double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public double Latitude { get; private set; }
		public double Longitude { get; private set; }
		public override string ToString () { return "lat/lng: (" + Latitude + "," + Longitude + ")"; }
	}

	public class CameraPosition : Java.Lang.Object
	{
		public CameraPosition (LatLng target, float zoom) { Target = target; Zoom = zoom; }
		public LatLng Target { get; private set; }
		public float Zoom { get; private set; }

		public static Builder InvokeBuilder () { return new Builder (); }

		public sealed class Builder : Java.Lang.Object
		{
			LatLng target = new LatLng (0, 0);
			float zoom;
			public Builder Target (LatLng location) { target = location; return this; }
			public Builder Zoom (float value) { zoom = value; return this; }
			public CameraPosition Build () { return new CameraPosition (target, zoom); }
		}
	}

	/// <summary>An image for a marker or an overlay, named by its drawable id.</summary>
	public class BitmapDescriptor : Java.Lang.Object
	{
		internal BitmapDescriptor (int resourceId) { ResourceId = resourceId; }
		public int ResourceId { get; private set; }
	}

	public static class BitmapDescriptorFactory
	{
		public static BitmapDescriptor FromResource (int resourceId) { return new BitmapDescriptor (resourceId); }
	}

	public class MarkerOptions : Java.Lang.Object
	{
		internal LatLng position;
		internal BitmapDescriptor icon;
		internal string title;
		public MarkerOptions SetPosition (LatLng latLng) { position = latLng; return this; }
		public MarkerOptions InvokeIcon (BitmapDescriptor descriptor) { icon = descriptor; return this; }
		public MarkerOptions SetTitle (string value) { title = value; return this; }
	}

	public class Marker : Java.Lang.Object
	{
		readonly Android.Gms.Maps.GoogleMap map;

		internal Marker (Android.Gms.Maps.GoogleMap map, MarkerOptions options)
		{
			this.map = map;
			Position = options.position;
			Icon = options.icon;
			Title = options.title;
		}

		public LatLng Position { get; set; }
		public BitmapDescriptor Icon { get; private set; }
		public string Title { get; set; }
		public bool IsInfoWindowShown { get; private set; }
		/// <summary>The info window's view, from the map's adapter (null: the default one).</summary>
		public Android.Views.View InfoWindow { get; private set; }

		public void ShowInfoWindow ()
		{
			var adapter = map.InfoWindowAdapter;
			InfoWindow = adapter == null ? null : adapter.GetInfoWindow (this) ?? adapter.GetInfoContents (this);
			IsInfoWindowShown = true;
		}
	}

	public class CircleOptions : Java.Lang.Object
	{
		internal LatLng center;
		internal double radius;
		/// <summary>
		/// Both colours default to 0 (transparent) here, while Google Maps defaults the stroke to
		/// black (0xff000000) and only the fill to transparent.
		/// </summary>
		internal int fillColor, strokeColor;
		internal float strokeWidth = 10;
		public CircleOptions InvokeCenter (LatLng point) { center = point; return this; }
		public CircleOptions InvokeRadius (double value) { radius = value; return this; }
		public CircleOptions InvokeFillColor (int color) { fillColor = color; return this; }
		public CircleOptions InvokeStrokeColor (int color) { strokeColor = color; return this; }
		public CircleOptions InvokeStrokeWidth (float width) { strokeWidth = width; return this; }
	}

	public class Circle : Java.Lang.Object
	{
		internal Circle (CircleOptions o) { Center = o.center; Radius = o.radius; FillColor = o.fillColor; StrokeColor = o.strokeColor; StrokeWidth = o.strokeWidth; }
		public LatLng Center { get; private set; }
		public double Radius { get; private set; }
		public int FillColor { get; private set; }
		public int StrokeColor { get; private set; }
		public float StrokeWidth { get; private set; }
	}

	public class PolylineOptions : Java.Lang.Object
	{
		internal readonly List<LatLng> points = new List<LatLng> ();
		public PolylineOptions Add (params LatLng[] latLngs) { points.AddRange (latLngs); return this; }
	}

	public class Polyline : Java.Lang.Object
	{
		internal Polyline (PolylineOptions o) { Points = new List<LatLng> (o.points); }
		public IList<LatLng> Points { get; private set; }
	}

	public class GroundOverlayOptions : Java.Lang.Object
	{
		internal LatLng location;
		internal float width, height;
		internal BitmapDescriptor image;
		public GroundOverlayOptions Position (LatLng location, float width, float height) { this.location = location; this.width = width; this.height = height; return this; }
		public GroundOverlayOptions InvokeImage (BitmapDescriptor descriptor) { image = descriptor; return this; }
	}

	public class GroundOverlay : Java.Lang.Object
	{
		internal GroundOverlay (GroundOverlayOptions o) { Position = o.location; Width = o.width; Height = o.height; Image = o.image; }
		public LatLng Position { get; private set; }
		public float Width { get; private set; }
		public float Height { get; private set; }
		public BitmapDescriptor Image { get; private set; }
	}
}
