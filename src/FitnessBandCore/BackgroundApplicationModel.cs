/*
 * Runs the shared startup user check without any screens: both screen types are null, so the
 * delegate always receives null.
 */
using System;
using bellalio;
using Vernacular;
using alriNor;

namespace FitnessBandCore
{
	public class BackgroundApplicationModel
		: SyncApplicationModel
	{
        protected override Type LoggedInScreen { get { return null; } }
        protected override Type LoggedOutScreen { get { return null;} }
		public void setupUser (Action<Type> showScreenDelegate)
		{
			base.SetupUser(showScreenDelegate);
		}
	}
}
