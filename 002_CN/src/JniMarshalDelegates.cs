using System;

internal delegate int _JniMarshal_PPILJIIIIIIIL_I(IntPtr jnienv, IntPtr klass, int p0, IntPtr p1, long p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, IntPtr p10);
internal delegate IntPtr _JniMarshal_PPLIZZI_L(IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, bool p2, bool p3, int p4);
internal delegate int _JniMarshal_PPLJIIIIII_I(IntPtr jnienv, IntPtr klass, IntPtr p0, long p1, int p2, int p3, int p4, int p5, int p6, int p7);
internal delegate int _JniMarshal_PPLLLLLLI_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5, int p6);
