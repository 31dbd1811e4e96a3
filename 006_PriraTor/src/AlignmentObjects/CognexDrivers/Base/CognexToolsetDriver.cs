/*
 * Builds a composite driver whose validity and error text come from a set of child drivers that
 * subclasses register. The toolset is valid only when it has at least one child and all of its
 * children are valid, and its error text joins the errors of the invalid children.
 */
using System.Collections.Generic;
using System.Linq;

namespace PriraTor.AlignmentObjects.CognexDrivers.Base
{
    public abstract class CognexToolsetDriver : AbstractCognexDriver
    {
        /// <summary>
        /// A HashSet, so registering the same driver twice has no effect and AddChildDriver returns
        /// false.
        /// </summary>
        private HashSet<AbstractCognexDriver> childDrivers;

        #region Internal Properties

        internal override bool IsValid => GetIsValid();
        internal override string DeserializationError => GetDeserializationError();

        #endregion Internal Properties

        #region Constructors

        internal CognexToolsetDriver()
        {
            Initialize();
        }

        #endregion Constructors

        #region Private Methods

        private void Initialize()
        {
            if (childDrivers == null)
            {
                childDrivers = new HashSet<AbstractCognexDriver>();
            }
        }

        protected bool AddChildDriver(AbstractCognexDriver childDriver)
        {
            return childDrivers.Add(childDriver);
        }

        protected bool RemoveChildDriver(AbstractCognexDriver childDriver)
        {
            return childDrivers.Remove(childDriver);
        }

        private bool GetIsValid()
        {
            // An empty toolset is reported as invalid, because All would return true when there
            // are no children.
            if (childDrivers == null || childDrivers.Count==0)
            {
                return false;
            }
            return childDrivers.All(d => d.IsValid);
        }

        private string GetDeserializationError()
        {
            if(childDrivers==null || childDrivers.Count==0)
            {
                return UnknownError;
            }

            if (IsValid)
            {
                return NoDeserializationError;
            }

            // Example: one valid child, one invalid child with "bad tool" and one invalid child
            // with a null error give "bad tool"; if no invalid child has any text, the result is
            // an empty string rather than null.
            return string.Join (@"; ",
                                childDrivers.Where (d => !d.IsValid)
                                            .Select (d => d.DeserializationError)
                                            .Where (s => !string.IsNullOrEmpty (s)));
        }
        #endregion Private Methods
    }
}
