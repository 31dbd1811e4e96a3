/*
 * Keeps the application's UI culture in one static place, starting as en-US. The static
 * constructor registers the project's Resources class with ResourceLib before any member is used.
 * Setting UICulture stores the value and lets ResourceLib push it into every registered resource
 * class and localizable form. It then raises UICultureChanged synchronously. All of this happens
 * under one lock, so concurrent setters run one after another.
 */
using System.Globalization;
using PriraTor.EVRARIACommon.Events;
using PriraTor.Properties;

namespace PriraTor.EVRARIACommon.Localization
{
    #region AppCulture class

    public static class AppCulture
    {
        #region Fields


        // Set this fields to the Culture (CultureInfo) object of the language the current culture is set to.
        private static CultureInfo m_Culture = new CultureInfo("en-US");
        /// <summary>
        /// Handlers added through UICultureChanged. EventHelper.SyncFire calls each handler in turn
        /// and marshals it to its UI thread when needed.
        /// </summary>
        private static GenericDelegate<CultureInfo> m_CultureChanged;
        private static readonly object m_CultureLock = new object();

        #endregion

        #region Construction

        static AppCulture()
        {
            ResourceLib.RegisterResource(typeof(Resources));
        }

        #endregion

        #region Public Properties

        public static CultureInfo UICulture
        {
            get
            {
                lock (m_Culture)
                {
                    return m_Culture;
                }
            }
            set
            {
                lock (m_CultureLock)
                {
                    m_Culture = value;

                    // This runs before the event, so handlers read resources that are already
                    // switched. A null value makes UpdateCulture throw ArgumentNullException, and
                    // then the event is not raised.
                    ResourceLib.UpdateCulture(value);


                    EventHelper.SyncFire(m_CultureChanged, value);
                }
            }
        }

        #endregion

        #region Public Events

        public static event GenericDelegate<CultureInfo> UICultureChanged
        {
            add
            {
                m_CultureChanged += value;
            }
            remove
            {
                m_CultureChanged -= value;
            }
        }

        #endregion
    }

    #endregion
}
