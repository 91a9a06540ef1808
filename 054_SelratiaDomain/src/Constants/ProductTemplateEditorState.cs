/*
 * Pairs each ProductTemplateEditorStateEnum value with one shared state object, which its
 * constructor registers in the dictionary and FromEnum fetches.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
	public class ProductTemplateEditorState
	{
		public static readonly Dictionary<ProductTemplateEditorStateEnum, ProductTemplateEditorState>
			AllProductTemplateEditorStates = new();

		public static readonly ProductTemplateEditorState EditMode = new(ProductTemplateEditorStateEnum.EditMode);
		public static readonly ProductTemplateEditorState ProductionMode = new(ProductTemplateEditorStateEnum.ProductionMode);

		public ProductTemplateEditorStateEnum Mode { get; private set; }

		private ProductTemplateEditorState(ProductTemplateEditorStateEnum mode)
		{
			Mode = mode;
			AllProductTemplateEditorStates.Add(mode, this);
		}

		public static ProductTemplateEditorState FromEnum(ProductTemplateEditorStateEnum mode)
		{
			// This is an indexer lookup, so a mode without a declared instance throws
			// KeyNotFoundException.
			return AllProductTemplateEditorStates[mode];
		}
	}
}
