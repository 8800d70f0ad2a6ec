// Mono's GDI+ (libgdiplus) records no metafile: a Metafile recorded there stays 0 bytes. This
// picture therefore draws on a Bitmap, and MemoryStream holds that bitmap as a PNG, which
// Image.FromStream reads back.
namespace Calvetix.XB.Epma.DrawLib
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;

	/// <summary>
	/// A picture of a given size: draw on <see cref="Graphics"/>, then take the finished picture
	/// from <see cref="MemoryStream"/>.
	/// </summary>
	public class EnhancedMetafile : IDisposable
	{
		private Bitmap bitmap;
		private Graphics graphics;

		/// <summary>
		/// Initializes an empty (transparent) picture.
		/// </summary>
		/// <param name="width">The width in pixels, at least 1.</param>
		/// <param name="height">The height in pixels, at least 1.</param>
		public EnhancedMetafile(int width, int height)
		{
			if (width < 1)
			{
				throw new ArgumentOutOfRangeException("width", width, "The picture needs a width of at least 1.");
			}

			if (height < 1)
			{
				throw new ArgumentOutOfRangeException("height", height, "The picture needs a height of at least 1.");
			}

			this.bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			this.graphics = Graphics.FromImage(this.bitmap);
		}

		/// <summary>
		/// Gets the surface to draw on.
		/// </summary>
		/// <exception cref="ObjectDisposedException">The picture has been disposed.</exception>
		public Graphics Graphics
		{
			get
			{
				this.CheckNotDisposed();
				return this.graphics;
			}
		}

		/// <summary>
		/// Gets the picture drawn so far as a PNG, in a new stream positioned at its start. The
		/// stream belongs to the caller and stays usable after this picture is disposed.
		/// </summary>
		/// <exception cref="ObjectDisposedException">The picture has been disposed.</exception>
		public MemoryStream MemoryStream
		{
			get
			{
				this.CheckNotDisposed();
				this.graphics.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
				MemoryStream stream = new MemoryStream();
				this.bitmap.Save(stream, ImageFormat.Png);
				stream.Position = 0;
				return stream;
			}
		}

		/// <summary>
		/// Releases the surface and the bitmap. Streams already taken stay usable.
		/// </summary>
		public void Dispose()
		{
			if (this.graphics != null)
			{
				this.graphics.Dispose();
				this.graphics = null;
			}

			if (this.bitmap != null)
			{
				this.bitmap.Dispose();
				this.bitmap = null;
			}
		}

		private void CheckNotDisposed()
		{
			if (this.bitmap == null)
			{
				throw new ObjectDisposedException(this.GetType().Name);
			}
		}
	}
}
