/*
 * Declares delegate signatures for native entry points that JNI calls into managed code. Each
 * takes the JNI environment pointer and a second handle, followed by the Java method's arguments
 * in order. Object arguments and object results cross as IntPtr JNI references, while Java
 * boolean, int, long, float and double map to the matching C# primitives. One delegate therefore
 * serves every method with the same shape.
 */
using System;

internal delegate void _JniMarshal_PPF_V (IntPtr jnienv, IntPtr klass, float p0);
internal delegate void _JniMarshal_PPIJ_V (IntPtr jnienv, IntPtr klass, int p0, long p1);
/// <summary>
/// Its int, IntPtr, double, IntPtr, IntPtr list lines up with the iap overload
/// (ILjava/lang/String;DLjava/lang/String;L…;)V: the int, the string, the double, the second
/// string, then the rewards object.
/// </summary>
internal delegate void _JniMarshal_PPILDLL_V (IntPtr jnienv, IntPtr klass, int p0, IntPtr p1, double p2, IntPtr p3, IntPtr p4);
/// <summary>
/// Drops the trailing reference, matching the four-argument iap overload
/// (ILjava/lang/String;DLjava/lang/String;)V.
/// </summary>
internal delegate void _JniMarshal_PPILDL_V (IntPtr jnienv, IntPtr klass, int p0, IntPtr p1, double p2, IntPtr p3);
internal delegate bool _JniMarshal_PPILLL_Z (IntPtr jnienv, IntPtr klass, int p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate void _JniMarshal_PPIL_V (IntPtr jnienv, IntPtr klass, int p0, IntPtr p1);
/// <summary>
/// Returns IntPtr because the Java result is an object, and getAppStoreURLForApp,
/// (I)Ljava/lang/String;, has this shape.
/// </summary>
internal delegate IntPtr _JniMarshal_PPI_L (IntPtr jnienv, IntPtr klass, int p0);
internal delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);
internal delegate IntPtr _JniMarshal_PPJ_L (IntPtr jnienv, IntPtr klass, long p0);
internal delegate void _JniMarshal_PPJ_V (IntPtr jnienv, IntPtr klass, long p0);
/// <summary>
/// Argument order must follow the Java descriptor exactly, because swapping the double and an
/// IntPtr here would misread both values. The six-argument iapPlay,
/// (Ljava/lang/String;DLjava/lang/String;L…;Ljava/lang/String;Ljava/lang/String;)V, has this shape.
/// </summary>
internal delegate void _JniMarshal_PPLDLLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, double p1, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5);
internal delegate void _JniMarshal_PPLDLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, double p1, IntPtr p2, IntPtr p3, IntPtr p4);
/// <summary>
/// currencyGiven, (Ljava/lang/String;D)V, fits this shape: a string reference, then a double.
/// </summary>
internal delegate void _JniMarshal_PPLD_V (IntPtr jnienv, IntPtr klass, IntPtr p0, double p1);
internal delegate float _JniMarshal_PPLF_F (IntPtr jnienv, IntPtr klass, IntPtr p0, float p1);
internal delegate int _JniMarshal_PPLI_I (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate void _JniMarshal_PPLJL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, long p1, IntPtr p2);
internal delegate bool _JniMarshal_PPLJL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, long p1, IntPtr p2);
internal delegate void _JniMarshal_PPLJ_V (IntPtr jnienv, IntPtr klass, IntPtr p0, long p1);
internal delegate float _JniMarshal_PPLLF_F (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, float p2);
/// <summary>
/// purchase, (Ljava/lang/String;Ljava/lang/String;II)V, fits this shape: two references, then two
/// ints.
/// </summary>
internal delegate void _JniMarshal_PPLLII_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2, int p3);
internal delegate int _JniMarshal_PPLLI_I (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2);
internal delegate bool _JniMarshal_PPLLLLLI_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, int p5);
internal delegate IntPtr _JniMarshal_PPLLLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate void _JniMarshal_PPLLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate bool _JniMarshal_PPLLLL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate IntPtr _JniMarshal_PPLLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate void _JniMarshal_PPLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate bool _JniMarshal_PPLLL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate bool _JniMarshal_PPLLZ_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, bool p2);
internal delegate long _JniMarshal_PPLL_J (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate IntPtr _JniMarshal_PPLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate bool _JniMarshal_PPLL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate bool _JniMarshal_PPLZ_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1);
internal delegate int _JniMarshal_PPL_I (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate IntPtr _JniMarshal_PPZ_L (IntPtr jnienv, IntPtr klass, bool p0);
internal delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);
/// <summary>
/// Delegates with no parameters after the two handles fit Java methods that take no arguments, and
/// they differ only in the result type.
/// </summary>
internal delegate float _JniMarshal_PP_F (IntPtr jnienv, IntPtr klass);
internal delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
internal delegate long _JniMarshal_PP_J (IntPtr jnienv, IntPtr klass);
internal delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
internal delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
internal delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
