/*
 * Builds fixtured toolsets by reflection, requiring a concrete CognexFixturedToolset subtype with
 * a parameterless instance constructor of any accessibility; the generic overload is a typed
 * shortcut.
 */
using System;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;

namespace PriraTor.AlignmentObjects.CognexDrivers.Factory
{
	internal class CognexToolsetFactory
	{
		internal static CognexFixturedToolset Create(Type type)             
		{
			// Checks run in the order null, base type, abstract, constructor, so each error names
			// the first rule the type breaks.
			if (type == null) throw new ArgumentNullException(nameof(type));
			if (!typeof(CognexFixturedToolset).IsAssignableFrom(type))
				throw new ArgumentException("Must derive from CognexFixturedToolset", nameof(type));
			if (type.IsAbstract)
				throw new NotSupportedException($"{type.Name} is abstract.");

			var ctor = type.GetConstructor(
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.NonPublic |
				System.Reflection.BindingFlags.Instance,
				binder: null, Type.EmptyTypes, null);

			if (ctor == null)
				throw new NotSupportedException(
					$"{type.Name} needs a parameterless constructor (public/internal/private).");

			// Exceptions from the constructor arrive wrapped in TargetInvocationException.
			return (CognexFixturedToolset)ctor.Invoke(null);
		}

		internal static T Create<T>() where T : CognexFixturedToolset
		{
			return (T)Create(typeof(T));
		}
	}
}
