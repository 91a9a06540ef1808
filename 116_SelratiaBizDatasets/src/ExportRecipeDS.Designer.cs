#pragma warning disable 1591

namespace Selratia.Biz.Datasets {
    
    
	/// <summary>
	///Represents a strongly typed in-memory cache of data.
	///</summary>
	[global::System.Serializable()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.ComponentModel.ToolboxItem(true)]
	[global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
	[global::System.Xml.Serialization.XmlRootAttribute("ExportRecipeDS")]
	[global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
	public partial class ExportRecipeDS : global::System.Data.DataSet {
		///<summary>
		///Represents the strongly named DataTable class.
		///</summary>
		[global::System.Serializable()]
		[global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		public partial class RecipeDataTable : global::System.Data.TypedTableBase<RecipeRow> {
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			public RecipeRow AddRecipeRow(
						string RecipeID, 
						string RecipeName, 
						string TemplateID, 
						string TemplateName, 
						string StandardID, 
						string StandardName, 
						string ColorantSetName, 
						string Path, 
						string Memo, 
						string RecipeType, 
						int CorrectionSequence, 
						string PredictedSpectrum, 
						double Predicted_L, 
						double Predicted_a, 
						double Predicted_b, 
						double Predicted_C, 
						double Predicted_h, 
						double Predicted_X, 
						double Predicted_Y, 
						double Predicted_Z, 
						double Predicted_x1, 
						double Predicted_y1, 
						double Predicted_R, 
						double Predicted_G, 
						double Predicted_B1, 
						double PredictedContrast, 
						string SampleSpectrum, 
						double Sample_L, 
						double Sample_a, 
						double Sample_b, 
						double Sample_C, 
						double Sample_h, 
						double Sample_X, 
						double Sample_Y, 
						double Sample_Z, 
						double Sample_x1, 
						double Sample_y1, 
						double Sample_R, 
						double Sample_G, 
						double Sample_B1, 
						double SampleContrast, 
						double AbsoluteCostWeight, 
						double RelativeCostWeight, 
						double AbsoluteCostVolume, 
						double RelativeCostVolume, 
						string CostUserGroup, 
						System.DateTime CreationDate, 
						System.DateTime ModificationDate, 
						string TargetSpectrum, 
						double Target_L, 
						double Target_a, 
						double Target_b, 
						double Target_C, 
						double Target_h, 
						double Target_X, 
						double Target_Y, 
						double Target_Z, 
						double Target_x1, 
						double Target_y1, 
						double Target_R, 
						double Target_G, 
						double Target_B1, 
						double TargetContrast, 
						string Amount, 
						string StandardSpectrum, 
						double Standard_L, 
						double Standard_a, 
						double Standard_b, 
						double Standard_C, 
						double Standard_h, 
						double Standard_X, 
						double Standard_Y, 
						double Standard_Z, 
						double Standard_x1, 
						double Standard_y1, 
						double Standard_R, 
						double Standard_G, 
						double Standard_B1, 
						double StandardContrast, 
						double Thickness, 
						string Dosage, 
						string SampleID, 
						string SampleName, 
						double PredictedOpacity, 
						double SampleOpacity, 
						double TargetOpacity, 
						double StandardOpacity, 
						double MetamerismIndex1, 
						double MetamerismIndex2, 
						double Titer) {
				RecipeRow rowRecipeRow = ((RecipeRow)(this.NewRow()));
				object[] columnValuesArray = new object[] {
						RecipeID,
						RecipeName,
						TemplateID,
						TemplateName,
						StandardID,
						StandardName,
						ColorantSetName,
						Path,
						Memo,
						RecipeType,
						CorrectionSequence,
						PredictedSpectrum,
						Predicted_L,
						Predicted_a,
						Predicted_b,
						Predicted_C,
						Predicted_h,
						Predicted_X,
						Predicted_Y,
						Predicted_Z,
						Predicted_x1,
						Predicted_y1,
						Predicted_R,
						Predicted_G,
						Predicted_B1,
						PredictedContrast,
						SampleSpectrum,
						Sample_L,
						Sample_a,
						Sample_b,
						Sample_C,
						Sample_h,
						Sample_X,
						Sample_Y,
						Sample_Z,
						Sample_x1,
						Sample_y1,
						Sample_R,
						Sample_G,
						Sample_B1,
						SampleContrast,
						AbsoluteCostWeight,
						RelativeCostWeight,
						AbsoluteCostVolume,
						RelativeCostVolume,
						CostUserGroup,
						CreationDate,
						ModificationDate,
						TargetSpectrum,
						Target_L,
						Target_a,
						Target_b,
						Target_C,
						Target_h,
						Target_X,
						Target_Y,
						Target_Z,
						Target_x1,
						Target_y1,
						Target_R,
						Target_G,
						Target_B1,
						TargetContrast,
						Amount,
						StandardSpectrum,
						Standard_L,
						Standard_a,
						Standard_b,
						Standard_C,
						Standard_h,
						Standard_X,
						Standard_Y,
						Standard_Z,
						Standard_x1,
						Standard_y1,
						Standard_R,
						Standard_G,
						Standard_B1,
						StandardContrast,
						Thickness,
						Dosage,
						SampleID,
						SampleName,
						PredictedOpacity,
						SampleOpacity,
						TargetOpacity,
						StandardOpacity,
						MetamerismIndex1,
						MetamerismIndex2,
						Titer};
				rowRecipeRow.ItemArray = columnValuesArray;
				this.Rows.Add(rowRecipeRow);
				return rowRecipeRow;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			public RecipeRow FindByRecipeID(string RecipeID) {
				return ((RecipeRow)(this.Rows.Find(new object[] {
							RecipeID})));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			public override global::System.Data.DataTable Clone() {
				RecipeDataTable cln = ((RecipeDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			protected override global::System.Data.DataTable CreateInstance() {
				return new RecipeDataTable();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			internal void InitVars() {
				this.columnRecipeID = base.Columns["RecipeID"];
				this.columnRecipeName = base.Columns["RecipeName"];
				this.columnTemplateID = base.Columns["TemplateID"];
				this.columnTemplateName = base.Columns["TemplateName"];
				this.columnStandardID = base.Columns["StandardID"];
				this.columnStandardName = base.Columns["StandardName"];
				this.columnColorantSetName = base.Columns["ColorantSetName"];
				this.columnPath = base.Columns["Path"];
				this.columnMemo = base.Columns["Memo"];
				this.columnRecipeType = base.Columns["RecipeType"];
				this.columnCorrectionSequence = base.Columns["CorrectionSequence"];
				this.columnPredictedSpectrum = base.Columns["PredictedSpectrum"];
				this.columnPredicted_L = base.Columns["Predicted_L"];
				this.columnPredicted_a = base.Columns["Predicted_a"];
				this.columnPredicted_b = base.Columns["Predicted_b"];
				this.columnPredicted_C = base.Columns["Predicted_C"];
				this.columnPredicted_h = base.Columns["Predicted_h"];
				this.columnPredicted_X = base.Columns["Predicted_X"];
				this.columnPredicted_Y = base.Columns["Predicted_Y"];
				this.columnPredicted_Z = base.Columns["Predicted_Z"];
				this.columnPredicted_x = base.Columns["Predicted_x"];
				this.columnPredicted_y = base.Columns["Predicted_y"];
				this.columnPredicted_R = base.Columns["Predicted_R"];
				this.columnPredicted_G = base.Columns["Predicted_G"];
				this.columnPredicted_B = base.Columns["Predicted_B"];
				this.columnPredictedContrast = base.Columns["PredictedContrast"];
				this.columnSampleSpectrum = base.Columns["SampleSpectrum"];
				this.columnSample_L = base.Columns["Sample_L"];
				this.columnSample_a = base.Columns["Sample_a"];
				this.columnSample_b = base.Columns["Sample_b"];
				this.columnSample_C = base.Columns["Sample_C"];
				this.columnSample_h = base.Columns["Sample_h"];
				this.columnSample_X = base.Columns["Sample_X"];
				this.columnSample_Y = base.Columns["Sample_Y"];
				this.columnSample_Z = base.Columns["Sample_Z"];
				this.columnSample_x = base.Columns["Sample_x"];
				this.columnSample_y = base.Columns["Sample_y"];
				this.columnSample_R = base.Columns["Sample_R"];
				this.columnSample_G = base.Columns["Sample_G"];
				this.columnSample_B = base.Columns["Sample_B"];
				this.columnSampleContrast = base.Columns["SampleContrast"];
				this.columnAbsoluteCostWeight = base.Columns["AbsoluteCostWeight"];
				this.columnRelativeCostWeight = base.Columns["RelativeCostWeight"];
				this.columnAbsoluteCostVolume = base.Columns["AbsoluteCostVolume"];
				this.columnRelativeCostVolume = base.Columns["RelativeCostVolume"];
				this.columnCostUserGroup = base.Columns["CostUserGroup"];
				this.columnCreationDate = base.Columns["CreationDate"];
				this.columnModificationDate = base.Columns["ModificationDate"];
				this.columnTargetSpectrum = base.Columns["TargetSpectrum"];
				this.columnTarget_L = base.Columns["Target_L"];
				this.columnTarget_a = base.Columns["Target_a"];
				this.columnTarget_b = base.Columns["Target_b"];
				this.columnTarget_C = base.Columns["Target_C"];
				this.columnTarget_h = base.Columns["Target_h"];
				this.columnTarget_X = base.Columns["Target_X"];
				this.columnTarget_Y = base.Columns["Target_Y"];
				this.columnTarget_Z = base.Columns["Target_Z"];
				this.columnTarget_x = base.Columns["Target_x"];
				this.columnTarget_y = base.Columns["Target_y"];
				this.columnTarget_R = base.Columns["Target_R"];
				this.columnTarget_G = base.Columns["Target_G"];
				this.columnTarget_B = base.Columns["Target_B"];
				this.columnTargetContrast = base.Columns["TargetContrast"];
				this.columnAmount = base.Columns["Amount"];
				this.columnStandardSpectrum = base.Columns["StandardSpectrum"];
				this.columnStandard_L = base.Columns["Standard_L"];
				this.columnStandard_a = base.Columns["Standard_a"];
				this.columnStandard_b = base.Columns["Standard_b"];
				this.columnStandard_C = base.Columns["Standard_C"];
				this.columnStandard_h = base.Columns["Standard_h"];
				this.columnStandard_X = base.Columns["Standard_X"];
				this.columnStandard_Y = base.Columns["Standard_Y"];
				this.columnStandard_Z = base.Columns["Standard_Z"];
				this.columnStandard_x = base.Columns["Standard_x"];
				this.columnStandard_y = base.Columns["Standard_y"];
				this.columnStandard_R = base.Columns["Standard_R"];
				this.columnStandard_G = base.Columns["Standard_G"];
				this.columnStandard_B = base.Columns["Standard_B"];
				this.columnStandardContrast = base.Columns["StandardContrast"];
				this.columnThickness = base.Columns["Thickness"];
				this.columnDosage = base.Columns["Dosage"];
				this.columnSampleID = base.Columns["SampleID"];
				this.columnSampleName = base.Columns["SampleName"];
				this.columnPredictedOpacity = base.Columns["PredictedOpacity"];
				this.columnSampleOpacity = base.Columns["SampleOpacity"];
				this.columnTargetOpacity = base.Columns["TargetOpacity"];
				this.columnStandardOpacity = base.Columns["StandardOpacity"];
				this.columnMetamerismIndex1 = base.Columns["MetamerismIndex1"];
				this.columnMetamerismIndex2 = base.Columns["MetamerismIndex2"];
				this.columnTiter = base.Columns["Titer"];
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			private void InitClass() {
				this.columnRecipeID = new global::System.Data.DataColumn("RecipeID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnRecipeID);
				this.columnRecipeName = new global::System.Data.DataColumn("RecipeName", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnRecipeName);
				this.columnTemplateID = new global::System.Data.DataColumn("TemplateID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTemplateID);
				this.columnTemplateName = new global::System.Data.DataColumn("TemplateName", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTemplateName);
				this.columnStandardID = new global::System.Data.DataColumn("StandardID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandardID);
				this.columnStandardName = new global::System.Data.DataColumn("StandardName", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandardName);
				this.columnColorantSetName = new global::System.Data.DataColumn("ColorantSetName", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnColorantSetName);
				this.columnPath = new global::System.Data.DataColumn("Path", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPath);
				this.columnMemo = new global::System.Data.DataColumn("Memo", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnMemo);
				this.columnRecipeType = new global::System.Data.DataColumn("RecipeType", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnRecipeType);
				this.columnCorrectionSequence = new global::System.Data.DataColumn("CorrectionSequence", typeof(int), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCorrectionSequence);
				this.columnPredictedSpectrum = new global::System.Data.DataColumn("PredictedSpectrum", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredictedSpectrum);
				this.columnPredicted_L = new global::System.Data.DataColumn("Predicted_L", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_L);
				this.columnPredicted_a = new global::System.Data.DataColumn("Predicted_a", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_a);
				this.columnPredicted_b = new global::System.Data.DataColumn("Predicted_b", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_b);
				this.columnPredicted_C = new global::System.Data.DataColumn("Predicted_C", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_C);
				this.columnPredicted_h = new global::System.Data.DataColumn("Predicted_h", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_h);
				this.columnPredicted_X = new global::System.Data.DataColumn("Predicted_X", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_X);
				this.columnPredicted_Y = new global::System.Data.DataColumn("Predicted_Y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_Y);
				this.columnPredicted_Z = new global::System.Data.DataColumn("Predicted_Z", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_Z);
				this.columnPredicted_x = new global::System.Data.DataColumn("Predicted_x", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_x);
				this.columnPredicted_y = new global::System.Data.DataColumn("Predicted_y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_y);
				this.columnPredicted_R = new global::System.Data.DataColumn("Predicted_R", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_R);
				this.columnPredicted_G = new global::System.Data.DataColumn("Predicted_G", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_G);
				this.columnPredicted_B = new global::System.Data.DataColumn("Predicted_B", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredicted_B);
				this.columnPredictedContrast = new global::System.Data.DataColumn("PredictedContrast", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredictedContrast);
				this.columnSampleSpectrum = new global::System.Data.DataColumn("SampleSpectrum", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSampleSpectrum);
				this.columnSample_L = new global::System.Data.DataColumn("Sample_L", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_L);
				this.columnSample_a = new global::System.Data.DataColumn("Sample_a", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_a);
				this.columnSample_b = new global::System.Data.DataColumn("Sample_b", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_b);
				this.columnSample_C = new global::System.Data.DataColumn("Sample_C", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_C);
				this.columnSample_h = new global::System.Data.DataColumn("Sample_h", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_h);
				this.columnSample_X = new global::System.Data.DataColumn("Sample_X", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_X);
				this.columnSample_Y = new global::System.Data.DataColumn("Sample_Y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_Y);
				this.columnSample_Z = new global::System.Data.DataColumn("Sample_Z", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_Z);
				this.columnSample_x = new global::System.Data.DataColumn("Sample_x", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_x);
				this.columnSample_y = new global::System.Data.DataColumn("Sample_y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_y);
				this.columnSample_R = new global::System.Data.DataColumn("Sample_R", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_R);
				this.columnSample_G = new global::System.Data.DataColumn("Sample_G", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_G);
				this.columnSample_B = new global::System.Data.DataColumn("Sample_B", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSample_B);
				this.columnSampleContrast = new global::System.Data.DataColumn("SampleContrast", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSampleContrast);
				this.columnAbsoluteCostWeight = new global::System.Data.DataColumn("AbsoluteCostWeight", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnAbsoluteCostWeight);
				this.columnRelativeCostWeight = new global::System.Data.DataColumn("RelativeCostWeight", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnRelativeCostWeight);
				this.columnAbsoluteCostVolume = new global::System.Data.DataColumn("AbsoluteCostVolume", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnAbsoluteCostVolume);
				this.columnRelativeCostVolume = new global::System.Data.DataColumn("RelativeCostVolume", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnRelativeCostVolume);
				this.columnCostUserGroup = new global::System.Data.DataColumn("CostUserGroup", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCostUserGroup);
				this.columnCreationDate = new global::System.Data.DataColumn("CreationDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCreationDate);
				this.columnModificationDate = new global::System.Data.DataColumn("ModificationDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnModificationDate);
				this.columnTargetSpectrum = new global::System.Data.DataColumn("TargetSpectrum", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTargetSpectrum);
				this.columnTarget_L = new global::System.Data.DataColumn("Target_L", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_L);
				this.columnTarget_a = new global::System.Data.DataColumn("Target_a", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_a);
				this.columnTarget_b = new global::System.Data.DataColumn("Target_b", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_b);
				this.columnTarget_C = new global::System.Data.DataColumn("Target_C", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_C);
				this.columnTarget_h = new global::System.Data.DataColumn("Target_h", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_h);
				this.columnTarget_X = new global::System.Data.DataColumn("Target_X", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_X);
				this.columnTarget_Y = new global::System.Data.DataColumn("Target_Y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_Y);
				this.columnTarget_Z = new global::System.Data.DataColumn("Target_Z", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_Z);
				this.columnTarget_x = new global::System.Data.DataColumn("Target_x", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_x);
				this.columnTarget_y = new global::System.Data.DataColumn("Target_y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_y);
				this.columnTarget_R = new global::System.Data.DataColumn("Target_R", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_R);
				this.columnTarget_G = new global::System.Data.DataColumn("Target_G", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_G);
				this.columnTarget_B = new global::System.Data.DataColumn("Target_B", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTarget_B);
				this.columnTargetContrast = new global::System.Data.DataColumn("TargetContrast", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTargetContrast);
				this.columnAmount = new global::System.Data.DataColumn("Amount", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnAmount);
				this.columnStandardSpectrum = new global::System.Data.DataColumn("StandardSpectrum", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandardSpectrum);
				this.columnStandard_L = new global::System.Data.DataColumn("Standard_L", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_L);
				this.columnStandard_a = new global::System.Data.DataColumn("Standard_a", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_a);
				this.columnStandard_b = new global::System.Data.DataColumn("Standard_b", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_b);
				this.columnStandard_C = new global::System.Data.DataColumn("Standard_C", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_C);
				this.columnStandard_h = new global::System.Data.DataColumn("Standard_h", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_h);
				this.columnStandard_X = new global::System.Data.DataColumn("Standard_X", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_X);
				this.columnStandard_Y = new global::System.Data.DataColumn("Standard_Y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_Y);
				this.columnStandard_Z = new global::System.Data.DataColumn("Standard_Z", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_Z);
				this.columnStandard_x = new global::System.Data.DataColumn("Standard_x", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_x);
				this.columnStandard_y = new global::System.Data.DataColumn("Standard_y", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_y);
				this.columnStandard_R = new global::System.Data.DataColumn("Standard_R", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_R);
				this.columnStandard_G = new global::System.Data.DataColumn("Standard_G", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_G);
				this.columnStandard_B = new global::System.Data.DataColumn("Standard_B", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandard_B);
				this.columnStandardContrast = new global::System.Data.DataColumn("StandardContrast", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandardContrast);
				this.columnThickness = new global::System.Data.DataColumn("Thickness", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnThickness);
				this.columnDosage = new global::System.Data.DataColumn("Dosage", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnDosage);
				this.columnSampleID = new global::System.Data.DataColumn("SampleID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSampleID);
				this.columnSampleName = new global::System.Data.DataColumn("SampleName", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSampleName);
				this.columnPredictedOpacity = new global::System.Data.DataColumn("PredictedOpacity", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPredictedOpacity);
				this.columnSampleOpacity = new global::System.Data.DataColumn("SampleOpacity", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSampleOpacity);
				this.columnTargetOpacity = new global::System.Data.DataColumn("TargetOpacity", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTargetOpacity);
				this.columnStandardOpacity = new global::System.Data.DataColumn("StandardOpacity", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnStandardOpacity);
				this.columnMetamerismIndex1 = new global::System.Data.DataColumn("MetamerismIndex1", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnMetamerismIndex1);
				this.columnMetamerismIndex2 = new global::System.Data.DataColumn("MetamerismIndex2", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnMetamerismIndex2);
				this.columnTiter = new global::System.Data.DataColumn("Titer", typeof(double), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnTiter);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnRecipeID}, true));
				this.columnRecipeID.AllowDBNull = false;
				this.columnRecipeID.Unique = true;
				this.columnPredicted_L.DefaultValue = ((double)(0));
				this.columnPredicted_a.DefaultValue = ((double)(0));
				this.columnPredicted_b.DefaultValue = ((double)(0));
				this.columnPredicted_C.DefaultValue = ((double)(0));
				this.columnPredicted_h.DefaultValue = ((double)(0));
				this.columnPredictedContrast.DefaultValue = ((double)(0));
				this.columnSample_L.DefaultValue = ((double)(0));
				this.columnSample_a.DefaultValue = ((double)(0));
				this.columnSample_b.DefaultValue = ((double)(0));
				this.columnSample_C.DefaultValue = ((double)(0));
				this.columnSample_h.DefaultValue = ((double)(0));
				this.columnSampleContrast.DefaultValue = ((double)(0));
				this.columnCreationDate.AllowDBNull = false;
				this.columnCreationDate.DefaultValue = ((object)(columnCreationDate_defaultValue));
				this.columnModificationDate.AllowDBNull = false;
				this.columnModificationDate.DefaultValue = ((object)(columnModificationDate_defaultValue));
				this.columnTargetSpectrum.AllowDBNull = false;
				this.columnTargetSpectrum.DefaultValue = "\"\"";
				this.columnTarget_L.AllowDBNull = false;
				this.columnTarget_L.DefaultValue = ((double)(0));
				this.columnTarget_a.AllowDBNull = false;
				this.columnTarget_a.DefaultValue = ((double)(0));
				this.columnTarget_b.AllowDBNull = false;
				this.columnTarget_b.DefaultValue = ((double)(0));
				this.columnTarget_C.AllowDBNull = false;
				this.columnTarget_C.DefaultValue = ((double)(0));
				this.columnTarget_h.AllowDBNull = false;
				this.columnTarget_h.DefaultValue = ((double)(0));
				this.columnTargetContrast.DefaultValue = ((double)(0));
				this.columnStandardContrast.DefaultValue = ((double)(0));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			public RecipeRow NewRecipeRow() {
				return ((RecipeRow)(this.NewRow()));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new RecipeRow(builder);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			protected override global::System.Type GetRowType() {
				return typeof(RecipeRow);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if ((this.RecipeRowChanged != null)) {
					this.RecipeRowChanged(this, new RecipeRowChangeEvent(((RecipeRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanging(e);
				if ((this.RecipeRowChanging != null)) {
					this.RecipeRowChanging(this, new RecipeRowChangeEvent(((RecipeRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
			protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if ((this.RecipeRowDeleted != null)) {
					this.RecipeRowDeleted(this, new RecipeRowChangeEvent(((RecipeRow)(e.Row)), e.Action));
				}
			}
		}
	}
}

#pragma warning restore 1591
