/*
 * Lets C# code set up a Java overlay-permission request. OnDenied, OnGranted and Rationale each
 * attach a callback and return the request, so the calls can be chained on one object. Start then
 * runs the request.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Selrania.Permission.Overlay {

	/// <summary>
	/// Request to draw over other apps.
	/// </summary>
	[Register ("com/selrania/permission/overlay/OverlayRequest", "", "Com.Selrania.Permission.Overlay.IOverlayRequestInvoker")]
	public partial interface IOverlayRequest : IJavaObject, IJavaPeerable {

		/// <summary>
		/// The JNI signature takes a permission Action and returns an OverlayRequest. The connector
		/// names a static handler on IOverlayRequestInvoker in the EVROLIN.Permission.Droid
		/// assembly, which the runtime uses to route Java calls into a managed implementation.
		/// </summary>
		[Register ("onDenied", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/overlay/OverlayRequest;", "GetOnDenied_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Overlay.IOverlayRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Overlay.IOverlayRequest? OnDenied (global::Com.Selrania.Permission.IAction? p0);

		[Register ("onGranted", "(Lcom/selrania/permission/Action;)Lcom/selrania/permission/overlay/OverlayRequest;", "GetOnGranted_Lcom_selrania_permission_Action_Handler:Com.Selrania.Permission.Overlay.IOverlayRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Overlay.IOverlayRequest? OnGranted (global::Com.Selrania.Permission.IAction? p0);

		[Register ("rationale", "(Lcom/selrania/permission/Rationale;)Lcom/selrania/permission/overlay/OverlayRequest;", "GetRationale_Lcom_selrania_permission_Rationale_Handler:Com.Selrania.Permission.Overlay.IOverlayRequestInvoker, EVROLIN.Permission.Droid")]
		global::Com.Selrania.Permission.Overlay.IOverlayRequest? Rationale (global::Com.Selrania.Permission.IRationale? p0);

		/// <summary>
		/// The descriptor ()V means start takes no argument and returns void, so no request comes
		/// back to chain onto.
		/// </summary>
		[Register ("start", "()V", "GetStartHandler:Com.Selrania.Permission.Overlay.IOverlayRequestInvoker, EVROLIN.Permission.Droid")]
		void Start ();
	}
}
