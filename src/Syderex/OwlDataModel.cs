/*
 * Parses the table once, lazily, into a column-name-to-index map and a key-to-cells map; every
 * typed getter goes through cell, which triggers that load. Int ids are turned into their
 * invariant-culture text, so id 7 looks up row "7". Text that fails to parse falls back to the
 * type's default rather than throwing.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Syderex.DataModel {
	/// <summary>
	/// One tab-separated table read from Table on first use: the first row names the columns, the first column
	/// holds the row's id or key. A missing row or cell reads as null, 0 or false.
	/// </summary>
	[System.Serializable]
	public class OwlDataModel {
		public TextAsset Table;
		Dictionary<string, int> columns;
		Dictionary<string, string[]> rows;

		public OwlDataModel() {
		}

		void load() {
			columns = new Dictionary<string, int>();
			rows = new Dictionary<string, string[]>();
			string[] lines = Table.text.Split('\n');
			for (int i = 0; i < lines.Length; i++) {
				// Trimming the carriage return lets files with CRLF line ends parse like LF ones.
				string line = lines[i].TrimEnd('\r');
				if (line.Length == 0) {
					continue;
				}
				string[] cells = line.Split('\t');
				// Split always gives at least one cell, so only the first non-empty line becomes
				// the header.
				if (columns.Count == 0) {
					for (int c = 0; c < cells.Length; c++) {
						columns[cells[c]] = c;
					}
				} else {
					// A repeated key replaces the earlier row.
					rows[cells[0]] = cells;
				}
			}
		}

		string cell(string key, string column) {
			if (rows == null) {
				load();
			}
			string[] row;
			int index;
			// A row shorter than the header reads null for the columns it lacks.
			if (key == null || !rows.TryGetValue(key, out row) || !columns.TryGetValue(column, out index) || index >= row.Length) {
				return null;
			}
			return row[index];
		}

		protected string getString(string key, string column) {
			return cell(key, column);
		}

		protected int getInt(string key, string column) {
			int value;
			int.TryParse(cell(key, column), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		protected float getFloat(string key, string column) {
			float value;
			float.TryParse(cell(key, column), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		protected string getString(int id, string column) {
			return getString(id.ToString(CultureInfo.InvariantCulture), column);
		}

		protected int getInt(int id, string column) {
			return getInt(id.ToString(CultureInfo.InvariantCulture), column);
		}

		protected float getFloat(int id, string column) {
			return getFloat(id.ToString(CultureInfo.InvariantCulture), column);
		}

		protected bool getBool(int id, string column) {
			string value = getString(id, column);
			// Only "1" or "true" in any case count as true.
			return value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Counts data rows only; the header line isn't included.
		/// </summary>
		protected int getDataCount() {
			if (rows == null) {
				load();
			}
			return rows.Count;
		}
	}
}
