/*
 * Two marker attributes and two type descriptors that each expose only the marked properties of a
 * wrapped object to System.ComponentModel readers such as a property grid. Each wrapper starts
 * from the object's own descriptor and records, at construction, the names of the public
 * properties that carry its attribute. GetProperties then filters the base descriptors down to
 * those names. A property with neither attribute appears in neither wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriraTor.AlignmentObjects.Components
{
    /// <summary>
    /// Marker Attribute for any component properties which are specific to a given device instance. These properties are exposed via VariantPropertiesWrapper.
    /// </summary>
    public class VariantPropertyAttribute : Attribute
    {
        public VariantPropertyAttribute() { }
    }

    public class BasePropertyAttribute : Attribute
    {
        public BasePropertyAttribute() { }
    }

    /// <summary>
    /// Exposes only the properties marked with BasePropertyAttribute; VariantPropertiesWrapper
    /// below does the same for VariantPropertyAttribute.
    /// </summary>
    public class BasePropertiesWrapper : System.ComponentModel.CustomTypeDescriptor
    {
        public BasePropertiesWrapper(object obj)
            : base(System.ComponentModel.TypeDescriptor.GetProvider(obj).GetTypeDescriptor(obj))
        {
            WrappedObject = obj;
            // The name list is fixed here from the object's public properties that carry the
            // attribute, so later filtering matches by name alone.
            BaseProperties = obj.GetType().GetProperties().Where(p => p.GetCustomAttributes(typeof(BasePropertyAttribute), false).FirstOrDefault() != null).Select(p => p.Name).ToList();
        }

        public object WrappedObject { get; private set; }

        List<string> BaseProperties { get; set; }
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            // An empty attribute array asks the base descriptor for properties without attribute
            // filtering.
            return GetProperties(new Attribute[0]); // This call will resolve to the next GetProperties below
        }
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Keeps the base descriptors whose names are in the list and wraps each in a new
            // descriptor for the wrapped object's type, carrying the original attributes. An
            // object with no marked properties yields an empty collection.
            return new System.ComponentModel.PropertyDescriptorCollection(
                base.GetProperties(attributes).Cast<System.ComponentModel.PropertyDescriptor>().Where(p => BaseProperties.Contains(p.Name)).Select(
                p => System.ComponentModel.TypeDescriptor.CreateProperty(WrappedObject.GetType(), p, p.Attributes.Cast<Attribute>().ToArray())).ToArray());
        }
    }

    public class VariantPropertiesWrapper : System.ComponentModel.CustomTypeDescriptor
    {
        public VariantPropertiesWrapper(object obj)
            : base(System.ComponentModel.TypeDescriptor.GetProvider(obj).GetTypeDescriptor(obj))
        {
            WrappedObject = obj;
            // This is the same selection as in BasePropertiesWrapper, keyed on
            // VariantPropertyAttribute.
            VariantProperties = obj.GetType().GetProperties().Where(p => p.GetCustomAttributes(typeof(VariantPropertyAttribute), false).FirstOrDefault() != null).Select(p => p.Name).ToList();
        }

        public object WrappedObject { get; private set; }

        List<string> VariantProperties { get; set; }
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]); // This call will resolve to the next GetProperties below
        }
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new System.ComponentModel.PropertyDescriptorCollection(
                base.GetProperties(attributes).Cast<System.ComponentModel.PropertyDescriptor>().Where(p => VariantProperties.Contains(p.Name)).Select(
                p => System.ComponentModel.TypeDescriptor.CreateProperty(WrappedObject.GetType(), p, p.Attributes.Cast<Attribute>().ToArray())).ToArray());
        }
    }
}
