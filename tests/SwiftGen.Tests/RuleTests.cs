/*
 * Checks the rules the generators rely on, mostly by calling the parsers and field types directly,
 * plus two runs of the whole program. StructParser and EnumParser are fed one line at a time, and
 * ParseLine returns true on the line that completes the object; Result then holds it. Field tests
 * cover how wrapper types are stripped to a raw type plus flags, how identifiers are renamed for
 * the DTO, and how DtoType picks a native, enum or Dto type. Enum names are kept in the static
 * TypeRepository.Enumerations, which these tests both add to and read, so its contents carry over
 * between tests.
 */
using System.Linq;
using SwiftGen.BondArtifacts;
using SwiftGen.Generators;
using SwiftGen.Parsers;
using Xunit;

namespace SwiftGen.Tests {
  /// <summary>The parsing and naming rules the generators rest on.</summary>
  public class RuleTests {
    /// <summary>
    /// Only the last ParseLine result is kept, so the struct must end exactly on the final line
    /// given. The cast makes a parser that returns another type fail the test.
    /// </summary>
    private static BondStruct ParseStruct(params string[] lines) {
      var parser = new StructParser();
      var done = false;
      foreach (var line in lines)
        done = parser.ParseLine(line);
      Assert.True(done);
      return (BondStruct)parser.Result;
    }

    [Fact]
    public void StructParserStripsWrappersAndMarksNothingDefaultsOptional() {
      var parsed = ParseStruct("struct Crate : Box", "{",
        "0: nullable<string> Label;",
        "1: bonded<Lid> Top;",
        "2: vector<Slat> Sides;",
        "3: nullable<BaseItemCollection<Slat>> Spares;",
        "4: int64 Weight = nothing;",
        "5: double Depth = 3;",
        "};");
      // ToDictionary throws on a repeated identifier, so the field names in this schema must stay
      // distinct.
      var fields = parsed.Fields.ToDictionary(f => f.Identifier);

      Assert.Equal("Crate", parsed.Identifier);
      Assert.Equal("Box", parsed.BaseClassName);
      Assert.Equal(6, fields.Count);
      Assert.True(fields["Label"].IsNullable);
      Assert.Equal("string", fields["Label"].RawTypeName);
      Assert.True(fields["Top"].IsBonded);
      Assert.Equal("Lid", fields["Top"].RawTypeName);
      Assert.True(fields["Sides"].IsArray);
      Assert.Equal("Slat", fields["Sides"].RawTypeName);
      Assert.True(fields["Spares"].IsNullable && fields["Spares"].IsBaseItemCollection);
      Assert.Equal("Slat", fields["Spares"].RawTypeName);
      // Only a default of nothing makes a field optional; Depth's default of 3 does not.
      Assert.True(fields["Weight"].IsOptional);
      Assert.Equal("int64", fields["Weight"].RawTypeName);
      Assert.False(fields["Depth"].IsOptional);
      // Each wrapper sets only its own flag, so Label is not optional, Top is not nullable and
      // Sides is not bonded.
      Assert.False(fields["Label"].IsOptional || fields["Top"].IsNullable || fields["Sides"].IsBonded);
    }

    [Fact]
    public void EnumParserEndsOnMemberLineWithClosingBrace() {
      var parser = new EnumParser();
      // ParseLine returns false until the closing brace, which here shares a line with the last
      // member, Sour.
      Assert.False(parser.ParseLine("enum Flavor {"));
      Assert.False(parser.ParseLine("Sweet,"));
      // A comment line and a lone comma add no values, so only Sweet and Sour are listed.
      Assert.False(parser.ParseLine("// the sour one"));
      Assert.False(parser.ParseLine(","));
      Assert.True(parser.ParseLine("Sour };"));

      var parsed = (BondEnum)parser.Result;
      Assert.Equal("Flavor", parsed.Identifier);
      Assert.Equal(new[] { "Sweet", "Sour" }, parsed.Values.Select(v => v.Identifier));
      // Parsing an enum records its name in TypeRepository.Enumerations as a side effect.
      Assert.Contains("Flavor", TypeRepository.Enumerations);
    }

    [Fact]
    public void NamesAndFieldTypesMayHoldTheDigitZeroAndEnumNamesAnUnderscore() {
      // Status10 and Point0 hold the digits 1 and 0, and Fill_Kind holds an underscore. Each is
      // used as a field type, so its name must survive being resolved from Shape.
      var output = Schema.Generate(("shape.bond", "enum Status10\n{\n    Ok,\n    Failed\n};\n" +
        "enum Fill_Kind\n{\n    Solid\n};\n" +
        "struct Point0\n{\n    0: double X;\n};\n" +
        "struct Shape\n{\n    0: Point0 Origin;\n    1: Status10 State;\n    2: nullable<Fill_Kind> Fill;\n};\n"));
      var swift = Schema.Read(output, "swift/Shape.swift");

      Assert.Contains("public enum Fill_Kind:", Schema.Read(output, "swift/Fill_Kind.swift"));
      Assert.Contains("public private(set) var fill$ = Variable<Fill_Kind?>(nil)", swift);

      Assert.Contains("public enum Status10:", Schema.Read(output, "swift/Status10.swift"));
      Assert.Contains("public private(set) var origin = Point0()", swift);
      Assert.Contains("public private(set) var state$ = Variable<Status10?>(nil)", swift);
      Assert.Contains("@property Point0Dto* origin;", Schema.Read(output, "objc/ShapeDto.h"));
    }

    [Fact]
    public void FirstOfTwoSameNamedObjectsIsKept() {
      // Both definitions sit in one file. The generated Twin.swift holds the first definition's
      // field and not the second's.
      var output = Schema.Generate(("twice.bond",
        "struct Twin\n{\n    0: string First;\n};\nstruct Twin\n{\n    0: string Second;\n};\n"));
      var swift = Schema.Read(output, "swift/Twin.swift");

      Assert.Contains("first$", swift);
      Assert.DoesNotContain("second$", swift);
    }

    [Fact]
    public void DtoIdentifierRenamesObjCKeywordsOnly() {
      // Description and CopyTo are renamed in the DTO to desc and cpyTo, while Title is only
      // lower-cased. SwiftIdentifier is not renamed: Description becomes description.
      var description = new BondStructField { Identifier = "Description", RawTypeName = "string" };
      var copyTo = new BondStructField { Identifier = "CopyTo", RawTypeName = "string" };
      var other = new BondStructField { Identifier = "Title", RawTypeName = "string" };

      Assert.Equal("desc", description.DtoIdentifier);
      Assert.Equal("description", description.SwiftIdentifier);
      Assert.Equal("cpyTo", copyTo.DtoIdentifier);
      Assert.Equal("title", other.DtoIdentifier);
    }

    [Fact]
    public void DtoTypeMapsNativeEnumAndStructTypes() {
      // Season is added by hand so DtoType treats it as an enum; the entry stays in the shared
      // collection for the later tests.
      TypeRepository.Enumerations.Add("Season");

      Assert.Equal("NSNumber", new BondStructField { RawTypeName = "int64" }.DtoType);
      Assert.Equal("NSDate", new BondStructField { RawTypeName = "DateTime" }.DtoType);
      Assert.Equal("Season", new BondStructField { RawTypeName = "Season" }.DtoType);
      // A raw type that is neither native nor a known enum is taken to be a struct and gets the
      // Dto suffix: Orchard becomes OrchardDto.
      Assert.Equal("OrchardDto", new BondStructField { RawTypeName = "Orchard" }.DtoType);
    }
  }
}
