// The options menu that the host's Device hands to an activity and its fragments when the user
// picks a menu item: it keeps the items they add (id, title, shown, enabled) and answers the menu
// and menu-item calls on them, whatever members the stand-in's IMenu / IMenuItem declare.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Views;

namespace AndroidHost
{
	public class MenuProxy
	{
		public readonly List<Item> Items = new List<Item> ();

		public static MenuProxy Create () { return new MenuProxy (); }

		public IMenu AsMenu ()
		{
			var menu = DispatchProxy.Create<IMenu, MenuDispatch> ();
			((MenuDispatch)(object)menu).Owner = this;
			return menu;
		}

		public class Item
		{
			public Item (int id, string title) { Id = id; Title = title; }
			public int Id { get; }
			public string Title { get; set; }
			public bool Visible { get; set; } = true;
			public bool Enabled { get; set; } = true;
			IMenuItem proxy;

			public IMenuItem AsMenuItem ()
			{
				if (proxy == null) {
					proxy = DispatchProxy.Create<IMenuItem, MenuItemDispatch> ();
					((MenuItemDispatch)(object)proxy).Item = this;
				}
				return proxy;
			}
		}

		/// <summary>A call's answer when nothing is known of it: the returned type's default.</summary>
		internal static object Default (Type type)
		{
			return type.IsValueType && type != typeof (void) ? Activator.CreateInstance (type) : null;
		}

		/// <summary>Text as the caller wants it: a string, or a char sequence.</summary>
		internal static object Text (string text, Type type)
		{
			return type == typeof (string) ? text : type.IsAssignableFrom (typeof (Java.Lang.String)) ? new Java.Lang.String (text) : Default (type);
		}
	}

	public class MenuDispatch : DispatchProxy
	{
		internal MenuProxy Owner;

		protected override object Invoke (MethodInfo method, object[] args)
		{
			var items = Owner.Items;
			var ret = method.ReturnType;
			if (method.Name.StartsWith ("Add")) {
				var title = args.LastOrDefault (a => a is string || a is Java.Lang.ICharSequence)?.ToString () ?? "";
				int id = args.Length >= 4 && args [1] is int itemId ? itemId : 0;
				var item = new MenuProxy.Item (id, title);
				items.Add (item);
				return ret.IsAssignableFrom (typeof (IMenuItem)) ? item.AsMenuItem () : MenuProxy.Default (ret);
			}
			switch (method.Name) {
			case "FindItem":
				return items.FirstOrDefault (i => i.Id == (int)args [0])?.AsMenuItem ();
			case "GetItem":
				return items [(int)args [0]].AsMenuItem ();
			case "get_Size":
				return items.Count;
			case "HasVisibleItems":
				return items.Any (i => i.Visible);
			case "Clear":
				items.Clear ();
				return null;
			case "RemoveItem":
				items.RemoveAll (i => i.Id == (int)args [0]);
				return null;
			}
			return MenuProxy.Default (ret);
		}
	}

	public class MenuItemDispatch : DispatchProxy
	{
		internal MenuProxy.Item Item;

		protected override object Invoke (MethodInfo method, object[] args)
		{
			var ret = method.ReturnType;
			switch (method.Name) {
			case "get_ItemId":
				return Item.Id;
			case "get_Title":
			case "get_TitleFormatted":
				return MenuProxy.Text (Item.Title, ret);
			case "get_IsVisible":
				return Item.Visible;
			case "get_IsEnabled":
				return Item.Enabled;
			case "SetTitle":
			case "SetTitleFormatted":
				if (args [0] is string || args [0] is Java.Lang.ICharSequence)
					Item.Title = args [0].ToString ();
				break;
			case "SetVisible":
				Item.Visible = (bool)args [0];
				break;
			case "SetEnabled":
				Item.Enabled = (bool)args [0];
				break;
			}
			return ret.IsAssignableFrom (typeof (IMenuItem)) && ret != typeof (object) ? Item.AsMenuItem () : MenuProxy.Default (ret);
		}
	}
}
