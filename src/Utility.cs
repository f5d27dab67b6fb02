/*
 * Reads an embedded resource of the running assembly fully into a byte array, and throws
 * FileNotFoundException carrying the name when the manifest lists no such resource.
 */
using System.IO;
using System.Reflection;

namespace MelnoVia
{
	public class Utility
	{
		public static byte[] ReadEmbeddedFile(string embeddedFileName)
		{
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			var resourceInfo = myAssembly.GetManifestResourceInfo(embeddedFileName);
			if (resourceInfo == null)
			{
				// 見つからなかった
				throw new System.IO.FileNotFoundException("File not found.", embeddedFileName);
			}
			
			using (Stream st = myAssembly.GetManifestResourceStream(embeddedFileName))
			{
				byte[] bin = new byte[st.Length];
				st.Read(bin, 0, bin.Length);
				return bin;
			}
		}
	}
}
