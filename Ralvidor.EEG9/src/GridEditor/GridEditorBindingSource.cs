/*
 * Binding source for the grid editor that hands sorting to the parent grid's orderer and exposes
 * item properties itself. Sorting asks ParentGrid for an orderer for the sort column and replaces
 * DataSource with the sorted list. It raises a Reset notification every time, even if nothing was
 * sorted. Through ITypedList it lists T's properties, but one list-valued property, "MultiValue"
 * by default, is replaced by a fixed number of read-only columns, one per list index. The
 * non-generic base only adds a ResetSorting hook that does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.GridEditor
{
internal class GridEditorBindingSource<T> : GridEditorBindingSource, ITypedList where T : GridEditorObject, new()
{
	/// <summary>
	/// Read-only column descriptor for one index of a list-valued property. For example, index 2 of
	/// "MultiValue" is named "MultiValue[2]".
	/// </summary>
	private class MultipleItemPropertyDescriptor : PropertyDescriptor
	{
		private const string fmt = "{0}[{1}]";

		private static readonly Attribute[] attrs = new Attribute[0];

		private readonly PropertyDescriptor desc;

		private readonly Type type;

		private readonly int index;

		public MultipleItemPropertyDescriptor(PropertyDescriptor desc, int index, Type type)
			: base(string.Format(fmt, desc.Name, index), attrs)
		{
			this.desc = desc;
			this.type = type;
			this.index = index;
		}

		public override Type PropertyType
		{
			get
			{
				// Holds the element type of the wrapped list property.
				return type;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override Type ComponentType
		{
			get
			{
				return desc.ComponentType;
			}
		}

		/// <summary>
		/// Returns the item at this index, or null when the property is not an IList or is too
		/// short. For example, a three-item list gives null for index 5.
		/// </summary>
		public override object GetValue(object component)
		{
			IList values = desc.GetValue(component) as IList;
			if (values != null && values.Count > index)
			{
				return values[index];
			}
			return null;
		}

		/// <summary>
		/// Values are read-only through this descriptor, so setting or resetting throws.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			throw new NotSupportedException();
		}

		public override void ResetValue(object component)
		{
			throw new NotSupportedException();
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}

	protected GridEditor<T> ParentGrid;

	private PropertyDescriptor _property;

	/// <summary>
	/// Reports sorted even before any sort has been applied.
	/// </summary>
	private bool _isSorted = true;

	private ListSortDirection sortDirection = ListSortDirection.Descending;

	private string MultipleColumnPropertyName = "MultiValue";

	/// <summary>
	/// Ten indexed columns are produced unless SetMultiProperty changes the count.
	/// </summary>
	private int MultipleColumnPropertyCount = 10;

	public GridEditorBindingSource(GridEditor<T> ParentGrid)
	{
		this.ParentGrid = ParentGrid;
	}

	public override bool SupportsSorting
	{
		get
		{
			return true;
		}
	}

	public override bool IsSorted
	{
		get
		{
			return _isSorted;
		}
	}

	public override ListSortDirection SortDirection
	{
		get
		{
			return sortDirection;
		}
	}

	public override PropertyDescriptor SortProperty
	{
		get
		{
			return _property;
		}
	}

	/// <summary>
	/// LockEnabled locks the parent grid while DataSource is replaced, without a wait cursor.
	/// ApplySort passes true and internal calls may pass false.
	/// </summary>
	public void ApplySort_(PropertyDescriptor property, ListSortDirection direction, bool LockEnabled = false)
	{
		_property = property;
		sortDirection = direction;
		// If the current list is not an IList<T>, or is empty, nothing is sorted and the source is
		// marked unsorted.
		IList<T> list = base.List as IList<T>;
		PropertyDescriptor propertyDescriptor = null;
		bool isSorted = false;
		if (_property != null && list != null && list.Count > 0 && ParentGrid != null)
		{
			string AdditionalSortPropertyName = null;
			// The orderer may return an extra property name. If it does and that property exists,
			// it is used as the second descriptor for the sort. Otherwise the sort column's own
			// descriptor is looked up.
			UniversalOrdererBase<T> orderer = ParentGrid.GetOrderer(_property.Name, direction, ref AdditionalSortPropertyName);
			if (orderer != null)
			{
				PropertyDescriptorCollection itemProperties = GetItemProperties();
				if (!string.IsNullOrEmpty(AdditionalSortPropertyName))
				{
					propertyDescriptor = itemProperties.Find(AdditionalSortPropertyName, ignoreCase: false);
				}
				if (propertyDescriptor == null && _property != null)
				{
					PropertyDescriptor propertyDescriptor2 = itemProperties.Find(_property.Name, ignoreCase: false);
					if (propertyDescriptor2 != null)
					{
						propertyDescriptor = propertyDescriptor2;
					}
				}
				if (propertyDescriptor != null)
				{
					if (LockEnabled)
					{
						try
						{
							ParentGrid.LockGrid(blockCursor: false);
							// The sorted result becomes the new DataSource rather than being
							// reordered in place.
							base.DataSource = orderer.Sort(list, _property, propertyDescriptor, direction);
						}
						finally
						{
							// Unlocking in finally keeps the grid from staying locked if sorting
							// throws.
							ParentGrid.UnlockGrid(false, false);
						}
					}
					else
					{
						base.DataSource = orderer.Sort(list, _property, propertyDescriptor, direction);
					}
				}
				// Set whenever an orderer was found, even when no descriptor matched and the data
				// was left as it was.
				isSorted = true;
			}
		}
		_isSorted = isSorted;
		// Raised in every case, so bound grids refresh even after an unsorted or cleared sort.
		OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
	}

	public override void ApplySort(PropertyDescriptor property, ListSortDirection direction)
	{
		ApplySort_(property, direction, LockEnabled: true);
	}

	/// <summary>
	/// Clears the sort column and resets to ascending. With ApplySorting, a null-property sort
	/// leaves the data in place, marks it unsorted and raises Reset.
	/// </summary>
	public override void ResetSorting(bool ApplySorting)
	{
		sortDirection = ListSortDirection.Ascending;
		_property = null;
		if (ApplySorting)
		{
			ApplySort(null, sortDirection);
		}
	}

	/// <summary>
	/// Affects only later calls to GetItemProperties.
	/// </summary>
	public void SetMultiProperty(string MultipleColumnPropertyName, int MultipleColumnPropertyCount)
	{
		this.MultipleColumnPropertyName = MultipleColumnPropertyName;
		this.MultipleColumnPropertyCount = MultipleColumnPropertyCount;
	}

	/// <summary>
	/// Lists T's properties except the multi-value one and appends the indexed descriptors after
	/// them. If the multi-value property is missing, or the count is not positive, no indexed
	/// columns are added.
	/// </summary>
	public PropertyDescriptorCollection GetItemProperties()
	{
		PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
		List<PropertyDescriptor> list = new List<PropertyDescriptor>(properties.Count);
		PropertyDescriptor propertyDescriptor = null;
		foreach (PropertyDescriptor item in properties)
		{
			if (item.Name == MultipleColumnPropertyName)
			{
				propertyDescriptor = item;
			}
			else
			{
				list.Add(item);
			}
		}
		if (propertyDescriptor != null && MultipleColumnPropertyCount > 0)
		{
			int num = MultipleColumnPropertyCount;
			if (num > 0)
			{
				Type listType = propertyDescriptor.PropertyType;
				// The element type comes from an array's element type if there is one. Otherwise
				// it comes from the first IList<> among the type and its interfaces, and otherwise
				// it is object. For example, List<double> gives double and int[] gives int.
				Type genericList = new[] { listType }.Concat(listType.GetInterfaces()).FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IList<>));
				Type type = listType.HasElementType ? listType.GetElementType() : (genericList != null ? genericList.GetGenericArguments()[0] : typeof(object));
				for (int i = 0; i < num; i++)
				{
					MultipleItemPropertyDescriptor value = new MultipleItemPropertyDescriptor(propertyDescriptor, i, type);
					list.Add(value);
				}
			}
		}
		return new PropertyDescriptorCollection(list.ToArray());
	}

	public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
	{
		return GetItemProperties();
	}

	/// <summary>
	/// The same list name is returned whatever accessors are passed.
	/// </summary>
	public override string GetListName(PropertyDescriptor[] listAccessors)
	{
		return "MultiPropertyList";
	}

	protected override void OnListChanged(ListChangedEventArgs e)
	{
		base.OnListChanged(e);
	}
}

/// <summary>
/// Non-generic base that lets callers reset sorting without knowing T. Here ResetSorting does
/// nothing.
/// </summary>
internal class GridEditorBindingSource : BindingSource
{
	public virtual void ResetSorting(bool ApplySorting)
	{
	}
}
}
