using System;
using System.IO;
using System.Reflection;

namespace PriraTor.EVRARIACommon.Factories
{
	/// <summary>
	/// Base class for factories which provides static helper methods.
	/// </summary>
	public abstract class Factory : IFactory
	{
		public abstract String[] ConstructedTypes
		{
			get;
		}

        public abstract Boolean CanConstruct(String type);

        public abstract Boolean CanConstruct(Type type);
		
        public abstract object Construct(String type, params object[] param);

		/// <summary>
		/// This method acts as an entry point to all factory classes used for construction
        ///  because enums can have their own custom factory class.
		/// </summary>
		/// <typeparam name="T">Type of enum, explicitly defined through use of generics</typeparam>
		/// <param name="enumType">The enum value</param>
		/// <param name="parameters">Array of parameters to match the constructor for the desired object.</param>
		/// <returns>An object of the type described by the enum</returns>
		static public object Construct<T>(T enumType, params object[] parameters) where T : IConvertible
		{
			// now from the enum type we can find the enum value from the enum class and invoke it
			// by using a shared constructor from its custom attribute
            return Factory.Construct(enumType.GetType(), enumType.ToString(), parameters);
		}

		/// <summary>
		/// This method acts as the entry point for all factory classes used for construction
        ///  because enums can have their own custom factory class.
		/// </summary>
		/// <param name="enumType">The type of enum being checked to see if it has a
        ///  factory to construct items defined by enum.</param>
		/// <param name="szEnumItem">The value defined by the enum</param>
		/// <param name="parameters">Array of parameters to match the constructor for the desired object.</param>
		/// <returns>An object of the type described by the enum</returns>
		static public object Construct(Type enumType, String szEnumItem, params object[] parameters)
		{
			object[] szAttributeList = enumType.GetCustomAttributes(true);

            for (int i = 0; i < szAttributeList.Length; i++)
            {
                FactoryAttribute attribute = szAttributeList[i] as FactoryAttribute;
                if (null != attribute)
                {
                    return attribute.Construct(szEnumItem, parameters);
                }
            }
			throw new CannotConstructException(szEnumItem);
		}

		static public object Construct(Type classType, params object[] parameters)
		{
			ConstructorInfo[] szConstructors = classType.GetConstructors();

			// default to there being a matching constructor
			Boolean bFoundMatch = true;

            for (int i = 0; i < szConstructors.Length; i++)
			{
				ParameterInfo[] szParameters = szConstructors[i].GetParameters();

                if (szParameters.GetLength(0) == parameters.GetLength(0))
                {
                    for (int j = 0; j < szParameters.Length; j++)
                    {
                        Type ParameterType = szParameters[j].ParameterType;

                        // check if the parameter is of or inherited from the specified type
                        if (null == parameters[j]
                            ? (!ParameterType.IsValueType || null != Nullable.GetUnderlyingType(ParameterType))
                            : ParameterType.IsAssignableFrom(parameters[j].GetType()))
                        {
                            bFoundMatch = true;
                        }
                        else
                        {
                            bFoundMatch = false;
                            break;
                        }
                    }


                    // if the match was found then invoke that constructor using the given parameters
                    // note that this will return the first constructor that matches, so be cautious of usage
                    if (bFoundMatch)
                    {
                        return szConstructors[i].Invoke(parameters);
                    }
                }
			}
			throw new CannotConstructException(classType.ToString());
		}
		static public object Construct(String szAssembly, String szClass, params object[] parameters)
		{
			Type myType = CreateType(szAssembly, szClass);
			if (null == myType)
			{
				throw new CannotConstructException(szClass);
			}
			return Construct(myType, parameters);
		}

		/// <summary>
		/// Find a specified type in the specified assembly.
		/// </summary>
		/// <param name="szAssembly">The file path or name of an assembly to load.</param>
		/// <param name="szType">The name of the type to construct.</param>
		/// <returns>The type if it exists in the assembly (case-sensitive, fully qualified),
        ///  otherwise null.</returns>
		static private Type CreateType(String szAssembly, String szType)
		{
			Type resultType = null;

            try
            {
                if (!String.IsNullOrEmpty(Path.GetDirectoryName(szAssembly)))
                {
                    resultType = Assembly.LoadFrom(szAssembly).GetType(szType);
                }
                else
                {
                    resultType = Assembly.Load(szAssembly).GetType(szType);
                }
            }
            catch
            {
                throw;
            }

			return resultType;
		}
	}

	/// <summary>
	/// Exception thrown when a required object could not be constructed
	/// </summary>
	public class CannotConstructException : System.ApplicationException
	{
		public CannotConstructException(String szType) :
            base(String.Format("Unable to construct an object of type: {0}", szType))
		{

		}
	}

	/// <summary>
	/// Add a factory method onto an enum type.
	/// </summary>
	/// <remarks>
	/// <para>Declare this on an enum type and constructors can then take an instance
	/// of that enum type and (possibly) create a type from an assembly (plugin).
	/// The enum type must each have a unique factory attribute and the enum
	/// and corrosponding plugin type should have similar names.
	/// </para>
	/// </remarks>
	[AttributeUsage(AttributeTargets.Enum, AllowMultiple = false, Inherited = true)]
	public class FactoryAttribute : Attribute
	{
		public FactoryAttribute(Type factoryType)
		{
			// do some basic sanity checking on the factory
			if (null == factoryType.GetInterface("IFactory"))
			{
				throw new ArgumentException();
			}

			MethodInfo method = factoryType.GetMethod("GetInstance");

			// check for the method and if it's static
			if (!method.IsStatic)
			{
				throw new ArgumentException();
			}

			// check for no parameters
			if (0 != method.GetParameters().Length)
			{
				throw new ArgumentException();
			}

			// call it and cast it 
			m_Factory = (IFactory)method.Invoke(null, null);

			if (null == m_Factory)
			{
				throw new ArgumentException();
			}
		}

        public object Construct(String szItem, params object[] parameters)
		{
			return m_Factory.Construct(szItem, parameters);
		}

        public Boolean CanConstruct(String item)
        {
            return m_Factory.CanConstruct(item);
        }

		private readonly IFactory m_Factory;
	}
}
