/*
 * Listens for Bluetooth adapter state-change broadcasts and, when the new state is on, posts
 * "BLUETOOTH_TURNED_ON" through MessageManager with no payload; other actions and states are
 * ignored.
 */
using System;
using Android.Content;
using Android.Bluetooth;
using bellalio;

namespace FitnessBandCore
{
	public class BTStateReceiver : BroadcastReceiver
	{
		public BTStateReceiver ()
		{
		}
		
		public override void OnReceive(Context context , Intent intent )
		{
			string action = intent.Action;
			if( action.Equals("android.bluetooth.adapter.action.STATE_CHANGED"))
			{
				// A missing state extra yields int.MinValue, which cannot equal State.On, so no
				// message is sent.
				int state = intent.GetIntExtra("android.bluetooth.adapter.extra.STATE",
				                               int.MinValue);
				
				if(state == (int)Android.Bluetooth.State.On)//STATE_ON
				{
					MessageManager.SendMessage("BLUETOOTH_TURNED_ON",null);
				}
			}
		}
	}
}
