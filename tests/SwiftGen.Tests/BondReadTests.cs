/*
 * Runs the generator on small Bond schemas and checks the Objective-C++ code that reads a Bond
 * object into a DTO. ReadFromBond generates into a fresh folder, reads one .mm file and cuts out
 * the text from the initWithBondObject body up to initWithJson, so each test asserts only on that
 * read path. The tests check that optional fields (default nothing) and nullable fields are read
 * only inside a guard, and that the braces in that text balance.
 */
using System.Linq;
using SwiftGen.Extensions;
using Xunit;

namespace SwiftGen.Tests {
  /// <summary>The guards that initWithBondObject writes for optional and nullable fields.</summary>
  public class BondReadTests {
    /// <summary>
    /// The dto argument names the file to read, so it must be the struct name plus Dto: Mover gives
    /// objc/MoverDto.mm. The schema is always written as people.bond.
    /// </summary>
    private static string ReadFromBond(string schema, string dto) {
      var mm = Schema.Read(Schema.Generate(("people.bond", schema)), "objc/" + dto + ".mm");
      return Schema.Between(mm, "initWithBondObject:(void*)obj {", "- (instancetype) initWithJson:");
    }

    [Fact]
    public void OptionalCollectionIsOpenedBeforeItsClosingBrace() {
      var fromBond = ReadFromBond("struct Place\n{\n    0: string Street;\n};\n" +
        "struct Mover\n{\n    0: BaseItemCollection<Place> Moves = nothing;\n};\n", "MoverDto");

      Assert.Contains("    if (!castObj->Moves.is_nothing()) {\n      self.moves = [[NSMutableArray alloc] init];", fromBond);
      // Equal counts of '{' and '}' show that the guard opened for Moves is closed again and does
      // not swallow or cut off the rest of the method.
      Assert.Equal(fromBond.Count(c => c == '{'), fromBond.Count(c => c == '}'));
    }

    [Fact]
    public void OptionalNullableWrappersAreCheckedForAValueBeforeUnwrapping() {
      var fromBond = ReadFromBond("struct Place\n{\n    0: string Street;\n};\n" +
        "struct Trip\n{\n    0: nullable<BaseItemCollection<Place>> Stops = nothing;\n    1: nullable<bonded<Place>> End = nothing;\n};\n", "TripDto");

      // A field that is both nullable and defaults to nothing needs both checks joined by &&, so
      // value() is only called after is_nothing has returned false.
      Assert.Contains("    if (!castObj->Stops.is_nothing() && castObj->Stops.value().hasvalue()) {\n      self.stops = ", fromBond);
      Assert.Contains("    if (!castObj->End.is_nothing() && castObj->End.value().hasvalue()) {\n      auto newObj = ", fromBond);
      Assert.Equal(fromBond.Count(c => c == '{'), fromBond.Count(c => c == '}'));
    }

    [Fact]
    public void NullableFieldsAreReadWhenTheyHoldAValue() {
      var fromBond = ReadFromBond("enum Rank\n{\n    Low,\n    High\n};\n" +
        "struct Member\n{\n    0: nullable<string> Nick;\n    1: nullable<Rank> Level;\n    2: nullable<guid> Key;\n" +
        "    3: nullable<DateTime> Joined;\n    4: nullable<bool> Active;\n    5: nullable<double> Score;\n" +
        "    6: nullable<int16> Age;\n    7: nullable<int64> Points;\n};\n", "MemberDto");

      // Strings are matched in full, including the double space after =, while the other types
      // below are matched only up to the =, since each converts its value differently.
      Assert.Contains("if (castObj->Nick.hasvalue()) self.nick =  [[NSString alloc] initWithUTF8String: castObj->Nick.value().c_str()];", fromBond);
      // Each field's property name comes from ToCamelCase, the same helper the expected assignment
      // text is built with.
      foreach (var field in new[] { "Level", "Key", "Joined", "Active", "Score", "Age", "Points" })
        Assert.Contains("if (castObj->" + field + ".hasvalue()) self." + field.ToCamelCase() + " = ", fromBond);
    }
  }
}
