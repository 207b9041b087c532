/*
 * Exposes a Java telephony interface to C# as three read-only string properties. Each getter is
 * bound through its Register attribute to a no-argument Java method that returns java.lang.String,
 * and calls go through the invoker named in the connector, which must exist in SW.Firebase.Droid.
 */
using Android.Runtime;

namespace Com.Evdemex.Sdk.Device {
  // Metadata.xml XPath interface reference: path="/api/package[@name='com.evdemex.sdk.device']/interface[@name='ITelephonyManager']"
  [Register ("com/evdemex/sdk/device/ITelephonyManager", "", "Com.Evdemex.Sdk.Device.ITelephonyManagerInvoker")]
  public interface ITelephonyManager : IJavaObject {

		/// <summary>
		/// The "()Ljava/lang/String;" descriptor must match the Java getter exactly, so the C# type
		/// has to stay string.
		/// </summary>
		string SimOperatorName
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.device']/interface[@name='ITelephonyManager']/method[@name='getSimOperatorName' and count(parameter)=0]"
			[Register ("getSimOperatorName", "()Ljava/lang/String;", "GetGetSimOperatorNameHandler:Com.Evdemex.Sdk.Device.ITelephonyManagerInvoker, SW.Firebase.Droid")] get;
		}

		/// <summary>
		/// This has the same binding shape as SimOperatorName; only the JNI name and the handler
		/// differ.
		/// </summary>
		string SimCountryIso
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.device']/interface[@name='ITelephonyManager']/method[@name='getSimCountryIso' and count(parameter)=0]"
			[Register ("getSimCountryIso", "()Ljava/lang/String;", "GetGetSimCountryIsoHandler:Com.Evdemex.Sdk.Device.ITelephonyManagerInvoker, SW.Firebase.Droid")] get;
		}

		/// <summary>
		/// This binds getSimOperator, which is distinct from getSimOperatorName, so the two handler
		/// names must not be swapped.
		/// </summary>
		string SimOperator
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evdemex.sdk.device']/interface[@name='ITelephonyManager']/method[@name='getSimOperator' and count(parameter)=0]"
			[Register ("getSimOperator", "()Ljava/lang/String;", "GetGetSimOperatorHandler:Com.Evdemex.Sdk.Device.ITelephonyManagerInvoker, SW.Firebase.Droid")] get;
		}

	}
}
