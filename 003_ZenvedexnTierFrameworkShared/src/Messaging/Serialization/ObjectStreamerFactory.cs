/*
 * Maps a messaging protocol value to a new object streamer: XML yields an XMLObjectStreamer, JSON
 * a JSONObjectStreamer, and any other value null, so callers must check the result. The static
 * factory keeps no state.
 */
using System;

namespace Zenvedex.nTier.Framework.Shared.Messaging.Serialization
{
	public class ObjectStreamerFactory : IDisposable
	{
		/// <summary>
		/// If true, the object has been disposed
		/// </summary>
		private bool disposed;

		public static IObjectStreamer CreateInstance(MessagingConstants.Enums.Protocol protocol)
		{
			IObjectStreamer sProvider = null;

            if (protocol == MessagingConstants.Enums.Protocol.XML)
            {
                sProvider = new XMLObjectStreamer();
            }
            else if (protocol == MessagingConstants.Enums.Protocol.JSON)
            {
                sProvider = new JSONObjectStreamer();
            }

			return sProvider;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls do nothing further.
			if (!this.disposed)
			{
				disposed = true;
			}
		}
	}
}
