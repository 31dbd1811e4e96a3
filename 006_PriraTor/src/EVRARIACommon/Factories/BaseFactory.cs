using System;

namespace PriraTor.EVRARIACommon.Factories
{
	/// <summary>
	/// Base class for a concrete factory which uses Enums as it's factory method.
	/// </summary>
	/// <typeparam name="TType">The Enum type to use as factory argument</typeparam>
	public abstract class BaseFactory<TType> : Factory
		where TType : IComparable, IFormattable, IConvertible

	{
		public override string[] ConstructedTypes
		{
			get { return Enum.GetNames(typeof(TType)); }
		}

        public override Boolean CanConstruct(Type type)
		{
			// compare type
			if (Object.Equals(type, typeof(TType)))
			{
				return true;
			}
			return false;
		}

        public override Boolean CanConstruct(String szType)
		{
			// compare type
			if (typeof(TType).ToString() == szType || Array.IndexOf(ConstructedTypes, szType) >= 0)
			{
				return true;
			}
			return false;
		}
	}
}
