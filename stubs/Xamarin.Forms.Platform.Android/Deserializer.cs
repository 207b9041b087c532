// Stand-in for Xamarin.Forms.Platform.Android's Deserializer: keeps Application.Properties between runs
// of the app, as on a phone: a DataContract dictionary in the file PropertyStore.forms of the app's
// files folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Forms.Internals;

[assembly: Xamarin.Forms.Dependency (typeof (Xamarin.Forms.Platform.Android.Deserializer))]

namespace Xamarin.Forms.Platform.Android
{
	sealed class Deserializer : IDeserializer
	{
		const string PropertyStoreFile = "PropertyStore.forms";
		static readonly object gate = new object ();

		static string StorePath => Path.Combine (global::Android.App.Application.Context.FilesDir.Path, PropertyStoreFile);

		public Task<IDictionary<string, object>> DeserializePropertiesAsync () => Task.Run (() => {
			lock (gate) {
				if (!File.Exists (StorePath))
					return null;
				try {
					using (var stream = File.OpenRead (StorePath))
					using (var reader = XmlDictionaryReader.CreateBinaryReader (stream, XmlDictionaryReaderQuotas.Max))
						return (IDictionary<string, object>) new DataContractSerializer (typeof (Dictionary<string, object>)).ReadObject (reader);
				} catch (Exception e) when (e is SerializationException || e is XmlException) {
					Log.Warning ("Xamarin.Forms PropertyStore", $"Exception while reading Application properties: {e}");
					return null;
				}
			}
		});

		public Task SerializePropertiesAsync (IDictionary<string, object> properties)
		{
			var copy = new Dictionary<string, object> (properties);
			return Task.Run (() => {
				lock (gate) {
					string temp = StorePath + ".tmp";
					using (var stream = File.Create (temp))
					using (var writer = XmlDictionaryWriter.CreateBinaryWriter (stream)) {
						// A value that DataContractSerializer cannot write faults the returned
						// task here, whereas Xamarin.Forms' own Deserializer catches the
						// exception, logs a warning and returns before replacing the stored file.
						new DataContractSerializer (typeof (Dictionary<string, object>)).WriteObject (writer, copy);
						writer.Flush ();
					}
					if (File.Exists (StorePath))
						File.Delete (StorePath);
					File.Move (temp, StorePath);
				}
			});
		}
	}
}
