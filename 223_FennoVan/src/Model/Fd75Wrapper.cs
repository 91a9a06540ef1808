/*
 * Wraps one measuring device reached through the native libfxAPI library, turning each native call
 * into a .NET method that throws Fd75Exception whenever the call returns a nonzero status. The
 * constructor obtains a device handle from DIEnumDevice and keeps it, and every instance method
 * passes that handle. Dispose switches the device's remote mode property to 0 and then closes the
 * handle, so an instance should be disposed after use. Read methods allocate fixed-size buffers or
 * zeroed structs, let the library fill them, and return them. Write methods pass caller values by
 * pointer, by reference or as arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace FennoVan.Model
{
	public class Fd75Wrapper : IDisposable
	{
		/// <summary>
		/// Assigned once through the constructor's out argument and passed to every device call.
		/// </summary>
		private readonly int hDevice;

		/// <summary>
		/// All imports use the stdcall convention and record the last Win32 error. Each returns a
		/// status code except DIGetNumSamples, whose return value is the count itself.
		/// </summary>
		[DllImport("libfxAPI.dll", EntryPoint = "DIEnumDevice", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIEnumDevice(out int hDevice);

		[DllImport("libfxAPI.dll", EntryPoint = "DISetProperty", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern unsafe DI_ERROR_TYPES DISetProperty(int hDevice, DIPROPERTIES dirProperties, int* pParam);

		[DllImport("libfxAPI.dll", EntryPoint = "DICloseDevice", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DICloseDevice(int hDevice);

		[DllImport("libfxAPI.dll", EntryPoint = "DIDoMeasurement", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIDoMeasurement(int hDevice);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetColor", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIGetColor(int hDevice, int index, float[] color);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetSpectrum", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIGetSpectrum(int hDevice, int index, float[] pData, int nLength);

		[DllImport("libfxAPI.dll", EntryPoint = "DIDoCalibration", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIDoCalibration(int hDevice, int calType);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetButtonStatus", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIGetButtonStatus(int hDevice, KEYSTATUS[] states);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetNumSamples", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern int DIGetNumSamples(int hDevice);

		/// <summary>
		/// Public and static because it needs no device handle; GetVersion wraps it with error
		/// handling.
		/// </summary>
		[DllImport("libfxAPI.dll", EntryPoint = "DIGetVersion", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern DI_ERROR_TYPES DIGetVersion(ref EIGER_DLL_VERSION dllVersion);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetDevInfo", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern unsafe DI_ERROR_TYPES DIGetDevInfo(int hDevice, DEVID* pDeviceId);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetDeviceCondition", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern unsafe DI_ERROR_TYPES DIGetDeviceCondition(int hDevice, DISETTINGS* pSetting);

		[DllImport("libfxAPI.dll", EntryPoint = "DISetDeviceCondition", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern unsafe DI_ERROR_TYPES DISetDeviceCondition(int hDevice, DISETTINGS* pSetting);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetMeasSettings", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern unsafe DI_ERROR_TYPES DIGetMeasSettings(int hDevice, MEASSETTINGS* pSettings);

		[DllImport("libfxAPI.dll", EntryPoint = "DISetMeasSettings", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		public static extern unsafe DI_ERROR_TYPES DISetMeasSettings(int hDevice, MEASSETTINGS* pSettings);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetCapability", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern unsafe DI_ERROR_TYPES DIGetCapability(int hDevice, DI_CAPABILITY* pCapability);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetTargetData", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIGetTargetData(int hDevice, int bankNo, TARGET_TYPES type, ref DI_TARGET_DATA pTargetData);

		[DllImport("libfxAPI.dll", EntryPoint = "DISetPolFilterCondition", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DISetPolFilterCondition(int hDevice, DI_POLFILTER_TYPE pPolFilterType);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetPolFilterCondition", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIGetPolFilterCondition(int hDevice, ref DI_POLFILTER_TYPE pPolFilterType, ref DI_POLFILTER_STATUS pPolFilterStatus);

		[DllImport("libfxAPI.dll", EntryPoint = "DIDoPolarizationCalib", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIDoPolarizationCalib(int hDevice);

		[DllImport("libfxAPI.dll", EntryPoint = "DIGetCertificationColorSet", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DIGetCertificationColorSet(int hDevice, int index, byte[] pColorset);

		[DllImport("libfxAPI.dll", EntryPoint = "DISetCertificationColorSet", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
		private static extern DI_ERROR_TYPES DISetCertificationColorSet(int hDevice, int index, byte[] pColorset);

		public Fd75Wrapper()
		{
			// If enumeration reports a nonzero status, the constructor throws, so no instance
			// exists without a handle the library handed out.
			HandleErrorCode(DIEnumDevice(out hDevice));
		}

		public unsafe void Dispose()
		{
			try
			{
				// Value 0 is DI_RMODE_LOGGER, the first DIREMOTEMODE member. The device is
				// switched to it before its handle is released.
				int remoteMode = 0;
				SetProperty(DIPROPERTIES.DI_PR_REMOTEMODE, &remoteMode);
			}
			finally
			{
				// Runs even when switching modes throws, so the handle is closed in every case.
				// The close status is not checked, so this step itself never raises Fd75Exception.
				DICloseDevice(hDevice);
			}
		}

		private static void HandleErrorCode(DI_ERROR_TYPES errorCode)
		{
			// The library signals success with 0. Any other value is thrown as an exception
			// carrying that code and its text.
			if (errorCode != 0)
			{
				throw new Fd75Exception(errorCode);
			}
		}

		/// <summary>
		/// pParam must point to memory that stays valid for the duration of the call, such as the
		/// local used in Dispose.
		/// </summary>
		public unsafe void SetProperty(DIPROPERTIES dirProperties, int* pParam)
		{
			HandleErrorCode(DISetProperty(hDevice, dirProperties, pParam));
		}

		public void DoMeasurement()
		{
			HandleErrorCode(DIDoMeasurement(hDevice));
		}

		public float[] GetColor()
		{
			// Three floats for result index 0; the library writes into this array in place.
			float[] color = new float[3];
			HandleErrorCode(DIGetColor(hDevice, 0, color));
			return color;
		}

		public float[] GetSpectrum(int index)
		{
			// A 36-value buffer whose length is passed along so the library knows how much it may
			// write.
			float[] spectrum = new float[36];
			HandleErrorCode(DIGetSpectrum(hDevice, index, spectrum, spectrum.Length));
			return spectrum;
		}

		public void DoCalibration(DI_CAL_TYPES calTypes)
		{
			HandleErrorCode(DIDoCalibration(hDevice, (int)calTypes));
		}

		public KEYSTATUS[] GetButtonStatus()
		{
			// The library fills two key-state entries.
			KEYSTATUS[] states = new KEYSTATUS[2];
			HandleErrorCode(DIGetButtonStatus(hDevice, states));
			return states;
		}

		public int GetNumSamples()
		{
			// Not routed through HandleErrorCode because the native return value is the count
			// itself, so this method does not throw Fd75Exception.
			return DIGetNumSamples(hDevice);
		}

		public static EIGER_DLL_VERSION GetVersion()
		{
			EIGER_DLL_VERSION dllVersion = default(EIGER_DLL_VERSION);
			HandleErrorCode(DIGetVersion(ref dllVersion));
			return dllVersion;
		}

		public unsafe DEVID GetDevInfo()
		{
			DEVID pDeviceId = default(DEVID);
			HandleErrorCode(DIGetDevInfo(hDevice, &pDeviceId));
			return pDeviceId;
		}

		public unsafe DISETTINGS GetDeviceConditions(SETTING_TYPE settingType)
		{
			DISETTINGS pSetting = default(DISETTINGS);
			// SettingType is set before the call so the library knows which group of settings to
			// fill. All other fields start zeroed.
			pSetting.SettingType = settingType;
			HandleErrorCode(DIGetDeviceCondition(hDevice, &pSetting));
			return pSetting;
		}

		public unsafe void SetDeviceConditions(DISETTINGS settings)
		{
			// settings is a by-value copy, so anything the library writes back through this
			// pointer is not visible to the caller.
			HandleErrorCode(DISetDeviceCondition(hDevice, &settings));
		}

		public unsafe MEASSETTINGS GetMeasSettings()
		{
			MEASSETTINGS pSettings = default(MEASSETTINGS);
			HandleErrorCode(DIGetMeasSettings(hDevice, &pSettings));
			return pSettings;
		}

		public unsafe void SetMeasSettings(MEASSETTINGS settings)
		{
			// Passes the address of this method's own copy, as SetDeviceConditions does.
			HandleErrorCode(DISetMeasSettings(hDevice, &settings));
		}

		public unsafe DI_CAPABILITY GetCapability()
		{
			// Starts with no capability bits set. Test the result with flag checks such as
			// HasFlag(DI_CAPABILITY.CAP_GET_SPEC).
			DI_CAPABILITY pCapability = (DI_CAPABILITY)0L;
			HandleErrorCode(DIGetCapability(hDevice, &pCapability));
			return pCapability;
		}

		public DI_TARGET_DATA GetTargetData(int bankNo)
		{
			DI_TARGET_DATA targetData = default(DI_TARGET_DATA);
			// Always requests colour-type target data, for whichever bank number is given.
			HandleErrorCode(DIGetTargetData(hDevice, bankNo, TARGET_TYPES.TARGET_TYPE_COLOR, ref targetData));
			return targetData;
		}

		public void SetPolFilterCondition(DI_POLFILTER_TYPE polFilterSetting)
		{
			HandleErrorCode(DISetPolFilterCondition(hDevice, polFilterSetting));
		}

		public void GetPolFilterCondition(out DI_POLFILTER_TYPE polFilterSetting, out DI_POLFILTER_STATUS polFilterStatus)
		{
			// Out parameters must be assigned before they can be passed by ref. Both therefore
			// start at their NOT values, and the library overwrites them.
			polFilterSetting = DI_POLFILTER_TYPE.POLARIZATION_FILTER_NOT;
			polFilterStatus = DI_POLFILTER_STATUS.POLFILTER_STATUS_NOT;
			HandleErrorCode(DIGetPolFilterCondition(hDevice, ref polFilterSetting, ref polFilterStatus));
		}

		public void DoPolarizationCalib()
		{
			HandleErrorCode(DIDoPolarizationCalib(hDevice));
		}

		public unsafe Fd75CertificationColorSet GetCertificationColorSet(int index)
		{
			// The buffer size is the unmanaged size of the nested colour set struct, so the
			// library's record fills it exactly. The bytes are then parsed by the
			// Fd75CertificationColorSet constructor.
			byte[] colorSetBytes = new byte[sizeof(Fd75CertificationColorSet.DiCertificationColorSet)];
			HandleErrorCode(DIGetCertificationColorSet(hDevice, index, colorSetBytes));
			return new Fd75CertificationColorSet(colorSetBytes);
		}

		public void SetCertificationColorSet(int index, Fd75CertificationColorSet certificationColorset)
		{
			// Serialises the colour set through AsByteArray and delegates to the byte-array
			// overload.
			SetCertificationColorSet(index, certificationColorset.AsByteArray);
		}

		public void SetCertificationColorSet(int index, byte[] bytes)
		{
			// Sends the bytes unchanged; their length is not checked here.
			HandleErrorCode(DISetCertificationColorSet(hDevice, index, bytes));
		}
	}
}
