/*
 * Runs a whole BZip2 compression or decompression in one call, copying from source to destination
 * through a 4096-byte buffer inside a BZip2 stream that is disposed on exit. With isStreamOwner
 * true, the wrapped stream and the other stream are both closed, even when copying throws.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;

namespace ICSharpCode.SharpZipLib.BZip2
{
	public static class BZip2
	{
		public static void Decompress(Stream inStream, Stream outStream, bool isStreamOwner)
		{
			if (inStream == null || outStream == null)
			{
				throw new Exception("Null Stream");
			}
			try
			{
				using (BZip2InputStream bZip2InputStream = new BZip2InputStream(inStream))
				{
					bZip2InputStream.IsStreamOwner = isStreamOwner;
					StreamUtils.Copy(bZip2InputStream, outStream, new byte[4096]);
				}
			}
			finally
			{
				// Closed in finally so the destination is released even if the copy throws; with
				// isStreamOwner false both streams are left open.
				if (isStreamOwner)
				{
					outStream.Close();
				}
			}
		}

		public static void Compress(Stream inStream, Stream outStream, bool isStreamOwner, int level)
		{
			if (inStream == null || outStream == null)
			{
				throw new Exception("Null Stream");
			}
			try
			{
				using (BZip2OutputStream bZip2OutputStream = new BZip2OutputStream(outStream, level))
				{
					bZip2OutputStream.IsStreamOwner = isStreamOwner;
					StreamUtils.Copy(inStream, bZip2OutputStream, new byte[4096]);
				}
			}
			finally
			{
				if (isStreamOwner)
				{
					inStream.Close();
				}
			}
		}
	}
}
