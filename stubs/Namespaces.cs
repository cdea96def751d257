// Stand-in: three namespaces of the maker's libraries that src imports but from which it uses no type.
namespace DalleRex.ToolBox { internal static class NamespacePlaceholder { } }
namespace DalleRex.ModemComms { internal static class NamespacePlaceholder { } }
namespace DalleRex.SerialComms { internal static class NamespacePlaceholder { } }
