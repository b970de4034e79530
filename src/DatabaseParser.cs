/*
 * Maps CSV rows onto objects by reflection. Each field tagged with a column index is filled from
 * that column of every data row, one new T per row. File and resource loading both read a CSV
 * first and then share Load.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
public sealed class CSVEntryAttribute : Attribute
{
	public readonly int ColumnIndex;

	public CSVEntryAttribute(int columnIndex)
	{
		ColumnIndex = columnIndex;
	}
}

public static class DatabaseParser
{
	private struct TaggedField
	{
		public CSVEntryAttribute Attribute;
		public FieldInfo Field;
		public TaggedField(CSVEntryAttribute attribute, FieldInfo field)
		{
			Attribute = attribute;
			Field = field;
		}
	}

	public static T[] LoadFromPath<T>(string filePath) where T : new()
	{
		return Load<T>(CSV.ReadFromPath(filePath));
	}
	
	public static T[] LoadFromResources<T>(string resourcesPath) where T : new()
	{
		return Load<T>(CSV.ReadFromResources(resourcesPath));
	}
	
	public static T[] Load<T>(CSV csv) where T : new()
	{
		// Public and private instance fields are included, readonly ones too, since reflection can
		// set them after construction.
		var members = typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
			.Where(x => x.IsDefined(typeof(CSVEntryAttribute)))
			.Select(x => new TaggedField(x.GetCustomAttribute<CSVEntryAttribute>(), x))
			.ToArray();
		// Fewer than two rows makes this size negative and the allocation throws; exactly two rows
		// give an empty array.
		var result = new T[csv.RowCount - 2];

		// Polulate row (index 0 and 1 are data types and variable names, respectively)
		for (var row = 2; row < csv.RowCount; row++)
		{
			var instance = new T();
			// Fill each parameter
			for (var valueIndex = 0; valueIndex < members.Length; valueIndex++)
			{
				var field = members[valueIndex];
				try
				{
					field.Field.SetValue(instance, csv.GetValue(row, field.Attribute.ColumnIndex, field.Field.FieldType));
				}
				catch (FormatException)
				{
					// Only format errors are caught: the field keeps its default and the row is
					// still added. Other errors, such as an unknown enum name, propagate.
					Debug.LogError(string.Format("Failed to parse {0} to {1}", csv.GetValue(row, field.Attribute.ColumnIndex, typeof(string)), field.Field.FieldType));
				}
			}
			result[row - 2] = instance;
		}

		return result;
	}
}
