/*
 * Delegate type for the getter callbacks: two handles in, one out.
 */
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate IntPtr _JniMarshal_PP_L(IntPtr jnienv, IntPtr klass);
