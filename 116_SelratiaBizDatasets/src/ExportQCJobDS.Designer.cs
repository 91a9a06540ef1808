#pragma warning disable 1591

namespace Selratia.Biz.Datasets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ExportQCJobDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ColorDifferenceDataTable : global::System.Data.TypedTableBase<ColorDifferenceRow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public ColorDifferenceRow AddColorDifferenceRow(string JobId, string SampleId, int Count, double DeltaContrast, double DeltaTransparency, double DeltaTransparencyDIN53147, double DeltaOpacity, string Light, int Observer, double dL, double da, double db, double dC, double dH, double dE, double CMC, double FMC2, double E94, double E00, double IndexOfMetamerism, double ColorInconstancyIndex, double dE_Hunter, double dab_Hunter, double dL_Hunter, double da_Hunter, double db_Hunter, double dX, double dY, double dZ, double Deltax, double Deltay, double ColorStrengthDIN, double ColorStrengthGall, double ColorStrengthRALLETEC, string LAssessment, string CAssessment, string hAssessment, string hAssessmentShort, int NearestColorDepth, double dotGain, string CMYK, double Density_ANSI_T, double Density_DIN, double DIN6175_2, double DIN6175_2_paintout, double ColorStrengthLambdaMax, double WavelengthMaxAbsorption, double ColorStrengthLambdaUser, double ColorStrengthX, double ColorStrengthY, double ColorStrengthZ, double CorrelatedHaze, double SmartmatchUndertoneLevel, double SmartmatchUndertoneDelta, double SmartmatchCorrection, double SmartmatchDelta, double DensityLambdaMax, double DeltaDensityLambdaMax, double DeltaDensityANSI_T, double DeltaDensityDIN, double GreyScaleISO, double ColorStrengthSUM, double ColorStrengthWSUM, double DeltaLprimeE00, double DeltaCprimeE00, double DeltaHprimeE00, double DeltaLCmc, double DeltaCCmc, double DeltaHCmc, double DeltaColorStrengthDIN, double DeltaColorStrengthGall, double DeltaColorStrengthRALLETEC, double DeltaColorStrengthLambdaMax, double DeltaColorStrengthLambdaUser, double DeltaColorStrengthX, double DeltaColorStrengthY, double DeltaColorStrengthZ, double DeltaColorStrengthSUM, double DeltaColorStrengthWSUM, double CorrectionFactorColorStrengthDIN, double CorrectionFactorColorStrengthGall, double CorrectionFactorColorStrengthRALLETEC, double CorrectionFactorColorStrengthLambdaMax, double CorrectionFactorColorStrengthLambdaUser, double CorrectionFactorColorStrengthX, double CorrectionFactorColorStrengthY, double CorrectionFactorColorStrengthZ, double CorrectionFactorColorStrengthSUM, double CorrectionFactorColorStrengthWSUM, double StrengthBaseDIN, double StrengthBaseGall, double StrengthBaseRALLETEC, double StrengthBaseLambdaMax, double StrengthBaseLambdaUser, double StrengthBaseX, double StrengthBaseY, double StrengthBaseZ, double StrengthBaseSUM, double StrengthBaseWSUM, double DeltaStrengthBaseDIN, double DeltaStrengthBaseGall, double DeltaStrengthBaseRALLETEC, double DeltaStrengthBaseLambdaMax, double DeltaStrengthBaseLambdaUser, double DeltaStrengthBaseX, double DeltaStrengthBaseY, double DeltaStrengthBaseZ, double DeltaStrengthBaseSUM, double DeltaStrengthBaseWSUM, double CorrectionFactorStrengthBaseDIN, double CorrectionFactorStrengthBaseGall, double CorrectionFactorStrengthBaseRALLETEC, double CorrectionFactorStrengthBaseLambdaMax, double CorrectionFactorStrengthBaseLambdaUser, double CorrectionFactorStrengthBaseX, double CorrectionFactorStrengthBaseY, double CorrectionFactorStrengthBaseZ, double CorrectionFactorStrengthBaseSUM, double CorrectionFactorStrengthBaseWSUM, double GreyScaleDifferenceIso105A04, double StainingScaleRatingIso105A04, double SValue, double DeltaGloss, double DeltaDotGain, double DeltaCGe, double DeltaYyGe, double DeltaxGe, double DeltayGe, double DeltaAudi2000PaintBatches, double DeltaMeanAudi2000PaintBatches, double DeltaMaxAudi2000PaintBatches, double DeltaAudi2000CarParts, double DeltaMeanAudi2000CarParts, double DeltaMaxAudi2000CarParts, double SpotColorToneValue, double MidToneSpread, double DeltaSpotColorToneValue) {
                ColorDifferenceRow rowColorDifferenceRow = ((ColorDifferenceRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        JobId,
                        SampleId,
                        Count,
                        DeltaContrast,
                        DeltaTransparency,
                        DeltaTransparencyDIN53147,
                        DeltaOpacity,
                        Light,
                        Observer,
                        dL,
                        da,
                        db,
                        dC,
                        dH,
                        dE,
                        CMC,
                        FMC2,
                        E94,
                        E00,
                        IndexOfMetamerism,
                        ColorInconstancyIndex,
                        dE_Hunter,
                        dab_Hunter,
                        dL_Hunter,
                        da_Hunter,
                        db_Hunter,
                        dX,
                        dY,
                        dZ,
                        Deltax,
                        Deltay,
                        ColorStrengthDIN,
                        ColorStrengthGall,
                        ColorStrengthRALLETEC,
                        LAssessment,
                        CAssessment,
                        hAssessment,
                        hAssessmentShort,
                        NearestColorDepth,
                        dotGain,
                        CMYK,
                        Density_ANSI_T,
                        Density_DIN,
                        DIN6175_2,
                        DIN6175_2_paintout,
                        ColorStrengthLambdaMax,
                        WavelengthMaxAbsorption,
                        ColorStrengthLambdaUser,
                        ColorStrengthX,
                        ColorStrengthY,
                        ColorStrengthZ,
                        CorrelatedHaze,
                        SmartmatchUndertoneLevel,
                        SmartmatchUndertoneDelta,
                        SmartmatchCorrection,
                        SmartmatchDelta,
                        DensityLambdaMax,
                        DeltaDensityLambdaMax,
                        DeltaDensityANSI_T,
                        DeltaDensityDIN,
                        GreyScaleISO,
                        ColorStrengthSUM,
                        ColorStrengthWSUM,
                        DeltaLprimeE00,
                        DeltaCprimeE00,
                        DeltaHprimeE00,
                        DeltaLCmc,
                        DeltaCCmc,
                        DeltaHCmc,
                        DeltaColorStrengthDIN,
                        DeltaColorStrengthGall,
                        DeltaColorStrengthRALLETEC,
                        DeltaColorStrengthLambdaMax,
                        DeltaColorStrengthLambdaUser,
                        DeltaColorStrengthX,
                        DeltaColorStrengthY,
                        DeltaColorStrengthZ,
                        DeltaColorStrengthSUM,
                        DeltaColorStrengthWSUM,
                        CorrectionFactorColorStrengthDIN,
                        CorrectionFactorColorStrengthGall,
                        CorrectionFactorColorStrengthRALLETEC,
                        CorrectionFactorColorStrengthLambdaMax,
                        CorrectionFactorColorStrengthLambdaUser,
                        CorrectionFactorColorStrengthX,
                        CorrectionFactorColorStrengthY,
                        CorrectionFactorColorStrengthZ,
                        CorrectionFactorColorStrengthSUM,
                        CorrectionFactorColorStrengthWSUM,
                        StrengthBaseDIN,
                        StrengthBaseGall,
                        StrengthBaseRALLETEC,
                        StrengthBaseLambdaMax,
                        StrengthBaseLambdaUser,
                        StrengthBaseX,
                        StrengthBaseY,
                        StrengthBaseZ,
                        StrengthBaseSUM,
                        StrengthBaseWSUM,
                        DeltaStrengthBaseDIN,
                        DeltaStrengthBaseGall,
                        DeltaStrengthBaseRALLETEC,
                        DeltaStrengthBaseLambdaMax,
                        DeltaStrengthBaseLambdaUser,
                        DeltaStrengthBaseX,
                        DeltaStrengthBaseY,
                        DeltaStrengthBaseZ,
                        DeltaStrengthBaseSUM,
                        DeltaStrengthBaseWSUM,
                        CorrectionFactorStrengthBaseDIN,
                        CorrectionFactorStrengthBaseGall,
                        CorrectionFactorStrengthBaseRALLETEC,
                        CorrectionFactorStrengthBaseLambdaMax,
                        CorrectionFactorStrengthBaseLambdaUser,
                        CorrectionFactorStrengthBaseX,
                        CorrectionFactorStrengthBaseY,
                        CorrectionFactorStrengthBaseZ,
                        CorrectionFactorStrengthBaseSUM,
                        CorrectionFactorStrengthBaseWSUM,
                        GreyScaleDifferenceIso105A04,
                        StainingScaleRatingIso105A04,
                        SValue,
                        DeltaGloss,
                        DeltaDotGain,
                        DeltaCGe,
                        DeltaYyGe,
                        DeltaxGe,
                        DeltayGe,
                        DeltaAudi2000PaintBatches,
                        DeltaMeanAudi2000PaintBatches,
                        DeltaMaxAudi2000PaintBatches,
                        DeltaAudi2000CarParts,
                        DeltaMeanAudi2000CarParts,
                        DeltaMaxAudi2000CarParts,
                        SpotColorToneValue,
                        MidToneSpread,
                        DeltaSpotColorToneValue};
                rowColorDifferenceRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowColorDifferenceRow);
                return rowColorDifferenceRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                ColorDifferenceDataTable cln = ((ColorDifferenceDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ColorDifferenceDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                this.columnJobId = base.Columns["JobId"];
                this.columnSampleId = base.Columns["SampleId"];
                this.columnCount = base.Columns["Count"];
                this.columnDeltaContrast = base.Columns["DeltaContrast"];
                this.columnDeltaTransparency = base.Columns["DeltaTransparency"];
                this.columnDeltaTransparencyDIN53147 = base.Columns["DeltaTransparencyDIN53147"];
                this.columnDeltaOpacity = base.Columns["DeltaOpacity"];
                this.columnLight = base.Columns["Light"];
                this.columnObserver = base.Columns["Observer"];
                this.columndL = base.Columns["dL"];
                this.columnda = base.Columns["da"];
                this.columndb = base.Columns["db"];
                this.columndC = base.Columns["dC"];
                this.columndH = base.Columns["dH"];
                this.columndE = base.Columns["dE"];
                this.columnCMC = base.Columns["CMC"];
                this.columnFMC2 = base.Columns["FMC2"];
                this.columnE94 = base.Columns["E94"];
                this.columnE00 = base.Columns["E00"];
                this.columnIndexOfMetamerism = base.Columns["IndexOfMetamerism"];
                this.columnColorInconstancyIndex = base.Columns["ColorInconstancyIndex"];
                this.columndE_Hunter = base.Columns["dE_Hunter"];
                this.columndab_Hunter = base.Columns["dab_Hunter"];
                this.columndL_Hunter = base.Columns["dL_Hunter"];
                this.columnda_Hunter = base.Columns["da_Hunter"];
                this.columndb_Hunter = base.Columns["db_Hunter"];
                this.columndX = base.Columns["dX"];
                this.columndY = base.Columns["dY"];
                this.columndZ = base.Columns["dZ"];
                this.columnDeltax = base.Columns["Deltax"];
                this.columnDeltay = base.Columns["Deltay"];
                this.columnColorStrengthDIN = base.Columns["ColorStrengthDIN"];
                this.columnColorStrengthGall = base.Columns["ColorStrengthGall"];
                this.columnColorStrengthRALLETEC = base.Columns["ColorStrengthRALLETEC"];
                this.columnLAssessment = base.Columns["LAssessment"];
                this.columnCAssessment = base.Columns["CAssessment"];
                this.columnhAssessment = base.Columns["hAssessment"];
                this.columnhAssessmentShort = base.Columns["hAssessmentShort"];
                this.columnNearestColorDepth = base.Columns["NearestColorDepth"];
                this.columndotGain = base.Columns["dotGain"];
                this.columnCMYK = base.Columns["CMYK"];
                this.columnDensity_ANSI_T = base.Columns["Density_ANSI_T"];
                this.columnDensity_DIN = base.Columns["Density_DIN"];
                this.columnDIN6175_2 = base.Columns["DIN6175_2"];
                this.columnDIN6175_2_paintout = base.Columns["DIN6175_2_paintout"];
                this.columnColorStrengthLambdaMax = base.Columns["ColorStrengthLambdaMax"];
                this.columnWavelengthMaxAbsorption = base.Columns["WavelengthMaxAbsorption"];
                this.columnColorStrengthLambdaUser = base.Columns["ColorStrengthLambdaUser"];
                this.columnColorStrengthX = base.Columns["ColorStrengthX"];
                this.columnColorStrengthY = base.Columns["ColorStrengthY"];
                this.columnColorStrengthZ = base.Columns["ColorStrengthZ"];
                this.columnCorrelatedHaze = base.Columns["CorrelatedHaze"];
                this.columnSmartmatchUndertoneLevel = base.Columns["SmartmatchUndertoneLevel"];
                this.columnSmartmatchUndertoneDelta = base.Columns["SmartmatchUndertoneDelta"];
                this.columnSmartmatchCorrection = base.Columns["SmartmatchCorrection"];
                this.columnSmartmatchDelta = base.Columns["SmartmatchDelta"];
                this.columnDensityLambdaMax = base.Columns["DensityLambdaMax"];
                this.columnDeltaDensityLambdaMax = base.Columns["DeltaDensityLambdaMax"];
                this.columnDeltaDensityANSI_T = base.Columns["DeltaDensityANSI_T"];
                this.columnDeltaDensityDIN = base.Columns["DeltaDensityDIN"];
                this.columnGreyScaleISO = base.Columns["GreyScaleISO"];
                this.columnColorStrengthSUM = base.Columns["ColorStrengthSUM"];
                this.columnColorStrengthWSUM = base.Columns["ColorStrengthWSUM"];
                this.columnDeltaLprimeE00 = base.Columns["DeltaLprimeE00"];
                this.columnDeltaCprimeE00 = base.Columns["DeltaCprimeE00"];
                this.columnDeltaHprimeE00 = base.Columns["DeltaHprimeE00"];
                this.columnDeltaLCmc = base.Columns["DeltaLCmc"];
                this.columnDeltaCCmc = base.Columns["DeltaCCmc"];
                this.columnDeltaHCmc = base.Columns["DeltaHCmc"];
                this.columnDeltaColorStrengthDIN = base.Columns["DeltaColorStrengthDIN"];
                this.columnDeltaColorStrengthGall = base.Columns["DeltaColorStrengthGall"];
                this.columnDeltaColorStrengthRALLETEC = base.Columns["DeltaColorStrengthRALLETEC"];
                this.columnDeltaColorStrengthLambdaMax = base.Columns["DeltaColorStrengthLambdaMax"];
                this.columnDeltaColorStrengthLambdaUser = base.Columns["DeltaColorStrengthLambdaUser"];
                this.columnDeltaColorStrengthX = base.Columns["DeltaColorStrengthX"];
                this.columnDeltaColorStrengthY = base.Columns["DeltaColorStrengthY"];
                this.columnDeltaColorStrengthZ = base.Columns["DeltaColorStrengthZ"];
                this.columnDeltaColorStrengthSUM = base.Columns["DeltaColorStrengthSUM"];
                this.columnDeltaColorStrengthWSUM = base.Columns["DeltaColorStrengthWSUM"];
                this.columnCorrectionFactorColorStrengthDIN = base.Columns["CorrectionFactorColorStrengthDIN"];
                this.columnCorrectionFactorColorStrengthGall = base.Columns["CorrectionFactorColorStrengthGall"];
                this.columnCorrectionFactorColorStrengthRALLETEC = base.Columns["CorrectionFactorColorStrengthRALLETEC"];
                this.columnCorrectionFactorColorStrengthLambdaMax = base.Columns["CorrectionFactorColorStrengthLambdaMax"];
                this.columnCorrectionFactorColorStrengthLambdaUser = base.Columns["CorrectionFactorColorStrengthLambdaUser"];
                this.columnCorrectionFactorColorStrengthX = base.Columns["CorrectionFactorColorStrengthX"];
                this.columnCorrectionFactorColorStrengthY = base.Columns["CorrectionFactorColorStrengthY"];
                this.columnCorrectionFactorColorStrengthZ = base.Columns["CorrectionFactorColorStrengthZ"];
                this.columnCorrectionFactorColorStrengthSUM = base.Columns["CorrectionFactorColorStrengthSUM"];
                this.columnCorrectionFactorColorStrengthWSUM = base.Columns["CorrectionFactorColorStrengthWSUM"];
                this.columnStrengthBaseDIN = base.Columns["StrengthBaseDIN"];
                this.columnStrengthBaseGall = base.Columns["StrengthBaseGall"];
                this.columnStrengthBaseRALLETEC = base.Columns["StrengthBaseRALLETEC"];
                this.columnStrengthBaseLambdaMax = base.Columns["StrengthBaseLambdaMax"];
                this.columnStrengthBaseLambdaUser = base.Columns["StrengthBaseLambdaUser"];
                this.columnStrengthBaseX = base.Columns["StrengthBaseX"];
                this.columnStrengthBaseY = base.Columns["StrengthBaseY"];
                this.columnStrengthBaseZ = base.Columns["StrengthBaseZ"];
                this.columnStrengthBaseSUM = base.Columns["StrengthBaseSUM"];
                this.columnStrengthBaseWSUM = base.Columns["StrengthBaseWSUM"];
                this.columnDeltaStrengthBaseDIN = base.Columns["DeltaStrengthBaseDIN"];
                this.columnDeltaStrengthBaseGall = base.Columns["DeltaStrengthBaseGall"];
                this.columnDeltaStrengthBaseRALLETEC = base.Columns["DeltaStrengthBaseRALLETEC"];
                this.columnDeltaStrengthBaseLambdaMax = base.Columns["DeltaStrengthBaseLambdaMax"];
                this.columnDeltaStrengthBaseLambdaUser = base.Columns["DeltaStrengthBaseLambdaUser"];
                this.columnDeltaStrengthBaseX = base.Columns["DeltaStrengthBaseX"];
                this.columnDeltaStrengthBaseY = base.Columns["DeltaStrengthBaseY"];
                this.columnDeltaStrengthBaseZ = base.Columns["DeltaStrengthBaseZ"];
                this.columnDeltaStrengthBaseSUM = base.Columns["DeltaStrengthBaseSUM"];
                this.columnDeltaStrengthBaseWSUM = base.Columns["DeltaStrengthBaseWSUM"];
                this.columnCorrectionFactorStrengthBaseDIN = base.Columns["CorrectionFactorStrengthBaseDIN"];
                this.columnCorrectionFactorStrengthBaseGall = base.Columns["CorrectionFactorStrengthBaseGall"];
                this.columnCorrectionFactorStrengthBaseRALLETEC = base.Columns["CorrectionFactorStrengthBaseRALLETEC"];
                this.columnCorrectionFactorStrengthBaseLambdaMax = base.Columns["CorrectionFactorStrengthBaseLambdaMax"];
                this.columnCorrectionFactorStrengthBaseLambdaUser = base.Columns["CorrectionFactorStrengthBaseLambdaUser"];
                this.columnCorrectionFactorStrengthBaseX = base.Columns["CorrectionFactorStrengthBaseX"];
                this.columnCorrectionFactorStrengthBaseY = base.Columns["CorrectionFactorStrengthBaseY"];
                this.columnCorrectionFactorStrengthBaseZ = base.Columns["CorrectionFactorStrengthBaseZ"];
                this.columnCorrectionFactorStrengthBaseSUM = base.Columns["CorrectionFactorStrengthBaseSUM"];
                this.columnCorrectionFactorStrengthBaseWSUM = base.Columns["CorrectionFactorStrengthBaseWSUM"];
                this.columnGreyScaleDifferenceIso105A04 = base.Columns["GreyScaleDifferenceIso105A04"];
                this.columnStainingScaleRatingIso105A04 = base.Columns["StainingScaleRatingIso105A04"];
                this.columnSValue = base.Columns["SValue"];
                this.columnDeltaGloss = base.Columns["DeltaGloss"];
                this.columnDeltaDotGain = base.Columns["DeltaDotGain"];
                this.columnDeltaCGe = base.Columns["DeltaCGe"];
                this.columnDeltaYyGe = base.Columns["DeltaYyGe"];
                this.columnDeltaxGe = base.Columns["DeltaxGe"];
                this.columnDeltayGe = base.Columns["DeltayGe"];
                this.columnDeltaAudi2000PaintBatches = base.Columns["DeltaAudi2000PaintBatches"];
                this.columnDeltaMeanAudi2000PaintBatches = base.Columns["DeltaMeanAudi2000PaintBatches"];
                this.columnDeltaMaxAudi2000PaintBatches = base.Columns["DeltaMaxAudi2000PaintBatches"];
                this.columnDeltaAudi2000CarParts = base.Columns["DeltaAudi2000CarParts"];
                this.columnDeltaMeanAudi2000CarParts = base.Columns["DeltaMeanAudi2000CarParts"];
                this.columnDeltaMaxAudi2000CarParts = base.Columns["DeltaMaxAudi2000CarParts"];
                this.columnSpotColorToneValue = base.Columns["SpotColorToneValue"];
                this.columnMidToneSpread = base.Columns["MidToneSpread"];
                this.columnDeltaSpotColorToneValue = base.Columns["DeltaSpotColorToneValue"];
            }
        }
    }
}

#pragma warning restore 1591
