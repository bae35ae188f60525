/*
 * Lowercases only the first character, as in Name to name; empty input throws.
 */
namespace SwiftGen.Extensions {
  public static class StringExtensions {
    public static string ToCamelCase(this string self)
      => self.Substring(0, 1).ToLower() + self.Substring(1);
  }
}
