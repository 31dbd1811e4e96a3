/*
 * Pairs an on/off flag with an index into a set of reference offsets so both can be edited as one
 * object. The index is edited through TransformsEditor and converted through TransformsConverter.
 * Only the index takes part in XML serialization.
 */
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.UITypeEditors;
using PriraTor.Properties;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PriraTor.AlignmentObjects.HelperClasses.ReferenceOffset
{
    [Serializable]
    public class ReferenceOffsetWrapper
    {  
		/// <summary>
		/// Defaults to index 1 with the offset switched off.
		/// </summary>
		public ReferenceOffsetWrapper() : this (1, false)
        {
        }

        public ReferenceOffsetWrapper(int referenceOffset, bool useReferenceOffset)
        {
            _referenceOffset = referenceOffset;
            _useReferenceOffset = useReferenceOffset;
        }

        /// <summary>
        /// Whether the reference offset is used.
        /// </summary>
        [XmlIgnore]
        [DisplayNameLocalizedML(typeof(Resources), "UseReferenceOffset")]
        public bool UseReferenceOffset
        {
            // XmlIgnore keeps this flag out of XML, so after an XML round trip it falls back to
            // false from the parameterless constructor.
            get
            {
                return _useReferenceOffset;
            }

            set
            {
                _useReferenceOffset = value;
            }
        }

        /// <summary>
        /// The index of the located reference offset
        /// </summary>
        [TypeConverter(typeof(TransformsConverter))] 
        [Editor(typeof(TransformsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayNameLocalizedML(typeof(Resources), "ReferenceOffset")]
        public int ReferenceOffset
        {
            get
            {
                return _referenceOffset;
            }

            // Any int is stored without a range check, even one that selects no existing offset.
            set
            {
                _referenceOffset = value;
            }
        }

        public override string ToString()
        {
            // An empty string means any display of the object itself shows blank text.
            return "";
        }

        #region Members

        private bool _useReferenceOffset;
        private int _referenceOffset;

        #endregion Members
      
    }
}
