using System;
using System.Runtime.InteropServices;

namespace Myiro1
{
	///<summary>
	///FDXSDKが出すエラー番号
	///</summary>
	public enum FDXSDK_ERROR_TYPES
	{
		/// <summary>
		/// Zero is success, positive values are warnings and negative values are errors, so a check
		/// for failure should test for a value below zero rather than for inequality with success.
		/// </summary>
		FDX_SUCCESS = 0,
		/// <summary>
		/// Warnings use separate bit values 1, 2 and 4, so more than one may be combined in a
		/// single result.
		/// </summary>
		FDX_WARNING_WCALIB_TEMP = 1,  ///<summary>
		/// ホワイトキャリブレーション時、温度情報が取得できませんでした。
		/// </summary>
		FDX_WARNING_BATTERY_EMPTY = 2,  ///<summary>
		/// 電池残量がありません。
		/// </summary>
		FDX_WARNING_INITIALDATE_SETTING = 4,  ///<summary>
		/// 初期化日付が未設定です。
		/// </summary>
		FDX_ERROR_PATCH_NOT_DETECTED = -9899,  ///<summary>
		/// 測定対称パッチが検出していません。
		/// </summary>
		FDX_ERROR_TOO_FEW_DATA = -9898,  ///<summary>
		/// 測定データの数が足りません。
		/// </summary>
		FDX_ERROR_PATCH_NOT_MATCH = -9897,  ///<summary>
		/// 検出したパッチと一致しません。
		/// </summary>
		FDX_ERROR_SCAN_SPEED_FAST = -9896,  ///<summary>
		/// 測定対象スキャンスピードが速すぎます。
		/// </summary>
		FDX_ERROR_SCAN_SPEED_SLOW = -9895,  ///<summary>
		/// 測定対象スキャンスピードが遅すぎます。
		/// </summary>
		FDX_ERROR_SCAN_START_TOO_EARLY = -9894,  ///<summary>
		/// スキャン測定開始が早すぎます。
		/// </summary>
		FDX_ERROR_SCAN_START_LATE = -9893,  ///<summary>
		/// スキャン測定開始が遅すぎます。
		/// </summary>
		FDX_ERROR_SCAN_MEASURE_OPERATION_WRONG = -9892,  ///<summary>
		/// 測定操作を間違えています。
		/// </summary>
		FDX_ERROR = -9999,  ///<summary>
		/// 未検出エラー
		/// </summary>
		FDX_ERROR_CONNECT = -9998,  ///<summary>
		/// 接続エラー
		/// </summary>
		FDX_ERROR_DISCONNECT = -9997,  ///<summary>
		/// 切断エラー
		/// </summary>
		FDX_ERROR_CONNECT_TIMEOUT = -9996,  ///<summary>
		/// 接続タイムアウトエラー
		/// </summary>
		FDX_ERROR_CONNECT_ALREADY = -9995,  ///<summary>
		/// 既に接続エラー
		/// </summary>
		FDX_ERROR_INSTRUMENT_UNAVAILABLE = -9994,  ///<summary>
		/// 装置が異常です
		/// </summary>
		FDX_ERROR_INSTRUMENT_INFORMATION = -9993,  ///<summary>
		/// 機器情報エラー
		/// </summary>
		FDX_ERROR_ARGUMENT = -9992,  ///<summary>
		/// 引数エラー
		/// </summary>
		FDX_ERROR_COMMUNICATION_SEND = -9991,  ///<summary>
		/// コマンド送信エラー
		/// </summary>
		FDX_ERROR_COMMUNICATION_RECEIVE = -9990,  ///<summary>
		/// 受信エラー
		/// </summary>
		FDX_ERROR_COMMUNICATION_CHECKSUM = -9989,  ///<summary>
		/// CRCエラー
		/// </summary>
		FDX_ERROR_COMMUNICATION_PARAM = -9988,  ///<summary>
		/// パラメータエラー
		/// </summary>
		FDX_ERROR_COMMUNICATION_TIMEOUT = -9987,  ///<summary>
		/// 受信タイムアウト
		/// </summary>
		FDX_ERROR_CANT_USED = -9986,  ///<summary>
		/// 使用禁止操作
		/// </summary>
		FDX_ERROR_NO_DATA = -9985,  ///<summary>
		/// 測定しているデータがない。
		/// </summary>
		FDX_ERROR_CALCULATE = -9984,  ///<summary>
		/// 演算エラー エラーコードへ設定されるとともに演算エラーのイベントを投げる
		/// </summary>
		FDX_ERROR_NOT_CALIBRATED = -9983,  ///<summary>
		/// まだ機器のキャリブレーションをしていない。
		/// </summary>
		FDX_ERROR_OUT_OF_RANGE = -9982,  ///<summary>
		/// 計測レンジ範囲外エラー
		/// </summary>
		FDX_ERROR_CMOS_OVERFLOW = -9981,  ///<summary>
		/// Cmosオーバーフローエラー
		/// </summary>
		FDX_ERROR_NAK = -9799,  ///<summary>
		/// 機器がNAK応答した
		/// </summary>
		FDX_ERROR_NAV = -9798,  ///<summary>
		/// 機器がNAV応答した
		/// </summary>
		FDX_ERROR_NSP = -9797,  ///<summary>
		/// 機器がNSP応答した
		/// </summary>
		FDX_ERROR_CNF = -9796,  ///<summary>
		/// CRCエラー
		/// </summary>
		FDX_ERROR_NDT = -9795,  ///<summary>
		/// 測定データが無い
		/// </summary>
		FDX_ERROR_NEQ = -9794,  ///<summary>
		/// 情報が無い
		/// </summary>
		FDX_ERROR_MEASURE_REQUEST_CRITICAL = -9793,  ///<summary>
		/// 温度エラー (C0)
		/// </summary>
		FDX_ERROR_MEASURE_REQUEST_MEASURING = -9792,  ///<summary>
		/// 測定中 (C1)
		/// </summary>
		FDX_ERROR_MEASURE_REQUEST_MEAS_INTERRUPTED = -9791,  ///<summary>
		/// 中断 (C2)
		/// </summary>
		FDX_ERROR_MEASURE_REQUEST_LED_APPLYED_VOLTAGE = -9790,  ///<summary>
		/// 電圧印加中 (C4)
		/// </summary>
		FDX_ERROR_MEASURE_REQUEST_DEVICE_AD = -9789,  ///<summary>
		/// AD値異常 (C8)
		/// </summary>
	}

	///<summary>
	///機器情報
	///</summary>
	public struct FDX_DeviceInfo
	{
		/// <summary>
		/// InitialDate is a raw unsigned value as the device reports it; a zero may correspond to
		/// the unset initial date warning.
		/// </summary>
		public uint SerialNo;
		public FDX_Version FirmVersion;
		public uint WhiteRefNo;
		public uint IrradAdapterNo;
		/// <summary>
		/// Fixed buffers keep this struct blittable so it can be passed by pointer; their sizes
		/// must stay equal to the length constants below, since the native side writes exactly that
		/// many bytes.
		/// </summary>
		public unsafe fixed byte MacAddress[6];
		/// <summary>
		/// Product code is stored as signed bytes with no room reserved for a terminator, so it
		/// cannot be read as a null-terminated string without bounding it to eProductCodeLength.
		/// </summary>
		public unsafe fixed sbyte ProductCode[4];
		public uint InitialDate;
		public const int eMacAddressLength = 6; 
		public const int eProductCodeLength = 4; 
	}

	///<summary>
	///測定内容を設定する
	///</summary>
	public struct FDX_MeasureCondition
	{
		/// <summary>
		/// Layout is sequential by default for structs, and field order here must match the native
		/// definition because the struct is passed by pointer.
		/// </summary>
		public FDX_eMeasureType MeasureType;
		/// <summary>
		/// Presumably used by scan measurement; spot measurement takes the type alone.
		/// </summary>
		public uint NumCorrectPatches;
	}

	///<summary>
	///測定結果。
	///</summary>
	public struct FDX_MeasureData
	{
		/// <summary>
		/// This pointer refers to memory the caller supplies or the library fills; it is not
		/// marshaled, so its buffer must stay valid and pinned while FDX_GetMeasureData runs, and
		/// MeasureDataLength gives how many floats it holds.
		/// </summary>
		public unsafe float *MeasureData;
		public uint MeasureDataLength;
		/// <summary>
		/// These lengths size the float buffer per data kind: colour values take 3 floats, density
		/// 4, spectral 36, so a spectral read of 5 patches needs 5 * 36 = 180 floats.
		/// </summary>
		public const int eDataLength_Color = 3; 
		public const int eDataLength_Density = 4; 
		public const int eDataLength_Spectral = 36; 
		public const int eDataLength_PreRad = 152; 
		public const int eDataLength_Radiance = 75; 
		public const int eDataLength_Irradiance = 75; 
		public const int eDataLength_EVTDUV = 3; 
		public const int eDataLength_LVxy = 3; 
		public const int eDataLength_Patch = 236; 
	}

	///<summary>
	///通信ポートの情報
	///</summary>
	public struct FDX_PortInfo
	{
		public FDX_eConnectState State;
		/// <summary>
		/// The name buffer is 33 signed bytes, matching eNameLength; reading it as text must stop
		/// at the first zero or at 33 bytes.
		/// </summary>
		public unsafe fixed sbyte name[33];
		public int SerialNo;
		public const int eNameLength = 33; 
	}

	///<summary>
	///バージョン
	///</summary>
	public struct FDX_Version
	{
		/// <summary>
		/// Three unsigned parts; Free is the third part of the version number.
		/// </summary>
		public uint Major;
		public uint Minor;
		public uint Free;
	}

	///<summary>
	///実行機の状況
	///</summary>
	public enum FDX_eAPConnectUse
	{
		eAPConnect_OFF,
		eAPConnect_ON,
	}

	///<summary>
	///キャリブレーション種類
	///</summary>
	public enum FDX_eCalibType
	{
		eCalib_White,
		eCalib_Irradiance,
		eCalib_Radiance,
	}

	///<summary>
	///測定したクラウドサーバの状況
	///</summary>
	public enum FDX_eCloudUse
	{
		eCloudUse_OFF,
		eCloudUse_ON,
	}

	///<summary>
	///接続先の機器の状態
	///</summary>
	public enum FDX_eConnectState
	{
		/// <summary>
		/// Ethernet is zero, so a zero-filled port entry reads as an Ethernet port.
		/// </summary>
		eConnect_Ethernet,
		eConnect_USB,
	}

	///<summary>
	///実行機の状況
	///</summary>
	public enum FDX_eDHCPUse
	{
		eDHCP_OFF,
		eDHCP_ON,
	}

	///<summary>
	///取得する測定データ情報のデータカインド
	///</summary>
	public enum FDX_eDataType
	{
		eDataType_LAB,
		eDataType_LCH,
		eDataType_HLAB,
		eDataType_YXY,
		eDataType_XYZ,
		eDataType_EVTDUV,
		eDataType_LVXY,
		eDataType_UDVDY,
		eDataType_UVL,
		eDataType_Density,
		eDataType_Spectral,
		eDataType_PreRad,
		eDataType_Irradiance,
		eDataType_Radiance,
	}

	///<summary>
	///濃度値計算時の濃度ステータス
	///</summary>
	public enum FDX_eDensityStatus
	{
		eDensityStatus_T,
		eDensityStatus_E,
		eDensityStatus_A,
		eDensityStatus_I,
	}

	///<summary>
	///機器からのEvent情報
	///</summary>
	public enum FDX_eEventCode
	{
		eEventCode_Standby,
		eEventCode_MeasureWait,
		eEventCode_Measuring,
		eEventCode_MeasureComplete,
		eEventCode_MeasureFailed,
		eEventCode_NoResponse,
		eEventCode_DisConnect,
		eEventCode_Calibration,
		eEventCode_CalibComplete,
		eEventCode_CalibFailed,
	}

	///<summary>
	///Lab, LCh計算時の基準光源
	///</summary>
	public enum FDX_eIlluminant
	{
		eIlluminant_M0,
		eIlluminant_M1,
		eIlluminant_M2,
		eIlluminant_User,
		eIlluminant_C,
		eIlluminant_ID50,
		eIlluminant_D65,
		eIlluminant_ID65,
		eIlluminant_F2,
		eIlluminant_F6,
		eIlluminant_F7,
		eIlluminant_F8,
		eIlluminant_F9,
		eIlluminant_F10,
		eIlluminant_F11,
		eIlluminant_F12,
	}

	///<summary>
	///インジケータ状況
	///</summary>
	public enum FDX_eIndicatorStatus
	{
		/// <summary>
		/// Values 16–26 describe measurement states and 128–139 network states; the gap keeps the
		/// two groups apart, so new members should stay inside their own range.
		/// </summary>
		IndicatorMeasure_PowerOn = 16, ///<summary>
		/// 電源ON状態
		/// </summary>
		IndicatorMeasure_AppConnect = 17, ///<summary>
		/// アプリ接続状態
		/// </summary>
		IndicatorMeasure_NoCalibration = 18, ///<summary>
		/// キャリブレーション未実施（状態表示しない）
		/// </summary>
		IndicatorMeasure_MeasurePossible = 19, ///<summary>
		/// 測定可能状態
		/// </summary>
		IndicatorMeasure_Measuring = 20, ///<summary>
		/// 測定動作中状態
		/// </summary>
		IndicatorMeasure_MeasureComplete = 21, ///<summary>
		/// 測定完了
		/// </summary>
		IndicatorMeasure_MeasureSuccessful = 22, ///<summary>
		/// 測定成功
		/// </summary>
		IndicatorMeasure_MeasureFailure = 23, ///<summary>
		/// 測定失敗
		/// </summary>
		IndicatorMeasure_DuringCalibration = 24, ///<summary>
		/// キャリブレーション中状態（状態表示しない）
		/// </summary>
		IndicatorMeasure_CalibrationSuccessful = 25, ///<summary>
		/// キャリブレーション成功
		/// </summary>
		IndicatorMeasure_CalibrationFailure = 26, ///<summary>
		/// キャリブレーション失敗
		/// </summary>
		IndicatorNetwork_NoAP = 128, ///<summary>
		/// AP接続も指示されていない状態
		/// </summary>
		IndicatorNetwork_ConnectingAP = 129, ///<summary>
		/// AP接続中状態
		/// </summary>
		IndicatorNetwork_ConnectAPFailure = 130, ///<summary>
		/// AP接続失敗
		/// </summary>
		IndicatorNetwork_ConnectAPSuccessful = 131, ///<summary>
		/// AP接続成功（クラウド状態の遷移は、このインジケータに続く）
		/// </summary>
		IndicatorNetwork_AppConnect = 132, ///<summary>
		/// 機器とアプリがAP接続している状態
		/// </summary>
		IndicatorNetwork_ConnectingCloud1 = 133, ///<summary>
		/// クラウド接続１中状態
		/// </summary>
		IndicatorNetwork_ConnectCloud1 = 134, ///<summary>
		/// クラウド接続１成功状態
		/// </summary>
		IndicatorNetwork_ConnectingCloud2 = 135, ///<summary>
		/// クラウド接続２中状態
		/// </summary>
		IndicatorNetwork_ConnectCloud2 = 136, ///<summary>
		/// クラウド接続２成功状態
		/// </summary>
		IndicatorNetwork_ConnectingCloud3 = 137, ///<summary>
		/// クラウド接続３中状態
		/// </summary>
		IndicatorNetwork_ConnectCloud3 = 138, ///<summary>
		/// クラウド接続3成功状態
		/// </summary>
		IndicatorNetwork_ConnectCloudFailure = 139, ///<summary>
		/// クラウド接続失敗
		/// </summary>
	}

	///<summary>
	///スキャン測定向き
	///</summary>
	public enum FDX_eMeasureDirection
	{
		eMeasureDirection_None,
		eMeasureDirection_Right,
		eMeasureDirection_Left,
	}

	///<summary>
	///測定の種類
	///</summary>
	public enum FDX_eMeasureType
	{
		eMeasureType_Spot,
		eMeasureType_Scan,
		eMeasureType_Irradiance,
		eMeasureType_Radiance,
	}

	///<summary>
	///XYZ値、LVxy計算時の光源色
	///</summary>
	public enum FDX_eObsIlluminant
	{
		eObsIlluminant_A,
		eObsIlluminant_C,
		eObsIlluminant_D50,
		eObsIlluminant_ID50,
		eObsIlluminant_D65,
		eObsIlluminant_ID65,
		eObsIlluminant_F2,
		eObsIlluminant_F6,
		eObsIlluminant_F7,
		eObsIlluminant_F8,
		eObsIlluminant_F9,
		eObsIlluminant_F10,
		eObsIlluminant_F11,
		eObsIlluminant_F12,
		eObsIlluminant_User,
	}

	///<summary>
	///LVxy, XYZ, Lab, LCh計算時の視野
	///</summary>
	public enum FDX_eObserver
	{
		eObserver_2,
		eObserver_10,
	}

	///<summary>
	///生データの取得情報のデータカインド
	///</summary>
	public enum FDX_eRawDataKind
	{
		eRawDataKind_Dark,
		eRawDataKind_OddUV,
		eRawDataKind_EvenNonUV,
	}

	///<summary>
	///測定参考音の種類
	///</summary>
	public enum FDX_eSoundStatus
	{
		eSound_MeasureStart,
		eSound_MeasureSuccess,
		eSound_MeasureFailed,
		eSound_CalibrationFailed,
	}

	///<summary>
	///FDXSDKで使用する計算向けの構造体
	///</summary>
	public struct FDX_CalcCondition
	{
		public FDX_eIlluminant Illuminant;
		public FDX_eObsIlluminant ObsIlluminant;
		public FDX_eObserver Observer;
		public FDX_eDensityStatus DensityStatus;
		public FDX_eDataType DataType;
		/// <summary>
		/// Two user tables of 97 floats each make this struct large; both must keep exactly
		/// eIllumLength entries or the field layout no longer matches the native struct.
		/// </summary>
		public unsafe fixed float IlluminantUser[97];
		public unsafe fixed float ObsIlluminantUser[97];
		/// <summary>
		/// Only consulted when a user illuminant or user observing illuminant is selected, as the
		/// field names imply.
		/// </summary>
		public const int eIllumLength = 97; 
	}

	public static class FdxDllImportedMethods
	{
		/// <summary>
		/// All imports below bind to this native library by name, so it must be found on the DLL
		/// search path at first call; a missing file surfaces as DllNotFoundException only then,
		/// not at startup.
		/// </summary>
		const string DllName = "FDXSDK.dll";

		///<summary>
		///イベントハンドラを登録する処理
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern FDXSDK_ERROR_TYPES FDX_RegisterDeviceEventHandler([MarshalAs(UnmanagedType.FunctionPtr)] FDX_DeviceEventHandler inHandler);

		///<summary>
		///コールバックメソッド[void]
		///</summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	    public delegate void FDX_DeviceEventHandler(FDX_eEventCode outEventCode, uint outRawDataCount, FDXSDK_ERROR_TYPES outError);

		///<summary>
		///接続を行うAPI
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe FDXSDK_ERROR_TYPES FDX_Connect(FDX_PortInfo* inPortInfo, uint inTimeout);

		///<summary>
		///切断を行うAPI
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern FDXSDK_ERROR_TYPES FDX_Disconnect();

		///<summary>
		///利用可能ポート（使用可能な機器の通信情報リスト）を取得する
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe FDXSDK_ERROR_TYPES FDX_GetDevicePortList(IntPtr outPortInfoList, uint* outCount, uint inListLength);

		///<summary>
		///キャリブレーションを実行
		/// </summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern FDXSDK_ERROR_TYPES FDX_Calibration(FDX_eCalibType inType);

		///<summary>
		///測定内容のを設定する情報
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe FDXSDK_ERROR_TYPES FDX_SetMeasureCondition(FDX_MeasureCondition* inCondition);

		///<summary>
		///測定を開始する
		/// </summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern FDXSDK_ERROR_TYPES FDX_StartMeasurement();

		///<summary>
		///測定を停止する
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern FDXSDK_ERROR_TYPES FDX_StopMeasurement();

		///<summary>
		///測定データを計算して取得
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe FDXSDK_ERROR_TYPES FDX_GetMeasureData(FDX_MeasureData* outMeasureDataList, uint* outDetectMeasureCount, FDX_eMeasureDirection* outMeasureDirection, uint inDataLength, FDX_CalcCondition* inCondition);

		///<summary>
		///機器情報を取得
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe FDXSDK_ERROR_TYPES FDX_GetDeviceInfo(FDX_DeviceInfo* outDeviceInfo);

		///<summary>
		///SDKのバージョン取得
		///</summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe FDXSDK_ERROR_TYPES FDX_GetSDKVersion(FDX_Version* outVersion);

		///<summary>
		///インジケーター表示を設定
		/// </summary>
		/// <param name="indicatorTable">機器が設定</param>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe FDXSDK_ERROR_TYPES FDX_SetOptionIndicatorSetting(sbyte* indicatorTable);

		///<summary>
		///機器の参考音を設定
		/// </summary>
		/// <param name="inSoundSetting">機器へ送る音再生データへのポインタ</param>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
		public static unsafe extern FDXSDK_ERROR_TYPES FDX_SetSoundSetting(byte* inSoundSetting);
	}
}
