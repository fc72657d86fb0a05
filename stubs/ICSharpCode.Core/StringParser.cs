// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System.Text;

namespace ICSharpCode.Core
{
	/// <summary>
	/// Replaces <c>${res:key}</c> tags with <see cref="ResourceService.GetString"/>(key); other text,
	/// other tags and unclosed tags stay as they are.
	/// </summary>
	public static class StringParser
	{
		private const string Tag = "${res:";

		/// <summary>The text with its resource tags replaced; null for null.</summary>
		public static string Parse(string input)
		{
			if (input == null || input.IndexOf(Tag, System.StringComparison.Ordinal) < 0)
			{
				return input;
			}
			StringBuilder output = new StringBuilder();
			int position = 0;
			while (position < input.Length)
			{
				int start = input.IndexOf(Tag, position, System.StringComparison.Ordinal);
				int end = start < 0 ? -1 : input.IndexOf('}', start);
				if (end < 0)
				{
					output.Append(input, position, input.Length - position);
					break;
				}
				output.Append(input, position, start - position);
				output.Append(ResourceService.GetString(input.Substring(start + Tag.Length, end - start - Tag.Length)));
				position = end + 1;
			}
			return output.ToString();
		}
	}
}
