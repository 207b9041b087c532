/*
 * Exposes the MIME description of a content part, namely its charset, length, media type, MIME
 * type, subtype and transfer encoding, as read-only C# properties, each bound to a no-argument
 * Java getter. Because it extends IJavaObject, every implementation is backed by a Java object,
 * and IContentBody builds on this interface.
 */
using System;
using Android.Runtime;

namespace Org.Apache.Http.Entity.Mime.Content {

	// Metadata.xml XPath interface reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentDescriptor']"
	[Register ("org/apache/http/entity/mime/content/ContentDescriptor", "", "Org.Apache.Http.Entity.Mime.Content.IContentDescriptorInvoker")]
	public partial interface IContentDescriptor : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentDescriptor']/method[@name='getCharset' and count(parameter)=0]"
		string Charset {
			// Charset binds getCharset, and the handler string names the Invoker method and the
			// assembly the binding runtime uses to route the Java call.
			[Register ("getCharset", "()Ljava/lang/String;", "GetGetCharsetHandler:Org.Apache.Http.Entity.Mime.Content.IContentDescriptorInvoker, EVROLIN.Liveness.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentDescriptor']/method[@name='getContentLength' and count(parameter)=0]"
		long ContentLength {
			// "()J" marks a Java long return, so the 64-bit Java value maps onto a C# long without
			// narrowing.
			[Register ("getContentLength", "()J", "GetGetContentLengthHandler:Org.Apache.Http.Entity.Mime.Content.IContentDescriptorInvoker, EVROLIN.Liveness.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentDescriptor']/method[@name='getMediaType' and count(parameter)=0]"
		string MediaType {
			// MediaType, MimeType and SubType are each separate Java calls, so nothing here
			// derives one of them from the others on the C# side.
			[Register ("getMediaType", "()Ljava/lang/String;", "GetGetMediaTypeHandler:Org.Apache.Http.Entity.Mime.Content.IContentDescriptorInvoker, EVROLIN.Liveness.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentDescriptor']/method[@name='getMimeType' and count(parameter)=0]"
		string MimeType {
			// Bound to getMimeType, with the same string-returning JNI signature and its own
			// Invoker handler.
			[Register ("getMimeType", "()Ljava/lang/String;", "GetGetMimeTypeHandler:Org.Apache.Http.Entity.Mime.Content.IContentDescriptorInvoker, EVROLIN.Liveness.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentDescriptor']/method[@name='getSubType' and count(parameter)=0]"
		string SubType {
			// SubType binds getSubType, and like every getter in this interface it takes no
			// arguments.
			[Register ("getSubType", "()Ljava/lang/String;", "GetGetSubTypeHandler:Org.Apache.Http.Entity.Mime.Content.IContentDescriptorInvoker, EVROLIN.Liveness.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentDescriptor']/method[@name='getTransferEncoding' and count(parameter)=0]"
		string TransferEncoding {
			// TransferEncoding has no setter, like every other member here, so the descriptor can
			// only be read from C#.
			[Register ("getTransferEncoding", "()Ljava/lang/String;", "GetGetTransferEncodingHandler:Org.Apache.Http.Entity.Mime.Content.IContentDescriptorInvoker, EVROLIN.Liveness.Droid")]
			get;
		}

	}
}
