/*
 * Binds the Java class com/talretia/lisence/SqliteHelperUtils. It is built from an Android
 * Context, a database name and a version, and forwards deleteData, executeBatch, executeData and
 * queryData to Java with SQL text and parameters. Each call follows one pattern: convert strings,
 * arrays and lists to local JNI references, invoke through the shared _members table and convert
 * the result. Then, in finally, it copies arrays back into the caller's managed arrays, deletes
 * local references and keeps managed arguments reachable. Static n_ callbacks, reached through the
 * handler names in each Register attribute, run the reverse route so managed overrides serve Java
 * callers, copying arrays back the other way.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Talretia.Lisence {

	[global::Android.Runtime.Register ("com/talretia/lisence/SqliteHelperUtils", DoNotGenerateAcw=true)]
	public class SqliteHelperUtils : global::Java.Lang.Object {

		/// <summary>
		/// Member lookup table for the Java class; the constructor and method ids below are
		/// resolved through it by signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/talretia/lisence/SqliteHelperUtils", typeof (SqliteHelperUtils));

		/// <summary>
		/// Raw JNI class handle for other code in the assembly; it is the same reference that
		/// ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give Java.Lang.Object the Java class and managed type
		/// that mark this class's dispatch boundary; both come from _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
		/// reference.
		/// </summary>
		protected SqliteHelperUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.talretia.lisence']/class[@name='SqliteHelperUtils']/constructor[@name='SqliteHelperUtils' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;I)V", "")]
		public unsafe SqliteHelperUtils (global::Android.Content.Context? context, string? dbname, int version) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle was already set during base construction, a Java instance is already
			// bound, so none is created here.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_dbname = JNIEnv.NewString (dbname);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null context is passed to Java as a null reference rather than failing in C#.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_dbname);
				__args [2] = new JniArgumentValue (version);
				// GetType() lets a subclass create a Java object of its own registered type. The
				// same three arguments go to both StartCreateInstance and FinishCreateInstance,
				// which runs the Java constructor.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;I)V", this, __args);
			} finally {
				// Only the string reference was made here, so only it is deleted; the context
				// handle belongs to its wrapper.
				JNIEnv.DeleteLocalRef (native_dbname);
				// Keeps the context wrapper alive until the Java constructor has returned, so its
				// handle cannot be released while the call is still using it.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Cached callback delegate for deleteData, created on the first request by the getter
		/// below and reused afterwards.
		/// </summary>
		static Delegate cb_deleteData_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetDeleteData_Ljava_lang_String_Handler ()
		{
			if (cb_deleteData_Ljava_lang_String_ == null)
				cb_deleteData_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteData_Ljava_lang_String_);
			return cb_deleteData_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for deleteData: borrows both references, converts the table name
		/// and calls the virtual method; there is no result to convert back.
		/// </summary>
		static void n_DeleteData_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_table)
		{
			global::Com.Talretia.Lisence.SqliteHelperUtils __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.SqliteHelperUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? table = JNIEnv.GetString (native_table, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteData (table);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='SqliteHelperUtils']/method[@name='deleteData' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("deleteData", "(Ljava/lang/String;)V", "GetDeleteData_Ljava_lang_String_Handler")]
		public unsafe virtual void DeleteData (string? table)
		{
			// Local reference to the table name, freed in finally whether or not the Java call
			// throws.
			IntPtr native_table = JNIEnv.NewString (table);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_table);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("deleteData.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_table);
			}
		}

		static Delegate cb_executeBatch_arrayLjava_lang_String_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetExecuteBatch_arrayLjava_lang_String_Ljava_util_List_Handler ()
		{
			if (cb_executeBatch_arrayLjava_lang_String_Ljava_util_List_ == null)
				cb_executeBatch_arrayLjava_lang_String_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_ExecuteBatch_arrayLjava_lang_String_Ljava_util_List_);
			return cb_executeBatch_arrayLjava_lang_String_Ljava_util_List_;
		}

		static bool n_ExecuteBatch_arrayLjava_lang_String_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sql, IntPtr native__params)
		{
			global::Com.Talretia.Lisence.SqliteHelperUtils __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.SqliteHelperUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java String[] into a managed array (null for a null reference) and wraps
			// the Java List as an IList; neither reference is taken over.
			string?[]? sql = (string?[]?) JNIEnv.GetArray (native_sql, JniHandleOwnership.DoNotTransfer, typeof (string));
			global::System.Collections.Generic.IList<global::Java.Lang.Object[]>? _params = global::Android.Runtime.JavaList<global::Java.Lang.Object[]>.FromJniHandle (native__params, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.ExecuteBatch (sql, _params);
			// Writes back elements the managed override may have changed, so the Java caller's
			// array sees them; this is skipped when the array was null.
			if (sql != null)
				JNIEnv.CopyArray (sql, native_sql);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='SqliteHelperUtils']/method[@name='executeBatch' and count(parameter)=2 and parameter[1][@type='java.lang.String[]'] and parameter[2][@type='java.util.List&lt;java.lang.Object[]&gt;']]"
		[global::Android.Runtime.Register ("executeBatch", "([Ljava/lang/String;Ljava/util/List;)Z", "GetExecuteBatch_arrayLjava_lang_String_Ljava_util_List_Handler")]
		public unsafe virtual bool ExecuteBatch (string?[]? sql, global::System.Collections.Generic.IList<global::Java.Lang.Object[]>? @params)
		{
			// A null sql produces no array reference; ToLocalJniHandle makes a local reference to
			// a Java list for @params.
			IntPtr native_sql = JNIEnv.NewArray (sql);
			IntPtr native__params = global::Android.Runtime.JavaList<global::Java.Lang.Object[]>.ToLocalJniHandle (@params);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_sql);
				__args [1] = new JniArgumentValue (native__params);
				// The Java boolean result is returned directly, with no result reference to free.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("executeBatch.([Ljava/lang/String;Ljava/util/List;)Z", this, __args);
				return __rm;
			} finally {
				// Elements Java wrote into the array are copied back into sql before the array
				// reference is deleted; with a null sql there is no array to copy or delete.
				if (sql != null) {
					JNIEnv.CopyArray (native_sql, sql);
					JNIEnv.DeleteLocalRef (native_sql);
				}
				JNIEnv.DeleteLocalRef (native__params);
				// KeepAlive holds sql and @params reachable until the JNI call and the copy-back
				// have finished.
				global::System.GC.KeepAlive (sql);
				global::System.GC.KeepAlive (@params);
			}
		}

		static Delegate cb_executeData_Ljava_lang_String_arrayLjava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetExecuteData_Ljava_lang_String_arrayLjava_lang_Object_Handler ()
		{
			if (cb_executeData_Ljava_lang_String_arrayLjava_lang_Object_ == null)
				cb_executeData_Ljava_lang_String_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_ExecuteData_Ljava_lang_String_arrayLjava_lang_Object_);
			return cb_executeData_Ljava_lang_String_arrayLjava_lang_Object_;
		}

		static bool n_ExecuteData_Ljava_lang_String_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sql, IntPtr native_param)
		{
			global::Com.Talretia.Lisence.SqliteHelperUtils __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.SqliteHelperUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The SQL text and the Object[] are converted from borrowed references; a null param
			// array becomes null.
			string? sql = JNIEnv.GetString (native_sql, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object[]? param = (global::Java.Lang.Object[]?) JNIEnv.GetArray (native_param, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			var __ret = __this.ExecuteData (sql, param);
			// Copies the managed param array back into the Java array, so changes made by an
			// override reach the Java caller.
			if (param != null)
				JNIEnv.CopyArray (param, native_param);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='SqliteHelperUtils']/method[@name='executeData' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[global::Android.Runtime.Register ("executeData", "(Ljava/lang/String;[Ljava/lang/Object;)Z", "GetExecuteData_Ljava_lang_String_arrayLjava_lang_Object_Handler")]
		public unsafe virtual bool ExecuteData (string? sql, global::Java.Lang.Object[]? param)
		{
			// Two local references are made here. The finally block frees both, but frees param's
			// array only when param is non-null, since a null param creates no array.
			IntPtr native_sql = JNIEnv.NewString (sql);
			IntPtr native_param = JNIEnv.NewArray (param);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_sql);
				__args [1] = new JniArgumentValue (native_param);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("executeData.(Ljava/lang/String;[Ljava/lang/Object;)Z", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_sql);
				if (param != null) {
					// The copy must come before the delete, because the Java array has to still be
					// valid while its elements are read back into param.
					JNIEnv.CopyArray (native_param, param);
					JNIEnv.DeleteLocalRef (native_param);
				}
				// Keeps the param array, and the Java.Lang.Object elements it holds, reachable
				// until the Java call has finished with their handles.
				global::System.GC.KeepAlive (param);
			}
		}

		static Delegate cb_queryData_Ljava_lang_String_arrayLjava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetQueryData_Ljava_lang_String_arrayLjava_lang_Object_Handler ()
		{
			if (cb_queryData_Ljava_lang_String_arrayLjava_lang_Object_ == null)
				cb_queryData_Ljava_lang_String_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_QueryData_Ljava_lang_String_arrayLjava_lang_Object_);
			return cb_queryData_Ljava_lang_String_arrayLjava_lang_Object_;
		}

		static IntPtr n_QueryData_Ljava_lang_String_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sql, IntPtr native_param)
		{
			global::Com.Talretia.Lisence.SqliteHelperUtils __this = global::Java.Lang.Object.GetObject<global::Com.Talretia.Lisence.SqliteHelperUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? sql = JNIEnv.GetString (native_sql, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object[]? param = (global::Java.Lang.Object[]?) JNIEnv.GetArray (native_param, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			// The string returned by the override becomes a new Java string for the caller.
			var __ret = JNIEnv.NewString (__this.QueryData (sql, param));
			if (param != null)
				JNIEnv.CopyArray (param, native_param);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.talretia.lisence']/class[@name='SqliteHelperUtils']/method[@name='queryData' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object[]']]"
		[global::Android.Runtime.Register ("queryData", "(Ljava/lang/String;[Ljava/lang/Object;)Ljava/lang/String;", "GetQueryData_Ljava_lang_String_arrayLjava_lang_Object_Handler")]
		public unsafe virtual string? QueryData (string? sql, global::Java.Lang.Object[]? param)
		{
			IntPtr native_sql = JNIEnv.NewString (sql);
			IntPtr native_param = JNIEnv.NewArray (param);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_sql);
				__args [1] = new JniArgumentValue (native_param);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("queryData.(Ljava/lang/String;[Ljava/lang/Object;)Ljava/lang/String;", this, __args);
				// GetString takes over the returned Java String and frees it after copying the
				// text; null stays null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_sql);
				// Uses the same copy-then-delete order as ExecuteData, so Java-side changes to
				// param reach the managed array.
				if (param != null) {
					JNIEnv.CopyArray (native_param, param);
					JNIEnv.DeleteLocalRef (native_param);
				}
				global::System.GC.KeepAlive (param);
			}
		}

	}
}
