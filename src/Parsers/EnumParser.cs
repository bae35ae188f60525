using SwiftGen.BondArtifacts;
using SwiftGen.Generators;
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace SwiftGen.Parsers {
  public class EnumParser : IParser {
    /// <summary>
    /// The identifier class includes ']' and '_'; the opening brace may sit on the declaration line.
    /// </summary>
    private readonly Regex _declarationRegEx = new Regex(@"^\s*(?<Declaration>(?-i)enum)\s*(?<Identifier>(?-i)[]a-zA-Z0-9_]*)\s*(?<ScopeOpen>\{)?");
    /// <summary>
    /// Unanchored, so any line containing '{' opens the body; lines before it are ignored.
    /// </summary>
    private readonly Regex _singleLineScopeOpenRegEx = new Regex(@"\s*{\s*");
    /// <summary>
    /// The name must not be empty, the value group may match empty and takes a leading '-'; a
    /// trailing "};" on a member line ends the enum.
    /// </summary>
    private readonly Regex _enumMemberRegEx = new Regex(@"^\s*(?<Identifier>(?-i)[a-zA-Z0-9_]+)\s*=?\s*(?<Value>-?[0-9]*)\s*(?<CloseScope>}\s*;\s*)?");
    private readonly Regex _singleLineScopeCloseRegEx = new Regex(@"^\s*}\s*;?\s*$");
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private ParserStatus _status = ParserStatus.AwaitingDeclaration;
    public ParserStatus Status {
      get {
        return _status;
      }
      private set {
        _status = value;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private IBondArtifact _result = new BondEnum();
    public IBondArtifact Result => _result;

    public bool ParseLine(string input) {
      switch(Status) {
        case ParserStatus.AwaitingDeclaration:
        FindDeclaration(input);
        break;
        case ParserStatus.AwaitingScopeOpen:
        FindScopeOpen(input);
        break;
        case ParserStatus.CollectingValues:
        // The close check runs first; a bare '}' line never matches the member pattern, so without
        // this check the enum would never finish.
        if(!FindScopeClose(input))
          FindValue(input);
        break;
        // Only Done reaches here, so calling ParseLine after it has returned true throws; Lexer
        // discards the parser at that point.
        default:
        throw new Exception("how the hell did I get here?");
      }
      return Status == ParserStatus.Done;
    }

    private void FindDeclaration(string input) {
      var matches = _declarationRegEx.Matches(input);
      // The Identifier group uses '*', so it succeeds on any matching line, even with an empty
      // name. With '{' on the same line, the scope-open state is skipped.
      if(matches.Count == 1 && matches[0].Groups["Identifier"].Success) {
        ((BondEnum)Result).Identifier = matches[0].Groups["Identifier"].Value;
        Status = ParserStatus.AwaitingScopeOpen;
        if(matches[0].Groups["ScopeOpen"].Success) {
          Status = ParserStatus.CollectingValues;
        }
      }
    }

    private void FindScopeOpen(string input) {
      if(_singleLineScopeOpenRegEx.IsMatch(input)) {
        Status = ParserStatus.CollectingValues;
      }
    }

    private void FindValue(string input) {
      var matches = _enumMemberRegEx.Matches(input);
      // A line that does not start with a name, such as a comment or a lone comma, adds no member.
      if(matches.Count == 1 && matches[0].Groups["Identifier"].Success) {
        var value = new EnumValue() {
          Identifier = matches[0].Groups["Identifier"].Value
        };
        // This group is not optional, so it always succeeds: 'Red = 2,' stores "2", and 'Green,'
        // stores an empty string.
        if (matches[0].Groups["Value"].Success) {
          value.DefaultValue = matches[0].Groups["Value"].Value;
        }
        // 'Blue = 3 };' both adds Blue and ends the enum; Done is set before the add, but
        // ParseLine only checks Status afterwards.
        if(matches[0].Groups["CloseScope"].Success) {
          TypeRepository.Enumerations.Add(((BondEnum)Result).Identifier);
          Status = ParserStatus.Done;
        }
        ((BondEnum)Result).Values.Add(value);
      }
    }

    private bool FindScopeClose(string input) {
      if(_singleLineScopeCloseRegEx.IsMatch(input)) {
        TypeRepository.Enumerations.Add(((BondEnum)Result).Identifier);
        Status = ParserStatus.Done;
        return true;
      }
      return false;
    }
  }
}
