/*
 * Carries one change to event handlers: a function name, its old and new value, and a description.
 */
using System;

namespace BRASATEC.Application
{
	public class RollbackEventArgs : EventArgs
	{
		public string Function { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
		public string Description { get; private set; }
		public bool Handled { get; set; }

		public RollbackEventArgs(string func, object oldvalue, object newvalue, string description)
		{
			this.Function = func;
			this.OldValue = oldvalue;
			this.NewValue = newvalue;
			this.Description = description;
			// Starts false; Handled is the only property handlers can set.
			this.Handled = false;
		}
	}
}
