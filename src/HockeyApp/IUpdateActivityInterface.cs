/*
 * C# binding of the HockeyApp Android interface UpdateActivityInterface, whose single member hands
 * back the view used as the layout.
 */
using System;
using Android.Runtime;

namespace HockeyApp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateActivityInterface']"
	[Register ("net/hockeyapp/android/UpdateActivityInterface", "", "HockeyApp.IUpdateActivityInterfaceInvoker")]
	public partial interface IUpdateActivityInterface : IJavaObject {

		/// <summary>
		/// Read-only. Register maps the getter to Java's getLayoutView, which returns an
		/// android.view.View, and names the invoker class that makes the call.
		/// </summary>
		global::Android.Views.View LayoutView {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateActivityInterface']/method[@name='getLayoutView' and count(parameter)=0]"
			[Register ("getLayoutView", "()Landroid/view/View;", "GetGetLayoutViewHandler:HockeyApp.IUpdateActivityInterfaceInvoker")] get;
		}
	}
}
