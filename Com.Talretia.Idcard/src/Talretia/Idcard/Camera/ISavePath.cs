/*
 * Declares four read-only path properties, each bound to a Java getter on
 * talretia/idcard/camera/SavePath that takes no arguments and returns a String. Java reads the
 * crop, full, head and ThaiCode paths through these getters, and reaches a managed implementation
 * through the handlers named in each Register attribute.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Talretia.Idcard.Camera {

	/// <summary>
	/// Where the ID-card camera saves its pictures (CardOcrRecogConfigure.SavePath); Java objects
	/// of this type are wrapped by ISavePathInvoker.
	/// </summary>
	[Register ("talretia/idcard/camera/SavePath", "", "Talretia.Idcard.Camera.ISavePathInvoker")]
	public partial interface ISavePath : IJavaObject, IJavaPeerable {
		/// <summary>
		/// An implementer must supply all four getters, because Java may call any of them.
		/// </summary>
		string CropPicPath {
			[Register ("getCropPicPath", "()Ljava/lang/String;", "GetGetCropPicPathHandler:Talretia.Idcard.Camera.ISavePathInvoker, Com.Talretia.Idcard")] get;
		}

		string FullPicPath {
			[Register ("getFullPicPath", "()Ljava/lang/String;", "GetGetFullPicPathHandler:Talretia.Idcard.Camera.ISavePathInvoker, Com.Talretia.Idcard")] get;
		}

		string HeadPicPath {
			[Register ("getHeadPicPath", "()Ljava/lang/String;", "GetGetHeadPicPathHandler:Talretia.Idcard.Camera.ISavePathInvoker, Com.Talretia.Idcard")] get;
		}

		string ThaiCodePath {
			[Register ("getThaiCodePath", "()Ljava/lang/String;", "GetGetThaiCodePathHandler:Talretia.Idcard.Camera.ISavePathInvoker, Com.Talretia.Idcard")] get;
		}
	}
}
