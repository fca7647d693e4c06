/*
 * Keeps a list of labels and hands out non-colliding variants by raising or appending a number.
 * Every uniqueness test goes through IsUnique, which compares using this object's own Equals, so
 * CaseSensitive decides whether "Run" and "run" collide; by default they do. Uniqueify chooses a
 * numbering style from the label's ending and counts upward until IsUnique accepts a candidate,
 * then registers it unless told not to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace BRASATEC.Application
{
	/// <summary>
	/// Guarantees uniqueness in a set of labels
	/// </summary>
	public class UniqueLabelManager : IEqualityComparer<string>
	{
		/// <summary>
		/// Indicates whether case should be honored in comparisons
		/// </summary>
		public bool CaseSensitive { get; set; }

		/// <summary>
		/// Only considers creating unique labels by adding suffix
		/// </summary>
		public bool OnlyHandleSuffixes { get; set; }

		/// <summary>
		/// List of labels
		/// </summary>
		private List<string> lstLabels = new List<string>();

		/// <summary>
		/// Gets the currently registered list of labels
		/// </summary>
		public IEnumerable<string> RegisteredLabels
		{
			get
			{
				// The labels are sorted afresh with the default string comparer on each
				// enumeration. The query is lazy, so it reflects the list as it stands when
				// enumerated.
				return lstLabels.OrderBy(s => s);
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public UniqueLabelManager()
		{
			this.CaseSensitive = false;
			this.OnlyHandleSuffixes = false;
		}

		/// <summary>
		/// Adds a new label
		/// </summary>
		/// <param name="label">Label to add</param>
		/// <param name="bEnforceUnique">If true, throws an Exception if the label is not considered unique by this instance</param>
		public void Add(string label, bool bEnforceUnique = true)
		{
			// With bEnforceUnique false, a duplicate is skipped silently instead of throwing, so
			// Add never puts a second equal label into the list.
			if (bEnforceUnique && !IsUnique(label))
			{
				throw new Exception("This label already exists");
			}
			if (IsUnique(label))
			{
				lstLabels.Add(label);
			}
		}

		/// <summary>
		/// Adds a range of labels
		/// </summary>
		/// <param name="labels">Labels to add</param>
		/// <param name="bEnforceUnique">If true, throws an Exception if any label is not considered unique by this instance</param>
		public void AddRange(IEnumerable<string> labels, bool bEnforceUnique = true)
		{
			// Labels are added one at a time, so duplicates within the input are checked against
			// earlier entries. If one label throws, the labels before it stay registered.
			foreach (var s in labels)
			{
				if (bEnforceUnique && !IsUnique(s))
				{
					throw new Exception("This label already exists");
				}
				if (IsUnique(s))
				{
					lstLabels.Add(s);
				}
			}
		}

		/// <summary>
		/// Removes the given label from the internal list
		/// </summary>
		/// <param name="label">Label to remove</param>
		public void Remove(string label)
		{
			// List.Remove uses ordinary string equality, not this comparer, so it removes only an
			// exact, case-matching entry, and only the first one.
			lstLabels.Remove(label);
		}

		/// <summary>
		/// Checks if the supplied label is unique relative to this instance
		/// </summary>
		/// <param name="label">Label to check</param>
		/// <returns></returns>
		public bool IsUnique(string label)
		{
			// Enumerable.Contains with a comparer calls only Equals, so GetHashCode is not
			// consulted here.
			return !lstLabels.Contains(label, this);
		}

		/// <summary>
		/// Makes the label unique based on this label registry
		/// </summary>
		/// <param name="label">Label to make unique</param>
		/// <param name="bAddToList">Optional; if true, automatically adds the unique label to the registry</param>
		/// <returns>The new label</returns>
		public string Uniqueify(string label, bool bAddToList = true)
		{
			// Check for collision
			if (!IsUnique(label))
			{
				// First case: if label ends in a number N, ++ until it's unique
				if (!OnlyHandleSuffixes && Regex.IsMatch(label, @"\d+$"))
				{
					// Handles trailing digits: if "Run 3" is taken it becomes "Run 4", then "Run
					// 5" and so on. Convert.ToInt32 throws OverflowException for a digit run
					// beyond int range. OnlyHandleSuffixes skips only this branch.
					var last = Regex.Match(label, @"\d+$");
					var prefix = label.Substring(0, last.Index);
					var number = Convert.ToInt32(last.Value) + 1;
					var testoption = String.Format("{0}{1}", prefix, number);
					while (!IsUnique(testoption))
					{
						number++;
						testoption = String.Format("{0}{1}", prefix, number);
					}
					label = testoption;
				}
				// Second case: numeric in parentheses
				else if (Regex.IsMatch(label, @"\(\d+\)$"))
				{
					// "Chart (2)" becomes "Chart (3)" or the next free number. The prefix keeps
					// everything before the opening parenthesis, including the space.
					var last = Regex.Match(label, @"\(\d+\)$");
					var prefix = label.Substring(0, last.Index);
					var number = Convert.ToInt32(last.Value.Trim('(', ')')) + 1;
					var testoption = String.Format("{0}({1})", prefix, number);
					while (!IsUnique(testoption))
					{
						number++;
						testoption = String.Format("{0}({1})", prefix, number);
					}
					label = testoption;
				}
				// Third case: numeric in square brackets
				else if (Regex.IsMatch(label, @"\[\d+\]$"))
				{
					// Applies the same scheme to square brackets: "Item[1]" becomes "Item[2]" or
					// the next free number.
					var last = Regex.Match(label, @"\[\d+\]$");
					var prefix = label.Substring(0, last.Index);
					var number = Convert.ToInt32(last.Value.Trim('[', ']')) + 1;
					var testoption = String.Format("{0}[{1}]", prefix, number);
					while (!IsUnique(testoption))
					{
						number++;
						testoption = String.Format("{0}[{1}]", prefix, number);
					}
					label = testoption;
				}
				// Last case: adding parentheses
				else
				{
					// Any other label gets " (2)" appended, counting up: if "Run" is taken it
					// becomes "Run (2)". With OnlyHandleSuffixes true, "Run3" also lands here and
					// becomes "Run3 (2)".
					var number = 2;
					var testoption = String.Format("{0} ({1})", label, number);
					while (!IsUnique(testoption))
					{
						number++;
						testoption = String.Format("{0} ({1})", label, number);
					}
					label = testoption;
				}
			}

			// Add to list
			if (bAddToList)
			{
				// A label that was already unique is returned and registered unchanged.
				lstLabels.Add(label);
			}

			return label;
		}

		/// <summary>
		/// Implements equality test for two labels for use in List lookups
		/// </summary>
		/// <param name="x">Label 1</param>
		/// <param name="y">Label 2</param>
		/// <returns>true if equal</returns>
		public bool Equals(string x, string y)
		{
			// Ignores case unless CaseSensitive is set, and uses the invariant culture so results
			// do not depend on the machine's locale.
			return String.Compare(x, y, !this.CaseSensitive, CultureInfo.InvariantCulture) == 0;
		}

		/// <summary>
		/// Dummy hash code generator, not expected to be used in this context
		/// </summary>
		/// <param name="obj">Label to hash</param>
		/// <returns>[LabelHashCode]</returns>
		public int GetHashCode(string obj)
		{
			return obj.GetHashCode();
		}
	}
}
