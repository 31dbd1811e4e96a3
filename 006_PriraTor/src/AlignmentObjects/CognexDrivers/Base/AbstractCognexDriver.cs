/*
 * Defines the common contract of every Cognex driver: a validity flag with an error text, running
 * the tool, and setting or clearing its input image. SetInputImage here only checks that the
 * driver is not disposed and that the input carries an image, so overrides call it first and then
 * hand the image to their tool.
 */
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.EVRARIACommon;
using PriraTor.Properties;
using System;

namespace PriraTor.AlignmentObjects.CognexDrivers.Base
{
    public abstract class AbstractCognexDriver : DisposeBase
    {
        #region Internal Abstract Properties

        internal abstract bool IsValid { get; }

        internal abstract string DeserializationError { get; }

        #endregion Internal Abstract Properties

        #region Protected Static Fields

        /// <summary>
        /// Null, not an empty string, is the error text of a valid driver.
        /// </summary>
        protected const string NoDeserializationError = null;

        protected static readonly string UnknownError = Resources.CognexUnknownSerializationError;

        #endregion

        #region Internal Abstract Methods

        internal abstract bool Run();

        internal abstract void ClearInputImage();

        internal virtual void SetInputImage(CognexImageInput input)
        {
            ThrowIfDisposed();
            // Rejects both a null input and an input whose image is null with the same exception.
            if (input?.CogImage == null)
            {
                throw new ArgumentNullException(Resources.NonNullICogImageRequired);
            }
        }

        #endregion Internal Abstract Methods
    }
}
