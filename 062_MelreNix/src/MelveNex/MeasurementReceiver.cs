/*
 * Defines the ids, value holders and byte encoding used for measurements and settings. ScaleType
 * and SettingType are closed sets of static instances. Each instance pairs a ushort Id with the
 * .NET Type its value takes. ScaleValue and Spectrum carry a named number or a named array of
 * doubles. SendData builds a byte array in call order from bytes, ushorts in machine byte order,
 * and strings written one byte per char with a zero terminator. ToleranceMethode keeps a lazily
 * filled static list of named codes, and the enums give measure methods, online states, angles and
 * measured quantities explicit values.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MelreNix.MelveNex;

/// <summary>
/// Both constructors are private, so the static readonly fields below are the only instances and
/// can be compared by reference. Ids run from 92 to 94, then without gaps from 1001 to 1242.
/// </summary>
public class ScaleType
{
    /// <summary>
    /// Every entry except DateTime uses this constructor, so their TypName is float.
    /// </summary>
    private ScaleType(ushort id)
    {
        Id = id;
        TypName = typeof(float);
    }

    /// <summary>
    /// Lets an entry declare a value type other than float; DateTime is the only entry that uses
    /// it, with double.
    /// </summary>
    private ScaleType(ushort id, Type t)
    {
        Id = id;
        TypName = t;
    }

    /// <summary>
    /// Id and TypName are assigned only in the constructors and their setters are private, so each
    /// instance keeps the values it was built with.
    /// </summary>
    public ushort Id { get; private set; }
    public Type TypName { get; private set; }

    public static readonly ScaleType TempC = new(92);
    public static readonly ScaleType TempF = new(93);
    /// <summary>
    /// In expressions inside this class, the simple name DateTime refers to this field, so reaching
    /// members of System.DateTime there needs the full name.
    /// </summary>
    public static readonly ScaleType DateTime = new(94, typeof(double));

    /// <summary>
    /// Six angle blocks follow (-15, 15, 25, 45, 75, 110) of 31 ids each. Every block lists the
    /// same quantities in the same order and ends with a Spectrum entry. An id is 1001 + 31 × block
    /// index + position; for example Dl45 is block 3, position 5, so 1001 + 93 + 5 = 1099.
    /// </summary>
    public static readonly ScaleType LMinus15 = new(1001);
    public static readonly ScaleType AMinus15 = new(1002);
    public static readonly ScaleType BMinus15 = new(1003);
    public static readonly ScaleType CMinus15 = new(1004);
    public static readonly ScaleType HMinus15 = new(1005);
    public static readonly ScaleType DlMinus15 = new(1006);
    public static readonly ScaleType DaMinus15 = new(1007);
    public static readonly ScaleType DbMinus15 = new(1008);
    public static readonly ScaleType DcMinus15 = new(1009);
    public static readonly ScaleType DhMinus15 = new(1010);
    public static readonly ScaleType DeMinus15 = new(1011);
    public static readonly ScaleType DeCmcMinus15 = new(1012);
    public static readonly ScaleType DlPrimeCminus15 = new(1013);
    public static readonly ScaleType DaPrimeCminus15 = new(1014);
    public static readonly ScaleType DbPrimeCminus15 = new(1015);
    public static readonly ScaleType DcPrimeCminus15 = new(1016);
    public static readonly ScaleType DhPrimeCminus15 = new(1017);
    public static readonly ScaleType DeDin6175Cminus15 = new(1018);
    public static readonly ScaleType DlPrimePminus15 = new(1019);
    public static readonly ScaleType DaPrimePminus15 = new(1020);
    public static readonly ScaleType DbPrimePminus15 = new(1021);
    public static readonly ScaleType DcPrimePminus15 = new(1022);
    public static readonly ScaleType DhPrimePminus15 = new(1023);
    public static readonly ScaleType DeDin6175Pminus15 = new(1024);
    public static readonly ScaleType DlPrimeEminus15 = new(1025);
    public static readonly ScaleType DaPrimeEminus15 = new(1026);
    public static readonly ScaleType DbPrimeEminus15 = new(1027);
    public static readonly ScaleType DcPrimeEminus15 = new(1028);
    public static readonly ScaleType DhPrimeEminus15 = new(1029);
    public static readonly ScaleType DeDin6175Eminus15 = new(1030);
    /// <summary>
    /// Last id of the -15 block, 1031; the next block starts at 1001 + 31 = 1032.
    /// </summary>
    public static readonly ScaleType SpectrumMinus15 = new(1031);

    /// <summary>
    /// Same order as the -15 block shifted by 31; for example C15 is CMinus15 1004 + 31 = 1035.
    /// </summary>
    public static readonly ScaleType L15 = new(1032);
    public static readonly ScaleType A15 = new(1033);
    public static readonly ScaleType B15 = new(1034);
    public static readonly ScaleType C15 = new(1035);
    public static readonly ScaleType H15 = new(1036);
    public static readonly ScaleType Dl15 = new(1037);
    public static readonly ScaleType Da15 = new(1038);
    public static readonly ScaleType Db15 = new(1039);
    public static readonly ScaleType Dc15 = new(1040);
    public static readonly ScaleType Dh15 = new(1041);
    public static readonly ScaleType De15 = new(1042);
    public static readonly ScaleType DeCmc15 = new(1043);
    public static readonly ScaleType DlPrimeC15 = new(1044);
    public static readonly ScaleType DaPrimeC15 = new(1045);
    public static readonly ScaleType DbPrimeC15 = new(1046);
    public static readonly ScaleType DcPrimeC15 = new(1047);
    public static readonly ScaleType DhPrimeC15 = new(1048);
    public static readonly ScaleType DeDin6175C15 = new(1049);
    public static readonly ScaleType DlPrimeP15 = new(1050);
    public static readonly ScaleType DaPrimeP15 = new(1051);
    public static readonly ScaleType DbPrimeP15 = new(1052);
    public static readonly ScaleType DcPrimeP15 = new(1053);
    public static readonly ScaleType DhPrimeP15 = new(1054);
    public static readonly ScaleType DeDin6175P15 = new(1055);
    public static readonly ScaleType DlPrimeE15 = new(1056);
    public static readonly ScaleType DaPrimeE15 = new(1057);
    public static readonly ScaleType DbPrimeE15 = new(1058);
    public static readonly ScaleType DcPrimeE15 = new(1059);
    public static readonly ScaleType DhPrimeE15 = new(1060);
    public static readonly ScaleType DeDin6175E15 = new(1061);
    public static readonly ScaleType Spectrum15 = new(1062);

    /// <summary>
    /// The 25 block is offset by 62 from the -15 block: L25 = 1001 + 62 = 1063.
    /// </summary>
    public static readonly ScaleType L25 = new(1063);
    public static readonly ScaleType A25 = new(1064);
    public static readonly ScaleType B25 = new(1065);
    public static readonly ScaleType C25 = new(1066);
    public static readonly ScaleType H25 = new(1067);
    public static readonly ScaleType Dl25 = new(1068);
    public static readonly ScaleType Da25 = new(1069);
    public static readonly ScaleType Db25 = new(1070);
    public static readonly ScaleType Dc25 = new(1071);
    public static readonly ScaleType Dh25 = new(1072);
    public static readonly ScaleType De25 = new(1073);
    public static readonly ScaleType DeCmc25 = new(1074);
    public static readonly ScaleType DlPrimeC25 = new(1075);
    public static readonly ScaleType DaPrimeC25 = new(1076);
    public static readonly ScaleType DbPrimeC25 = new(1077);
    public static readonly ScaleType DcPrimeC25 = new(1078);
    public static readonly ScaleType DhPrimeC25 = new(1079);
    public static readonly ScaleType DeDin6175C25 = new(1080);
    public static readonly ScaleType DlPrimeP25 = new(1081);
    public static readonly ScaleType DaPrimeP25 = new(1082);
    public static readonly ScaleType DbPrimeP25 = new(1083);
    public static readonly ScaleType DcPrimeP25 = new(1084);
    public static readonly ScaleType DhPrimeP25 = new(1085);
    public static readonly ScaleType DeDin6175P25 = new(1086);
    public static readonly ScaleType DlPrimeE25 = new(1087);
    public static readonly ScaleType DaPrimeE25 = new(1088);
    public static readonly ScaleType DbPrimeE25 = new(1089);
    public static readonly ScaleType DcPrimeE25 = new(1090);
    public static readonly ScaleType DhPrimeE25 = new(1091);
    public static readonly ScaleType DeDin6175E25 = new(1092);
    public static readonly ScaleType Spectrum25 = new(1093);

    /// <summary>
    /// The 45 block is offset by 93: De45 = DeMinus15 1011 + 93 = 1104.
    /// </summary>
    public static readonly ScaleType L45 = new(1094);
    public static readonly ScaleType A45 = new(1095);
    public static readonly ScaleType B45 = new(1096);
    public static readonly ScaleType C45 = new(1097);
    public static readonly ScaleType H45 = new(1098);
    public static readonly ScaleType Dl45 = new(1099);
    public static readonly ScaleType Da45 = new(1100);
    public static readonly ScaleType Db45 = new(1101);
    public static readonly ScaleType Dc45 = new(1102);
    public static readonly ScaleType Dh45 = new(1103);
    public static readonly ScaleType De45 = new(1104);
    public static readonly ScaleType DeCmc45 = new(1105);
    public static readonly ScaleType DlPrimeC45 = new(1106);
    public static readonly ScaleType DaPrimeC45 = new(1107);
    public static readonly ScaleType DbPrimeC45 = new(1108);
    public static readonly ScaleType DcPrimeC45 = new(1109);
    public static readonly ScaleType DhPrimeC45 = new(1110);
    public static readonly ScaleType DeDin6175C45 = new(1111);
    public static readonly ScaleType DlPrimeP45 = new(1112);
    public static readonly ScaleType DaPrimeP45 = new(1113);
    public static readonly ScaleType DbPrimeP45 = new(1114);
    public static readonly ScaleType DcPrimeP45 = new(1115);
    public static readonly ScaleType DhPrimeP45 = new(1116);
    public static readonly ScaleType DeDin6175P45 = new(1117);
    public static readonly ScaleType DlPrimeE45 = new(1118);
    public static readonly ScaleType DaPrimeE45 = new(1119);
    public static readonly ScaleType DbPrimeE45 = new(1120);
    public static readonly ScaleType DcPrimeE45 = new(1121);
    public static readonly ScaleType DhPrimeE45 = new(1122);
    public static readonly ScaleType DeDin6175E45 = new(1123);
    public static readonly ScaleType Spectrum45 = new(1124);

    /// <summary>
    /// The 75 block is offset by 124: Spectrum75 = SpectrumMinus15 1031 + 124 = 1155.
    /// </summary>
    public static readonly ScaleType L75 = new(1125);
    public static readonly ScaleType A75 = new(1126);
    public static readonly ScaleType B75 = new(1127);
    public static readonly ScaleType C75 = new(1128);
    public static readonly ScaleType H75 = new(1129);
    public static readonly ScaleType Dl75 = new(1130);
    public static readonly ScaleType Da75 = new(1131);
    public static readonly ScaleType Db75 = new(1132);
    public static readonly ScaleType Dc75 = new(1133);
    public static readonly ScaleType Dh75 = new(1134);
    public static readonly ScaleType De75 = new(1135);
    public static readonly ScaleType DeCmc75 = new(1136);
    public static readonly ScaleType DlPrimeC75 = new(1137);
    public static readonly ScaleType DaPrimeC75 = new(1138);
    public static readonly ScaleType DbPrimeC75 = new(1139);
    public static readonly ScaleType DcPrimeC75 = new(1140);
    public static readonly ScaleType DhPrimeC75 = new(1141);
    public static readonly ScaleType DeDin6175C75 = new(1142);
    public static readonly ScaleType DlPrimeP75 = new(1143);
    public static readonly ScaleType DaPrimeP75 = new(1144);
    public static readonly ScaleType DbPrimeP75 = new(1145);
    public static readonly ScaleType DcPrimeP75 = new(1146);
    public static readonly ScaleType DhPrimeP75 = new(1147);
    public static readonly ScaleType DeDin6175P75 = new(1148);
    public static readonly ScaleType DlPrimeE75 = new(1149);
    public static readonly ScaleType DaPrimeE75 = new(1150);
    public static readonly ScaleType DbPrimeE75 = new(1151);
    public static readonly ScaleType DcPrimeE75 = new(1152);
    public static readonly ScaleType DhPrimeE75 = new(1153);
    public static readonly ScaleType DeDin6175E75 = new(1154);
    public static readonly ScaleType Spectrum75 = new(1155);

    /// <summary>
    /// The 110 block is offset by 155 and ends at Spectrum110, 1186. That is the last id that
    /// follows the 31-per-angle layout.
    /// </summary>
    public static readonly ScaleType L110 = new(1156);
    public static readonly ScaleType A110 = new(1157);
    public static readonly ScaleType B110 = new(1158);
    public static readonly ScaleType C110 = new(1159);
    public static readonly ScaleType H110 = new(1160);
    public static readonly ScaleType Dl110 = new(1161);
    public static readonly ScaleType Da110 = new(1162);
    public static readonly ScaleType Db110 = new(1163);
    public static readonly ScaleType Dc110 = new(1164);
    public static readonly ScaleType Dh110 = new(1165);
    public static readonly ScaleType De110 = new(1166);
    public static readonly ScaleType DeCmc110 = new(1167);
    public static readonly ScaleType DlPrimeC110 = new(1168);
    public static readonly ScaleType DaPrimeC110 = new(1169);
    public static readonly ScaleType DbPrimeC110 = new(1170);
    public static readonly ScaleType DcPrimeC110 = new(1171);
    public static readonly ScaleType DhPrimeC110 = new(1172);
    public static readonly ScaleType DeDin6175C110 = new(1173);
    public static readonly ScaleType DlPrimeP110 = new(1174);
    public static readonly ScaleType DaPrimeP110 = new(1175);
    public static readonly ScaleType DbPrimeP110 = new(1176);
    public static readonly ScaleType DcPrimeP110 = new(1177);
    public static readonly ScaleType DhPrimeP110 = new(1178);
    public static readonly ScaleType DeDin6175P110 = new(1179);
    public static readonly ScaleType DlPrimeE110 = new(1180);
    public static readonly ScaleType DaPrimeE110 = new(1181);
    public static readonly ScaleType DbPrimeE110 = new(1182);
    public static readonly ScaleType DcPrimeE110 = new(1183);
    public static readonly ScaleType DhPrimeE110 = new(1184);
    public static readonly ScaleType DeDin6175E110 = new(1185);
    public static readonly ScaleType Spectrum110 = new(1186);

    /// <summary>
    /// From 1187 to 1242 the ids still rise by one, but with no repeating per-angle pattern. These
    /// ids can only be read from the table, not computed with the block formula.
    /// </summary>
    public static readonly ScaleType DeCavg = new(1187);
    public static readonly ScaleType DeCmax = new(1188);
    public static readonly ScaleType DePavg = new(1189);
    public static readonly ScaleType DePmax = new(1190);
    public static readonly ScaleType DeEavg = new(1191);
    public static readonly ScaleType DeEmax = new(1192);
    public static readonly ScaleType Flop = new(1193);
    public static readonly ScaleType Dflop = new(1194);

    /// <summary>
    /// Here each angle 15, 45 and 75 takes three consecutive ids (Sa, Dsa, picture), so Sa45 is
    /// Sa15 1195 + 3 = 1198.
    /// </summary>
    public static readonly ScaleType Sa15 = new(1195);
    public static readonly ScaleType Dsa15 = new(1196);
    public static readonly ScaleType Sparkle15Picture = new(1197);
    public static readonly ScaleType Sa45 = new(1198);
    public static readonly ScaleType Dsa45 = new(1199);
    public static readonly ScaleType Sparkle45Picture = new(1200);
    public static readonly ScaleType Sa75 = new(1201);
    public static readonly ScaleType Dsa75 = new(1202);
    public static readonly ScaleType Sparkle75Picture = new(1203);
    public static readonly ScaleType Graininess45 = new(1204);
    public static readonly ScaleType DeltaGraininess45 = new(1205);
    public static readonly ScaleType G45Pict = new(1206);
    public static readonly ScaleType GraininessDiffuse = new(1207);
    public static readonly ScaleType DeltaGraininessDiffuse = new(1208);
    public static readonly ScaleType GdiffusePic = new(1209);

    /// <summary>
    /// One value id and one delta id per angle 15, 45 and 75, six ids in all.
    /// </summary>
    public static readonly ScaleType Si15 = new(1210);
    public static readonly ScaleType Dsi15 = new(1211);
    public static readonly ScaleType Si45 = new(1212);
    public static readonly ScaleType Dsi45 = new(1213);
    public static readonly ScaleType Si75 = new(1214);
    public static readonly ScaleType Dsi75 = new(1215);

    /// <summary>
    /// Same value and delta pairing as the Si group, but for angles 25, 45 and 75.
    /// </summary>
    public static readonly ScaleType Glint25 = new(1216);
    public static readonly ScaleType Dglint25 = new(1217);
    public static readonly ScaleType Glint45 = new(1218);
    public static readonly ScaleType Dglint45 = new(1219);
    public static readonly ScaleType Glint75 = new(1220);
    public static readonly ScaleType Dglint75 = new(1221);

    public static readonly ScaleType DiffuseCoarseness = new(1222);
    public static readonly ScaleType DeltaDiffuseCoarseness = new(1223);
    public static readonly ScaleType Coarseness = new(1224);
    public static readonly ScaleType DeltaCoarseness = new(1225);

    public static readonly ScaleType Sparkle15Old = new(1226);
    public static readonly ScaleType DeltaSparkle15Old = new(1227);
    public static readonly ScaleType Sparkle45Old = new(1228);
    public static readonly ScaleType DeltaSparkle45Old = new(1229);
    public static readonly ScaleType Sparkle75Old = new(1230);
    public static readonly ScaleType DeltaSparkle75Old = new(1231);

    public static readonly ScaleType Graininess = new(1232);
    public static readonly ScaleType DeltaGraininess = new(1233);
    public static readonly ScaleType SparkleGrade15 = new(1234);
    public static readonly ScaleType DsparkleGrade15 = new(1235);
    public static readonly ScaleType SparkleGrade45 = new(1236);
    public static readonly ScaleType DsparkleGrade45 = new(1237);
    public static readonly ScaleType SparkleGrade75 = new(1238);
    public static readonly ScaleType DsparkleGrade75 = new(1239);

    /// <summary>
    /// The last three ids, 1240 to 1242, are one entry each for 15, 45 and 75.
    /// </summary>
    public static readonly ScaleType Dsparkle15 = new(1240);
    public static readonly ScaleType Dsparkle45 = new(1241);
    public static readonly ScaleType Dsparkle75 = new(1242);
}

/// <summary>
/// Pairs an optional name with a number. Value is 0 when never set, so a zero alone does not show
/// that a reading was stored.
/// </summary>
public class ScaleValue
{
    public string? Name { get; set; }
    public double Value { get; set; }
}

/// <summary>
/// Each Write appends to one buffer in call order with no separators or length prefixes. The field
/// order chosen by the caller is the only framing in the result.
/// </summary>
public class SendData
{
    /// <summary>
    /// Owned by this instance and never cleared, so ToArray returns everything written since
    /// construction.
    /// </summary>
    private readonly MemoryStream cmd = new();

    public void Write(byte value)
    {
        // Appends exactly one byte; for example Write((byte)5) adds 05.
        cmd.Write([value], 0, 1);
    }

    /// <summary>
    /// BitConverter.GetBytes uses the host's byte order. On a little-endian host 1099 (0x044B)
    /// becomes 4B 04. Exactly two bytes are appended either way.
    /// </summary>
    public void Write(ushort value)
    {
        byte[] b = BitConverter.GetBytes(value);
        cmd.Write(b, 0, b.Length);
    }

    /// <summary>
    /// Null is written like an empty string, as a single 0 byte. Each char is cast to byte, keeping
    /// only its low 8 bits, and a 0 terminator follows. For example "AB" becomes 41 42 00, three
    /// bytes.
    /// </summary>
    public void Write(string? value)
    {
        value ??= "";
        foreach (var c in value.ToCharArray())
            cmd.WriteByte((byte)c);
        cmd.WriteByte(0);
    }

    /// <summary>
    /// MemoryStream.ToArray copies the buffer. The returned array is independent of the stream, and
    /// later writes keep appending after what was already written.
    /// </summary>
    public byte[] ToArray()
    {
        return cmd.ToArray();
    }
}

/// <summary>
/// Built like ScaleType, but every entry names its value type explicitly: string, ushort, bool,
/// short or float. Ids are not in ascending order in the source: 0–17, then 948–962, then 18–29.
/// </summary>
public class SettingType
{
    private SettingType(ushort id, Type t)
    {
        Id = id;
        TypName = t;
    }

    public ushort Id { get; private set; }
    public Type TypName { get; private set; }

    /// <summary>
    /// The only string-typed setting; all the others are numeric or bool.
    /// </summary>
    public static readonly SettingType StatisticDisplay = new(0, typeof(string));
    public static readonly SettingType CountMeasureStd = new(1, typeof(ushort));
    public static readonly SettingType CountMeasure = new(2, typeof(ushort));
    public static readonly SettingType Smc = new(3, typeof(bool));
    public static readonly SettingType TempControl = new(4, typeof(bool));
    public static readonly SettingType ToleranceMethode = new(5, typeof(short));
    public static readonly SettingType IllObs = new(6, typeof(short));
    public static readonly SettingType DisplayAngleMinus15 = new(7, typeof(bool));
    public static readonly SettingType DisplayAngle15 = new(8, typeof(bool));
    public static readonly SettingType DisplayAngle25 = new(9, typeof(bool));
    public static readonly SettingType DisplayAngle45 = new(10, typeof(bool));
    public static readonly SettingType DisplayAngle75 = new(11, typeof(bool));
    public static readonly SettingType DisplayAngle110 = new(12, typeof(bool));
    public static readonly SettingType DisplayLab = new(13, typeof(bool));
    public static readonly SettingType DisplayLch = new(14, typeof(bool));
    public static readonly SettingType TempAlarmMin = new(15, typeof(short));
    public static readonly SettingType TempAlarmMax = new(16, typeof(short));
    public static readonly SettingType StdErr = new(17, typeof(short));

    /// <summary>
    /// This range has gaps: ids 953–955 and 957–958 are not used in this class.
    /// </summary>
    public static readonly SettingType Flop = new(948, typeof(bool));
    public static readonly SettingType Dmax = new(949, typeof(bool));
    public static readonly SettingType Lorvenex15 = new(950, typeof(bool));
    public static readonly SettingType Lorvenex45 = new(951, typeof(bool));
    public static readonly SettingType Lorvenex75 = new(952, typeof(bool));
    public static readonly SettingType Graininess = new(956, typeof(bool));
    public static readonly SettingType DeAvg = new(959, typeof(bool));
    public static readonly SettingType Detotal = new(960, typeof(bool));
    public static readonly SettingType DsEtotal = new(961, typeof(bool));
    public static readonly SettingType Dstotal = new(962, typeof(bool));

    /// <summary>
    /// Continues the 0–17 run at 18, although it sits after the 948–962 group in the source.
    /// </summary>
    public static readonly SettingType PassFailDe = new(18, typeof(bool));
    public static readonly SettingType PassFailLabCh = new(19, typeof(bool));
    public static readonly SettingType PassFailDs = new(20, typeof(bool));
    public static readonly SettingType PassFailDeAvg = new(21, typeof(bool));
    public static readonly SettingType PassFailDetotal = new(22, typeof(bool));
    public static readonly SettingType PassFailDstotal = new(23, typeof(bool));
    public static readonly SettingType PassFailSetotal = new(24, typeof(bool));
    public static readonly SettingType PassFailDg = new(25, typeof(bool));
    public static readonly SettingType PassFailDeMax = new(26, typeof(bool));

    public static readonly SettingType FluoroLimitControl = new(27, typeof(bool));
    /// <summary>
    /// The only float-typed setting.
    /// </summary>
    public static readonly SettingType FluoroLimit = new(28, typeof(float));

    public static readonly SettingType TrafoCatNo = new(29, typeof(ushort));
}

/// <summary>
/// Named array of doubles. Both properties may be null, so readers have to check Value before
/// indexing it.
/// </summary>
public class Spectrum
{
    public string? Name { get; set; }
    public double[]? Value { get; set; }
}

/// <summary>
/// A named tolerance code. The fixed instances come from All(), with codes from 900 to 922.
/// </summary>
public class ToleranceMethode
{
    public string? Name { get; set; }
    public ushort Value { get; set; }

    /// <summary>
    /// Returns Name as it is. The ! only silences the nullable warning, so an instance without a
    /// Name yields null.
    /// </summary>
    public override string ToString()
    {
        return Name!;
    }

    /// <summary>
    /// Shared by all callers, filled on the first All() call and never cleared.
    /// </summary>
    private static readonly List<ToleranceMethode> List = [];

    /// <summary>
    /// Fills the list only while it is empty, then returns a new array copy. The array itself can
    /// be changed freely. Its elements are the shared instances, and their Name and Value have
    /// public setters. The 16 codes skip 904, 907, 909, 912, 915, 918 and 921.
    /// </summary>
    public static ToleranceMethode[] All()
    {
        if (List.Count == 0)
        {
            List.Add(new ToleranceMethode { Name = "dE*", Value = 900 });
            List.Add(new ToleranceMethode { Name = "dE c", Value = 901 });
            List.Add(new ToleranceMethode { Name = "dE p", Value = 902 });
            List.Add(new ToleranceMethode { Name = "dE cmc", Value = 903 });
            List.Add(new ToleranceMethode { Name = "dEcGM", Value = 905 });
            List.Add(new ToleranceMethode { Name = "dEpGM", Value = 906 });
            List.Add(new ToleranceMethode { Name = "dEStar94", Value = 908 });
            List.Add(new ToleranceMethode { Name = "Dc", Value = 910 });
            List.Add(new ToleranceMethode { Name = "Dp", Value = 911 });
            List.Add(new ToleranceMethode { Name = "dEcA", Value = 913 });
            List.Add(new ToleranceMethode { Name = "dEpA", Value = 914 });
            List.Add(new ToleranceMethode { Name = "dEcD", Value = 916 });
            List.Add(new ToleranceMethode { Name = "dEpD", Value = 917 });
            List.Add(new ToleranceMethode { Name = "dEcKia", Value = 919 });
            List.Add(new ToleranceMethode { Name = "dEpKia", Value = 920 });
            List.Add(new ToleranceMethode { Name = "Deimler", Value = 922 });
        }

        return List.ToArray();
    }
}

/// <summary>
/// Values are assigned explicitly, so reordering members does not change them. Unknown is 7, in the
/// middle of the range, and the highest value is 12.
/// </summary>
public enum MeasureMethod
{
    dEStar = 0,
    din6175 = 1,
    deAudi = 2,
    dBMW = 3,
    deGM = 4,
    deCMC = 5,
    de94 = 6,
    Unknown = 7,
    dDINmod = 8,
    dKIA = 9,
    dDaimler = 10,
    dE2000 = 11,
    dEFord = 12
}

/// <summary>
/// Values are assigned explicitly, 0 to 4.
/// </summary>
public enum OnlineStatus
{
    Measuring = 0,
    End = 1,
    Error = 2,
    MeasureValues = 3,
    ImageValues = 4
}

/// <summary>
/// Angles take 1–7, including Angle60, which has no block in ScaleType. E15, E45 and E75 follow at
/// 8–10, and All is 11. The zero member is spelled Unkown.
/// </summary>
public enum ScaleAngle
{
    Unkown = 0,
    AngleMin15 = 1,
    Angle15 = 2,
    Angle25 = 3,
    Angle45 = 4,
    Angle60 = 5,
    Angle75 = 6,
    Angle110 = 7,

    E15 = 0x08,
    E45 = 0x09,
    E75 = 0x0A,
    All = 0x0B
}

/// <summary>
/// Values run from 0 to 30 without gaps. Values 1–6 are the D-prefixed names DL to DE, and 7–11 are
/// L, A, B, C and H.
/// </summary>
public enum ScaleMeasureValue
{
    Unknown = 0,

    DL = 1,
    DA = 2,
    DB = 3,
    DC = 4,
    DH = 5,
    DE = 6,

    L = 7,
    A = 8,
    B = 9,
    C = 10,
    H = 11,

    DS = 12,
    DSi = 13,
    DSa = 14,
    DG = 15,
    AG = 16,

    Sa = 17,
    Si = 18,
    G = 19,
    WaveScan = 20,
    CloudRunner = 21,

    DeMean = 22,
    DeTotal = 23,
    DTTotal = 24,
    DsTotal = 25,
    DSE = 26,
    Xvalue = 27,

    DFlop = 28,
    Flop = 29,
    IntEmi = 30
}
