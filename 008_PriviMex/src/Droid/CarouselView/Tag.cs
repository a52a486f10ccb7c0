/*
 * Java.Lang.Object holder that lets a managed BindingContext go where Android expects a Java
 * object.
 */
using System;
using Java.Lang;

namespace PriviMex.Droid.CarouselView
{
	public class Tag : Java.Lang.Object
	{
		public Tag()
		{
		}

		public object BindingContext { get; set; }
	}
}
