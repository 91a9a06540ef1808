namespace Selratia.Biz.Datasets {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("SampleDS")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class SampleDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SolidRecipeDataTable : global::System.Data.TypedTableBase<SolidRecipeRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnSolidRecipe_OID = new global::System.Data.DataColumn("SolidRecipe_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSolidRecipe_OID);
                this.columnSample_OID = new global::System.Data.DataColumn("Sample_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSample_OID);
                this.columnSequence = new global::System.Data.DataColumn("Sequence", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequence);
                this.columnIngredient_OID = new global::System.Data.DataColumn("Ingredient_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredient_OID);
                this.columnIngredient_Type = new global::System.Data.DataColumn("Ingredient_Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredient_Type);
                this.columnIngredientName = new global::System.Data.DataColumn("IngredientName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredientName);
                this.columnConcentration = new global::System.Data.DataColumn("Concentration", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConcentration);
                this.columnFormulationConcentration = new global::System.Data.DataColumn("FormulationConcentration", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormulationConcentration);
                this.columnFormulationConcentration_1 = new global::System.Data.DataColumn("FormulationConcentration_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormulationConcentration_1);
                this.columnSupplier = new global::System.Data.DataColumn("Supplier", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSupplier);
                this.columnExpertRating = new global::System.Data.DataColumn("ExpertRating", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpertRating);
                this.columnIngredientBindConc = new global::System.Data.DataColumn("IngredientBindConc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredientBindConc);
                this.columnIngredientConc = new global::System.Data.DataColumn("IngredientConc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredientConc);
                this.columnIngredientDensity = new global::System.Data.DataColumn("IngredientDensity", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredientDensity);
                this.columnHyperLink = new global::System.Data.DataColumn("HyperLink", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHyperLink);
                this.columnPhysicalSampleConcentration = new global::System.Data.DataColumn("PhysicalSampleConcentration", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPhysicalSampleConcentration);
                this.columnViscosity = new global::System.Data.DataColumn("Viscosity", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnViscosity);
                this.columnSolvConc = new global::System.Data.DataColumn("SolvConc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSolvConc);
                this.columnInkConc = new global::System.Data.DataColumn("InkConc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInkConc);
                this.columnUnit = new global::System.Data.DataColumn("Unit", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnit);
                this.columnHeavyInkViscosity = new global::System.Data.DataColumn("HeavyInkViscosity", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeavyInkViscosity);
                this.columnPRInkAmount = new global::System.Data.DataColumn("PRInkAmount", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPRInkAmount);
                this.columnPRInkAddition = new global::System.Data.DataColumn("PRInkAddition", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPRInkAddition);
                this.columnInkPasteConc = new global::System.Data.DataColumn("InkPasteConc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInkPasteConc);
                this.columnInkTechBinderConc = new global::System.Data.DataColumn("InkTechBinderConc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInkTechBinderConc);
                this.columnHeavyInkAmount = new global::System.Data.DataColumn("HeavyInkAmount", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeavyInkAmount);
                this.columnHeavyInkAddition = new global::System.Data.DataColumn("HeavyInkAddition", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeavyInkAddition);
                this.columnPasteInkAmount = new global::System.Data.DataColumn("PasteInkAmount", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasteInkAmount);
                this.columnPasteInkAddition = new global::System.Data.DataColumn("PasteInkAddition", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasteInkAddition);
                this.columnIsFixed = new global::System.Data.DataColumn("IsFixed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsFixed);
                this.columnIngredientPrice = new global::System.Data.DataColumn("IngredientPrice", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredientPrice);
                this.columnColorIndex = new global::System.Data.DataColumn("ColorIndex", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorIndex);
                this.columnColorPreview = new global::System.Data.DataColumn("ColorPreview", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorPreview);
                this.columnIngredient_ColorGroup = new global::System.Data.DataColumn("Ingredient_ColorGroup", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngredient_ColorGroup);
                this.columnConcentrationFactor = new global::System.Data.DataColumn("ConcentrationFactor", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConcentrationFactor);
                this.columnProductCode = new global::System.Data.DataColumn("ProductCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProductCode);
                this.columnMinimumConcentration = new global::System.Data.DataColumn("MinimumConcentration", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinimumConcentration);
                this.columnMaximumConcentration = new global::System.Data.DataColumn("MaximumConcentration", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaximumConcentration);
                this.columnFixedConcentration = new global::System.Data.DataColumn("FixedConcentration", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFixedConcentration);
                this.columnLotNo = new global::System.Data.DataColumn("LotNo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLotNo);
                this.columnComment = new global::System.Data.DataColumn("Comment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnComment);
                this.columnFixFormulationConcentration = new global::System.Data.DataColumn("FixFormulationConcentration", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFixFormulationConcentration);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("SamplesDSKey2", new global::System.Data.DataColumn[] {
                                this.columnSolidRecipe_OID}, true));
                this.columnSolidRecipe_OID.AllowDBNull = false;
                this.columnSolidRecipe_OID.Unique = true;
                this.columnSample_OID.AllowDBNull = false;
                this.columnSequence.AllowDBNull = false;
                this.columnIngredient_OID.AllowDBNull = false;
                this.columnIngredient_Type.AllowDBNull = false;
                this.columnIngredientName.AllowDBNull = false;
                this.columnIngredient_ColorGroup.DefaultValue = 0;
                this.columnProductCode.DefaultValue = "\"\"";
                this.columnFixFormulationConcentration.DefaultValue = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public SolidRecipeRow NewSolidRecipeRow() {
                return ((SolidRecipeRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SolidRecipeRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(SolidRecipeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SolidRecipeRowChanged != null)) {
                    this.SolidRecipeRowChanged(this, new SolidRecipeRowChangeEvent(((SolidRecipeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SolidRecipeRowChanging != null)) {
                    this.SolidRecipeRowChanging(this, new SolidRecipeRowChangeEvent(((SolidRecipeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SolidRecipeRowDeleted != null)) {
                    this.SolidRecipeRowDeleted(this, new SolidRecipeRowChangeEvent(((SolidRecipeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SolidRecipeRowDeleting != null)) {
                    this.SolidRecipeRowDeleting(this, new SolidRecipeRowChangeEvent(((SolidRecipeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveSolidRecipeRow(SolidRecipeRow row) {
                this.Rows.Remove(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                SampleDS ds = new SampleDS();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "SolidRecipeDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            global::System.Xml.Schema.XmlSchema schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SolidRecipeRow : global::System.Data.DataRow, global::Selratia.Domain.Interfaces.Domain.ISolidRecipe, global::Selratia.Domain.Interfaces.Domain.ISlimSolidRecipe, global::Selratia.Domain.Interfaces.Domain.ISlimReadonlySolidRecipe, global::Selratia.Domain.Interfaces.Domain.IReadonlySolidRecipe, global::Selratia.Domain.Interfaces.Domain.IReadonlyRecipeIngredient, global::Selratia.Domain.Interfaces.Domain.IRecipeIngredient {
            private global::System.Nullable<double> volumetricContent;
            
            private SolidRecipeDataTable tableSolidRecipe;

            public global::System.Nullable<double> VolumetricContent {
                get {
                    return this.volumetricContent;
                }
                set {
                    this.volumetricContent = value;
                }
            }
            
            public double GetAmount(global::Selratia.Domain.Constants.AmountTypeEnum amountType) {
                if (((RowState == global::System.Data.DataRowState.Deleted) 
                            || (RowState == global::System.Data.DataRowState.Detached))) {
                    return 0;
                }
                switch (amountType) {
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Concentration:
                        if ((this.IsConcentrationNull() == false)) {
                            return this.Concentration;
                        }
                        return 0;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Formulation:
                        if ((this.IsFormulationConcentrationNull() == false)) {
                            return this.FormulationConcentration;
                        }
                        return 0;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.HeavyInk:
                        if ((this.IsHeavyInkAmountNull() == false)) {
                            return this.HeavyInkAmount;
                        }
                        return 0;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PasteInk:
                        if ((this.IsPasteInkAmountNull() == false)) {
                            return this.PasteInkAmount;
                        }
                        return 0;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PrintReadyInk:
                        if ((this.IsPRInkAmountNull() == false)) {
                            return this.PRInkAmount;
                        }
                        return 0;
                    default:
                        throw new global::System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
                }
            }
            
            public void SetIngredientName(string newIngredientName) {
                this.IngredientName = newIngredientName;
            }

            public void SetProductCode(string newProductCode) {
                this.ProductCode = newProductCode;
            }

            public void SetInkPasteConc(double val) {
                this.InkPasteConc = val;
            }

            public void SetInkTechBinderConc(double val) {
                this.InkTechBinderConc = val;
            }

            public void SetDefaultConcentrationFactorIfIsNull() {
                if (this.IsConcentrationFactorNull()) {
                    this.ConcentrationFactor = 1;
                }
            }

            public void SetAddition(double val, global::Selratia.Domain.Constants.AmountTypeEnum amountType) {
                if (((RowState == global::System.Data.DataRowState.Deleted) 
                            || (RowState == global::System.Data.DataRowState.Detached))) {
                    return;
                }
                switch (amountType) {
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Concentration:
                        throw new global::System.InvalidOperationException("No Addition for Concentration!");
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Formulation:
                        this.FormulationConcentration_1 = val;
                        return;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.HeavyInk:
                        this.HeavyInkAddition = val;
                        return;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PasteInk:
                        this.PasteInkAddition = val;
                        return;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PrintReadyInk:
                        this.PRInkAddition = val;
                        return;
                    default:
                        throw new global::System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
                }
            }

            public double GetContent(bool isVolumetric) {
                if (!isVolumetric) {
                    if (!IsConcentrationNull()) {
                        return Concentration;
                    } else {
                        return double.NaN;
                    }
                } else {
                    return VolumetricContent ?? double.NaN;
                }
            }

            public double GetContentOrThrow(bool isVolumetric) {
                if (!isVolumetric) {
                    if (!IsConcentrationNull()) {
                        return Concentration;
                    } else {
                        throw new global::System.NullReferenceException($"{nameof(Concentration)} was null!");
                    }
                } else {
                    return VolumetricContent ?? throw new global::System.NullReferenceException($"{nameof(VolumetricContent)} was null!");
                }
            }

            public void SetContent(double newContent, bool isVolumetric) {
                if (isVolumetric) {
                    this.VolumetricContent = newContent;
                } else {
                    this.Concentration = newContent;
                }
            }

            public void SetSolventConcentration(double newSolventConcentration) {
                this.SolvConc = newSolventConcentration;
            }

            public void SetInkConcentration(double newInkConcentration) {
                this.InkConc = newInkConcentration;
            }

            public void SetViscosity(double newViscosity) {
                this.Viscosity = newViscosity;
            }

            public void SetViscosityUnit(global::Selratia.Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT newViscosityUnit) {
                this.Unit = (int)newViscosityUnit;
            }

            public void SetAmount(double val, global::Selratia.Domain.Constants.AmountTypeEnum amountType) {
                if (RowState == global::System.Data.DataRowState.Deleted
                    || RowState == global::System.Data.DataRowState.Detached) {
                    return;
                }
                switch (amountType) {
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Concentration:
                        this.Concentration = val;
                        return;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Formulation:
                        this.FormulationConcentration = val;
                        return;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.HeavyInk:
                        this.HeavyInkAmount = val;
                        return;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PasteInk:
                        this.PasteInkAmount = val;
                        return;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PrintReadyInk:
                        this.PRInkAmount = val;
                        return;
                    default:
                        throw new global::System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
                }
            }

            public global::Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType GetIngredientType() {
                return ((global::Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType)(this.Ingredient_Type));
            }

            public global::Selratia.Specify.Domain.Models.ColorantSetAggregate.ColorGroup GetIngredientColorGroup() {
                if ((this.IsIngredient_ColorGroupNull() == false)) {
                    return ((global::Selratia.Specify.Domain.Models.ColorantSetAggregate.ColorGroup)(this.Ingredient_ColorGroup));
                }
                return 0;
            }
            
            public bool GetIsFixedOrDefault() {
                return this.IsIsFixedNull() == false && this.IsFixed;
            }

            public void SetIsFixed(bool newIsFixed) {
                this.IsFixed = newIsFixed;
            }

            public bool GetFixFormulationConcentration() {
                return this.IsFixFormulationConcentrationNull() == false && this.FixFormulationConcentration;
            }

            public void SetFixFormulationConcentration(bool newFixFormulationConcentration) {
                this.FixFormulationConcentration = newFixFormulationConcentration;
            }

            public global::System.Guid IngredientOid => Ingredient_OID;

            public global::System.Guid Oid => SolidRecipe_OID;

            public string GetLotNo() {
                if (this.IsLotNoNull() == false) {
                    return this.LotNo;
                }
                return null;
            }

            public string GetComment() {
                if (this.IsCommentNull() == false) {
                    return this.Comment;
                }
                return null;
            }

            public void SetComment(string newComment) {
                this.Comment = newComment;
            }

            public string GetColorPreview() {
                if (this.IsColorPreviewNull() == false) {
                    return this.ColorPreview;
                }
                return "";
            }

            public double GetAddition(global::Selratia.Domain.Constants.AmountTypeEnum amountType) {
                if (((RowState == global::System.Data.DataRowState.Deleted) 
                            || (RowState == global::System.Data.DataRowState.Detached))) {
                    return 0;
                }
                switch (amountType) {
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Concentration:
                        throw new global::System.InvalidOperationException("No Addition for Concentration!");
                    case global::Selratia.Domain.Constants.AmountTypeEnum.Formulation:
                        if ((this.IsFormulationConcentration_1Null() == false)) {
                            return this.FormulationConcentration_1;
                        }
                        return 0;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.HeavyInk:
                        if ((this.IsHeavyInkAdditionNull() == false)) {
                            return this.HeavyInkAddition;
                        }
                        return 0;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PasteInk:
                        if ((this.IsPasteInkAdditionNull() == false)) {
                            return this.PasteInkAddition;
                        }
                        return 0;
                    case global::Selratia.Domain.Constants.AmountTypeEnum.PrintReadyInk:
                        if ((this.IsPRInkAdditionNull() == false)) {
                            return this.PRInkAddition;
                        }
                        return 0;
                    default:
                        throw new global::System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
                }
            }

            public int GetSequence() {
                return this.Sequence;
            }
            
            public void SetSequence(int newSequence) {
                this.Sequence = newSequence;
            }

            public double GetViscosityOrDefault() {
                if (this.IsViscosityNull() == false) {
                    return this.Viscosity;
                } else {
                    return double.NaN;
                }
            }

            public double GetHeavyInkViscosityOrDefault() {
                if (this.IsHeavyInkViscosityNull() == false) {
                    return this.HeavyInkViscosity;
                } else {
                    return double.NaN;
                }
            }

            public global::Selratia.Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT GetViscosityUnitOrDefault() {
                if (this.IsUnitNull() == false) {
                    return ((global::Selratia.Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT)(this.Unit));
                } else {
                    return global::Selratia.Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.mPas;
                }
            }

            public double GetSolvConcOrDefault() {
                if (this.IsSolvConcNull() == false) {
                    return this.SolvConc;
                } else {
                    return double.NaN;
                }
            }

            public double GetInkConcOrDefault() {
                if (this.IsInkConcNull() == false) {
                    return this.InkConc;
                } else {
                    return double.NaN;
                }
            }

            public double GetInkPasteConcOrDefault() {
                if (this.IsInkPasteConcNull() == false) {
                    return this.InkPasteConc;
                } else {
                    return 0;
                }
            }

            public double GetInkTechBinderConcOrDefault() {
                if (this.IsInkTechBinderConcNull() == false) {
                    return this.InkTechBinderConc;
                } else {
                    return double.NaN;
                }
            }

            public double GetIngredientDensityOrDefault() {
                if (this.IsIngredientDensityNull() == false) {
                    return this.IngredientDensity;
                } else {
                    return 1;
                }
            }

            public double GetConcentrationFactorOrDefault() {
                if ((this.IsConcentrationFactorNull() == false)) {
                    return this.ConcentrationFactor;
                } else {
                    return 1;
                }
            }

            public double GetIngredientConcOrDefault() {
                if (this.IsIngredientConcNull() == false) {
                    return this.IngredientConc;
                } else {
                    return 0;
                }
            }

            public double GetIngredientBindConcOrDefault() {
                if (this.IsIngredientBindConcNull() == false) {
                    return this.IngredientBindConc;
                } else {
                    return 0;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal SolidRecipeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSolidRecipe = ((SolidRecipeDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Guid SolidRecipe_OID {
                get {
                    return ((global::System.Guid)(this[this.tableSolidRecipe.SolidRecipe_OIDColumn]));
                }
                set {
                    this[this.tableSolidRecipe.SolidRecipe_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Guid Sample_OID {
                get {
                    return ((global::System.Guid)(this[this.tableSolidRecipe.Sample_OIDColumn]));
                }
                set {
                    this[this.tableSolidRecipe.Sample_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int Sequence {
                get {
                    return ((int)(this[this.tableSolidRecipe.SequenceColumn]));
                }
                set {
                    this[this.tableSolidRecipe.SequenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Guid Ingredient_OID {
                get {
                    return ((global::System.Guid)(this[this.tableSolidRecipe.Ingredient_OIDColumn]));
                }
                set {
                    this[this.tableSolidRecipe.Ingredient_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int Ingredient_Type {
                get {
                    return ((int)(this[this.tableSolidRecipe.Ingredient_TypeColumn]));
                }
                set {
                    this[this.tableSolidRecipe.Ingredient_TypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string IngredientName {
                get {
                    return ((string)(this[this.tableSolidRecipe.IngredientNameColumn]));
                }
                set {
                    this[this.tableSolidRecipe.IngredientNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double Concentration {
                get {
                    try {
                        return ((double)(this[this.tableSolidRecipe.ConcentrationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Concentration\' in table \'SolidRecipe\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSolidRecipe.ConcentrationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double FormulationConcentration {
                get {
                    try {
                        return ((double)(this[this.tableSolidRecipe.FormulationConcentrationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FormulationConcentration\' in table \'SolidRecipe\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSolidRecipe.FormulationConcentrationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double FormulationConcentration_1 {
                get {
                    try {
                        return ((double)(this[this.tableSolidRecipe.FormulationConcentration_1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FormulationConcentration_1\' in table \'SolidRecipe\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableSolidRecipe.FormulationConcentration_1Column] = value;
                }
            }
        }
    }
}
