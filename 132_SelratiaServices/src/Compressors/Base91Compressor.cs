using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Compressors;

/// <summary>
/// Delegates to the static Base91 helpers with BaseBase.DefaultCoder; output always carries the
/// marks.
/// </summary>
public class Base91Compressor : IBase91Compressor {
	public  string PrefixMark {
		get { return Base91.PrefixMark; }
	}

	public string Compress(string s) {
		return Base91.Compress(s);
	}

	public string DeCompress(string s) {
		return Base91.DeCompress(s);
	}
}
