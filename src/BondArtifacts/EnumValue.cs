/*
 * Holds one enum member's name and its value text as written, such as -1; EnumParser stores an
 * empty string when the member has no value.
 */
using System.Diagnostics;

namespace SwiftGen.BondArtifacts {
  public struct EnumValue {
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private string _identifier;
    public string Identifier {
      get {
        return _identifier;
      }
      set {
        _identifier = value;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private string _defaultValue;
    public string DefaultValue {
      get {
        return _defaultValue;
      }
      set {
        _defaultValue = value;
      }
    }
  }
}
