// Shapes of the JNI callbacks this binding registers: P IntPtr (env, this), L object reference, I int, J long,
// F float, Z bool, C char; the letter after the last underscore is the return (V void).
using System;
/// <summary>
/// Reading this name against its signature: PPI_L takes the two leading pointers and one int
/// argument p0, and returns an IntPtr object reference handle.
/// </summary>
internal delegate IntPtr _JniMarshal_PPI_L(IntPtr jnienv, IntPtr klass, int p0);
internal delegate void _JniMarshal_PPLI_V(IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
/// <summary>
/// The eight object-reference arguments p0 through p7 arrive as raw IntPtr handles, so any
/// conversion to managed objects has to happen in the method bound to this delegate.
/// </summary>
internal delegate int _JniMarshal_PPLLLLLLLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5, IntPtr p6, IntPtr p7);
internal delegate int _JniMarshal_PPLLLLLLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5, IntPtr p6);
/// <summary>
/// This has the same seven-reference parameter list as the line above and differs only in its bool
/// return, so each return letter needs its own delegate.
/// </summary>
internal delegate bool _JniMarshal_PPLLLLLLL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5, IntPtr p6);
internal delegate void _JniMarshal_PPLLLLLL_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5);
internal delegate int _JniMarshal_PPLLLLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4);
internal delegate int _JniMarshal_PPLLLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate IntPtr _JniMarshal_PPLLLL_L(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate void _JniMarshal_PPLLLL_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate int _JniMarshal_PPLLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate IntPtr _JniMarshal_PPLLL_L(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate bool _JniMarshal_PPLLL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate int _JniMarshal_PPLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate IntPtr _JniMarshal_PPLL_L(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate void _JniMarshal_PPLL_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate bool _JniMarshal_PPLL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate int _JniMarshal_PPL_I(IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate IntPtr _JniMarshal_PPL_L(IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate void _JniMarshal_PPL_V(IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate bool _JniMarshal_PPL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0);
/// <summary>
/// The letters in a name follow parameter order, so the Z here is a bool p0 placed directly after
/// jnienv and klass.
/// </summary>
internal delegate IntPtr _JniMarshal_PPZ_L(IntPtr jnienv, IntPtr klass, bool p0);
/// <summary>
/// With no letters between PP and the underscore, only jnienv and klass are passed.
/// </summary>
internal delegate int _JniMarshal_PP_I(IntPtr jnienv, IntPtr klass);
internal delegate IntPtr _JniMarshal_PP_L(IntPtr jnienv, IntPtr klass);
internal delegate void _JniMarshal_PP_V(IntPtr jnienv, IntPtr klass);
/// <summary>
/// Traced: PP gives jnienv and klass, LLLL gives IntPtr p0 to p3, Z gives bool p4, and V gives a
/// void return.
/// </summary>
internal delegate void _JniMarshal_PPLLLLZ_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, bool p4);
