/*
 * Exposes the x, y and z fields of a Point_3d_type as float properties that a property grid can
 * edit through Point3DWrapperConverter, raising PropertyChanged whenever a setter changes a field.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using PriraTor.AlignmentObjects.ExpandableObjectConverters;
using PriraTor.Properties;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.DataConverters;

[Serializable]
[TypeConverter(typeof(Point3DWrapperConverter))]
public class Point3DWrapper : INotifyPropertyChanged
{
    private Point_3d_type _point;

    public Point3DWrapper(Point_3d_type point)
    {
        _point = point;
    }

    public float X
    {
        get => _point.x;
        set
        {
            // Assigning the value already held returns early, so no PropertyChanged event is
            // raised.
            if (_point.x == value) return;
            _point.x = value;
            OnPropertyChanged();
        }
    }

    public float Y
    {
        get => _point.y;
        set
        {
            if (_point.y == value) return;
            _point.y = value;
            OnPropertyChanged();
        }
    }

    public float Z
    {
        get => _point.z;
        set
        {
            if (_point.z == value) return;
            _point.z = value;
            OnPropertyChanged();
        }
    }

    public Point_3d_type GetValue()
    {
        return _point;
    }

    public void SetValue(Point_3d_type value)
    {
        // Replaces the whole point without raising PropertyChanged.
        _point = value;
    }

    public override string ToString()
    {
        return $"{_point.x}, {_point.y}, {_point.z}";
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    #region Protected Methods

    /// <summary>
    /// OnPropertyChanged helper function.
    /// </summary>
    /// <param name="propertyName">The name of the property.</param>
    protected virtual void OnPropertyChanged(string? propertyName = null)
    {
        // Setters pass no name and the parameter has no caller-name attribute, so the event args
        // carry a null property name.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
