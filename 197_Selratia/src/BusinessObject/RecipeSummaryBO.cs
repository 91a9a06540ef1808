using System;
using System.IO;

using Selratia.Biz.Datasets;

using Selratia.Services.Compressors;

using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.BusinessObject
{
	[Serializable()]
	public class RecipeSummaryBO : RecipeSummaryDS
	{
		private readonly State _state;

		private readonly string _key;

		#region Constructors

		/// <summary>
		/// constructor needed to satisfy ISerializable interface
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		[Obsolete("Obsolete")]
		public RecipeSummaryBO(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Default Constructor
		/// </summary>
		public RecipeSummaryBO()
		{
			_state = null;
			_key = null;
		}

		public RecipeSummaryBO(State state, string key)
		{
			_state = state;
			_key = key;
		}

		public RecipeSummaryBO(RecipeSummaryDS recipeSummary)
		{
			_state = null;
			_key = null;
			Set(recipeSummary);
		}

		public RecipeSummaryBO(string compressedData)
		{
			_state = null;
			_key = null;

			// Decompression fills rows as additions, so AcceptChanges marks them unchanged; no
			// changed event fires since no state is attached here.
			StreamCompressor.DeCompress(this, compressedData);
			AcceptChanges();
		}

		#endregion

		/// <summary>
		/// Set an existing recipeSummaryDS as our business object
		/// </summary>
		/// <param name="recipeSummaryDS">RecipeSummaryDS to overwrite our internal merged dataset</param>
		public void Set(RecipeSummaryDS recipeSummaryDS)
		{
			// Clearing first makes Merge replace the contents instead of combining rows with
			// existing ones.
			Clear();
			Merge(recipeSummaryDS);
			// Accepting before notifying lets listeners see the loaded data as unchanged.
			AcceptChanges();
			FireChangedEvent();
		}

		/// <summary>
		/// Set the contents of a RecipeSummaryDS read from XML as our business object
		/// </summary>
		/// <param name="stream">XML contents of a RecipeSummaryDS</param>
		public void Set(StringReader stream)
		{
			Clear();
			ReadXml(stream);
			AcceptChanges();
			FireChangedEvent();
		}

		/// <summary>
		/// Gets a compressed data string
		/// </summary>
		/// <returns>compressed string representing this dataset</returns>
		public string GetCompressedData()
		{
			return StreamCompressor.Compress(this);
		}

		/// <summary>
		/// Fire a changed BO event
		/// </summary>
		private void FireChangedEvent()
		{
			// Instances built without state and key, including deserialized ones, skip
			// notification silently.
			if (_state != null && _key != null)
			{
				_state.FireChangedEvent(_key);
			}
		}
	}
}
