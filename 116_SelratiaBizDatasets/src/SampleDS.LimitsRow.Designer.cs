using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Biz.Datasets
{
    public partial class SampleDS : DataSet {
        public partial class Sample_LimitsRow : DataRow
        {

            #region ADDED MANUALLY

            ///<summary>
            ///Gets a list of enums representing the order in which limits should be imposed/evaluated or an empty list if the limit order is not loaded/defined
            ///</summary>
            public ReadOnlyList<DELTA_TYPE> GetLimitsOrderAsEnums() =>
                Limit.ConvertToLimitsOrderAsEnums(Limit.ConvertStringToLimitsOrderNameArray(this.GetLimitsOrdersOrDefault()), this.GetLimitBlob());

            public string GetLimitsOrdersOrDefault()
            {
                return IsLimitsOrderNull() ? String.Empty : this.LimitsOrder;
            }

            public int? GetSequenceOrDefault()
            {
                return IsSequenceNull() ? null : Sequence;
            }

            public double BorderlinePercentSafe
            {
                get => IsBorderlinePercentNull() ? 100.0 : this.BorderlinePercent;
                set
                {
                    if (value < 0) value = 0;
                    if (value > 100) value = 100;
                    if (IsBorderlinePercentNull() || Math.Abs(this.BorderlinePercent - value) > 1e-07)
                    {
                        this.BorderlinePercent = value;
                    }
                }
            }

            public LimitBlob GetLimitBlob()
            {
                string blobFromDataset = IsLimitBlobNull() ? String.Empty : LimitBlob;
                LimitBlob limitBlob;
                if (String.IsNullOrWhiteSpace(blobFromDataset)
                    || "1" == blobFromDataset)
                {
                    limitBlob = ServiceLocator.ObjectFactory.Create<ILimitBlobFactory>().CreateEmpty();
                }
                else
                {
                    try
                    {
                        limitBlob = ServiceLocator.ObjectFactory.Create<ISerializationService>().Deserialize<LimitBlob>(blobFromDataset, SerializationContext.BlobDeblob);
                    }
                    catch (Exception ex)
                    {
                        ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Could not deserialize limit-blob.", ex);
                        limitBlob = ServiceLocator.ObjectFactory.Create<ILimitBlobFactory>().CreateEmpty();
                    }
                }
                return limitBlob;
            }

            public void SetLimitBlob(LimitBlob limitBlobObject)
            {
                if (null == limitBlobObject)
                {
                    this.LimitBlob = String.Empty;
                }
                else
                {
                    try
                    {
                        string blob = ServiceLocator.ObjectFactory.Create<ISerializationService>().Serialize(limitBlobObject, SerializationContext.BlobDeblob);
                        this.LimitBlob = blob;
                    }
                    catch (Exception ex)
                    {
                        ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error("Could not deserialize limit-blob.", ex);
                        this.LimitBlob = String.Empty;
                    }
                }
            }

            #endregion

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal Sample_LimitsRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableSample_Limits = ((Sample_LimitsDataTable)(this.Table));
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Guid Sample_Limits_OID {
                get {
                    return ((Guid)(this[this.tableSample_Limits.Sample_Limits_OIDColumn]));
                }
                set {
                    this[this.tableSample_Limits.Sample_Limits_OIDColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public Guid Sample_OID {
                get {
                    return ((Guid)(this[this.tableSample_Limits.Sample_OIDColumn]));
                }
                set {
                    this[this.tableSample_Limits.Sample_OIDColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_CIELab {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_CIELabColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_CIELab\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_CIELabColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_94 {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_94Column]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_94\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_94Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_2000 {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_2000Column]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_2000\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_2000Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double lL {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.lLColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'lL\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.lLColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double uL {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.uLColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'uL\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.uLColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double la {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.laColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'la\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.laColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ua {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.uaColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'ua\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.uaColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double lb {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.lbColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'lb\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.lbColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double ub {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.ubColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'ub\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.ubColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double lC {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.lCColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'lC\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.lCColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double uC {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.uCColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'uC\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.uCColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double lh {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.lhColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'lh\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.lhColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double uh {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.uhColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'uh\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.uhColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double lX {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.lXColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'lX\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.lXColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double uX {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.uXColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'uX\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.uXColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double lY {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.lYColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'lY\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.lYColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double uY {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.uYColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'uY\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.uYColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double lZ {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.lZColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'lZ\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.lZColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double uZ {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.uZColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'uZ\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.uZColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dCMC {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dCMCColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dCMC\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dCMCColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dFMC2 {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dFMC2Column]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dFMC2\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dFMC2Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_Hunter {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_HunterColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_Hunter\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_HunterColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Light {
                get {
                    try {
                        return ((string)(this[this.tableSample_Limits.LightColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Light\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.LightColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int Observer {
                get {
                    try {
                        return ((int)(this[this.tableSample_Limits.ObserverColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Observer\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.ObserverColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double BorderlinePercent {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.BorderlinePercentColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'BorderlinePercent\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.BorderlinePercentColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dCMC_l {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dCMC_lColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dCMC_l\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dCMC_lColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dCMC_c {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dCMC_cColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dCMC_c\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dCMC_cColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_94_kl {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_94_klColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_94_kl\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_94_klColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_94_kc {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_94_kcColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_94_kc\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_94_kcColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_94_kh {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_94_khColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_94_kh\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_94_khColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_2000_kl {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_2000_klColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_2000_kl\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_2000_klColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_2000_kc {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_2000_kcColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_2000_kc\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_2000_kcColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dE_2000_kh {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dE_2000_khColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dE_2000_kh\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dE_2000_khColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int SpectrumCorrectionMode {
                get {
                    try {
                        return ((int)(this[this.tableSample_Limits.SpectrumCorrectionModeColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'SpectrumCorrectionMode\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.SpectrumCorrectionModeColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableSample_Limits.NameColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Name\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.NameColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int TargetColorDepth {
                get {
                    try {
                        return ((int)(this[this.tableSample_Limits.TargetColorDepthColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'TargetColorDepth\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.TargetColorDepthColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string MetamerismLight_1 {
                get {
                    try {
                        return ((string)(this[this.tableSample_Limits.MetamerismLight_1Column]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'MetamerismLight_1\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.MetamerismLight_1Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string MetamerismLight_2 {
                get {
                    try {
                        return ((string)(this[this.tableSample_Limits.MetamerismLight_2Column]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'MetamerismLight_2\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.MetamerismLight_2Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public bool IsDIN6175_1 {
                get {
                    try {
                        return ((bool)(this[this.tableSample_Limits.IsDIN6175_1Column]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'IsDIN6175_1\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.IsDIN6175_1Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dDIN6175_2 {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dDIN6175_2Column]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dDIN6175_2\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dDIN6175_2Column] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public double dDIN6175_2_paintout {
                get {
                    try {
                        return ((double)(this[this.tableSample_Limits.dDIN6175_2_paintoutColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'dDIN6175_2_paintout\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.dDIN6175_2_paintoutColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public int Sequence {
                get {
                    try {
                        return ((int)(this[this.tableSample_Limits.SequenceColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'Sequence\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.SequenceColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string LimitsOrder {
                get {
                    try {
                        return ((string)(this[this.tableSample_Limits.LimitsOrderColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'LimitsOrder\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.LimitsOrderColumn] = value;
                }
            }

            [DebuggerNonUserCode()]
            [GeneratedCode("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string DefaultLimit {
                get {
                    try {
                        return ((string)(this[this.tableSample_Limits.DefaultLimitColumn]));
                    }
                    catch (InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'DefaultLimit\' in table \'Sample_Limits\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSample_Limits.DefaultLimitColumn] = value;
                }
            }
        }
    }
}
