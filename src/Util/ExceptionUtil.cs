using System;

namespace Util
{
	/// <summary>
	/// This class provides methods for manipulating .NET exceptions.
	/// </summary>
	public class ExceptionUtil
	{
		/// <summary>
		/// The string that separates the inner/outer exceptions.
		/// </summary>
		private const String INNER_SEPARATOR = "----- inner exception ---->";
		private const String INNER_INDENT = "     ";
		private const String NEW_LINE = "\r\n";

		public static String toString(Exception e)
		{
			return toString(e, true);
		}

		public static String toString(Exception e, bool stacktrace)
		{
			return toString(e, stacktrace, true);
		}

		public static String toString(Exception e, bool stacktrace, bool inner)
		{
			String s = String.Empty;

			if (e != null)
			{
				// The slots are the message, then the optional stack trace, then the optional
				// separator and inner text. Example: both flags on gives 4 slots.
				String[] info = new String[1 + (stacktrace ? 1 : 0) + (inner ? 2 : 0)];
				info[0] = e.GetType().FullName + ":  " + e.Message;

				// stacktrace
				if (stacktrace == true)
				{
					info[1] = e.StackTrace;
				}

				// inner tail
				if (inner == true && e.InnerException != null)
				{
					// The separator goes right after the stack trace slot, or right after the
					// message when no trace is included.
					int i = stacktrace ? 2 : 1;

					// append seperator
					info[i] = INNER_SEPARATOR;

					// recursively process tail
					String inner_s = toString(e.InnerException, stacktrace);
					// Every line of the inner text is indented, so deeper exceptions shift further
					// right.
					inner_s = INNER_INDENT + inner_s.Replace(NEW_LINE, NEW_LINE + INNER_INDENT);
					info[i+1] = inner_s;
				}

				// When inner is true but there is no inner exception, the last two slots stay
				// null.
				s = ArrayUtil.toString(info, NEW_LINE);
			}

			return s;
		}
	}
}
