/*
 * Holds a device's identity and version numbers, parsed from a fixed 106-byte record, and turns
 * the error codes below into display text. A new instance starts with IsInitialized false, empty
 * strings and zero numbers. InitializeDeviceInfoHw fills the fields and builds FolderPath, a
 * folder named after the company and device under the user's documents folder.
 */
using System;
using System.Text;

namespace VECTOR
{
    public class DeviceInfoHwClass
    {
        /// <summary>
        /// Apart from -1 the codes are distinct powers of two. DecodingDeviceInfoHwError matches
        /// whole values only, so a sum such as 5 gets the generic text.
        /// </summary>
        public const int HW_NO_ERROR = 0;
        public const int EXTIO_ERROR_INIT_HW = 1;
        public const int EXTIO_ERROR_HW_DATA_FORMAT = 2;
        public const int EXTIO_ERROR_OPEN_HW = 4;
        public const int EXTIO_ERROR_UNSUPPORTED_HW = 8;
        public const int EXTIO_ERROR_WRONG_SN = 16;
        public const int SERIAL_ERROR_PORT_NOT_FOUND = 32;
        public const int SERIAL_ERROR_OPEN_PORT = 64;
        public const int SERIAL_ERROR_INI_PORT = 128;
        public const int SERIAL_ERROR_INI_TIMEOUT = 256;
        public const int EXTIO_ERROR_DEVICE_INFO = 512;
        public const int EXTIO_ERROR_DEVICE_NOT_MATCH = 1024;
        public const int CLASS_INIZIALIZE_ERROR = -1;

        public byte option1;
        public byte option2;
        public byte pan500;
        public int Format;
        public ushort VID;
        public ushort PID;
        public float UsbFwVersion;
        public float HwVersion;
        public float FpgaFwVersion;
        public float ExtIOmcDllVersion;
        public bool IsInitialized;
        public string Name = "";
        public string Company = "";
        public string Model = "";
        public string SerialNumber = "";
        public string FolderPath = "";
        public string NameProduct = "";

        public DeviceInfoHwClass()
        {
            VID = 0;
            PID = 0;
            option1 = 0;
            option2 = 0;
            UsbFwVersion = 0f;
            HwVersion = 0f;
            FpgaFwVersion = 0f;
            ExtIOmcDllVersion = 0f;
            IsInitialized = false;
        }

        /// <summary>
        /// HW_NO_ERROR gives an empty string. Any other value gives a label, a line break and the
        /// code as 8 hex digits, e.g. 16 gives "EXTIO_ERROR_WRONG_SN." then "Code:00000010", and -1
        /// shows as FFFFFFFF.
        /// </summary>
        public string DecodingDeviceInfoHwError(int error)
        {
            string message = "";
            string code = error.ToString("X08");
            switch (error)
            {
                case HW_NO_ERROR:
                    break;
                case CLASS_INIZIALIZE_ERROR:
                    message = string.Format("Class initialize error.\nCode:{0}", code);
                    break;
                case EXTIO_ERROR_INIT_HW:
                    message = string.Format("EXTIO_ERROR_INIT_HW.\nCode:{0}", code);
                    break;
                case EXTIO_ERROR_HW_DATA_FORMAT:
                    message = string.Format("EXTIO_ERROR_HW_DATA_FORMAT.\nCode:{0}", code);
                    break;
                case EXTIO_ERROR_OPEN_HW:
                    message = string.Format("EXTIO_ERROR_OPEN_HW.\nCode:{0}", code);
                    break;
                case EXTIO_ERROR_UNSUPPORTED_HW:
                    message = string.Format("EXTIO_ERROR_UNSUPPORTED_HW.\nCode:{0}", code);
                    break;
                case EXTIO_ERROR_WRONG_SN:
                    message = string.Format("EXTIO_ERROR_WRONG_SN.\nCode:{0}", code);
                    break;
                case SERIAL_ERROR_PORT_NOT_FOUND:
                    message = string.Format("SERIAL_ERROR_PORT_NOT_FOUND.\nCode:{0}", code);
                    break;
                case SERIAL_ERROR_OPEN_PORT:
                    message = string.Format("SERIAL_ERROR_OPEN_PORT.\nCode:{0}", code);
                    break;
                case SERIAL_ERROR_INI_PORT:
                    message = string.Format("SERIAL_ERROR_INI_PORT.\nCode:{0}", code);
                    break;
                case SERIAL_ERROR_INI_TIMEOUT:
                    message = string.Format("SERIAL_ERROR_INI_TIMEOUT.\nCode:{0}", code);
                    break;
                case EXTIO_ERROR_DEVICE_INFO:
                    message = string.Format("EXTIO_ERROR_DEVICE_INFO.\nCode:{0}", code);
                    break;
                case EXTIO_ERROR_DEVICE_NOT_MATCH:
                    message = string.Format("EXTIO_ERROR_DEVICE_NOT_MATCH.\nCode:{0}", code);
                    break;
                default:
                    message = string.Format("EXTIO_ERROR.\nCode:{0}", code);
                    break;
            }
            return message;
        }

        // reads a zero terminated ASCII string; empty when no terminator is found
        private static string ReadZeroTerminatedString(byte[] data, int offset)
        {
            // The scan is not bounded by the field's slot in the record and stops at the first
            // zero anywhere after offset. E.g. bytes 'A','B',0 at offset 4 give length 2 and "AB".
            int length = 0;
            for (int i = offset; i < data.Length; i++)
            {
                if (data[i] == 0)
                {
                    length = i - offset;
                    break;
                }
            }
            return new ASCIIEncoding().GetString(data, offset, length);
        }

        /// <summary>
        /// Returns -1 and clears IsInitialized when either size is not 106. Otherwise it returns 0
        /// even if parsing throws, so callers must check IsInitialized for the outcome. Layout:
        /// 16-bit VID at 0 and PID at 2; zero-terminated ASCII serial at 4, Name at 36, Company at
        /// 52 and Model at 68; 32-bit Format at 84; floats at 88, 92 and 96; option bytes at 100
        /// and 101; a last float at 102 ending at byte 105. BitConverter reads numbers in the
        /// machine's byte order.
        /// </summary>
        public int InitializeDeviceInfoHw(byte[] Data, int DataSize)
        {
            int result = 0;
            if (DataSize != 106 || Data.Length != 106)
            {
                result = -1;
                IsInitialized = false;
                return result;
            }

            try
            {
                SerialNumber = ReadZeroTerminatedString(Data, 4);
                option1 = Data[100];
                option2 = Data[101];
                VID = BitConverter.ToUInt16(Data, 0);
                PID = BitConverter.ToUInt16(Data, 2);
                Name = ReadZeroTerminatedString(Data, 36);
                Company = ReadZeroTerminatedString(Data, 52);
                // FolderPath and NameProduct change only when both strings are non-empty,
                // otherwise they keep earlier values. With Company "X" and Name "Y" the path is
                // the documents folder, then X, then Y.
                if (Company != "" && Name != "")
                {
                    FolderPath = string.Format("{0}\\{1}\\{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), Company, Name);
                    NameProduct = Name;
                }
                Model = ReadZeroTerminatedString(Data, 68);
                Format = BitConverter.ToInt32(Data, 84);
                UsbFwVersion = BitConverter.ToSingle(Data, 88);
                HwVersion = BitConverter.ToSingle(Data, 92);
                FpgaFwVersion = BitConverter.ToSingle(Data, 96);
                ExtIOmcDllVersion = BitConverter.ToSingle(Data, 102);
                IsInitialized = true;
            }
            catch (Exception)
            {
                // Fields assigned before the exception keep their new values and the rest keep
                // their old ones.
                IsInitialized = false;
            }
            return result;
        }
    }
}
