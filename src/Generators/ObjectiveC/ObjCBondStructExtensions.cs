/*
 * Builds Objective-C source fragments for one struct field, for use by the generators.
 */
using SwiftGen.BondArtifacts;

namespace SwiftGen.Generators.ObjectiveC {
  public static class ObjCBondStructExtensions {
    public static string GenerateDtoNullCheck(this BondStructField self)
      => $"if (self.{self.DtoIdentifier} != nil)";

    /// <summary>
    /// Each .value() unwraps one layer: optional and nullable give two, exactly one of them gives
    /// one, and neither gives the bare castObj-&gt;name member.
    /// </summary>
    public static string GenerateDereferencedBondProperty(this BondStructField self, string objName)
      => self.IsOptional && self.IsNullable
        ? string.Format("castObj->{0}.value().value()", self.Identifier)
        : self.IsOptional ^ self.IsNullable 
            ? string.Format("castObj->{0}.value()", self.Identifier) 
            : $"castObj->{self.Identifier}";
  }
}
