using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Quarizo {

  /// <summary>
  /// Hex display of bytes.
  /// </summary>
  public class Hex {
    /// <summary>
    /// Shared instance with mutable settings, so changing it affects every user of Default.
    /// </summary>
    private static Hex defaultHex = new Hex();
    private int blockSizeInDigits = 8;
    private int blocksPerLine = 2;
    private string digitSep = string.Empty;
    private string blockSep = " ";
    private int lineLength;
    /// <summary>
    /// {0} is the line's start offset and {1} is DisplayStringSep, e.g. offset 16 gives "00000010"
    /// followed by the separator.
    /// </summary>
    private string offsetFormat = "{0:X8}{1}";
    /// <summary>
    /// {0} is the byte and {1} is DigitSep, e.g. 10 with " " gives "0a ".
    /// </summary>
    private string digitFormat = "{0:x2}{1}";
    private string displayStringSep = "   ";

    public Hex()
      : this(" ") {
    }

    public Hex(string digitSep) {
      this.digitSep = digitSep;
      // Computed once from the field values here. Later changes to block size, blocks per line,
      // BlockSep or DigitSep do not update it. With the defaults: 2*1 + 2*((2+1)*8) = 50.
      this.lineLength = this.blocksPerLine * this.blockSep.Length + this.blocksPerLine * ((2 + digitSep.Length) * this.blockSizeInDigits);
    }

    /// <summary>
    /// Default Hex with a single space digit separator.
    /// </summary>
    public static Hex Default {
      get { return defaultHex; }
    }

    /// <summary>
    /// The number of hex digits in a block that is followed by a Hex.BlockSep.
    /// </summary>
    public int BlockSizeInDigits {
      // GetHexLines takes this many bytes per block.
      get { return blockSizeInDigits; }
      set { blockSizeInDigits = value; }
    }
    /// <summary>
    /// The number of blocks in each line of output.
    /// </summary>
    public int BlocksPerLine {
      get { return blocksPerLine; }
      set { blocksPerLine = value; }
    }
    /// <summary>
    /// The value that is appended after each digit.
    /// </summary>
    public string DigitSep {
      get { return digitSep; }
      set { digitSep = value; }
    }
    /// <summary>
    /// The value that is appended after a Hex.BlockSizeInDigits number of digits.
    /// </summary>
    public string BlockSep {
      get { return blockSep; }
      set { blockSep = value; }
    }

    /// <summary>
    /// The format string for the offset of a line.
    /// </summary>
    public string OffsetFormat {
      get { return offsetFormat; }
      set { offsetFormat = value; }
    }

    /// <summary>
    /// The format string for a single digit.
    /// </summary>
    public string DigitFormat {
      get { return digitFormat; }
      set { digitFormat = value; }
    }

    /// <summary>
    /// Converts a byte array into hex digits.
    /// </summary>
    /// <param name="bytes">Array of bytes to convert</param>
    /// <param name="start">Start index into byte array</param>
    /// <param name="count">Number of bytes to convert</param>
    /// <returns>String of hex digits</returns>
    public string GetHex(byte[] bytes, int start, int count) {
      StringBuilder result = new StringBuilder();
      // The count is clamped to the bytes left after start. A start past the end gives an empty
      // string.
      for (int lastIndex = Math.Min(count, bytes.Length - start), i = start; i < start + lastIndex; i++) {
        result.AppendFormat(digitFormat, bytes[i], digitSep);
      }
      return result.ToString();
    }

    /// <summary>
    /// Converts a byte array into hex digits lines of text.
    /// </summary>
    /// <param name="bytes">Array of bytes to display</param>
    /// <returns>Array of text lines</returns>
    public string[] GetHexLines(byte[] bytes) {
      // Whole array, with no offsets and no display text.
      return GetHexLines(bytes, 0, bytes.Length, false, false);
    }


    /// <summary>
    /// The string that should always be appended before the Display string.
    /// </summary>
    public string DisplayStringSep {
      get { return displayStringSep; }
      set { displayStringSep = value; }
    }

    /// <summary>
    /// Converts an array of bytes into a series of text lines containing hex digits with an optional leading offset and trailing display paragram with \0 and . replacing control characters.
    /// </summary>
    /// <param name="bytes">Array of bytes to convert</param>
    /// <param name="start">Index in array to start</param>
    /// <param name="count">Number of bytes to convert</param>
    /// <param name="prependOffset">True to prepend the \0 based offset of the line</param>
    /// <param name="appendDisplayString">True to append a string of the hex character replaced with text representations of bytes</param>
    /// <returns>Lines of text</returns>
    public string[] GetHexLines(byte[] bytes, int start, int count, bool prependOffset, bool appendDisplayString) {
      // With the defaults, 8 * 2 = 16 bytes per line.
      int bytesPerLine = blockSizeInDigits * blocksPerLine;
      // Only used as the initial list capacity.
      int lines = bytes.Length % bytesPerLine;
      ArrayList l = new ArrayList(lines);
      int i = start;
      int j = 0;
      int lineStartOffset = start;
      string line = string.Empty;
      // do-while, so a zero count still yields one line.
      do {
        // Each pass takes at most one block, and fewer at the end of the data.
        int lastIndex = Math.Min(blockSizeInDigits, (start + count) - i);
        line += this.GetHex(bytes, i, lastIndex);
        i += lastIndex;
        // A line ends after BlocksPerLine blocks or at the end of the data.
        if ((j >= (blocksPerLine - 1)) || (i >= start + count)) {

          // Display string
          if (appendDisplayString) {

            // Pad out for lines that don't fill the entire hex format section
            if (line.Length < this.lineLength) {
              // Short last lines are padded so their display text lines up with full lines.
              line += new string(' ', this.lineLength - line.Length);
            }

            // Disp string sep
            line += displayStringSep;

            // Display string bytes the bytes in this line
            line += FormatUtils.Default.GetDisplayString(bytes, lineStartOffset, i - lineStartOffset);
          }
            
          // Offset
          if (prependOffset) {
            // The offset is added after padding, so lineLength measures only the hex part.
            line = string.Format(offsetFormat, lineStartOffset, this.displayStringSep) + line;
          }

          lineStartOffset = i;

          l.Add(line);
          line = string.Empty;
          j = 0;

        }else {
          // BlockSep goes only between blocks on a line, never after the last block.
          line += blockSep;
          j++;
        }

      }
      while (i < start + count);

      return (string[])l.ToArray(typeof(string));
    }

    /// <summary>
    /// Parses hex digits from a string into an array of bytes.
    /// </summary>
    /// <param name="hexDigits">String of hex digits</param>
    /// <returns>Array of bytes</returns>
    /// <exception cref="Exception">If an odd number of hex digits are specified or if hexDigits is not of the form ([0-9a-fA-F]{2})+</exception>
    public static byte[] Parse(string hexDigits) {
      return Parse(hexDigits, 0);
    }

    /// <summary>
    /// Parses hex digits from a string into an array of bytes.
    /// </summary>
    /// <param name="hexDigits">String of hex digits</param>
    /// <param name="start">Start offset into hexDigits</param>
    /// <returns>Array of bytes</returns>
    /// <exception cref="Exception">If an odd number of hex digits are specified or if hexDigits is not of the form ([0-9a-fA-F]{2})+</exception>
    public static byte[] Parse(string hexDigits, int start) {
      // start is a character offset, not a byte offset.
      return Parse(hexDigits, start, hexDigits.Length - start);
    }

    /// <summary>
    /// Parses hex digits from a string into an array of bytes.
    /// </summary>
    /// <param name="hexDigits">String of hex digits</param>
    /// <param name="start">Start offset into hexDigits</param>
    /// <param name="length">Number of digits to parse</param>
    public static byte[] Parse(string hexDigits, int start, int length) {
      return new List<byte>(Read(hexDigits, start, length)).ToArray();
    }

    /// <summary>
    /// Reads hex digits from a string one byte at a time.
    /// </summary>
    /// <param name="hexDigits">String of hex digits</param>
    /// <param name="start">Start offset into hexDigits</param>
    /// <param name="length">Number of digits to parse</param>
    /// <returns>Bytes read from string of hex digits</returns>
    public static IEnumerable<byte> Read(string hexDigits, int start, int length) {
      // length counts characters, two per byte, e.g. "0aFF" gives 0x0A, 0xFF. Parsing is lazy, so
      // bad or odd-length input throws only during enumeration, from Substring or byte.Parse.
      int end = start + length;
      while (start < end) {
        string hexDigit = hexDigits.Substring(start, 2);
        byte b = byte.Parse(hexDigit, NumberStyles.HexNumber);
        yield return b;
        start += 2;
      }
    }
  }

}
