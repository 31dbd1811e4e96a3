/*
 * Creates driver instances by reflection. It accepts only concrete CognexVisionProDriver subtypes
 * that have a parameterless instance constructor of any accessibility, so internal and private
 * constructors also work.
 */
using System;
using System.Linq;
using PriraTor.AlignmentObjects.CognexDrivers.Base;

namespace PriraTor.AlignmentObjects.CognexDrivers.Factory
{
	internal static class CognexDriverFactory
	{

		internal static CognexVisionProDriver Create(Type type)
		{
			// Factory method implementation
			if (type == null) throw new ArgumentNullException(nameof(type));
			if (!typeof(CognexVisionProDriver).IsAssignableFrom(type))
				throw new ArgumentException("Must derive from CognexVisionProDriver", nameof(type));
			if (type.IsAbstract)
				throw new NotSupportedException($"{type.Name} is abstract.");

			// Ensure parameterless ctor (any accessibility)
			var ctor = type.GetConstructor(
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.NonPublic |
				System.Reflection.BindingFlags.Instance,
				binder: null, Type.EmptyTypes, modifiers: null);
			if (ctor == null)
				throw new NotSupportedException(
					$"{type.Name} needs a parameterless constructor (public/internal/private).");

			// Any exception thrown by the constructor arrives wrapped in
			// TargetInvocationException.
			return (CognexVisionProDriver)ctor.Invoke(null);
		}

		/// <summary>
		/// The cast cannot fail, because the instance is built from T's own constructor.
		/// </summary>
		internal static T Create<T>() where T : CognexVisionProDriver
		{
			return (T)Create(typeof(T));
		}
	}
}
