/*
 * Tests utilities used by the cleaner. File overwriting is checked by length and content, and
 * deletion through a relative path inside a folder whose name has a space. A check of a byte range
 * is verified to read only that range. Array search, quoting, base64 and wildcard helpers are
 * checked against worked values.
 */
using System;
using System.IO;
using System.Text;
using Data;
using Util;
using Util.FileClorox;
using Util.Text;
using Xunit;

namespace Cleaner.Tests {
	public class UtilTests {
		[Fact]
		public void bleachOverwritesTheFileAndRenamedDeleteFindsItsFolder() {
			string dir = Path.Combine(TestSupport.tempDir(), "my folder");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "secret.txt");
			File.WriteAllText(file, new string('s', 300));

			// One pass over the 300 's' characters keeps the length at 300 but leaves no run of
			// three 's'.
			FileUtil.bleachFile(file, 1);
			string bleached = Encoding.ASCII.GetString(File.ReadAllBytes(file));
			string cwd = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.GetDirectoryName(dir);
			// The relative path only resolves because the current directory is the folder's
			// parent; it is restored in finally.
			try { FileUtil.bleachAndDelete(Path.Combine("my folder", "secret.txt"), 1, true); }
			finally { Environment.CurrentDirectory = cwd; }

			Assert.Equal(300, bleached.Length);
			Assert.DoesNotContain("sss", bleached);
			Assert.Empty(Directory.GetFiles(dir));
		}

		[Fact]
		public void phaseVerifiedLooksOnlyAtTheRangeGiven() {
			string file = Path.Combine(TestSupport.tempDir(), "range.bin");
			byte[] data = new byte[2048];
			// Bytes 0 to 1023 are zero and bytes from 1024 on are 0x41, so a range reaching index
			// 1024 fails the ZEROS check.
			for (int i = 1024; i < data.Length; i++)
				data[i] = 0x41;
			File.WriteAllBytes(file, data);

			Assert.True(new FileClorox().filePhaseVerified(file, 0, 1024, CloroxCycle.ZEROS));
			Assert.False(new FileClorox().filePhaseVerified(file, 0, 1025, CloroxCycle.ZEROS));
		}

		[Fact]
		public void closestObjectLowerInAnAscendingArray() {
			int[] a = { 1, 3, 5, 7 };
			// 6 is not in the array, so the nearest lower value is 5 at index 2; with false, 5
			// itself is not allowed and 3 at index 1 is returned.
			Assert.Equal(2, ArrayUtil.closestObjectLower(a, 6, true, true));
			Assert.Equal(2, ArrayUtil.closestObjectLower(a, 5, true, true));
			Assert.Equal(1, ArrayUtil.closestObjectLower(a, 5, false, true));
			// Nothing in the array is strictly below 1, so the result is -1.
			Assert.Equal(-1, ArrayUtil.closestObjectLower(a, 1, false, true));
		}

		[Fact]
		public void stringHelpersKeepToTheirSidesQuotesAndCharacters() {
			Assert.Equal("\"a", StringUtil.stringBeginAndEnd("a", "\"", true, false, true));
			Assert.Equal("a\"", StringUtil.stringBeginAndEnd("a", "\"", false, true, true));
			// The apostrophe inside the quotes does not start a quoted span, so 'x' is found at
			// index 7.
			Assert.Equal(7, StringUtil.unquotedIndexOfAny("\"it's\" x", 0, new char[] { 'x' }, false));
			string text = "Grüße \u20ac 5";
			Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)), StringUtil.convertToBase64(text));
			Assert.Equal(text, StringUtil.convertFromBase64(StringUtil.convertToBase64(text)));
		}

		[Fact]
		public void wildcardMatchesRegexCharactersLiterally() {
			// The braces and caret match literally while '*' still matches "b", so "a{2}" does not
			// match "aa".
			Assert.True(new Wildcard("a{2}^*").isMatch("a{2}^b"));
			Assert.False(new Wildcard("a{2}").isMatch("aa"));
			Assert.True(CookieAddress.parse("*.example.com:$id").matches(CookieAddress.parse("www.example.com:$id")));
		}
	}
}
