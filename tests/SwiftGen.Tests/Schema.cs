using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SwiftGen.Tests {
  /// <summary>
  /// Writes schema files to a fresh folder and runs the program on it, as a user would.
  /// </summary>
  internal static class Schema {
    public static string Generate(params (string File, string Text)[] files) {
      var root = Path.Combine(Path.GetTempPath(), "swiftgen-" + Guid.NewGuid().ToString("N"));
      var input = Path.Combine(root, "in");
      Directory.CreateDirectory(input);
      foreach (var (file, text) in files)
        File.WriteAllText(Path.Combine(input, file), text);
      var output = Path.Combine(root, "out");
      MainClass.Main(new[] { input, "--output-dir=" + output });
      return output;
    }

    /// <summary>A written file, with line ends as "\n" whatever the platform writes.</summary>
    public static string Read(string output, string relativePath)
      => File.ReadAllText(Path.Combine(output, relativePath)).Replace("\r", "");

    /// <summary>The text between the first occurrence of start and the next occurrence of end.</summary>
    public static string Between(string text, string start, string end) {
      var from = text.IndexOf(start, StringComparison.Ordinal);
      Assert.True(from >= 0, "missing: " + start);
      var to = text.IndexOf(end, from + start.Length, StringComparison.Ordinal);
      return text.Substring(from, (to < 0 ? text.Length : to) - from);
    }
  }
}
