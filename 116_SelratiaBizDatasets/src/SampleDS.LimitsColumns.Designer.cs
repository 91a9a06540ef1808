namespace Selratia.Biz.Datasets {
public partial class SampleDS {
    [global::System.Serializable()]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
    public partial class Sample_LimitsDataTable : global::System.Data.TypedTableBase<Sample_LimitsRow> {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitClass() {
            this.columnSample_Limits_OID = new global::System.Data.DataColumn("Sample_Limits_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnSample_Limits_OID);
            this.columnSample_OID = new global::System.Data.DataColumn("Sample_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnSample_OID);
            this.columndE_CIELab = new global::System.Data.DataColumn("dE_CIELab", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_CIELab);
            this.columndE_94 = new global::System.Data.DataColumn("dE_94", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94);
            this.columndE_2000 = new global::System.Data.DataColumn("dE_2000", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000);
            this.columnlL = new global::System.Data.DataColumn("lL", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlL);
            this.columnuL = new global::System.Data.DataColumn("uL", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuL);
            this.columnla = new global::System.Data.DataColumn("la", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnla);
            this.columnua = new global::System.Data.DataColumn("ua", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnua);
            this.columnlb = new global::System.Data.DataColumn("lb", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlb);
            this.columnub = new global::System.Data.DataColumn("ub", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnub);
            this.columnlC = new global::System.Data.DataColumn("lC", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlC);
            this.columnuC = new global::System.Data.DataColumn("uC", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuC);
            this.columnlh = new global::System.Data.DataColumn("lh", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlh);
            this.columnuh = new global::System.Data.DataColumn("uh", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuh);
            this.columnlX = new global::System.Data.DataColumn("lX", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlX);
            this.columnuX = new global::System.Data.DataColumn("uX", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuX);
            this.columnlY = new global::System.Data.DataColumn("lY", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlY);
            this.columnuY = new global::System.Data.DataColumn("uY", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuY);
            this.columnlZ = new global::System.Data.DataColumn("lZ", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlZ);
            this.columnuZ = new global::System.Data.DataColumn("uZ", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuZ);
            this.columndCMC = new global::System.Data.DataColumn("dCMC", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndCMC);
            this.columndFMC2 = new global::System.Data.DataColumn("dFMC2", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndFMC2);
            this.columndE_Hunter = new global::System.Data.DataColumn("dE_Hunter", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_Hunter);
            this.columnLight = new global::System.Data.DataColumn("Light", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnLight);
            this.columnObserver = new global::System.Data.DataColumn("Observer", typeof(int), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnObserver);
            this.columnBorderlinePercent = new global::System.Data.DataColumn("BorderlinePercent", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnBorderlinePercent);
            this.columndCMC_l = new global::System.Data.DataColumn("dCMC_l", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndCMC_l);
            this.columndCMC_c = new global::System.Data.DataColumn("dCMC_c", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndCMC_c);
            this.columndE_94_kl = new global::System.Data.DataColumn("dE_94_kl", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94_kl);
            this.columndE_94_kc = new global::System.Data.DataColumn("dE_94_kc", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94_kc);
            this.columndE_94_kh = new global::System.Data.DataColumn("dE_94_kh", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94_kh);
            this.columndE_2000_kl = new global::System.Data.DataColumn("dE_2000_kl", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000_kl);
            this.columndE_2000_kc = new global::System.Data.DataColumn("dE_2000_kc", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000_kc);
            this.columndE_2000_kh = new global::System.Data.DataColumn("dE_2000_kh", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000_kh);
            this.columnSpectrumCorrectionMode = new global::System.Data.DataColumn("SpectrumCorrectionMode", typeof(int), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnSpectrumCorrectionMode);
            this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnName);
            this.columnTargetColorDepth = new global::System.Data.DataColumn("TargetColorDepth", typeof(int), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnTargetColorDepth);
            this.columnMetamerismLight_1 = new global::System.Data.DataColumn("MetamerismLight_1", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnMetamerismLight_1);
            this.columnMetamerismLight_2 = new global::System.Data.DataColumn("MetamerismLight_2", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnMetamerismLight_2);
            this.columnIsDIN6175_1 = new global::System.Data.DataColumn("IsDIN6175_1", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnIsDIN6175_1);
            this.columndDIN6175_2 = new global::System.Data.DataColumn("dDIN6175_2", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndDIN6175_2);
            this.columndDIN6175_2_paintout = new global::System.Data.DataColumn("dDIN6175_2_paintout", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndDIN6175_2_paintout);
            this.columnSequence = new global::System.Data.DataColumn("Sequence", typeof(int), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnSequence);
            this.columnLimitsOrder = new global::System.Data.DataColumn("LimitsOrder", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnLimitsOrder);
            this.columnDefaultLimit = new global::System.Data.DataColumn("DefaultLimit", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDefaultLimit);
            this.columnApplySaunderson = new global::System.Data.DataColumn("ApplySaunderson", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnApplySaunderson);
            this.columnSubtractGlossStd = new global::System.Data.DataColumn("SubtractGlossStd", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnSubtractGlossStd);
            this.columnGlossSubtractionStd = new global::System.Data.DataColumn("GlossSubtractionStd", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnGlossSubtractionStd);
            this.columnSubtractGlossSample = new global::System.Data.DataColumn("SubtractGlossSample", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnSubtractGlossSample);
            this.columnGlossSubtractionSample = new global::System.Data.DataColumn("GlossSubtractionSample", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnGlossSubtractionSample);
            this.columndE_CIELab_i = new global::System.Data.DataColumn("dE_CIELab_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_CIELab_i);
            this.columndE_94_i = new global::System.Data.DataColumn("dE_94_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94_i);
            this.columndE_2000_i = new global::System.Data.DataColumn("dE_2000_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000_i);
            this.columnlL_i = new global::System.Data.DataColumn("lL_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlL_i);
            this.columnuL_i = new global::System.Data.DataColumn("uL_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuL_i);
            this.columnla_i = new global::System.Data.DataColumn("la_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnla_i);
            this.columnua_i = new global::System.Data.DataColumn("ua_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnua_i);
            this.columnlb_i = new global::System.Data.DataColumn("lb_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlb_i);
            this.columnub_i = new global::System.Data.DataColumn("ub_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnub_i);
            this.columnlC_i = new global::System.Data.DataColumn("lC_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlC_i);
            this.columnuC_i = new global::System.Data.DataColumn("uC_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuC_i);
            this.columnlh_i = new global::System.Data.DataColumn("lh_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlh_i);
            this.columnuh_i = new global::System.Data.DataColumn("uh_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuh_i);
            this.columnlX_i = new global::System.Data.DataColumn("lX_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlX_i);
            this.columnuX_i = new global::System.Data.DataColumn("uX_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuX_i);
            this.columnlY_i = new global::System.Data.DataColumn("lY_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlY_i);
            this.columnuY_i = new global::System.Data.DataColumn("uY_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuY_i);
            this.columnlZ_i = new global::System.Data.DataColumn("lZ_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlZ_i);
            this.columnuZ_i = new global::System.Data.DataColumn("uZ_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuZ_i);
            this.columndCMC_i = new global::System.Data.DataColumn("dCMC_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndCMC_i);
            this.columndFMC2_i = new global::System.Data.DataColumn("dFMC2_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndFMC2_i);
            this.columndE_Hunter_i = new global::System.Data.DataColumn("dE_Hunter_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_Hunter_i);
            this.columndCMC_l_i = new global::System.Data.DataColumn("dCMC_l_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndCMC_l_i);
            this.columndCMC_c_i = new global::System.Data.DataColumn("dCMC_c_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndCMC_c_i);
            this.columndE_94_kl_i = new global::System.Data.DataColumn("dE_94_kl_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94_kl_i);
            this.columndE_94_kc_i = new global::System.Data.DataColumn("dE_94_kc_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94_kc_i);
            this.columndE_94_kh_i = new global::System.Data.DataColumn("dE_94_kh_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_94_kh_i);
            this.columndE_2000_kl_i = new global::System.Data.DataColumn("dE_2000_kl_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000_kl_i);
            this.columndE_2000_kc_i = new global::System.Data.DataColumn("dE_2000_kc_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000_kc_i);
            this.columndE_2000_kh_i = new global::System.Data.DataColumn("dE_2000_kh_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndE_2000_kh_i);
            this.columndDIN6175_2_i = new global::System.Data.DataColumn("dDIN6175_2_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndDIN6175_2_i);
            this.columndDIN6175_2_paintout_i = new global::System.Data.DataColumn("dDIN6175_2_paintout_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columndDIN6175_2_paintout_i);
            this.columnUseExplicitInnerLimits = new global::System.Data.DataColumn("UseExplicitInnerLimits", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnUseExplicitInnerLimits);
            this.columnAngle = new global::System.Data.DataColumn("Angle", typeof(int), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnAngle);
            this.columnDisplay = new global::System.Data.DataColumn("Display", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDisplay);
            this.columnActive = new global::System.Data.DataColumn("Active", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnActive);
            this.columnInstrumentOffset = new global::System.Data.DataColumn("InstrumentOffset", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnInstrumentOffset);
            this.columnInstrumentFactor = new global::System.Data.DataColumn("InstrumentFactor", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnInstrumentFactor);
            this.columnlGloss = new global::System.Data.DataColumn("lGloss", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlGloss);
            this.columnuGloss = new global::System.Data.DataColumn("uGloss", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuGloss);
            this.columnlGloss_i = new global::System.Data.DataColumn("lGloss_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlGloss_i);
            this.columnuGloss_i = new global::System.Data.DataColumn("uGloss_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuGloss_i);
            this.columnLimitBlob = new global::System.Data.DataColumn("LimitBlob", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnLimitBlob);
            this.columnuDeltaDensityIsoE = new global::System.Data.DataColumn("uDeltaDensityIsoE", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuDeltaDensityIsoE);
            this.columnlDeltaDensityIsoE = new global::System.Data.DataColumn("lDeltaDensityIsoE", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlDeltaDensityIsoE);
            this.columnuDeltaDensityIsoE_i = new global::System.Data.DataColumn("uDeltaDensityIsoE_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuDeltaDensityIsoE_i);
            this.columnlDeltaDensityIsoE_i = new global::System.Data.DataColumn("lDeltaDensityIsoE_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlDeltaDensityIsoE_i);
            this.columnMidToneSpread = new global::System.Data.DataColumn("MidToneSpread", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnMidToneSpread);
            this.columnMidToneSpread_i = new global::System.Data.DataColumn("MidToneSpread_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnMidToneSpread_i);
            this.columnDeltaSpotColorToneValue = new global::System.Data.DataColumn("DeltaSpotColorToneValue", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDeltaSpotColorToneValue);
            this.columnDeltaSpotColorToneValue_i = new global::System.Data.DataColumn("DeltaSpotColorToneValue_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDeltaSpotColorToneValue_i);
            this.columnFilterStandardStatus = new global::System.Data.DataColumn("FilterStandardStatus", typeof(string), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnFilterStandardStatus);
            this.columnStatusRelativeMode = new global::System.Data.DataColumn("StatusRelativeMode", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnStatusRelativeMode);
            this.columnDensityLambdaMaxRelativeMode = new global::System.Data.DataColumn("DensityLambdaMaxRelativeMode", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDensityLambdaMaxRelativeMode);
            this.columnDensityDinRelativeMode = new global::System.Data.DataColumn("DensityDinRelativeMode", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDensityDinRelativeMode);
            this.columnDensityIsoERelativeMode = new global::System.Data.DataColumn("DensityIsoERelativeMode", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDensityIsoERelativeMode);
            this.columnDensityIsoTRelativeMode = new global::System.Data.DataColumn("DensityIsoTRelativeMode", typeof(bool), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnDensityIsoTRelativeMode);
            this.columnlDensityIsoE = new global::System.Data.DataColumn("lDensityIsoE", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlDensityIsoE);
            this.columnuDensityIsoE = new global::System.Data.DataColumn("uDensityIsoE", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuDensityIsoE);
            this.columnlDensityIsoE_i = new global::System.Data.DataColumn("lDensityIsoE_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlDensityIsoE_i);
            this.columnuDensityIsoE_i = new global::System.Data.DataColumn("uDensityIsoE_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuDensityIsoE_i);
            this.columnlBrillianceIndex = new global::System.Data.DataColumn("lBrillianceIndex", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlBrillianceIndex);
            this.columnuBrillianceIndex = new global::System.Data.DataColumn("uBrillianceIndex", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuBrillianceIndex);
            this.columnlBrillianceIndex_i = new global::System.Data.DataColumn("lBrillianceIndex_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlBrillianceIndex_i);
            this.columnuBrillianceIndex_i = new global::System.Data.DataColumn("uBrillianceIndex_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuBrillianceIndex_i);
            this.columnlDeltaBrillianceIndex = new global::System.Data.DataColumn("lDeltaBrillianceIndex", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlDeltaBrillianceIndex);
            this.columnuDeltaBrillianceIndex = new global::System.Data.DataColumn("uDeltaBrillianceIndex", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuDeltaBrillianceIndex);
            this.columnlDeltaBrillianceIndex_i = new global::System.Data.DataColumn("lDeltaBrillianceIndex_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlDeltaBrillianceIndex_i);
            this.columnuDeltaBrillianceIndex_i = new global::System.Data.DataColumn("uDeltaBrillianceIndex_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuDeltaBrillianceIndex_i);
            this.columnlSurfaceTemperature = new global::System.Data.DataColumn("lSurfaceTemperature", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlSurfaceTemperature);
            this.columnuSurfaceTemperature = new global::System.Data.DataColumn("uSurfaceTemperature", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuSurfaceTemperature);
            this.columnlSurfaceTemperature_i = new global::System.Data.DataColumn("lSurfaceTemperature_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnlSurfaceTemperature_i);
            this.columnuSurfaceTemperature_i = new global::System.Data.DataColumn("uSurfaceTemperature_i", typeof(double), null, global::System.Data.MappingType.Element);
            base.Columns.Add(this.columnuSurfaceTemperature_i);
            this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnSample_Limits_OID}, true));
            this.columnSample_Limits_OID.AllowDBNull = false;
            this.columnSample_Limits_OID.Unique = true;
            this.columnSample_OID.AllowDBNull = false;
            this.columnLight.MaxLength = 50;
            this.columnApplySaunderson.DefaultValue = ((object)(false));
            this.columnSubtractGlossStd.DefaultValue = ((object)(false));
            this.columnGlossSubtractionStd.DefaultValue = ((object)(4d));
            this.columnSubtractGlossSample.DefaultValue = ((object)(false));
            this.columnGlossSubtractionSample.DefaultValue = ((object)(4d));
            this.columnStatusRelativeMode.DefaultValue = ((object)(true));
            this.columnDensityLambdaMaxRelativeMode.DefaultValue = ((object)(true));
            this.columnDensityDinRelativeMode.DefaultValue = ((object)(true));
            this.columnDensityIsoERelativeMode.DefaultValue = ((object)(true));
            this.columnDensityIsoTRelativeMode.DefaultValue = ((object)(false));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public Sample_LimitsRow NewSample_LimitsRow() {
            return ((Sample_LimitsRow)(this.NewRow()));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
            return new Sample_LimitsRow(builder);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override global::System.Type GetRowType() {
            return typeof(Sample_LimitsRow);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowChanged(e);
            if ((this.Sample_LimitsRowChanged != null)) {
                this.Sample_LimitsRowChanged(this, new Sample_LimitsRowChangeEvent(((Sample_LimitsRow)(e.Row)), e.Action));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowChanging(e);
            if ((this.Sample_LimitsRowChanging != null)) {
                this.Sample_LimitsRowChanging(this, new Sample_LimitsRowChangeEvent(((Sample_LimitsRow)(e.Row)), e.Action));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowDeleted(e);
            if ((this.Sample_LimitsRowDeleted != null)) {
                this.Sample_LimitsRowDeleted(this, new Sample_LimitsRowChangeEvent(((Sample_LimitsRow)(e.Row)), e.Action));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowDeleting(e);
            if ((this.Sample_LimitsRowDeleting != null)) {
                this.Sample_LimitsRowDeleting(this, new Sample_LimitsRowChangeEvent(((Sample_LimitsRow)(e.Row)), e.Action));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public void RemoveSample_LimitsRow(Sample_LimitsRow row) {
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
            attribute2.FixedValue = "Sample_LimitsDataTable";
            type.Attributes.Add(attribute2);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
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
    public partial class SpectrumRow : global::System.Data.DataRow {
        
        private SpectrumDataTable tableSpectrum;
    }
}
}
#pragma warning restore 1591
