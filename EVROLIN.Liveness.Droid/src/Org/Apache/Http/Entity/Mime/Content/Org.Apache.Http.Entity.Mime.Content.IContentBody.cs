/*
 * Describes a multipart MIME body part as a .NET interface bound to the Java ContentBody type. It
 * adds a file name and a WriteTo method to the descriptor properties it inherits from
 * IContentDescriptor, and WriteTo takes a .NET Stream where the Java method expects an
 * OutputStream.
 */
using System;
using Android.Runtime;

namespace Org.Apache.Http.Entity.Mime.Content {

	// Metadata.xml XPath interface reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentBody']"
	[Register ("org/apache/http/entity/mime/content/ContentBody", "", "Org.Apache.Http.Entity.Mime.Content.IContentBodyInvoker")]
	public partial interface IContentBody : global::Org.Apache.Http.Entity.Mime.Content.IContentDescriptor {

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentBody']/method[@name='getFilename' and count(parameter)=0]"
		string Filename {
			// The JNI signature "()Ljava/lang/String;" means getFilename takes no arguments and
			// returns a Java String, surfaced as a C# string, and the third argument names the
			// IContentBodyInvoker handler used to connect the call.
			[Register ("getFilename", "()Ljava/lang/String;", "GetGetFilenameHandler:Org.Apache.Http.Entity.Mime.Content.IContentBodyInvoker, EVROLIN.Liveness.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.apache.http.entity.mime.content']/interface[@name='ContentBody']/method[@name='writeTo' and count(parameter)=1 and parameter[1][@type='java.io.OutputStream']]"
		[Register ("writeTo", "(Ljava/io/OutputStream;)V", "GetWriteTo_Ljava_io_OutputStream_Handler:Org.Apache.Http.Entity.Mime.Content.IContentBodyInvoker, EVROLIN.Liveness.Droid")]
		void WriteTo (global::System.IO.Stream p0);

	}
}
