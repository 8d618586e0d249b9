/*
 * C# binding of the Java interface net.hockeyapp.android.UpdateInfoListener, which exposes one
 * integer property.
 */
using System;
using Android.Runtime;

namespace HockeyApp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateInfoListener']"
	[Register ("net/hockeyapp/android/UpdateInfoListener", "", "HockeyApp.IUpdateInfoListenerInvoker")]
	public partial interface IUpdateInfoListener : IJavaObject {

		int CurrentVersionCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateInfoListener']/method[@name='getCurrentVersionCode' and count(parameter)=0]"
			[Register ("getCurrentVersionCode", "()I", "GetGetCurrentVersionCodeHandler:HockeyApp.IUpdateInfoListenerInvoker")] get;
		}
	}
}
