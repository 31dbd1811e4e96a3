/*
 * Switches a WinForms application between cultures at run time. It keeps two registries. One holds
 * strongly typed resource classes, whose static Culture property is set on each change. The other
 * holds forms and user controls, whose designer resources are reapplied control by control through
 * ComponentResourceManager. UpdateCulture walks both registries, uses Invoke to run on the UI
 * thread when a window handle exists, and then stores the culture in CurrentCulture for the
 * single-form overloads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

namespace PriraTor.EVRARIACommon.Localization
{
    #region ResourceLib class

    /// <summary>
    /// Encapsulates localization.
    /// </summary>
    public static class ResourceLib
    {
        /// <summary>
        /// Null until the first UpdateCulture(CultureInfo) call, and set only after all resource
        /// classes and registered forms have been updated.
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; }

        #region UpdateCulture Delegate

        /// <summary>
        /// Used to invoke a function when needed.
        /// </summary>
        private delegate void UpdateContainer( ContainerControl container, CultureInfo culture );

        #endregion

        #region Fields

        /// <summary>
        /// Also serves as the lock object for registering resource types and for the culture pass
        /// over them.
        /// </summary>
        private static List<Type> m_Resources = new List<Type>();
        /// <summary>
        /// Holds both Forms and UserControls. UpdateControls uses it to skip nested containers that
        /// are localized on their own, and OwnsOwnResources treats membership as owning resources.
        /// </summary>
        private static List<ContainerControl> m_LocalizableForms = new List<ContainerControl>();
        /// <summary>
        /// Per-type cache filled lazily by OwnsOwnResources and guarded by locking on itself.
        /// </summary>
        private static readonly Dictionary<Type, bool> m_OwnResourcesByType = new Dictionary<Type, bool>();
        /// <summary>
        /// Suffix added to a control name to form its tooltip resource key, for example "okButton"
        /// becomes "okButton.ToolTip".
        /// </summary>
        private const string ToolTipResourceName = ".ToolTip";

        #endregion

        #region Public methods

        /// <summary>
        /// Registers the resources of a strongly typed resource class type.
        /// </summary>
        /// <param name="resourceClassType">Resource strongly typed resource class</param>
        public static void RegisterResource( Type resourceClassType )
        {
            if( null == resourceClassType )
                throw new ArgumentNullException( "resourceClassType" );

            lock( m_Resources )
            {
                // Duplicate registrations are ignored, so each type's Culture property is set once
                // per change.
                if( m_Resources.Contains( resourceClassType ) )
                    return;

                m_Resources.Add( resourceClassType );
            }
        }

        public static void UnregisterResource( Type resourceClassType )
        {
            if( resourceClassType == null )
                throw new ArgumentNullException( "resourceClassType" );

            lock( m_Resources )
            {
                // Removing a type that was never registered does nothing.
                m_Resources.Remove( resourceClassType );
            }
        }

        /// <summary>
        /// Registers a Form to be localized with the current language.
        /// This method is not guaranteed to work with every Form if the Form contains other user controls.
        /// Only localized resources for the currently selected language are supplied.
        /// </summary>
        public static void RegisterLocalizableForm( Form form )
        {
            if( null == form )
                throw new ArgumentNullException( "form" );
            // A disposed form is not registered, because it could never be updated.
            if( form.IsDisposed )
                return;

            // Both events remove the form from the registry, so a closed or disposed form is not
            // passed to Invoke later. Registering the same form again adds the handlers again, but
            // the list still holds the form only once.
            form.Disposed += OnFormDisposed;
            form.FormClosed += OnFormDisposed;
            lock( m_LocalizableForms )
            {
                if( false == m_LocalizableForms.Contains( form ) )
                    m_LocalizableForms.Add( form );
            }
        }

        public static void UnregisterLocalizableForm( Form form )
        {
            if( null == form )
                throw new ArgumentNullException( "form" );

            lock( m_LocalizableForms )
            {
                // A form that is not registered is ignored.
                if( m_LocalizableForms.Contains( form ) )
                    m_LocalizableForms.Remove( form );
            }
        }

        public static void RegisterLocalizableUserControl( UserControl control )
        {
            if( null == control )
                throw new ArgumentNullException( "control" );
            if( control.IsDisposed )
                return;

            // User controls have no FormClosed event, so they leave the registry only when
            // disposed.
            control.Disposed += OnFormDisposed;
            lock( m_LocalizableForms )
            {
                if( false == m_LocalizableForms.Contains( control ) )
                    m_LocalizableForms.Add( control );
            }
        }

        public static void UnregisterLocalizableUserControl( UserControl control )
        {
            if( null == control )
                throw new ArgumentNullException( "control" );

            lock( m_LocalizableForms )
            {
                if( m_LocalizableForms.Contains( control ) )
                    m_LocalizableForms.Remove( control );
            }
        }

        /// <summary>
        /// Looks among static properties of any visibility for an exact name match and returns the
        /// property's value as a string, or null when none matches. The value comes from whatever
        /// Culture the class currently has, normally the one set by UpdateResource.
        /// </summary>
        public static string GetStringResource(Type resourceClassType, string resourceName)
        {
            PropertyInfo [] properties = resourceClassType.GetProperties(BindingFlags.NonPublic | BindingFlags.Static
                                                                       | BindingFlags.Public);
            if (properties == null) return null;

            foreach (var p in properties)
            {
                if (p.Name == resourceName)
                {
                    return p.GetValue(null, null).ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Once the name matches, the class's ResourceManager is asked for that culture first. If
        /// there is no ResourceManager property or no entry is found, the property getter is used.
        /// For example, "Title" with de-DE gives the German entry when one exists, and otherwise
        /// the value for the class's current Culture.
        /// </summary>
        public static string GetStringResource(Type resourceClassType, string resourceName, CultureInfo info)
        {
            PropertyInfo[] properties = resourceClassType.GetProperties(BindingFlags.NonPublic | BindingFlags.Static
                                                                       | BindingFlags.Public);
            if (properties == null) return null;

            foreach (var p in properties)
            {
                if (p.Name == resourceName)
                {
                    PropertyInfo rmProperty = resourceClassType.GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static
                                                                       | BindingFlags.Public);
                    ResourceManager rm = rmProperty == null ? null : rmProperty.GetValue(null, null) as ResourceManager;
                    object value = rm == null ? null : rm.GetObject(resourceName, info);
                    if (value != null) return value.ToString();
                    return p.GetValue(null, null).ToString();
                }
            }

            return null;
        }
        #endregion

        #region internal methods

        internal static void UpdateCulture(CultureInfo culture)
        {
            if (null == culture)
                throw new ArgumentNullException("culture");

            // Resource classes are switched before the forms are updated, so form code that reads
            // them during the update already gets the new culture.
            lock (m_Resources)
            {
                foreach (Type type in m_Resources)
                {
                    UpdateResource(type, culture);
                }
            }

            List<ContainerControl> forms;
            lock (m_LocalizableForms)
            {
                // The registry is copied under the lock and the forms are updated outside it.
                // Invoke blocks until the UI thread finishes, and handlers such as OnFormDisposed
                // take the same lock and change the list meanwhile.
                forms = new List<ContainerControl>(m_LocalizableForms);
            }

            foreach (ContainerControl form in forms)
            {
                if (!form.IsDisposed)
                {
                    // Invoke needs a window handle. Without one, the update runs directly on the
                    // calling thread.
                    if (form.IsHandleCreated)
                        form.Invoke(
                            new UpdateContainer(UpdateContainerControl),
                            new object[] {form, culture});
                    else
                        UpdateContainerControl(form, culture);
                }
            }

            CurrentCulture = culture;
        }

        /// <summary>
        /// Reuses CurrentCulture. If no full UpdateCulture has run yet, it is null and the next
        /// overload throws ArgumentNullException.
        /// </summary>
        internal static void UpdateCulture( Form form )
        {
            UpdateCulture( CurrentCulture, form );
        }

        /// <summary>
        /// Localizes one form, registered or not, while holding the m_Resources lock. This keeps it
        /// from interleaving with registrations or with the resource-class loop of a full
        /// UpdateCulture.
        /// </summary>
        internal static void UpdateCulture( CultureInfo culture, Form form )
        {
            if( null == culture ) throw new ArgumentNullException( "culture" );

            lock( m_Resources )
            {
                if( !form.IsDisposed )
                {
                    if( true == form.IsHandleCreated )
                        form.Invoke( new UpdateContainer( UpdateContainerControl ), new object[] { form, culture } );
                    else
                        UpdateContainerControl( form, culture );
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Sets only a static property named exactly "Culture", as designer-generated resource
        /// classes expose. Types without one are left unchanged.
        /// </summary>
        private static void UpdateResource( Type type, CultureInfo culture )
        {
            foreach( PropertyInfo pi in type.GetProperties( BindingFlags.Static |
                BindingFlags.Public | BindingFlags.NonPublic ) )
            {
                if( pi.Name == "Culture" )
                {
                    pi.SetValue( null, culture, null );
                    break;
                }
            }
        }

        private static void UpdateContainerControl( ContainerControl container, CultureInfo culture )
        {
            if( container.IsDisposed ) return;

            // Do not use Type.Name as the resource name for the resource set comes from
            // the embedded resource inside the assembly resulting from the default namespace.
            // This can be different from the Type name if the form/control is placed in
            // a subfolder in the project.
            var resources = new ComponentResourceManager( container.GetType() );
            // Stays null when the container has no ToolTip field. In that case UpdateToolTip does
            // nothing for the container or any of its children.
            ToolTip formToolTip = null;

            try
            {
                // "$this" is the designer key for the container itself. If applying it fails, the
                // tooltip lookup is skipped too, but the child controls are still updated below.
                resources.ApplyResources( container, "$this", culture );
                formToolTip = GetToolTip( container );
                UpdateToolTip( container, culture, resources, formToolTip, "$this.ToolTip" );
            }
            catch( Exception )
            {
                // Resource may not be found, do nothing.
            }

            // Runs even when the container's own resources failed. All children use this
            // container's resource set and its tooltip.
            UpdateControls( container.Controls, culture, resources, formToolTip );
        }

        /// <summary>
        /// Walks the control tree recursively and chooses the update for each named control by its
        /// type. An exception for one control is swallowed, and the walk continues with the next
        /// control.
        /// </summary>
        private static void UpdateControls( Control.ControlCollection controls, CultureInfo culture,
            ComponentResourceManager resources, ToolTip toolTip )
        {
            foreach( Control control in controls )
            {
                if( false == String.IsNullOrEmpty( control.Name ) )
                {
                    try
                    {
                        // && binds tighter than ||, so this matches any Form, or a UserControl
                        // that has its own resources. Such a container is localized from its own
                        // resource set, unless it is registered and therefore handled by
                        // UpdateCulture.
                        if( control is Form || control is UserControl && OwnsOwnResources( (UserControl)control ) )
                        {
                            // Do not update the Form if it is registered seperately.
                            // It may contain controls that need manual updating and would fail here.
                            if( false == m_LocalizableForms.Contains( (ContainerControl)control ) )
                                UpdateContainerControl( (ContainerControl)control, culture );
                        }
                        else if( control is ToolStrip || control is ContextMenuStrip )
                        {
                            resources.ApplyResources( control, control.Name, culture );
                            // ContextMenuStrip derives from ToolStrip, so the cast below works for
                            // both. Their items are not in Controls, so they are updated
                            // separately through UpdateToolStripItems.
                            UpdateToolTip( control, culture, resources, toolTip, control.Name + ToolTipResourceName );

                            ToolStrip strip = (ToolStrip)control;
                            if( strip.Items.Count > 0 )
                                UpdateToolStripItems( strip.Items, culture, resources, toolTip );
                        }
                        else if( control is DataGridView )
                        {
                            // Datagridviews have columns that need translation..
                            resources.ApplyResources( control, control.Name, culture );
                            UpdateToolTip( control, culture, resources, toolTip, control.Name + ToolTipResourceName );
                            // Columns are not child controls, so the recursive walk below would
                            // not reach them.
                            UpdateDataGridViewColumns( (DataGridView)control, culture, resources );
                        }
                        else
                        {
                            resources.ApplyResources( control, control.Name, culture );
                            UpdateToolTip( control, culture, resources, toolTip, control.Name + ToolTipResourceName );
                        }

                        // A context menu attached to any control is localized from the same
                        // resource set as its owner.
                        if( null != control.ContextMenuStrip )
                        {
                            if( false == String.IsNullOrEmpty( control.ContextMenuStrip.Name ) )
                            {
                                resources.ApplyResources( control.ContextMenuStrip, control.ContextMenuStrip.Name, culture );
                                if( 0 < control.ContextMenuStrip.Items.Count )
                                    UpdateToolStripItems( control.ContextMenuStrip.Items, culture, resources, toolTip );
                            }
                        }

                    }
                    catch( Exception )
                    {
                        // May be controls not derived from the DefaultClass.
                    }
                }

                // Updating the container controls does not work e.g. GroupBoxes etc...
                if( false == ( control is Form || control is UserControl && OwnsOwnResources( (UserControl)control ) )
                 && false == ( control is ToolStrip || control is ContextMenuStrip ) )
                {
                    // Unnamed controls are still descended into, because this check lies outside
                    // the name check. Containers localized as a unit and tool strips are not
                    // descended into, since they were handled above.
                    UpdateControls( control.Controls, culture, resources, toolTip );
                }
            }
        }

        private static void UpdateDataGridViewColumns( DataGridView grid, CultureInfo culture,
            ComponentResourceManager resources )
        {

            foreach( DataGridViewColumn column in grid.Columns )
            {
                // Unnamed columns are skipped. A failure on one column does not stop the others.
                if( false == String.IsNullOrEmpty( column.Name ) )
                {
                    try
                    {
                        resources.ApplyResources( column, column.Name, culture );
                    }
                    catch( Exception )
                    {
                        // Do nothing.
                    }
                }
            }
        }

        private static void UpdateToolTip( Control control, CultureInfo culture, ComponentResourceManager resources, ToolTip formToolTip, string resourceName )
        {
            // No ToolTip component was found, so no tooltips are set.
            if( null == formToolTip )
                return;

            try
            {
                // GetString returns null for a missing key, and SetToolTip then clears that
                // control's tooltip.
                formToolTip.SetToolTip( control, resources.GetString( resourceName, culture ) );
            }
            catch( Exception )
            {
                // Do nothing...
            }
        }

        /// <summary>
        /// Recurses into drop-down sub-items at any depth, for example menu, submenu, then item. It
        /// has no catch of its own, so in UpdateControls a failing item ends the rest of that
        /// control's update.
        /// </summary>
        private static void UpdateToolStripItems( ToolStripItemCollection items,
            CultureInfo culture, ComponentResourceManager resources, ToolTip toolTip )
        {
            if( items.Count > 0 )
            {
                foreach( ToolStripItem item in items )
                {
                    resources.ApplyResources( item, item.Name, culture );
                    if( item is ToolStripDropDownItem )
                    {
                        UpdateToolStripItems( ( (ToolStripDropDownItem)item).DropDownItems, culture, resources, toolTip );
                    }
                }
            }
        }

        /// <summary>
        /// Another tree walk that treats Form and ToolStrip children separately and recurses into
        /// other named children. It has no exception handling, so resource errors reach the caller.
        /// </summary>
        private static void UpdateControl( Control control, CultureInfo culture, ComponentResourceManager resources, ToolTip toolTip )
        {
            foreach( Control child in control.Controls )
            {
                if( child is Form )
                {
                    // Do not update the Form if it is registered seperately.
                    // It may contain controls that need manual updating and would fail here.
                    if( false == m_LocalizableForms.Contains( (ContainerControl)child ) )
                        UpdateContainerControl( (ContainerControl)child, culture );
                }
                else if( child is ToolStrip )
                {
                    resources.ApplyResources( child, child.Name, culture );

                    UpdateToolTip( child, culture, resources, toolTip, child.Name + ToolTipResourceName );

                    ToolStrip strip = (ToolStrip)child;
                    if( strip.Controls.Count > 0 )
                        UpdateToolStripItems( strip.Items, culture, resources, toolTip );
                }
                else if( null != child && false == String.IsNullOrEmpty( child.Name ) )
                {
                    resources.ApplyResources( child, child.Name, culture );

                    UpdateToolTip( child, culture, resources, toolTip, child.Name + ToolTipResourceName );

                    if( child.Controls.Count > 0 )
                        UpdateControl( child, culture, resources, toolTip );
                }
            }
        }

        private static ToolTip GetToolTip( ContainerControl form )
        {
            // ~BindingFlags.Static turns on every flag except Static, so instance fields of any
            // visibility on the form's type are read. The first field of type ToolTip is used.
            FieldInfo[] fields = form.GetType().GetFields( ~BindingFlags.Static );

            foreach( FieldInfo fi in fields )
            {
                // More than one tooltip may exist...?
                if( fi.FieldType == typeof( ToolTip ) )
                {
                    // If the field has not been assigned, this returns null, which has the same
                    // effect as finding no tooltip.
                    return (ToolTip)fi.GetValue( form );
                }
            }

            return null;
        }

        /// <summary>
        /// A registered control always counts as owning its resources. Otherwise the answer is
        /// cached per type, so only the first instance of a type pays for loading its resource set.
        /// </summary>
        private static bool OwnsOwnResources( ContainerControl control )
        {
            lock( m_LocalizableForms )
            {
                if( m_LocalizableForms.Contains( control ) )
                {
                    return true;
                }
            }

            var type = control.GetType();
            lock( m_OwnResourcesByType )
            {
                bool value;
                if( m_OwnResourcesByType.TryGetValue( type, out value ) )
                {
                    return value;
                }

                var hasResource = HasDesignerResourceSet( type );
                m_OwnResourcesByType[ type ] = hasResource;
                return hasResource;
            }
        }

        private static bool HasDesignerResourceSet( Type type )
        {
            try
            {
                var resman = new ComponentResourceManager( type );
                // Asks only for the neutral resource set, without falling back to parent cultures.
                // A null result or any exception both count as the type having no designer
                // resources.
                using( var res = resman.GetResourceSet( CultureInfo.InvariantCulture, true, false ) )
                {
                    return res != null;
                }
            }
            catch( Exception )
            {
                // None found
                return false;
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Handles both Disposed and FormClosed, removing the sender from the registry. Senders
        /// that are not ContainerControls are ignored.
        /// </summary>
        private static void OnFormDisposed( object sender, EventArgs e )
        {
            if( sender is ContainerControl )
            {
                ContainerControl form = (ContainerControl)sender;
                lock( m_LocalizableForms )
                {
                    if( m_LocalizableForms.Contains( form ) )
                        m_LocalizableForms.Remove( form );
                }
            }
        }

        /// <summary>
        /// Performs the same removal as OnFormDisposed, using the FormClosingEventHandler
        /// signature.
        /// </summary>
        private static void Form_FormClosing( object sender, FormClosingEventArgs e )
        {
            if( sender is ContainerControl )
            {
                ContainerControl form = (ContainerControl)sender;
                lock( m_LocalizableForms )
                {
                    if( m_LocalizableForms.Contains( form ) )
                        m_LocalizableForms.Remove( form );
                }
            }
        }

        #endregion

    }

    #endregion
}
