/*
 * Line-by-line state machine that reads one struct definition into a BondStruct, using the same
 * declaration, brace and body states as EnumParser. Each field line becomes a BondStructField
 * whose flags record the nullable, BaseItemCollection, bonded and vector wrappers. Any type not in
 * TypeRepository.NativeTypeMap is added to TypeRepository.ReferenceTypes. Unlike the enum parser,
 * closing the struct adds nothing to TypeRepository.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using SwiftGen.BondArtifacts;
using SwiftGen.Generators;

namespace SwiftGen.Parsers {
  public class StructParser : IParser {
    /// <summary>
    /// Example: 'struct Item&lt;T&gt; : Base {' gives Identifier Item, IsGeneric true and
    /// BaseClassName Base, and goes straight to collecting fields. The colon is optional, and the
    /// struct's name may not contain '_'.
    /// </summary>
    private readonly Regex _declarationRegEx = new Regex(@"^\s*(?<Declaration>(?-i)struct)\s*(?<Identifier>(?-i)[]a-zA-Z0-9]*)(?<GenericArg><T>)?\s*:?\s*(?<BaseClass>[a-zA-Z0-9]+)?\s*(?<ScopeOpen>{)?");
    private readonly Regex _singleLineScopeOpenRegEx = new Regex(@"\s*{\s*");
    private readonly Regex _singleLineScopeCloseRegEx = new Regex(@"^\s*}\s*;?\s*$");
    /// <summary>
    /// Field lines must end in ';'. The type class has no comma, so multi-argument types don't
    /// match.
    /// </summary>
    private readonly Regex _fieldDefinitionRegEx = new Regex(@"^\s*[0-9]*:\s*(?<IsOptional>(?-i)optional)?\s*(?<FieldType>[a-zA-Z0-9_<>]*)\s*(?<Identifier>[a-zA-Z0-9]*)\s*=?\s*(?<DefaultValue>[a-zA-Z0-9]*)?(;$)");
    private readonly Regex _nullableTypeRegEx = new Regex(@"^nullable<(?<InnerType>[a-zA-Z0-9_<>]*)>$");
    private readonly Regex _bondedTypeRegEx = new Regex(@"^bonded<(?<InnerType>[a-zA-Z0-9<>]*)>$");
    private readonly Regex _collectionWrapperRegEx = new Regex(@"BaseItemCollection<(?<InnerType>[a-zA-Z0-9]*)>");
    private readonly Regex _vectorRegex = new Regex(@"^vector<(?<InnerType>[a-zA-Z]*)>$");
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
    private IBondArtifact _result = new BondStruct();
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
        if(!FindScopeClose(input))
          FindField(input);
        break;
        default:
        throw new Exception("how the hell did I get here?");
      }
      return Status == ParserStatus.Done;
    }

    private void FindDeclaration(string input) {
      var matches = _declarationRegEx.Matches(input);
      if(matches.Count == 1 && matches[0].Groups["Identifier"].Success) {
        ((BondStruct)Result).Identifier = matches[0].Groups["Identifier"].Value;
        if(matches[0].Groups["BaseClass"].Success) {
          ((BondStruct)Result).BaseClassName = matches[0].Groups["BaseClass"].Value;
        }
        ((BondStruct)Result).IsGeneric = matches[0].Groups["GenericArg"].Success;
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

    /// <summary>
    /// Example: '0: optional nullable&lt;string&gt; name = nothing;' gives FieldType
    /// nullable&lt;string&gt;, Identifier name and DefaultValue nothing. A line that does not end
    /// in ';' or does not fit the pattern adds no field.
    /// </summary>
    private void FindField(string input) {
      var matches = _fieldDefinitionRegEx.Matches(input);
      if(matches.Count == 1) {
        var field = new BondStructField() {
          Identifier = matches[0].Groups["Identifier"].Value,
          IsOptional = matches[0].Groups["IsOptional"].Success
        };
        var fieldType = matches[0].Groups["FieldType"].Value.Trim();
        // Each wrapper is peeled at most once, in a fixed order: nullable, BaseItemCollection,
        // bonded, vector. So nullable<vector<Foo>> becomes Foo with IsNullable and IsArray, but
        // vector<nullable<Foo>> matches neither anchored pattern and stays whole.
        if(_nullableTypeRegEx.IsMatch(fieldType)) {
          field.IsNullable = true;
          fieldType = _nullableTypeRegEx.Matches(fieldType)[0].Groups["InnerType"].Value;
        }
        // This pattern is unanchored, so the wrapper is found anywhere in the type text, and it
        // also marks the field generic.
        if(_collectionWrapperRegEx.IsMatch(fieldType)) {
          field.IsBaseItemCollection = true;
          fieldType = _collectionWrapperRegEx.Matches(fieldType)[0].Groups["InnerType"].Value;
          field.IsGeneric = true;
        }
        if(_bondedTypeRegEx.IsMatch(fieldType)) {
          field.IsBonded = true;
          fieldType = _bondedTypeRegEx.Matches(fieldType)[0].Groups["InnerType"].Value;
        }
        if(_vectorRegex.IsMatch(fieldType)) {
          field.IsArray = true;
          fieldType = _vectorRegex.Matches(fieldType)[0].Groups["InnerType"].Value;
        }
        if(matches[0].Groups["DefaultValue"].Success) {
          field.DefaultValue = matches[0].Groups["DefaultValue"].Value;
        }

        field.RawTypeName = fieldType;
        // The unwrapped name decides native versus reference: for vector<Foo>, Foo is looked up,
        // not the vector.
        if(!TypeRepository.NativeTypeMap.ContainsKey(fieldType)) {
          TypeRepository.ReferenceTypes.Add(fieldType);
        }
        // This replaces the value taken from the optional keyword: the field ends up optional only
        // when its default is nothing, so '0: optional string s;' ends with IsOptional false.
        field.IsOptional = field.DefaultValue == "nothing";

        ((BondStruct)Result).Fields.Add(field);
      }
    }

    private bool FindScopeClose(string input) {
      if(_singleLineScopeCloseRegEx.IsMatch(input)) {
        Status = ParserStatus.Done;
        return true;
      }
      return false;
    }
  }
}
