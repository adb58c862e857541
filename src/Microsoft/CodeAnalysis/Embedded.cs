namespace Microsoft.CodeAnalysis {
#if INTERNAL_VISIBLE
	public
#else
	internal
#endif
	sealed class EmbeddedAttribute : System.Attribute { }
}

namespace System.Runtime.CompilerServices {
#if INTERNAL_VISIBLE
	public
#else
	internal
#endif
	sealed class IsUnmanagedAttribute : System.Attribute { }
}
