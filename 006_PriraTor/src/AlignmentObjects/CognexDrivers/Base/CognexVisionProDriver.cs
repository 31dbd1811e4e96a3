/*
 * Base for drivers built around a single VisionPro tool. It stores the validity and error text
 * that AbstractCognexDriver exposes. TryDeserialize hands the bytes to the driver's
 * ICognexDeserializable implementation and records either success or the error; drivers without
 * that interface are marked invalid. The other helpers pick the highest-scoring result, convert
 * input images to 8-bit greyscale before they reach the tool, and copy a raw VisionPro result
 * collection into a typed list.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Imaging;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.Properties;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PriraTor.AlignmentObjects.CognexDrivers.Base
{
    /// <summary>
    /// Base class for drivers wrapping CogToolBase instances.
    /// </summary>
    public abstract class CognexVisionProDriver : AbstractCognexDriver
    {
        #region Private Fields

        internal static readonly double DefaultScore;

        private bool _isValid;
        private string _deserializationError;

        #endregion Private Fields

        #region Internal Abstract Properties

        internal abstract CogToolBase CogTool { get; }

        #endregion Internal Properties

        #region Internal Abstract Methods

        /// <summary>
        /// Replaces the internal tool instance after deserialization.
        /// </summary>
        internal abstract void UpdateCogTool<TTool>(TTool updatedTool) where TTool : CogToolBase;

        #endregion Internal Methods

        #region Internal Properties

        internal override bool IsValid => _isValid;
        internal override string DeserializationError => _deserializationError;

        #endregion Internal Properties

        #region Constructors

        internal CognexVisionProDriver()
        {
            // A new driver starts valid with a null error text, and stays so until a
            // deserialization fails.
            SetDeserializationSuccess();
        }

        #endregion Constructors

        #region Factory Methods

        internal static CognexVisionProDriver Create()
        {
            throw new NotImplementedException (@"Subclasses must override Create.");
        }

        #endregion Factory Methods

        #region Internal Methods

        internal bool TryDeserialize(byte[] bytes)
        {
            ThrowIfDisposed();
            // Deserialization support depends on the runtime type, so a subclass opts in only by
            // implementing ICognexDeserializable.
            if (this is ICognexDeserializable typed)
            {
                bool success = typed.TryDeserializeTool (bytes, out var error);
                if (success)
                {
                    SetDeserializationSuccess();
                }
                else
                {
                    // The error is recorded first, and then the driver is asked to clear its tool.
                    SetDeserializationError (error);
                    typed.ClearTool();
                }
                return success;
            }

            SetDeserializationError (Resources.CognexDriverDeserializationNotSupported);
            return false;
        }

        protected void SetDeserializationSuccess()
        {
            SetDeserializationStatus (true, NoDeserializationError);
        }

        protected void SetDeserializationError(string error)
        {
            // A null or empty error is replaced by UnknownError, so an invalid driver always has
            // some text to report.
            SetDeserializationStatus (false, string.IsNullOrEmpty (error) ? UnknownError : error);
        }

        private void SetDeserializationStatus(bool b_isValid, string s_deserializationError)
        {
            _isValid = b_isValid;
            _deserializationError = s_deserializationError;
        }
        #endregion Internal Methods

        #region Fail-Silent Helpers

        /// <summary>
        /// Returns the non-null item with the highest score, or null when the sequence is null,
        /// empty or holds only nulls. The comparison is strict, so on a tie the earliest item wins:
        /// scores 0.8, 0.9, 0.9 return the second item.
        /// </summary>
        protected T GetBestResult<T>(IEnumerable<T> results, Func<T, double> getScore) where T : class
        {
            if (getScore == null)
            {
                throw new ArgumentNullException(nameof(getScore));
            }

            if (results == null)
            {
                return null;
            }

            T best = null;
            double bestScore = double.MinValue;

            foreach (var r in results)
            {
                if (r == null)
                {
                    continue;
                }

                double s = getScore(r);
                if (s > bestScore)
                {
                    bestScore = s;
                    best = r;
                }
            }

            return best;
        }

        /// <summary>
        /// Runs the base disposal and null checks first. An 8-bit greyscale image is passed through
        /// unchanged; any other image type is converted, and a null conversion result throws.
        /// </summary>
        protected void SetGreyscaleInputImage(CognexImageInput input, Action<CogImage8Grey> setInputImage)
        {
            ThrowIfDisposed();
            base.SetInputImage(input);
            var rawImage = input.CogImage;

            if (rawImage is CogImage8Grey word)
            {
                setInputImage (word);
            }
            else
            {
                var greyImg = CognexImageFactory.ConvertToGreyscale (rawImage);
                if (greyImg == null)
                {
                    throw new InvalidOperationException (@"Image conversion to CogImage8Grey failed.");
                }
                setInputImage (greyImg);
            }
        }

        /// <summary>
        /// Copies a VisionPro result collection into a List&lt;T&gt;, and an empty collection gives
        /// an empty list. Only the first item is type-checked, and a null first item also fails
        /// that check. A later item of another type fails at the cast with InvalidCastException.
        /// </summary>
        protected static IEnumerable<T> EnumerateResults<T>(object rawResults) where T : class
        {
            if (rawResults == null)
            {
                throw new ArgumentNullException(nameof(rawResults));
            }

            if (!(rawResults is ICollection collection))
            {
                throw new ArgumentException(@"rawResults must implement ICollection.", nameof(rawResults));
            }

            bool typeValidated = false;
            var results = new List<T>(collection.Count);

            foreach (var obj in collection)
            {
                if (!typeValidated)
                {
                    if (!(obj is T))
                    {
                        throw new ArgumentException(@"Collection items are not of type " + typeof(T).Name + @".", nameof(rawResults));
                    }
                    typeValidated = true;
                }

                results.Add((T)obj);
            }
            return results;
        }
        #endregion Fail-Silent Methods
    }
}
