using System;
using System.Linq;

namespace PriraTor.EVRARIACommon.Factories
{
    public interface IFactory
    {
        /// <summary>Gets a list of types constructable by this factory.</summary>
        string[] ConstructedTypes { get; }

        /// <summary>Gets a bool value indicating if this factory can construct the
        /// type with the name provided.</summary>
        /// <param name="type">The name of the type.</param>
        bool CanConstruct(string type);

        /// <summary>Gets a bool value indicating if this factory can construct the
        /// type with the name provided.</summary>
        /// <param name="type">The type to construct.</param>
        bool CanConstruct(Type type);

        /// <summary>Constructs a type from the name provided with the optional
        /// parameters provided.</summary>
        /// <param name="type">The name of the type to construct.</param>
        /// <param name="param">The optional constructor parameters to pass to
        /// the constructor.</param>
        object Construct(string type, params object[] param);
    }
}
