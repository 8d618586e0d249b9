/*
 * Wraps work as a Command whose Execute runs it; ActionCommand runs a stored delegate, and each
 * ListItemModel carries the command for its item.
 */
using System;

namespace FitnessBandCore
{
	public class ActionCommand : Command
	{
		public ActionCommand(Action action)
		{
			Action = action;
		}

		public Action Action { get; set; }

		public override void Execute ()
		{
		    Action.Invoke ();
		}
	}

	public abstract class Command
	{
		public abstract void Execute ();
	}

	public abstract class ListItemModel
	{
		public ListItemModel(Command command)
		{
			this.Command = command;
		}

		public Command Command {get; set;}
	}
}
