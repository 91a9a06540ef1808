namespace Selratia.Biz.Datasets {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class SampleDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class Sample_LimitsDataTable : global::System.Data.TypedTableBase<Sample_LimitsRow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Sample_LimitsRow AddSample_LimitsRow(System.Guid Sample_Limits_OID, SampleRow parentSampleRowByFK_Sample_Sample_Limits, double dE_CIELab, double dE_94, double dE_2000, double lL, double uL, double la, double ua, double lb, double ub, double lC, double uC, double lh, double uh, double lX, double uX, double lY, double uY, double lZ, double uZ, double dCMC, double dFMC2, double dE_Hunter, string Light, int Observer, double BorderlinePercent, double dCMC_l, double dCMC_c, double dE_94_kl, double dE_94_kc, double dE_94_kh, double dE_2000_kl, double dE_2000_kc, double dE_2000_kh, int SpectrumCorrectionMode, string Name, int TargetColorDepth, string MetamerismLight_1, string MetamerismLight_2, bool IsDIN6175_1, double dDIN6175_2, double dDIN6175_2_paintout, int Sequence, string LimitsOrder, string DefaultLimit, bool ApplySaunderson, bool SubtractGlossStd, double GlossSubtractionStd, bool SubtractGlossSample, double GlossSubtractionSample, double dE_CIELab_i, double dE_94_i, double dE_2000_i, double lL_i, double uL_i, double la_i, double ua_i, double lb_i, double ub_i, double lC_i, double uC_i, double lh_i, double uh_i, double lX_i, double uX_i, double lY_i, double uY_i, double lZ_i, double uZ_i, double dCMC_i, double dFMC2_i, double dE_Hunter_i, double dCMC_l_i, double dCMC_c_i, double dE_94_kl_i, double dE_94_kc_i, double dE_94_kh_i, double dE_2000_kl_i, double dE_2000_kc_i, double dE_2000_kh_i, double dDIN6175_2_i, double dDIN6175_2_paintout_i, bool UseExplicitInnerLimits, int Angle, bool Display, bool Active, double InstrumentOffset, double InstrumentFactor, double lGloss, double uGloss, double lGloss_i, double uGloss_i, string LimitBlob, double uDeltaDensityIsoE, double lDeltaDensityIsoE, double uDeltaDensityIsoE_i, double lDeltaDensityIsoE_i, double MidToneSpread, double MidToneSpread_i, double DeltaSpotColorToneValue, double DeltaSpotColorToneValue_i, string FilterStandardStatus, bool StatusRelativeMode, bool DensityLambdaMaxRelativeMode, bool DensityDinRelativeMode, bool DensityIsoERelativeMode, bool DensityIsoTRelativeMode, double lDensityIsoE, double uDensityIsoE, double lDensityIsoE_i, double uDensityIsoE_i, double lBrillianceIndex, double uBrillianceIndex, double lBrillianceIndex_i, double uBrillianceIndex_i, double lDeltaBrillianceIndex, double uDeltaBrillianceIndex, double lDeltaBrillianceIndex_i, double uDeltaBrillianceIndex_i, double lSurfaceTemperature, double uSurfaceTemperature, double lSurfaceTemperature_i, double uSurfaceTemperature_i) {
                Sample_LimitsRow rowSample_LimitsRow = ((Sample_LimitsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Sample_Limits_OID,
                        null,
                        dE_CIELab,
                        dE_94,
                        dE_2000,
                        lL,
                        uL,
                        la,
                        ua,
                        lb,
                        ub,
                        lC,
                        uC,
                        lh,
                        uh,
                        lX,
                        uX,
                        lY,
                        uY,
                        lZ,
                        uZ,
                        dCMC,
                        dFMC2,
                        dE_Hunter,
                        Light,
                        Observer,
                        BorderlinePercent,
                        dCMC_l,
                        dCMC_c,
                        dE_94_kl,
                        dE_94_kc,
                        dE_94_kh,
                        dE_2000_kl,
                        dE_2000_kc,
                        dE_2000_kh,
                        SpectrumCorrectionMode,
                        Name,
                        TargetColorDepth,
                        MetamerismLight_1,
                        MetamerismLight_2,
                        IsDIN6175_1,
                        dDIN6175_2,
                        dDIN6175_2_paintout,
                        Sequence,
                        LimitsOrder,
                        DefaultLimit,
                        ApplySaunderson,
                        SubtractGlossStd,
                        GlossSubtractionStd,
                        SubtractGlossSample,
                        GlossSubtractionSample,
                        dE_CIELab_i,
                        dE_94_i,
                        dE_2000_i,
                        lL_i,
                        uL_i,
                        la_i,
                        ua_i,
                        lb_i,
                        ub_i,
                        lC_i,
                        uC_i,
                        lh_i,
                        uh_i,
                        lX_i,
                        uX_i,
                        lY_i,
                        uY_i,
                        lZ_i,
                        uZ_i,
                        dCMC_i,
                        dFMC2_i,
                        dE_Hunter_i,
                        dCMC_l_i,
                        dCMC_c_i,
                        dE_94_kl_i,
                        dE_94_kc_i,
                        dE_94_kh_i,
                        dE_2000_kl_i,
                        dE_2000_kc_i,
                        dE_2000_kh_i,
                        dDIN6175_2_i,
                        dDIN6175_2_paintout_i,
                        UseExplicitInnerLimits,
                        Angle,
                        Display,
                        Active,
                        InstrumentOffset,
                        InstrumentFactor,
                        lGloss,
                        uGloss,
                        lGloss_i,
                        uGloss_i,
                        LimitBlob,
                        uDeltaDensityIsoE,
                        lDeltaDensityIsoE,
                        uDeltaDensityIsoE_i,
                        lDeltaDensityIsoE_i,
                        MidToneSpread,
                        MidToneSpread_i,
                        DeltaSpotColorToneValue,
                        DeltaSpotColorToneValue_i,
                        FilterStandardStatus,
                        StatusRelativeMode,
                        DensityLambdaMaxRelativeMode,
                        DensityDinRelativeMode,
                        DensityIsoERelativeMode,
                        DensityIsoTRelativeMode,
                        lDensityIsoE,
                        uDensityIsoE,
                        lDensityIsoE_i,
                        uDensityIsoE_i,
                        lBrillianceIndex,
                        uBrillianceIndex,
                        lBrillianceIndex_i,
                        uBrillianceIndex_i,
                        lDeltaBrillianceIndex,
                        uDeltaBrillianceIndex,
                        lDeltaBrillianceIndex_i,
                        uDeltaBrillianceIndex_i,
                        lSurfaceTemperature,
                        uSurfaceTemperature,
                        lSurfaceTemperature_i,
                        uSurfaceTemperature_i};
                if ((parentSampleRowByFK_Sample_Sample_Limits != null)) {
                    columnValuesArray[1] = parentSampleRowByFK_Sample_Sample_Limits[0];
                }
                rowSample_LimitsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSample_LimitsRow);
                return rowSample_LimitsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Sample_LimitsRow FindBySample_Limits_OID(System.Guid Sample_Limits_OID) {
                return ((Sample_LimitsRow)(this.Rows.Find(new object[] {
                            Sample_Limits_OID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                Sample_LimitsDataTable cln = ((Sample_LimitsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Sample_LimitsDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                this.columnSample_Limits_OID = base.Columns["Sample_Limits_OID"];
                this.columnSample_OID = base.Columns["Sample_OID"];
                this.columndE_CIELab = base.Columns["dE_CIELab"];
                this.columndE_94 = base.Columns["dE_94"];
                this.columndE_2000 = base.Columns["dE_2000"];
                this.columnlL = base.Columns["lL"];
                this.columnuL = base.Columns["uL"];
                this.columnla = base.Columns["la"];
                this.columnua = base.Columns["ua"];
                this.columnlb = base.Columns["lb"];
                this.columnub = base.Columns["ub"];
                this.columnlC = base.Columns["lC"];
                this.columnuC = base.Columns["uC"];
                this.columnlh = base.Columns["lh"];
                this.columnuh = base.Columns["uh"];
                this.columnlX = base.Columns["lX"];
                this.columnuX = base.Columns["uX"];
                this.columnlY = base.Columns["lY"];
                this.columnuY = base.Columns["uY"];
                this.columnlZ = base.Columns["lZ"];
                this.columnuZ = base.Columns["uZ"];
                this.columndCMC = base.Columns["dCMC"];
                this.columndFMC2 = base.Columns["dFMC2"];
                this.columndE_Hunter = base.Columns["dE_Hunter"];
                this.columnLight = base.Columns["Light"];
                this.columnObserver = base.Columns["Observer"];
                this.columnBorderlinePercent = base.Columns["BorderlinePercent"];
                this.columndCMC_l = base.Columns["dCMC_l"];
                this.columndCMC_c = base.Columns["dCMC_c"];
                this.columndE_94_kl = base.Columns["dE_94_kl"];
                this.columndE_94_kc = base.Columns["dE_94_kc"];
                this.columndE_94_kh = base.Columns["dE_94_kh"];
                this.columndE_2000_kl = base.Columns["dE_2000_kl"];
                this.columndE_2000_kc = base.Columns["dE_2000_kc"];
                this.columndE_2000_kh = base.Columns["dE_2000_kh"];
                this.columnSpectrumCorrectionMode = base.Columns["SpectrumCorrectionMode"];
                this.columnName = base.Columns["Name"];
                this.columnTargetColorDepth = base.Columns["TargetColorDepth"];
                this.columnMetamerismLight_1 = base.Columns["MetamerismLight_1"];
                this.columnMetamerismLight_2 = base.Columns["MetamerismLight_2"];
                this.columnIsDIN6175_1 = base.Columns["IsDIN6175_1"];
                this.columndDIN6175_2 = base.Columns["dDIN6175_2"];
                this.columndDIN6175_2_paintout = base.Columns["dDIN6175_2_paintout"];
                this.columnSequence = base.Columns["Sequence"];
                this.columnLimitsOrder = base.Columns["LimitsOrder"];
                this.columnDefaultLimit = base.Columns["DefaultLimit"];
                this.columnApplySaunderson = base.Columns["ApplySaunderson"];
                this.columnSubtractGlossStd = base.Columns["SubtractGlossStd"];
                this.columnGlossSubtractionStd = base.Columns["GlossSubtractionStd"];
                this.columnSubtractGlossSample = base.Columns["SubtractGlossSample"];
                this.columnGlossSubtractionSample = base.Columns["GlossSubtractionSample"];
                this.columndE_CIELab_i = base.Columns["dE_CIELab_i"];
                this.columndE_94_i = base.Columns["dE_94_i"];
                this.columndE_2000_i = base.Columns["dE_2000_i"];
                this.columnlL_i = base.Columns["lL_i"];
                this.columnuL_i = base.Columns["uL_i"];
                this.columnla_i = base.Columns["la_i"];
                this.columnua_i = base.Columns["ua_i"];
                this.columnlb_i = base.Columns["lb_i"];
                this.columnub_i = base.Columns["ub_i"];
                this.columnlC_i = base.Columns["lC_i"];
                this.columnuC_i = base.Columns["uC_i"];
                this.columnlh_i = base.Columns["lh_i"];
                this.columnuh_i = base.Columns["uh_i"];
                this.columnlX_i = base.Columns["lX_i"];
                this.columnuX_i = base.Columns["uX_i"];
                this.columnlY_i = base.Columns["lY_i"];
                this.columnuY_i = base.Columns["uY_i"];
                this.columnlZ_i = base.Columns["lZ_i"];
                this.columnuZ_i = base.Columns["uZ_i"];
                this.columndCMC_i = base.Columns["dCMC_i"];
                this.columndFMC2_i = base.Columns["dFMC2_i"];
                this.columndE_Hunter_i = base.Columns["dE_Hunter_i"];
                this.columndCMC_l_i = base.Columns["dCMC_l_i"];
                this.columndCMC_c_i = base.Columns["dCMC_c_i"];
                this.columndE_94_kl_i = base.Columns["dE_94_kl_i"];
                this.columndE_94_kc_i = base.Columns["dE_94_kc_i"];
                this.columndE_94_kh_i = base.Columns["dE_94_kh_i"];
                this.columndE_2000_kl_i = base.Columns["dE_2000_kl_i"];
                this.columndE_2000_kc_i = base.Columns["dE_2000_kc_i"];
                this.columndE_2000_kh_i = base.Columns["dE_2000_kh_i"];
                this.columndDIN6175_2_i = base.Columns["dDIN6175_2_i"];
                this.columndDIN6175_2_paintout_i = base.Columns["dDIN6175_2_paintout_i"];
                this.columnUseExplicitInnerLimits = base.Columns["UseExplicitInnerLimits"];
                this.columnAngle = base.Columns["Angle"];
                this.columnDisplay = base.Columns["Display"];
                this.columnActive = base.Columns["Active"];
                this.columnInstrumentOffset = base.Columns["InstrumentOffset"];
                this.columnInstrumentFactor = base.Columns["InstrumentFactor"];
                this.columnlGloss = base.Columns["lGloss"];
                this.columnuGloss = base.Columns["uGloss"];
                this.columnlGloss_i = base.Columns["lGloss_i"];
                this.columnuGloss_i = base.Columns["uGloss_i"];
                this.columnLimitBlob = base.Columns["LimitBlob"];
                this.columnuDeltaDensityIsoE = base.Columns["uDeltaDensityIsoE"];
                this.columnlDeltaDensityIsoE = base.Columns["lDeltaDensityIsoE"];
                this.columnuDeltaDensityIsoE_i = base.Columns["uDeltaDensityIsoE_i"];
                this.columnlDeltaDensityIsoE_i = base.Columns["lDeltaDensityIsoE_i"];
                this.columnMidToneSpread = base.Columns["MidToneSpread"];
                this.columnMidToneSpread_i = base.Columns["MidToneSpread_i"];
                this.columnDeltaSpotColorToneValue = base.Columns["DeltaSpotColorToneValue"];
                this.columnDeltaSpotColorToneValue_i = base.Columns["DeltaSpotColorToneValue_i"];
                this.columnFilterStandardStatus = base.Columns["FilterStandardStatus"];
                this.columnStatusRelativeMode = base.Columns["StatusRelativeMode"];
                this.columnDensityLambdaMaxRelativeMode = base.Columns["DensityLambdaMaxRelativeMode"];
                this.columnDensityDinRelativeMode = base.Columns["DensityDinRelativeMode"];
                this.columnDensityIsoERelativeMode = base.Columns["DensityIsoERelativeMode"];
                this.columnDensityIsoTRelativeMode = base.Columns["DensityIsoTRelativeMode"];
                this.columnlDensityIsoE = base.Columns["lDensityIsoE"];
                this.columnuDensityIsoE = base.Columns["uDensityIsoE"];
                this.columnlDensityIsoE_i = base.Columns["lDensityIsoE_i"];
                this.columnuDensityIsoE_i = base.Columns["uDensityIsoE_i"];
                this.columnlBrillianceIndex = base.Columns["lBrillianceIndex"];
                this.columnuBrillianceIndex = base.Columns["uBrillianceIndex"];
                this.columnlBrillianceIndex_i = base.Columns["lBrillianceIndex_i"];
                this.columnuBrillianceIndex_i = base.Columns["uBrillianceIndex_i"];
                this.columnlDeltaBrillianceIndex = base.Columns["lDeltaBrillianceIndex"];
                this.columnuDeltaBrillianceIndex = base.Columns["uDeltaBrillianceIndex"];
                this.columnlDeltaBrillianceIndex_i = base.Columns["lDeltaBrillianceIndex_i"];
                this.columnuDeltaBrillianceIndex_i = base.Columns["uDeltaBrillianceIndex_i"];
                this.columnlSurfaceTemperature = base.Columns["lSurfaceTemperature"];
                this.columnuSurfaceTemperature = base.Columns["uSurfaceTemperature"];
                this.columnlSurfaceTemperature_i = base.Columns["lSurfaceTemperature_i"];
                this.columnuSurfaceTemperature_i = base.Columns["uSurfaceTemperature_i"];
            }
        }
    }
}
