/*
 * Extends BindingList<T> with sorting by a property, which lets bound controls such as a
 * DataGridView request a sort. A sort reorders the underlying item list in place, using a
 * comparison that reads each item's property value. An optional table can redirect a sort asked
 * for on one property so that it compares another property's values. Sort by field name looks up
 * the descriptor on the first item and then takes the same ApplySortCore path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace FirmwareUpdateUtilities
{
  public class SortableBindingListCollection<T> : BindingList<T>
  {
    private bool isSorted;
    private ListSortDirection sortDirection;
    private PropertyDescriptor sortProperty;
    /// <summary>
    /// Maps the name of a requested sort property to the descriptor whose values are compared
    /// instead; it is filled only through AddTranslatableEntry.
    /// </summary>
    private Dictionary<String, PropertyDescriptor> translationTable;

    public SortableBindingListCollection() : base()
    {
      translationTable = new Dictionary<string, PropertyDescriptor>();
    }

    public void AddTranslatableEntry(string translatablePropertyName, PropertyDescriptor propertyDescriptor)
    {
      // Dictionary.Add throws ArgumentException when the same name is added twice.
      translationTable.Add(translatablePropertyName, propertyDescriptor);
    }

    public void Sort(string field, ListSortDirection direction)
    {
      if (Count > 0)
      {
        // The property is looked up on the first item, case-sensitively; an empty list or an
        // unknown name leaves the order unchanged.
        PropertyDescriptor prop = TypeDescriptor.GetProperties(Items[0]).Find(field, false);
        if (prop != null)
        {
          ApplySortCore(prop, direction);
        }
      }
    }

    protected override bool SupportsSortingCore
    {
      get { return true; }
    }

    protected override bool IsSortedCore
    {
      get { return isSorted; }
    }

    protected override ListSortDirection SortDirectionCore
    {
      get { return sortDirection; }
    }

    protected override PropertyDescriptor SortPropertyCore
    {
      get { return sortProperty; }
    }

    protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
    {
      sortProperty = prop;
      sortDirection = direction;

      // The cast holds because the parameterless base constructor backs Items with a List<T>, so
      // sorting it reorders the binding list itself.
      List<T> list = (List<T>)Items;

      list.Sort(new Comparison<T>((T lhs, T rhs) => {
        if (null != sortProperty)
        {
          PropertyDescriptor desiredProperty;
          PropertyDescriptor effectiveProperty = translationTable.TryGetValue(sortProperty.Name, out desiredProperty) ? desiredProperty : sortProperty;

          // Within a sort, isSorted changes only inside the comparison, which List.Sort calls only
          // when there are two or more items.
          isSorted = true;
          object lhsValue = lhs == null ? null : effectiveProperty.GetValue(lhs);
          object rhsValue = rhs == null ? null : effectiveProperty.GetValue(rhs);
          // Comparer.Default puts null before any value and needs the values to implement
          // IComparable; descending order negates its result.
          int ret = System.Collections.Comparer.Default.Compare(lhsValue, rhsValue);
          if (sortDirection == ListSortDirection.Descending)
          {
            ret = -ret;
          }
          return ret;
        }
        else
        {
          isSorted = false;
          return 0;
        }
      }));
      OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    protected override void RemoveSortCore()
    {
      isSorted = false;
      sortDirection = ListSortDirection.Ascending;
      sortProperty = null;
    }
  }
}
