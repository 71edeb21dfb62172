// Namespaces that files name in a `using` and take no type from.
namespace Common.Constant { }
namespace Screen_cheme { }
