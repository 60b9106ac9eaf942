namespace p
{
    using System;
    using System.IO;

    /// <summary>
    /// Reads products.xml, which the product ships in a protected form, and checks what was read
    /// before the product list is accepted. The protection (its key and its check) is not part of
    /// these sources and is not rebuilt here: nothing is decoded, so every read ends at once and
    /// A refuses every text, which makes ProductSettings.TryLoadProduct report that no product
    /// could be loaded.
    /// </summary>
    public class DecryptingStream : Stream
    {
        private readonly Stream source;

        public DecryptingStream(Stream iSource)
        {
            if (iSource == null)
            {
                throw new ArgumentNullException("iSource");
            }
            source = iSource;
        }

        /// <summary>
        /// Checks the decoded product file; nothing passes without the product's own check.
        /// </summary>
        public static bool A(string iText)
        {
            return false;
        }

        public override bool CanRead
        {
            get { return source.CanRead; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// No decoded byte is available.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                source.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
