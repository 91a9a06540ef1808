namespace Selratia.Services.Compressors;

/// <summary>
/// Each instance keeps its own encode and decode bit queues, so the public string methods work on a
/// fresh instance rather than on this one.
/// </summary>
public class Base91 : BaseBase {

	public bool EnforceMarks = true; // set this to false before decoding if you don't want it to enforce the input to begin and end with the PrefixMark and SuffixMark

	public const string PrefixMark = "%!";
	public const string SuffixMark = "!%";
	
	/// <summary>
	/// Each pair of output characters carries at least 13 bits, so output is at most 16/13 of the
	/// input. For example, 13 bytes make at most 16 characters, and the buffer is
	/// (int)(13*1.2308)+1 = 17.
	/// </summary>
	private const double MaxIncrease = 1.2308;

	/// <summary>
	/// Decoding-table values are 0..90, so 255 cannot clash with a real digit. It marks characters
	/// outside the alphabet, which are skipped when decoding, and in dv it means that no first
	/// character of a pair is pending.
	/// </summary>
	private const byte Empty = 255;

	public static readonly byte[] Enctab;

	private static readonly byte[] Dectab;

	static Base91() {
		// The table loop below assumes that this alphabet holds exactly 91 characters.
		char[] enccharArray = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!#$%&()*+,./:;<=>?@[]^_`{|}~\"".ToCharArray();
		Enctab = new byte[enccharArray.Length];
		for (int i = 0; i < enccharArray.Length; i++) {
			Enctab[i] = (byte)enccharArray[i];
		}

		// generate decoding table
		Dectab = new byte[256];
		for (int i = 0; i < 256; i++) {
			Dectab[i] = Empty;
		}

		for (int i = 0; i < 91; i++) {
			Dectab[(int)Enctab[i]] = (byte)i;
		}
	}

	// encode and decode methods that can be called from within .NET

	public string Encode(byte[] inBytes) {
		// Sized with the same worst-case growth factor as above, plus room for the final flushed
		// characters.
		byte[] outBytes = new byte[(int)(inBytes.Length * MaxIncrease) + 1];
		Base91 b91 = new Base91();
		int outLength = b91.Encode(inBytes, inBytes.Length, outBytes);
		outLength += b91.EncEnd(outBytes, outLength);
		string s91 = System.Text.Encoding.ASCII.GetString(outBytes, 0, outLength);
		if (EnforceMarks) {
			s91 = PrefixMark + s91 + SuffixMark;
		}

		return s91;
	}

	/// <summary>
	/// Marks are enforced by default, so input without '%!' and '!%' throws.
	/// </summary>
	public static string DeCompress(string base91String) {
		return DeCompress((new Base91().Decode(base91String)));
	}
	
	
	public static string Compress(string strInput) {
		return Compress(strInput, BaseBase.DefaultCoder);
	}
	
	public static string Compress(string strInput, byte coder) {
		byte[] compressedBytes = BaseBase.InternalCompress(strInput, coder);
		return new Base91().Encode(compressedBytes);
	}
	
	
	private int dbq;
	private int dn;
	private int dv = Empty;
	public byte[] Decode(string base91String) {
		// The non-short-circuit | evaluates both checks; a missing prefix or a missing suffix
		// alone is enough to throw.
		if (EnforceMarks && (!base91String.StartsWith(PrefixMark) | !base91String.EndsWith(SuffixMark))) {
			throw new Exception("Base91 encoded data should begin with '%!' and end with '!%'");
		}

		// Marks are stripped whenever they are present, even when EnforceMarks is false.
		if (base91String.StartsWith(PrefixMark)) {
			base91String = base91String.Substring(PrefixMark.Length);
		}

		if (base91String.EndsWith(SuffixMark)) {
			base91String = base91String.Substring(0, base91String.Length - SuffixMark.Length);
		}

		byte[] inBytes = System.Text.Encoding.ASCII.GetBytes(base91String);
		// Decoded output is always shorter than the input, so this buffer is oversized and trimmed
		// below.
		byte[] outBytes = new byte[(int)(inBytes.Length * MaxIncrease) + 1];
		Base91 b91 = new Base91();
		int outLength = b91.Decode(inBytes, inBytes.Length, outBytes);
		outLength += b91.DecEnd(outBytes, outLength);
		Array.Resize(ref outBytes, outLength);
		return outBytes;
	}

	// encoding functions to encode into/read from byte arrays (allocate the array yourself)

	// the internal queue

	private int ebq;
	private int en;
	private int Encode(IReadOnlyList<byte> inBytes, int inLength, IList<byte> outBytes) {
		// encode inBytes, write to outBytes, return number of bytes written to outBytes
		int inPos;
		int outPos = 0;

		for (inPos = 0; inPos < inLength; inPos++) {
			ebq |= ((inBytes[inPos] & 0xFF) << en);
			en += 8;
			// Once more than 13 bits are queued, 13 bits are taken if their value exceeds 88, and
			// 14 bits otherwise. A value of 88 or less with the 14th bit set is at most 88+8192 =
			// 8280, below 91*91 = 8281, so two digits always suffice.
			if (en > 13) {
				int ev = ebq & 8191;
				if (ev > 88) {
					ebq >>= 13;
					en -= 13;
				}
				else {
					ev = ebq & 16383;
					ebq >>= 14;
					en -= 14;
				}

				// The low digit comes first; the decoder's dv + second*91 depends on this order.
				outBytes[outPos++] = Enctab[ev % 91];
				outBytes[outPos++] = Enctab[ev / 91];
			}
		}

		return outPos;
	}

	// flush the queue into the byte array and return the number of bytes written into the byte array
	// don't forget to call this after all bytes have been encoded for an array, otherwise
	// you might lose some information

	private int EncEnd(IList<byte> outBytes, int outOffset) {
		int outPos = 0;
		if (en > 0) {
			outBytes[outOffset + outPos++] = Enctab[ebq % 91];
			// A second digit is needed only if more than 7 bits remain or the value does not fit
			// in one digit.
			if ((en > 7) || (ebq > 90)) {
				outBytes[outOffset + outPos++] = Enctab[ebq / 91];
			}
		}

		EncReset();

		return outPos;
	}

	// reset the encoding queue- needed if you want to read from memory for the next
	// set of bytes (e.g. if you encode to a file, write to it, call EncReset() then
	// encode another set of bytes)
	public void EncReset() {
		ebq = 0;
		en = 0;
	}

	// ******************************
	// ** DECODING SPECIFIC METHODS **
	// ******************************
	private int Decode(byte[] inBytes, int inLength, byte[] outBytes) {
		int inPos;
		int outPos = 0;

		// decode inBytes, write to outBytes, return number of bytes written to outBytes
		for (inPos = 0; inPos < inLength; inPos++) {
			if (Dectab[inBytes[inPos]] != Empty) {
				// Digits are consumed in pairs; the first is held in dv until its partner arrives.
				if (dv == Empty) {
					dv = Dectab[inBytes[inPos]];
				}
				else {
					dv += Dectab[inBytes[inPos]] * 91;
					dbq |= dv << dn;
					// Repeats the encoder's 13-or-14-bit choice, so both sides stay aligned.
					dn += ((dv & 8191) > 88) ? 13 : 14;
					// After a pair, at least 13 bits are queued, so at least one whole byte is
					// always emitted.
					do {
						outBytes[outPos++] = (byte)dbq;
						dbq >>= 8;
						dn -= 8;
					}
					while (dn > 7);

					dv = Empty;
				}
			}
		}

		return outPos;
	}

	// flush the queue into the byte array and return the number of bytes written into the byte array
	// reset the decoding queue- needed if you want to read from memory for the next
	// set of bytes (e.g. if you decode to a file, write to it, call DecReset() then
	// decode another set of bytes)
	private int DecEnd(byte[] outBytes, int outOffset) {
		int outPos = 0;

		if (dv != Empty) {
			// A lone trailing digit holds the final bits that the encoder flushed as a single
			// character.
			outBytes[outOffset + outPos++] = (byte)(dbq | (dv << dn));
		}

		DecReset();

		return outPos;
	}

	public void DecReset() {
		dbq = 0;
		dn = 0;
		dv = Empty;
	}

	public static void Encode(Stream inStream, Stream outStream) {
		// Buffers keep the 13:16 ratio of the worst-case growth.
		const int inBufSize = 0xD*0x1000;
		byte[] bIn = new byte[inBufSize];

		const int outBufSize = 0x10*0x1000;
		byte[] bOut = new byte[outBufSize];

		int inLength;
		int outLength;
		// One instance serves all chunks so the queue carries bits across reads; EncEnd runs only
		// after the last chunk.
		Base91 b91 = new Base91();
		while ((inLength = inStream.Read(bIn, 0, inBufSize)) > 0) {
			outLength = b91.Encode(bIn, inLength, bOut);
			outStream.Write(bOut, 0, outLength);
		}

		// flush the Encoding queues and end encoding
		outLength = b91.EncEnd(bOut, 0);
		outStream.Write(bOut, 0, outLength);
	}

	public static void Decode(Stream inStream, Stream outStream) {
		const int inBufSize = 0x10*0x1000;
		byte[] bIn = new byte[inBufSize];

		const int outBufSize = 0xE*0x1000;
		byte[] bOut = new byte[outBufSize];

		int inLength;
		int outLength;
		Base91 b91 = new Base91();
		while ((inLength = inStream.Read(bIn, 0, inBufSize)) > 0) {
			outLength = b91.Decode(bIn, inLength, bOut);
			outStream.Write(bOut, 0, outLength);
		}

		// flush the Decoding queues and end decoding
		outLength = b91.DecEnd(bOut, 0);
		outStream.Write(bOut, 0, outLength);
	}
}
