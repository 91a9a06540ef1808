namespace Selratia.Services.Compressors;

/// <summary>
/// Discards the first SkipBytes bytes written and forwards all later writes. Reads, seeks, length
/// and position go straight to the wrapped stream and ignore the skipped bytes.
/// </summary>
public class SkippingStream : Stream {
	private readonly Stream outputStream;
	private int numberWrittenBytes;

	public SkippingStream(Stream outputStream, int skipBytes) {
		this.outputStream = outputStream;
		SkipBytes = skipBytes;
		numberWrittenBytes = 0;
	}

	public int SkipBytes {
		get;
		set;
	}

	public override bool CanRead {
		get { return outputStream.CanRead; }
	}

	public override bool CanSeek {
		get { return outputStream.CanSeek; }
	}

	public override bool CanWrite {
		get { return outputStream.CanWrite; }
	}

	public override long Length {
		get { return outputStream.Length; }
	}

	public override long Position {
		get { return outputStream.Position; }
		set { outputStream.Position = value; }
	}

	public override void Flush() {
		outputStream.Flush();
	}

	public override long Seek(long offset, SeekOrigin origin) {
		return outputStream.Seek(offset, origin);
	}

	public override void SetLength(long value) {
		outputStream.SetLength(value);
	}

	public override int Read(byte[] buffer, int offset, int count) {
		return outputStream.Read(buffer, offset, count);
	}

	public override void Write(byte[] buffer, int offset, int count) {
		// For example, with SkipBytes 2, a first write of 5 bytes forwards bytes 2..4; after that
		// the counter equals SkipBytes and later writes pass through unchanged.
		if (numberWrittenBytes < SkipBytes) {
			int leftSkipBytes = SkipBytes - numberWrittenBytes;
			if (count <= leftSkipBytes) {
				numberWrittenBytes += count;
			} else {
				outputStream.Write(buffer, offset + leftSkipBytes, count - leftSkipBytes);
				numberWrittenBytes += leftSkipBytes;
			}
		} else {
			outputStream.Write(buffer, offset, count);
		}
	}

	/// <summary>
	/// Closing this wrapper also closes the wrapped stream.
	/// </summary>
	public override void Close() {
		outputStream.Close();
	}
}
