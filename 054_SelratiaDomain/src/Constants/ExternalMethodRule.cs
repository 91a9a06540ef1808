/*
 * Holds a method oid and a comma-separated list of wildcard patterns, stored together as one
 * "oid|patterns" string, and tests method names against the patterns. The constructor parses that
 * string and GetValue rebuilds it. Match splits the patterns and runs a recursive matcher in which
 * * stands for any run of characters and ? for exactly one.
 */
using System;
using System.Text;

namespace Selratia.Domain.Constants
{
	public class ExternalMethodRule
	{
		private Guid methodOid = Guid.Empty;
		private string pattern = "";

		private const char BlockSeparator = '|';
		private const char PatternSeparator = ',';

		/// <summary>
		/// A non-null value needs a parseable Guid before the first '|' and text after it, or new
		/// Guid or blocks[1] throws. A null value leaves the rule empty.
		/// </summary>
		public ExternalMethodRule(string value)
		{
			if (value != null)
			{
				string[] blocks = value.Split(BlockSeparator);
				methodOid = new Guid(blocks[0]);
				pattern = blocks[1];
			}
		}

		/// <summary>
		/// Only the pattern decides emptiness, so a rule with an oid but no pattern makes GetValue
		/// return null and drops the oid.
		/// </summary>
		public bool IsEmpty()
		{
			return pattern.Length == 0;
		}

		public void Clear()
		{
			methodOid = Guid.Empty;
			pattern = "";
		}

		public String GetValue()
		{
			if (IsEmpty())
			{
				return null;
			}

			var sb = new StringBuilder();

			sb.Append(methodOid.ToString());
			sb.Append(BlockSeparator);
			sb.Append(pattern);

			return sb.ToString();
		}

		public string Pattern
		{
			get => pattern; 
			set => pattern = value;
		}

		public string[] GetPatterns()
		{
			return pattern.Split(PatternSeparator);
		}

		public Guid GetMethodOid()
		{
			return methodOid;
		}

		public void SetMethodOid(Guid oid)
		{
			methodOid = oid;
		}

		/// <summary>
		/// Only the method name is trimmed; a space after a comma stays part of the next pattern.
		/// </summary>
		public bool Match(string method)
		{
			string[] ps = GetPatterns();

			foreach (string p in ps)
			{
				if (MatchString(p, method.Trim()))
				{
					return true;
				}
			}

			return false;
		}

		public bool MatchString(string aPattern, string s)
		{
			return Check(aPattern, s, 0, 0);
		}

		/// <summary>
		/// "Get*" matches "GetAll": G, e and t compare equal, then the trailing star accepts the
		/// rest. "a?c" matches "abc" but not "ac". Characters are compared exactly, so case
		/// matters.
		/// </summary>
		private bool Check(string aPattern, string s, int pIndex, int sIndex)
		{
			if (pIndex == aPattern.Length)
			{
				return sIndex == s.Length;
			}

			switch (aPattern[pIndex])
			{
				case '*':
					{
						if (pIndex + 1 == aPattern.Length)
						{
							return true;
						}

						if (aPattern[pIndex + 1] == '*')
						{
							return Check(aPattern, s, pIndex + 1, sIndex);
						}

						return sIndex != s.Length && Check(aPattern, s, pIndex, sIndex + 1) || Check(aPattern, s, pIndex + 1, sIndex);
					}
				case '?':
					return sIndex != s.Length && Check(aPattern, s, pIndex + 1, sIndex + 1);
				default:
					if (sIndex == s.Length)
					{
						return false;
					}

					return s[sIndex] == aPattern[pIndex] && Check(aPattern, s, pIndex + 1, sIndex + 1);
			}
		}
	}
}
