/*
 * Event handler delegate whose sender and argument types are strongly typed.
 */
using System;

namespace UnitRacer.Utils
{
	public delegate void EventHandler<in TSender, in TArgs>(TSender sender, TArgs args) where TArgs : EventArgs;		
}
