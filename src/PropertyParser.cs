/*
 * Parses a bracketed property list at the start of an element's remaining definition text, applies
 * each semicolon-separated key: value pair to the element, and returns the text after the
 * brackets. Cardinality and the ordered flag are set on the element directly. Parent and level
 * properties are collected as requirements for the appliers and reset staysInBlock. Collected
 * requirements accumulate across calls until ClearProperties empties both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace EfdReader
{
	public sealed class PropertyParser
	{
		/// <summary>
		/// Set when parsing starts; a parent or level property resets it, as such an element is placed
		/// by its rule rather than in the block where it is written.
		/// </summary>
		public bool staysInBlock = false;
		public void ClearProperties()
		{
			parentRequirements.Clear();
			levelRequirements.Clear();
			this.staysInBlock = false;
		}

		public ParentRequirement[] GetParentRequirements()
		{
			return this.parentRequirements.ToArray();
		}

		public LevelRequirement[] GetLevelRequirements()
		{
			return this.levelRequirements.ToArray();
		}

		/// <summary>
		/// level is the element's nesting depth; parent and level properties require it to be 0.
		/// </summary>
		public string ParseProperties(ElementDefinition element, string text, int level)
		{
			// Set true on every call, so it stays true unless this call meets a parent or level
			// property.
			this.staysInBlock = true;
			// The list must open the text and may contain only letters, digits, underscore, colon,
			// comma, space, semicolon, plus, star, question mark and whitespace. Any other
			// character, such as '-' or '.', makes the match fail; the text is then returned
			// unchanged and no properties are applied.
			Match match = new Regex("^\\[[\\s\\r\\n]*[a-zA-Z0-9_:, ;\\+\\*\\?]+[\\s\\r\\n]*\\]").Match(text);
			if (match.Success)
			{
				// Drops the first and last characters of the match (the brackets) and splits on
				// ';', discarding empty entries, so "[card:+;]" yields one entry.
				string[] entries = text.Substring(1, match.Length - 2).Trim().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < entries.Length; i++)
				{
					// Splits on every colon; exactly two parts are required, so "a:b:c" or an
					// entry with no colon throws.
					string[] keyAndValue = entries[i].Trim().Split(new char[]
					{
						':'
					});
					if (keyAndValue.Length == 2)
					{
						// The key is lowercased but the value keeps its case; ParseOrdered
						// lowercases the value itself.
						string key = keyAndValue[0].ToLower().Trim();
						string value = keyAndValue[1].Trim();
						if (key.Equals("card"))
						{
							this.ParseCardinality(element, value);
						}
						else if (!key.Equals("def"))
						{
							if (key.Equals("parent"))
							{
								this.ParseParent(element, value, level);
							}
							else if (key.Equals("level"))
							{
								this.ParseLevel(element, value, level);
							}
							else if (key.Equals("ordered"))
							{
								this.ParseOrdered(element, value);
							}
							else if (key.Equals("size"))
							{
								// No definition member holds a size, so it is skipped like def.
							}
							else if (key.Equals("range"))
							{
								// No definition member holds a range, so it is skipped like def.
							}
						}
					}
					else
					{
						throw new Exception("properties do not contain 1 seperator ':'");
					}
				}
				// Returns what follows the closing bracket, trimmed at both ends.
				return text.Substring(match.Length, text.Length - match.Length).Trim();
			}
			return text;
		}
        /// <summary>
        /// Any exception from Cardinality.Parse is replaced by one that names the rejected value.
        /// </summary>
        private void ParseCardinality(ElementDefinition element, string value)
		{
			try
			{
                element.SetCardinality(Cardinality.Parse(value));
			}
			catch (Exception)
			{
				throw new Exception("property error: unrecognized cardinality " + value);
			}
		}
		/// <summary>
		/// Parses a comma-separated list of parent names into a requirement for
		/// ParentRequirementApplier.
		/// </summary>
		private void ParseParent(ElementDefinition element, string value, int level)
		{
			if (level != 0)
			{
				throw new Exception("property error: parent option can only be specified as a base element");
			}
			Regex regex = new Regex("^[A-Za-z_][A-Za-z0-9_]*");
			string[] parts = value.Split(new char[]
			{
				','
			});
			string[] parentNames = new string[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				string text = parts[i].Trim();
				// Each name must begin with a letter or underscore; an empty part from "A,,B", or
				// a name such as "9x", throws.
				if (regex.Match(text).Success)
				{
					parentNames[i] = text;
				}
				else
				{
					throw new Exception("property error: parent value '" + text + "' not valid");
				}
			}
			ParentRequirement item = new ParentRequirement(element, parentNames);
			this.parentRequirements.Add(item);
			this.staysInBlock = false;
		}

		/// <summary>
		/// Parses comma-separated integers such as "1, 2" into [1,2]. The bracket pattern in
		/// ParseProperties admits no '-', so a negative level never reaches this point.
		/// </summary>
		private void ParseLevel(ElementDefinition element, string value, int level)
		{
			if (level != 0)
			{
				throw new Exception("property error: level property can only be specified as a base element");
			}
			string[] parts = value.Split(new char[]
			{
				','
			});
			int[] levels = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				string s = parts[i].Trim();
				int num;
				try
				{
					num = int.Parse(s);
				}
				catch (Exception)
				{
                    throw new Exception("property error: level value '" + s + "' not valid");
                }
				levels[i] = num;
			}
			LevelRequirement item = new LevelRequirement(element, levels);
			this.levelRequirements.Add(item);
			this.staysInBlock = false;
		}

		/// <summary>
		/// Accepts "yes" or "no" in any case. The element's type must already be Container when
		/// this runs, otherwise it throws.
		/// </summary>
		private void ParseOrdered(ElementDefinition element, string value)
		{
		    if (element.GetElementType() != ElementType.Container)
		    {
                throw new Exception("property error: ordered property can only be specified for container element");
            }
		    string lower = value.ToLower();
		    if (lower.Equals("yes"))
		    {
		        element.SetOrdered(true);
		        return;
		    }
		    if (lower.Equals("no"))
		    {
		        element.SetOrdered(false);
		        return;
		    }
		    throw new Exception("property error: ordered property value can only be \"YES\" or \"NO\"");
        }

		/// <summary>
		/// Both lists persist across ParseProperties calls and are emptied only by ClearProperties.
		/// </summary>
		private List<ParentRequirement> parentRequirements = new List<ParentRequirement>();

		private List<LevelRequirement> levelRequirements = new List<LevelRequirement>();
	}
}
