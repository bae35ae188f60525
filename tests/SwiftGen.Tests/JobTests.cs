/*
 * End-to-end checks of the outputs the generator writes from a pair of Bond schema files: a Swift
 * model class, Swift enums, an Objective-C DTO header and its .mm implementation, and the error
 * raised for an unknown base struct. Most tests pass ParentFile and ChildFile through GenerateDog,
 * which writes them as animal.bond and dog.bond, then read one output file and look for exact
 * snippets. Dog derives from Animal, which is declared in the imported file, so these tests also
 * show that base types are resolved across files.
 */
using System;
using System.Linq;
using Xunit;

namespace SwiftGen.Tests {
  /// <summary>One test for each thing the program writes, and for its error path.</summary>
  public class JobTests {
    /// <summary>
    /// Declares the enum Mood and the base struct Animal that ChildFile refers to.
    /// </summary>
    private const string ParentFile = @"
namespace Zoo

enum Mood
{
    Calm,
    Angry
};

struct Animal
{
    0: string Tag;
};
";

    /// <summary>
    /// Dog has one field of each kind the generators treat differently (native int64, enum, nested
    /// struct, vector) and inherits Tag from Animal.
    /// </summary>
    private const string ChildFile = @"
import ""animal.bond""

struct Bone
{
    0: double Weight;
};

struct Dog : Animal
{
    0: int64 Age;
    1: Mood Temper;
    2: Bone Toy;
    3: vector<string> Tricks;
};
";

    /// <summary>
    /// Each call writes to a new temporary folder, so the tests share no output.
    /// </summary>
    private static string GenerateDog()
      => Schema.Generate(("animal.bond", ParentFile), ("dog.bond", ChildFile));

    [Fact]
    public void StructBecomesSwiftModelClassWithInheritedFields() {
      var swift = Schema.Read(GenerateDog(), "swift/Dog.swift");

      Assert.Contains("public class Dog: DomainModelType {", swift);
      Assert.Contains("public private(set) var dto: DogDto", swift);
      // The inherited Tag gets its own observable in Dog.swift, so base fields appear on the Swift
      // subclass.
      Assert.Contains("public private(set) var tag$ = Variable<String?>(nil)", swift);
      Assert.Contains("public private(set) var age$ = Variable<Int64?>(nil)", swift);
      Assert.Contains("public private(set) var temper$ = Variable<Mood?>(nil)", swift);
      Assert.Contains("public private(set) var tricks$ = Variable<[String]>([])", swift);
      // A struct field is not wrapped in Variable; it holds a child model created at once, while
      // scalar, enum and array fields get an observable whose name ends in $.
      Assert.Contains("public private(set) var toy = Bone()", swift);
      // Between stops at the first "\n  }" after the onNext header, so the assertions below see
      // only that method's body.
      var onNext = Schema.Between(swift, "public func onNext(dto: AnyObject)", "\n  }");
      Assert.Contains("tag$.value = dto.tag", onNext);
      Assert.Contains("age$.value = dto.age != nil ? dto.age.longLongValue : nil", onNext);
      Assert.Contains("temper$.value = Mood(fromStringValue: dto.temperStringValue)", onNext);
      Assert.Contains("tricks$.value = dto.tricks as? [String] ?? []", onNext);
      Assert.Contains("if (dto.toy != nil) { toy.onNext(dto.toy) } else { toy = Bone(nil, owner: self); self.dto.toy = toy.dto }", onNext);
      // This text lies outside onNext: it builds toy from the existing DTO and writes the child's
      // dto back into the parent.
      Assert.Contains("    toy = Bone(self.dto.toy, owner: self)\n    self.dto.toy = toy.dto\n", swift);
    }

    [Fact]
    public void EnumBecomesSwiftEnumWithIntegerMapping() {
      // Paint uses implicit values, which start at 0. Size starts at an explicit 3 and also has a
      // negative value.
      var output = Schema.Generate(("paint.bond", "enum Paint\n{\n    Red,\n    Green,\n    Blue\n};\n"),
        ("size.bond", "enum Size\n{\n    Small = 3,\n    Medium,\n    Unknown = -1\n};\n"));
      var swift = Schema.Read(output, "swift/Paint.swift");

      Assert.Contains("public enum Paint: String, IntBackedStringEnum {", swift);
      Assert.Contains("  case Red = \"Red\"\n  case Green = \"Green\"\n  case Blue = \"Blue\"\n", swift);
      Assert.Contains("  public init?(fromIntValue intValue: NSNumber) {\n    switch intValue {\n" +
        "    case 0: self = .Red\n    case 1: self = .Green\n    case 2: self = .Blue\n    default: return nil\n", swift);
      var toInt = Schema.Between(swift, "func intValue() -> Int", "\n  }");
      Assert.Contains("case .Red:\n      return 0\n    case .Green:\n      return 1\n    case .Blue:\n      return 2", toInt);

      var size = Schema.Read(output, "swift/Size.swift");
      // Medium follows Small = 3 and so maps to 4, while Unknown keeps its explicit -1 in both
      // directions.
      Assert.Contains("    case 3: self = .Small\n    case 4: self = .Medium\n    case -1: self = .Unknown\n", size);
      Assert.Contains("case .Small:\n      return 3\n    case .Medium:\n      return 4\n    case .Unknown:\n      return -1", size);
    }

    [Fact]
    public void StructBecomesObjCHeaderDerivingFromBaseDto() {
      var header = Schema.Read(GenerateDog(), "objc/DogDto.h");

      // DogDto derives from AnimalDto, so the inherited Tag has no property of its own in
      // DogDto.h, which the last assertion checks.
      Assert.Contains("@interface DogDto: AnimalDto<DtoType>", header);
      Assert.Contains("#import \"AnimalDto.h\"", header);
      Assert.Contains("#import \"BoneDto.h\"", header);
      Assert.Contains("@property NSNumber* age;", header);
      // An enum field gets two properties, a number and a string form; the Swift model reads the
      // string form through temperStringValue.
      Assert.Contains("@property NSString* temperStringValue;", header);
      Assert.Contains("@property NSNumber* temper;", header);
      Assert.Contains("@property BoneDto* toy;", header);
      Assert.Contains("@property NSMutableArray* tricks;", header);
      Assert.DoesNotContain("tag;", header);
    }

    [Fact]
    public void StructBecomesObjCImplementationReadingAndWritingEveryField() {
      var mm = Schema.Read(GenerateDog(), "objc/DogDto.mm");

      Assert.Contains("#import <dog_reflection.h>", mm);
      // Each slice runs from a method header to the next method name, so finding a field inside a
      // slice shows that this method handles it.
      var fromBond = Schema.Between(mm, "initWithBondObject:(void*)obj {", "initWithJson:");
      var fromJson = Schema.Between(mm, "initWithJsonDictionary: (NSDictionary*)dictionary {", "initWithByteArray");
      var toBond = Schema.Between(mm, "(void*)toBondObject {", "toByteArray");
      foreach (var field in new[] { "Tag", "Age", "Temper", "Toy", "Tricks" }) {
        Assert.Contains("castObj->" + field, fromBond);
        Assert.Contains("@\"" + field + "\"", fromJson);
        Assert.Contains("obj->" + field, toBond);
      }
      Assert.Contains("    {\n      self.tricks = [[NSMutableArray alloc] init];\n      auto array = castObj->Tricks;\n", fromBond);
      Assert.Contains("obj->Tricks.push_back(", toBond);
      // The nested Bone converts itself with toBondObject; the returned pointer is held by
      // unique_ptr and dereferenced, so obj->Toy gets a copy and the temporary is freed.
      Assert.Contains("obj->Toy = *std::unique_ptr<::Bone>((::Bone*)[self.toy toBondObject]);", toBond);
      Assert.Contains("delete obj;", Schema.Between(mm, "toByteArray:", "@end"));
    }

    [Fact]
    public void MissingBaseStructThrowsNamingBoth() {
      // Assert.Throws matches the exact type Exception, so a subclass thrown here would fail the
      // test.
      var error = Assert.Throws<Exception>(() =>
        Schema.Generate(("cat.bond", "struct Cat : Feline\n{\n    0: string Name;\n};\n")));

      Assert.Contains("'Cat'", error.Message);
      Assert.Contains("'Feline'", error.Message);
    }
  }
}
