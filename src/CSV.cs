/*
 * Holds a CSV table as a jagged array of raw string cells and converts single cells on demand.
 * Text comes from Resources or from streaming assets through BetterStreamingAssets and is split by
 * Read; DatabaseParser then pulls typed cells by row and column.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class CSV
{
	public readonly int RowCount;
	private readonly string[][] csv;

	public CSV(string[][] csv)
	{
		this.csv = csv;
		RowCount = csv.Length;
	}

	public IEnumerable ValuesEnumerator
	{
		get
		{
			foreach (var row in csv)
			{
				foreach (var value in row)
				{
					yield return value;
				}
			}
		}
	}

	public static CSV ReadFromResources(string resourcesPath)
	{
		var textAsset = Resources.Load<TextAsset>(resourcesPath);
        return Read(textAsset.text);
    }

	public static CSV ReadFromPath(string path)
	{
		var unparsedCSV = BetterStreamingAssets.ReadAllText(path);
		return Read(unparsedCSV);
	}

	private static IEnumerable ReadWebRequest(string path)
	{
		var www = UnityWebRequest.Get(path);
		var webRequestOperation = www.SendWebRequest();
        while(!webRequestOperation.isDone)
		{
			yield return null;
		}
		yield return Read(www.downloadHandler.text);
	}
	
	public static CSV Read(string unparsedCSV)
	{
		// Trimming each line also drops a trailing '\r', and blank lines are removed, so row
		// indices count only non-empty lines. Every comma splits a cell, so a value cannot contain
		// one, and the cells themselves are not trimmed.
		var lines = unparsedCSV.Split('\n');
		lines = lines
			.Select(x => x.Trim())
			.Where(x => !string.IsNullOrEmpty(x))
			.ToArray();
		var csv = new string[lines.Length][];
		for (var row = 0; row < lines.Length; row++)
		{
			var line = lines[row].Split(',');
			csv[row] = new string[line.Length];
			for (var column = 0; column < line.Length; column++)
			{
				csv[row][column] = line[column];
			}
		}
		return new CSV(csv);
	}

	public T GetValue<T>(int row, int column)
	{
		return (T) GetValue(row, column, typeof (T));
	}

	/// <summary>
	/// Out-of-range cells give null, which GetValue&lt;T&gt; cannot cast to a value type. Enums
	/// need the exact member name; everything else uses the invariant culture, so "1.5" reads as
	/// 1.5 on any locale.
	/// </summary>
	public object GetValue(int row, int column, Type valueType)
	{
		if (csv.Length <= row)
		{
			return null;	
		}
		
		if (csv[row].Length <= column)
		{
			return null;	
		}
		
		if (valueType.IsEnum)
		{
			return Enum.Parse(valueType, csv[row][column]);
		}
		else
		{
			return Convert.ChangeType(csv[row][column], valueType, CultureInfo.InvariantCulture);
		}
	}

	public override string ToString()
	{
		var sb = new StringBuilder();

		foreach (var row in csv)
		{
			foreach (var value in row)
			{
				sb.Append(value).Append(",");
			}
		}

		return sb.ToString();
	}
}
