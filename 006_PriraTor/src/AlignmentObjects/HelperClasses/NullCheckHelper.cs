using System;

using PriraTor.Properties;

using static PriraTor.Properties.Resources;

namespace PriraTor.AlignmentObjects.HelperClasses
{
	/// <summary>
	/// Implements ThrowIfNullArg(...) and ThrowIfNull(...) methods.
	/// </summary>
	internal class NullCheckHelper
	{
		#region Static Methods

		/// <summary>
		/// Checks if the passed argument is null and throws ArgumentNullException if the condition is fullfilled.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="argument"></param>
		/// <exception cref="ArgumentNullException"></exception>
		internal static void ThrowIfNullArg<T>(T argument)
		{
			if (argument is null)
			{
				throw new ArgumentNullException(Resources.ArgumentCannotBeNull);
			}
		}

		/// <summary>
		/// Checks if the passed value is null and throws NullReferenceException if the condition is fullfilled.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="value"></param>
		/// <exception cref="NullReferenceException"></exception>
		internal static void ThrowIfNull<T>(T value)
		{
			if (value is null)
			{
				throw new NullReferenceException(Resources.ArgumentCannotBeNull);
			}
		}
		#endregion
	}
}
