namespace Selratia.Biz.Datasets {
    using System;
    
    
    /// <summary>
    ///Stark typisiertes DataSet für den Export von QC-Aufträgen.
    ///</summary>
    public partial class ExportQCJobDS : global::System.Data.DataSet {
        
        /// <summary>
        ///Stark typisierte Datenklasse für die Darstellung des Datentyps "ColorDifferenceDataTable".
        ///</summary>
        public partial class ColorDifferenceDataTable : global::System.Data.TypedTableBase<ColorDifferenceRow> {
            
            /// <summary>
            ///Dient der Initialisierung von Klassen.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnJobId = new global::System.Data.DataColumn("JobId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnJobId);
                this.columnSampleId = new global::System.Data.DataColumn("SampleId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSampleId);
                this.columnCount = new global::System.Data.DataColumn("Count", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCount);
                this.columnDeltaContrast = new global::System.Data.DataColumn("DeltaContrast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaContrast);
                this.columnDeltaTransparency = new global::System.Data.DataColumn("DeltaTransparency", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaTransparency);
                this.columnDeltaTransparencyDIN53147 = new global::System.Data.DataColumn("DeltaTransparencyDIN53147", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaTransparencyDIN53147);
                this.columnDeltaOpacity = new global::System.Data.DataColumn("DeltaOpacity", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaOpacity);
                this.columnLight = new global::System.Data.DataColumn("Light", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLight);
                this.columnObserver = new global::System.Data.DataColumn("Observer", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObserver);
                this.columndL = new global::System.Data.DataColumn("dL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndL);
                this.columnda = new global::System.Data.DataColumn("da", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnda);
                this.columndb = new global::System.Data.DataColumn("db", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndb);
                this.columndC = new global::System.Data.DataColumn("dC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndC);
                this.columndH = new global::System.Data.DataColumn("dH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndH);
                this.columndE = new global::System.Data.DataColumn("dE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE);
                this.columnCMC = new global::System.Data.DataColumn("CMC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCMC);
                this.columnFMC2 = new global::System.Data.DataColumn("FMC2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFMC2);
                this.columnE94 = new global::System.Data.DataColumn("E94", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnE94);
                this.columnE00 = new global::System.Data.DataColumn("E00", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnE00);
                this.columnIndexOfMetamerism = new global::System.Data.DataColumn("IndexOfMetamerism", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndexOfMetamerism);
                this.columnColorInconstancyIndex = new global::System.Data.DataColumn("ColorInconstancyIndex", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorInconstancyIndex);
                this.columndE_Hunter = new global::System.Data.DataColumn("dE_Hunter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndE_Hunter);
                this.columndab_Hunter = new global::System.Data.DataColumn("dab_Hunter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndab_Hunter);
                this.columndL_Hunter = new global::System.Data.DataColumn("dL_Hunter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndL_Hunter);
                this.columnda_Hunter = new global::System.Data.DataColumn("da_Hunter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnda_Hunter);
                this.columndb_Hunter = new global::System.Data.DataColumn("db_Hunter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndb_Hunter);
                this.columndX = new global::System.Data.DataColumn("dX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndX);
                this.columndY = new global::System.Data.DataColumn("dY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndY);
                this.columndZ = new global::System.Data.DataColumn("dZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndZ);
                this.columnDeltax = new global::System.Data.DataColumn("Deltax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltax);
                this.columnDeltay = new global::System.Data.DataColumn("Deltay", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltay);
                this.columnColorStrengthDIN = new global::System.Data.DataColumn("ColorStrengthDIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthDIN);
                this.columnColorStrengthGall = new global::System.Data.DataColumn("ColorStrengthGall", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthGall);
                this.columnColorStrengthRALLETEC = new global::System.Data.DataColumn("ColorStrengthRALLETEC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthRALLETEC);
                this.columnLAssessment = new global::System.Data.DataColumn("LAssessment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLAssessment);
                this.columnCAssessment = new global::System.Data.DataColumn("CAssessment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCAssessment);
                this.columnhAssessment = new global::System.Data.DataColumn("hAssessment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhAssessment);
                this.columnhAssessmentShort = new global::System.Data.DataColumn("hAssessmentShort", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhAssessmentShort);
                this.columnNearestColorDepth = new global::System.Data.DataColumn("NearestColorDepth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNearestColorDepth);
                this.columndotGain = new global::System.Data.DataColumn("dotGain", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndotGain);
                this.columnCMYK = new global::System.Data.DataColumn("CMYK", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCMYK);
                this.columnDensity_ANSI_T = new global::System.Data.DataColumn("Density_ANSI_T", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensity_ANSI_T);
                this.columnDensity_DIN = new global::System.Data.DataColumn("Density_DIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensity_DIN);
                this.columnDIN6175_2 = new global::System.Data.DataColumn("DIN6175_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDIN6175_2);
                this.columnDIN6175_2_paintout = new global::System.Data.DataColumn("DIN6175_2_paintout", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDIN6175_2_paintout);
                this.columnColorStrengthLambdaMax = new global::System.Data.DataColumn("ColorStrengthLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthLambdaMax);
                this.columnWavelengthMaxAbsorption = new global::System.Data.DataColumn("WavelengthMaxAbsorption", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWavelengthMaxAbsorption);
                this.columnColorStrengthLambdaUser = new global::System.Data.DataColumn("ColorStrengthLambdaUser", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthLambdaUser);
                this.columnColorStrengthX = new global::System.Data.DataColumn("ColorStrengthX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthX);
                this.columnColorStrengthY = new global::System.Data.DataColumn("ColorStrengthY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthY);
                this.columnColorStrengthZ = new global::System.Data.DataColumn("ColorStrengthZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthZ);
                this.columnCorrelatedHaze = new global::System.Data.DataColumn("CorrelatedHaze", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrelatedHaze);
                this.columnSmartmatchUndertoneLevel = new global::System.Data.DataColumn("SmartmatchUndertoneLevel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmartmatchUndertoneLevel);
                this.columnSmartmatchUndertoneDelta = new global::System.Data.DataColumn("SmartmatchUndertoneDelta", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmartmatchUndertoneDelta);
                this.columnSmartmatchCorrection = new global::System.Data.DataColumn("SmartmatchCorrection", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmartmatchCorrection);
                this.columnSmartmatchDelta = new global::System.Data.DataColumn("SmartmatchDelta", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmartmatchDelta);
                this.columnDensityLambdaMax = new global::System.Data.DataColumn("DensityLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensityLambdaMax);
                this.columnDeltaDensityLambdaMax = new global::System.Data.DataColumn("DeltaDensityLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaDensityLambdaMax);
                this.columnDeltaDensityANSI_T = new global::System.Data.DataColumn("DeltaDensityANSI_T", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaDensityANSI_T);
                this.columnDeltaDensityDIN = new global::System.Data.DataColumn("DeltaDensityDIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaDensityDIN);
                this.columnGreyScaleISO = new global::System.Data.DataColumn("GreyScaleISO", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGreyScaleISO);
                this.columnColorStrengthSUM = new global::System.Data.DataColumn("ColorStrengthSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthSUM);
                this.columnColorStrengthWSUM = new global::System.Data.DataColumn("ColorStrengthWSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorStrengthWSUM);
                this.columnDeltaLprimeE00 = new global::System.Data.DataColumn("DeltaLprimeE00", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaLprimeE00);
                this.columnDeltaCprimeE00 = new global::System.Data.DataColumn("DeltaCprimeE00", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaCprimeE00);
                this.columnDeltaHprimeE00 = new global::System.Data.DataColumn("DeltaHprimeE00", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaHprimeE00);
                this.columnDeltaLCmc = new global::System.Data.DataColumn("DeltaLCmc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaLCmc);
                this.columnDeltaCCmc = new global::System.Data.DataColumn("DeltaCCmc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaCCmc);
                this.columnDeltaHCmc = new global::System.Data.DataColumn("DeltaHCmc", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaHCmc);
                this.columnDeltaColorStrengthDIN = new global::System.Data.DataColumn("DeltaColorStrengthDIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthDIN);
                this.columnDeltaColorStrengthGall = new global::System.Data.DataColumn("DeltaColorStrengthGall", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthGall);
                this.columnDeltaColorStrengthRALLETEC = new global::System.Data.DataColumn("DeltaColorStrengthRALLETEC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthRALLETEC);
                this.columnDeltaColorStrengthLambdaMax = new global::System.Data.DataColumn("DeltaColorStrengthLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthLambdaMax);
                this.columnDeltaColorStrengthLambdaUser = new global::System.Data.DataColumn("DeltaColorStrengthLambdaUser", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthLambdaUser);
                this.columnDeltaColorStrengthX = new global::System.Data.DataColumn("DeltaColorStrengthX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthX);
                this.columnDeltaColorStrengthY = new global::System.Data.DataColumn("DeltaColorStrengthY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthY);
                this.columnDeltaColorStrengthZ = new global::System.Data.DataColumn("DeltaColorStrengthZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthZ);
                this.columnDeltaColorStrengthSUM = new global::System.Data.DataColumn("DeltaColorStrengthSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthSUM);
                this.columnDeltaColorStrengthWSUM = new global::System.Data.DataColumn("DeltaColorStrengthWSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaColorStrengthWSUM);
                this.columnCorrectionFactorColorStrengthDIN = new global::System.Data.DataColumn("CorrectionFactorColorStrengthDIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthDIN);
                this.columnCorrectionFactorColorStrengthGall = new global::System.Data.DataColumn("CorrectionFactorColorStrengthGall", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthGall);
                this.columnCorrectionFactorColorStrengthRALLETEC = new global::System.Data.DataColumn("CorrectionFactorColorStrengthRALLETEC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthRALLETEC);
                this.columnCorrectionFactorColorStrengthLambdaMax = new global::System.Data.DataColumn("CorrectionFactorColorStrengthLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthLambdaMax);
                this.columnCorrectionFactorColorStrengthLambdaUser = new global::System.Data.DataColumn("CorrectionFactorColorStrengthLambdaUser", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthLambdaUser);
                this.columnCorrectionFactorColorStrengthX = new global::System.Data.DataColumn("CorrectionFactorColorStrengthX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthX);
                this.columnCorrectionFactorColorStrengthY = new global::System.Data.DataColumn("CorrectionFactorColorStrengthY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthY);
                this.columnCorrectionFactorColorStrengthZ = new global::System.Data.DataColumn("CorrectionFactorColorStrengthZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthZ);
                this.columnCorrectionFactorColorStrengthSUM = new global::System.Data.DataColumn("CorrectionFactorColorStrengthSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthSUM);
                this.columnCorrectionFactorColorStrengthWSUM = new global::System.Data.DataColumn("CorrectionFactorColorStrengthWSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorColorStrengthWSUM);
                this.columnStrengthBaseDIN = new global::System.Data.DataColumn("StrengthBaseDIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseDIN);
                this.columnStrengthBaseGall = new global::System.Data.DataColumn("StrengthBaseGall", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseGall);
                this.columnStrengthBaseRALLETEC = new global::System.Data.DataColumn("StrengthBaseRALLETEC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseRALLETEC);
                this.columnStrengthBaseLambdaMax = new global::System.Data.DataColumn("StrengthBaseLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseLambdaMax);
                this.columnStrengthBaseLambdaUser = new global::System.Data.DataColumn("StrengthBaseLambdaUser", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseLambdaUser);
                this.columnStrengthBaseX = new global::System.Data.DataColumn("StrengthBaseX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseX);
                this.columnStrengthBaseY = new global::System.Data.DataColumn("StrengthBaseY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseY);
                this.columnStrengthBaseZ = new global::System.Data.DataColumn("StrengthBaseZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseZ);
                this.columnStrengthBaseSUM = new global::System.Data.DataColumn("StrengthBaseSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseSUM);
                this.columnStrengthBaseWSUM = new global::System.Data.DataColumn("StrengthBaseWSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStrengthBaseWSUM);
                this.columnDeltaStrengthBaseDIN = new global::System.Data.DataColumn("DeltaStrengthBaseDIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseDIN);
                this.columnDeltaStrengthBaseGall = new global::System.Data.DataColumn("DeltaStrengthBaseGall", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseGall);
                this.columnDeltaStrengthBaseRALLETEC = new global::System.Data.DataColumn("DeltaStrengthBaseRALLETEC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseRALLETEC);
                this.columnDeltaStrengthBaseLambdaMax = new global::System.Data.DataColumn("DeltaStrengthBaseLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseLambdaMax);
                this.columnDeltaStrengthBaseLambdaUser = new global::System.Data.DataColumn("DeltaStrengthBaseLambdaUser", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseLambdaUser);
                this.columnDeltaStrengthBaseX = new global::System.Data.DataColumn("DeltaStrengthBaseX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseX);
                this.columnDeltaStrengthBaseY = new global::System.Data.DataColumn("DeltaStrengthBaseY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseY);
                this.columnDeltaStrengthBaseZ = new global::System.Data.DataColumn("DeltaStrengthBaseZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseZ);
                this.columnDeltaStrengthBaseSUM = new global::System.Data.DataColumn("DeltaStrengthBaseSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseSUM);
                this.columnDeltaStrengthBaseWSUM = new global::System.Data.DataColumn("DeltaStrengthBaseWSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaStrengthBaseWSUM);
                this.columnCorrectionFactorStrengthBaseDIN = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseDIN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseDIN);
                this.columnCorrectionFactorStrengthBaseGall = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseGall", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseGall);
                this.columnCorrectionFactorStrengthBaseRALLETEC = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseRALLETEC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseRALLETEC);
                this.columnCorrectionFactorStrengthBaseLambdaMax = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseLambdaMax", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseLambdaMax);
                this.columnCorrectionFactorStrengthBaseLambdaUser = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseLambdaUser", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseLambdaUser);
                this.columnCorrectionFactorStrengthBaseX = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseX);
                this.columnCorrectionFactorStrengthBaseY = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseY);
                this.columnCorrectionFactorStrengthBaseZ = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseZ);
                this.columnCorrectionFactorStrengthBaseSUM = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseSUM);
                this.columnCorrectionFactorStrengthBaseWSUM = new global::System.Data.DataColumn("CorrectionFactorStrengthBaseWSUM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectionFactorStrengthBaseWSUM);
                this.columnGreyScaleDifferenceIso105A04 = new global::System.Data.DataColumn("GreyScaleDifferenceIso105A04", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGreyScaleDifferenceIso105A04);
                this.columnStainingScaleRatingIso105A04 = new global::System.Data.DataColumn("StainingScaleRatingIso105A04", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStainingScaleRatingIso105A04);
                this.columnSValue = new global::System.Data.DataColumn("SValue", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSValue);
                this.columnDeltaGloss = new global::System.Data.DataColumn("DeltaGloss", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaGloss);
                this.columnDeltaDotGain = new global::System.Data.DataColumn("DeltaDotGain", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaDotGain);
                this.columnDeltaCGe = new global::System.Data.DataColumn("DeltaCGe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaCGe);
                this.columnDeltaYyGe = new global::System.Data.DataColumn("DeltaYyGe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaYyGe);
                this.columnDeltaxGe = new global::System.Data.DataColumn("DeltaxGe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaxGe);
                this.columnDeltayGe = new global::System.Data.DataColumn("DeltayGe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltayGe);
                this.columnDeltaAudi2000PaintBatches = new global::System.Data.DataColumn("DeltaAudi2000PaintBatches", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaAudi2000PaintBatches);
                this.columnDeltaMeanAudi2000PaintBatches = new global::System.Data.DataColumn("DeltaMeanAudi2000PaintBatches", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaMeanAudi2000PaintBatches);
                this.columnDeltaMaxAudi2000PaintBatches = new global::System.Data.DataColumn("DeltaMaxAudi2000PaintBatches", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaMaxAudi2000PaintBatches);
                this.columnDeltaAudi2000CarParts = new global::System.Data.DataColumn("DeltaAudi2000CarParts", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaAudi2000CarParts);
                this.columnDeltaMeanAudi2000CarParts = new global::System.Data.DataColumn("DeltaMeanAudi2000CarParts", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaMeanAudi2000CarParts);
                this.columnDeltaMaxAudi2000CarParts = new global::System.Data.DataColumn("DeltaMaxAudi2000CarParts", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaMaxAudi2000CarParts);
                this.columnSpotColorToneValue = new global::System.Data.DataColumn("SpotColorToneValue", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSpotColorToneValue);
                this.columnMidToneSpread = new global::System.Data.DataColumn("MidToneSpread", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMidToneSpread);
                this.columnDeltaSpotColorToneValue = new global::System.Data.DataColumn("DeltaSpotColorToneValue", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeltaSpotColorToneValue);
                this.columnDeltaAudi2000PaintBatches.Caption = "DeltaMeanAudi2000PaintBatches";
                this.columnDeltaAudi2000CarParts.Caption = "DeltaMeanAudi2000PaintBatches";
            }
            
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public ColorDifferenceRow NewColorDifferenceRow() {
                return ((ColorDifferenceRow)(this.NewRow()));
            }
            
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ColorDifferenceRow(builder);
            }
            
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(ColorDifferenceRow);
            }
            
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ColorDifferenceRowChanged != null)) {
                    this.ColorDifferenceRowChanged(this, new ColorDifferenceRowChangeEvent(((ColorDifferenceRow)(e.Row)), e.Action));
                }
            }
            
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ColorDifferenceRowChanging != null)) {
                    this.ColorDifferenceRowChanging(this, new ColorDifferenceRowChangeEvent(((ColorDifferenceRow)(e.Row)), e.Action));
                }
            }
        }
    }
}

#pragma warning restore 1591
