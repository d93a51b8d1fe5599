/*
 * Finds WinUSB devices through a CWinUsbDevice, keeps a table of them, and sends vendor control
 * requests to the one the caller selects. InitializeDevice enumerates the devices, fills the
 * parallel VID, PID, path and port lists, and stores the CWinUsbDevice in _device. SetDeviceIndex
 * then picks one entry, derives model and message text from its VID and PID, and opens it. Every
 * later request is staged on _device's shared control endpoint by setting the request code, value,
 * index and sometimes direction before DoControlRead or DoControlWrite, so one request's setup
 * must finish before the next begins. Failures are negative integer codes, which DecodingError
 * turns into the text returned by GetLastErrorDecoded. A built-in Intel HEX image can be written
 * into RAM of an EZ-USB FX2 style chip between two writes to address 0xE600.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using WinusbDevice;
using IICfirmware;
using static WinUsbManagementLib.NativeHeap;
using System.Runtime.CompilerServices;

namespace WinUsbManagementLib
{
    public class CWinUsbManagement : IDisposable
    {
        /// <summary>
        /// _vidList, _pidList, _pathList and _portList are parallel: entry i in each describes the
        /// same enumerated device, and SetDeviceIndex reads VID and PID by that index.
        /// InitializeDevice clears and refills all four on each call.
        /// </summary>
        public List<Int16> _vidList;
        public List<Int16> _pidList;
        /// <summary>
        /// Paths come from Get_DevicePath(i), not from the device table, so they share the table's
        /// index order.
        /// </summary>
        public List<string> _pathList;
        public List<string> _portList;
        /// <summary>
        /// Count of devices from the last enumeration. It bounds the index range that both
        /// SetDeviceIndex and OpenWinUsbDevice check.
        /// </summary>
        int _nDevices;
        /// <summary>
        /// Stays -1 until SetDeviceIndex accepts an index. DecodingError prints it in the -5
        /// message.
        /// </summary>
        int _idxDevice;
        /// <summary>
        /// VID and PID of the selected device, copied from the lists in SetDeviceIndex, and read by
        /// DeviceCoding. Int16 stores values above 0x7FFF as negatives, e.g. PID 0x8613 is held as
        /// -31213.
        /// </summary>
        Int16 _deviceVid;
        Int16 _devicePid;
        /// <summary>
        /// Written by VRGetUsbFwVersion from the two bytes of request 0xFF, and zeroed before the
        /// read so a failed read leaves 0.
        /// </summary>
        byte _majFwVer; //firmware protocol major version
        byte _minFwVer; //firmware protocol minor version
        string _deviceSN;
        /// <summary>
        /// Set only by DeviceCoding. The EEPROM helpers compare it with four exact model strings to
        /// choose addresses, so changing those strings in DeviceCoding changes their behaviour.
        /// </summary>
        string _deviceModel;
        string _deviceMessage; //message about the device
        /// <summary>
        /// Holds the text for the latest code passed to DecodingError; empty after code 0.
        /// </summary>
        string _errorMessage;
        /// <summary>
        /// CWinUsbDevice from the last InitializeDevice, or null if enumeration failed. Every
        /// control request in the class goes through its m_ctrlEndPont.
        /// </summary>
        CWinUsbDevice _device;
        /// <summary>
        /// True only after SetDeviceIndex has both opened the device and read its pipe information.
        /// </summary>
        bool _isOpen;
		
        /// <summary>
        /// Strings start empty rather than null, so the getters return empty text before any device
        /// is chosen. _device stays null until InitializeDevice succeeds.
        /// </summary>
        public CWinUsbManagement()
        {
            _nDevices = 0;
            _idxDevice = -1;
            _device = null;
            _deviceVid = 0;
            _devicePid = 0;
            _majFwVer = 0;
            _minFwVer = 0;
            _deviceSN = "";
            _deviceModel = "";
            _deviceMessage = "";
            _errorMessage = "";
            _vidList = new List<Int16>();
            _pidList = new List<Int16>();
            _pathList = new List<string>();
            _portList = new List<string>();
            _isOpen = false;
		}

        #region PUBLIC METHODS
		
        /// <summary>
        /// Enumerates devices and fills the four lists anew. errorCode gets 0 on success,
        /// -1 to -4 from enumeration, or -255 if reading the device table throws. The decoded error
        /// text is refreshed on every return path.
        /// </summary>
        public bool InitializeDevice(ref int errorCode)
        {
            int       nDevices      = 0;
            int       lError        = 0; 
            CWinUsbDevice   usbDevice     = null;

            #region INITIALIZE ENUM WINUSB
            // Each enumeration builds a new CWinUsbDevice, and the old _device reference is
            // replaced even when this one comes back null.
            usbDevice = InitializeWinUsbDevices(ref nDevices, ref lError);
            _device = usbDevice;
            _nDevices = nDevices;
            errorCode = lError;
            // The lists are cleared before the null check, so a failed enumeration leaves them
            // empty.
            _vidList.Clear();
            _pidList.Clear();
            _pathList.Clear();
            _portList.Clear();
            if (usbDevice == null)
            {
                DecodingError(lError, "");
                return false;
            }

            try
			{
                // Entry i of the device table fills index i of all four lists. Any exception while
                // reading the table, such as an index past its end, is reported as -255.
                for (int i = 0; i < _nDevices; i++)
				{
                    _vidList.Add(usbDevice.m_deviceInfo[i].m_wusbVid); //set vid
                    _pidList.Add(usbDevice.m_deviceInfo[i].m_wusbPid); //set pid
                    _pathList.Add(usbDevice.Get_DevicePath(i));        //set path
                    _portList.Add(usbDevice.m_deviceInfo[i].m_wusbPort); //set port
				}
			}
            catch (Exception exc)
			{
                // The exception text is passed to DecodingError, so GetLastErrorDecoded shows it
                // after a tab.
                string exMessage = "Initialize() => Exception: " + exc.Message;
                lError = -255;
                errorCode = -255;
                DecodingError(-255, exMessage);
                return false;
			}
            #endregion

            //set the error string comment
            DecodingError(lError, "");
            return true;
		}
		
		/// <summary>
		/// Returns the count from the last InitializeDevice, which is 0 before the first call.
		/// </summary>
		public int GetDeviceConnectedNumber()
		{
            int connected = _nDevices;
            return connected;
		}
		
        /// <summary>
        /// Records the index, takes that device's VID, PID, model and message, and opens it. The
        /// valid range is 0 to _nDevices-1, so before a successful InitializeDevice every index
        /// fails with -11.
        /// </summary>
        public bool SetDeviceIndex(int idx, ref int errorCode) 
        {
            if ((idx < 0) || (idx >= _nDevices))
			{
                //set the error code
                DecodingError(-11, "");
                errorCode = -11;
                return false; 
			}

            // The index is stored before the open attempt, so a -5 message from DecodingError
            // names this index.
            _idxDevice = idx;
            _deviceVid = _vidList[idx];
            _devicePid = _pidList[idx];
            // DeviceCoding runs before the open, so the model and message text exist even when
            // opening fails.
            DeviceCoding();
            // OpenWinUsbDevice resets errorCode to 0 and sets -2, -11, -5 or -6 on failure. Its
            // result overwrites _isOpen, so a failed reselection also marks the device as not
            // open.
            _isOpen = OpenWinUsbDevice(idx, ref errorCode);
            //set the error string comment
            DecodingError(errorCode, "");
            return _isOpen;
		}
		
		/// <summary>
		/// Returns -1 before any accepted SetDeviceIndex. An out-of-range call leaves the previous
		/// index in place.
		/// </summary>
		public int GetDeviceIndex()
		{
            return _idxDevice;
		}
		
		/// <summary>
		/// Returns the value copied at selection time, which is 0 until SetDeviceIndex passes its
		/// range check.
		/// </summary>
		public Int16 GetDeviceVid()
		{
			return _deviceVid;
		}
		
		public Int16 GetDevicePid()
		{
			return _devicePid;
		}
		
		/// <summary>
		/// Reruns DeviceCoding on every call, rebuilding both model and message from the stored VID
		/// and PID, so the result follows the last selection.
		/// </summary>
		public string GetDeviceModel()
		{
            //complete comment with messages
            DeviceCoding();
            return _deviceModel;
		}
		
        public string GetDeviceMessage()
		{
            return _deviceMessage;
		}
		
        /// <summary>
        /// Requires a successful InitializeDevice, because CYcheckEEPROM uses _device's endpoint
        /// directly. SetDeviceIndex is what opens a specific device before this request.
        /// </summary>
        public bool CYfirmwareCheckEEPROM()
		{
            bool success = CYcheckEEPROM(_device);
            return success;
		}
		
        /// <summary>
        /// True only when the last SetDeviceIndex both opened the device and read its pipes.
        /// </summary>
        public bool IsOpenDevice()
		{
            return _isOpen;
		}
		
		public string GetLastErrorDecoded()
		{
            return _errorMessage;
		}

        /// <summary>
        /// After Dispose(true), GC.SuppressFinalize tells the runtime not to run a finalizer for
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region PRIVATE METHODS


        /// <summary>
        /// Runs four steps in order, each needing the one before: enumerate, count, collect paths,
        /// then parse VID and PID from the paths. The first failing step sets errorCode to -1
        /// through -4 and returns null, dropping the partly filled object. nDevices keeps whatever
        /// count was read before a later step fails.
        /// </summary>
        CWinUsbDevice InitializeWinUsbDevices(ref int nDevices, ref int errorCode)
        {
            CWinUsbDevice usbDevice = new CWinUsbDevice();
            nDevices  = 0;
            errorCode = 0;

            if (!usbDevice.EnumDevices())
            {
                errorCode = -1;
                return null;
            }

            //get devices paths
            nDevices = usbDevice.GetConnectedDevices();
            // Finding zero devices is an error (-2), not an empty success.
            if (nDevices == 0)
            {
                errorCode = -2;
                return null;
            }

            // Both GetAllDevicePaths and GetVidPidFromPaths report success as 0; any other value
            // fails.
            if (usbDevice.GetAllDevicePaths() != 0)
			{
                errorCode = -3;
                return null;
			}

            //feed usb dev struct with vid and pid
            if (usbDevice.GetVidPidFromPaths() != 0)
			{
                errorCode = -4;
                return null;
			}
            
            return usbDevice;
        }
		
        /// <summary>
        /// Repeats its caller's null and range checks so it never opens an index outside the table,
        /// using DecodingError's codes -2 and -11. The device is opened before its pipe information
        /// is read. A nonzero uint from OpenDevice gives -5, and from GetDevicePipeInfos gives -6.
        /// </summary>
        bool OpenWinUsbDevice(int idxDevice, ref int errorCode)
        {
            errorCode = 0;

            CWinUsbDevice dev = _device;
            if (dev == null)
            {
                errorCode = -2; //There are no usb devices connected
                return false;
            }

            if ((idxDevice < 0) || (idxDevice >= _nDevices))
	        {
                errorCode = -11; //device index out of range
                return false;
	        }

            uint res;
            res = dev.OpenDevice(idxDevice);
            if (res != 0)
            {
                errorCode = -5; //Error opening usb device
                return false;
			}
			
			res = _device.GetDevicePipeInfos();
			if (res != 0)
            {
				errorCode = -6; //Error getting usb device pipe informations
                return false;
			}

            return true;
        }
		
        /// <summary>
        /// Returns the image as a list of Intel HEX text records, each being ':' followed by byte
        /// count, 16-bit address, record type, data and checksum. The records are not in address
        /// order. LoadVendAxToCyRAM merges only records whose address continues the previous one,
        /// so this order decides how many control writes the load takes. An exception while
        /// building the list sets errorCode to -255 and is rethrown with a method prefix.
        /// </summary>
        List<String> FormatCyVendAx(ref int errorCode)
        {
            List<String> cyContentArray = new List<String>();
            errorCode = 0;
            try
            {
                cyContentArray.Add(":10032C00E4F52CF52BF52AF529C203C200C202C252"); //0x032c
                cyContentArray.Add(":10033C0001120D447E087FB88E0A8F0B751208755A"); //0x033c
                cyContentArray.Add(":10034C0013CA7508087509D47510087511F475145D"); //0x034c
                cyContentArray.Add(":10035C000975151490E680E030E70E85080C8509C8"); //0x035c
                cyContentArray.Add(":10036C000D85100E85110F800C85100C85110D85D7"); //0x036c
                cyContentArray.Add(":10037C00080E85090FEE54E07003020495752D00EC"); //0x037c
                cyContentArray.Add(":10038C00752E807E087FB88E2F8F30C3743E9FFFF2"); //0x038c
                cyContentArray.Add(":10039C0074099ECF2402CF3400FEE48F288E27F5FB"); //0x039c
                cyContentArray.Add(":1003AC0026F525F524F523F522F521AF28AE27AD4A"); //0x03ac
                cyContentArray.Add(":1003BC0026AC25AB24AA23A922A821C312098F504D"); //0x03bc
                cyContentArray.Add(":1003CC0026E52E2524F582E52D3523F58374CDF015"); //0x03cc
                cyContentArray.Add(":1003DC00E5242401F524E43523F523E43522F52224"); //0x03dc
                cyContentArray.Add(":1003EC00E43521F52180C4E4F524F523F522F5212B"); //0x03ec
                cyContentArray.Add(":1003FC00AF28AE27AD26AC25AB24AA23A922A82171"); //0x03fc
                cyContentArray.Add(":10040C00C312098F5031AE23AF24E5302FF582E5AE"); //0x040c
                cyContentArray.Add(":10041C002F3EF583E0FDE52E2FF582E52D3EF5838D"); //0x041c
                cyContentArray.Add(":10042C00EDF0EF2401F524E43EF523E43522F5222A"); //0x042c
                cyContentArray.Add(":10043C00E43521F52180B9852D0A852E0B74B8245D"); //0x043c
                cyContentArray.Add(":10044C0080FF740834FFFEC3E5139FF513E5129E7D"); //0x044c
                cyContentArray.Add(":10045C00F512C3E50D9FF50DE50C9EF50CC3E50FEC"); //0x045c
                cyContentArray.Add(":10046C009FF50FE50E9EF50EC3E5099FF509E5080E"); //0x046c
                cyContentArray.Add(":10047C009EF508C3E5119FF511E5109EF510C3E537"); //0x047c
                cyContentArray.Add(":10048C00159FF515E5149EF514D2E843D82090E697"); //0x048c
                cyContentArray.Add(":10049C0068E04409F090E65CE0443DF0D2AF538E46"); //0x049c
                cyContentArray.Add(":1004AC00F8C2033001051204E8C201300329120717"); //0x04ac
                cyContentArray.Add(":1004BC00FD5024C203120CAB20001690E682E030F3"); //0x04bc
                cyContentArray.Add(":1004CC00E704E020E1EF90E682E030E604E020E093"); //0x04cc
                cyContentArray.Add(":0C04DC00E4120BE2120D4D1207FF80C766");         //0x04dc
                cyContentArray.Add(":1004E80090E6B9E070030205C314700302062924DC"); //0x04e8
                cyContentArray.Add(":1004F800FE700302065D24FB70030205BD14700341"); //0x04f8
                cyContentArray.Add(":100508000205B71470030205AB1470030205B12489"); //0x0508
                cyContentArray.Add(":1005180005600302068B120D4F400302069790E612"); //0x0518
                cyContentArray.Add(":10052800BBE024FE602C14604724FD601614603183"); //0x0528
                cyContentArray.Add(":1005380024067065E50A90E6B3F0E50B90E6B4F0A2"); //0x0538
                cyContentArray.Add(":10054800020697E51290E6B3F0E51390E6B4F002E0"); //0x0548
                cyContentArray.Add(":100558000697E50C90E6B3F0E50D90E6B4F00206D8"); //0x0558
                cyContentArray.Add(":1005680097E50E90E6B3F0E50F90E6B4F002069733"); //0x0568
                cyContentArray.Add(":1005780090E6BAE0FF120C0EAA06A9077B01EA4929"); //0x0578
                cyContentArray.Add(":10058800600DEE90E6B3F0EF90E6B4F002069790B7"); //0x0588
                cyContentArray.Add(":10059800E6A0E04401F002069790E6A0E04401F0EE"); //0x0598
                cyContentArray.Add(":1005A800020697120D1A020697120D3402069712C8"); //0x05a8
                cyContentArray.Add(":1005B8000D2C020697120D08020697120D514003E2"); //0x05b8
                cyContentArray.Add(":1005C80002069790E6B8E0247F6028146039240278"); //0x05c8
                cyContentArray.Add(":1005D8007046A200E433FF25E0FFA202E4334F9007"); //0x05d8
                cyContentArray.Add(":1005E800E740F0E4A3F090E68AF090E68B7402F01E"); //0x05e8
                cyContentArray.Add(":1005F800020697E490E740F0A3F090E68AF090E6D0"); //0x05f8
                cyContentArray.Add(":100608008B7402F0020697E490E741F090E68AF0D6"); //0x0608
                cyContentArray.Add(":1006180090E68B7402F0807790E6A0E04401F080C9"); //0x0618
                cyContentArray.Add(":100628006E120D53506990E6B8E024FE601824025B"); //0x0628
                cyContentArray.Add(":10063800705D90E6BAE0B40104C200805290E6A072"); //0x0638
                cyContentArray.Add(":10064800E04401F0804990E6BAE0604390E6A0E01B"); //0x0648
                cyContentArray.Add(":100658004401F0803A120D55503590E6B8E024FE7A"); //0x0658
                cyContentArray.Add(":1006680060182402702990E6BAE0B40104D2008030"); //0x0668
                cyContentArray.Add(":100678001E90E6A0E04401F0801590E6A0E0440159"); //0x0678
                cyContentArray.Add(":10068800F0800C120080500790E6A0E04401F09042"); //0x0688
                cyContentArray.Add(":06069800E6A0E04480F042");                     //0x0698
                cyContentArray.Add(":01069E002239");                               //0x069e
                cyContentArray.Add(":03003300020D4972");                           //stacca-e
                cyContentArray.Add(":040D490053D8EF325A");                         //santi-e
                cyContentArray.Add(":1008B800120100020000004047050210000001027A"); //0x08b8
                cyContentArray.Add(":1008C80000010A06000200000040010009022000A1"); //0x08c8
                cyContentArray.Add(":1008D800010100A0320904000002FF000000070522"); //0x08d8
                cyContentArray.Add(":1008E8000202000200070586020002000902200039"); //0x08e8
                cyContentArray.Add(":1008F800010100A0320904000002FF000000070502"); //0x08f8
                cyContentArray.Add(":1009080001024000000705810240000004030904B9"); //0x0908
                cyContentArray.Add(":1009180010034300790070007200650073007300D3"); //0x0918
                cyContentArray.Add(":10092800160345005A002D005500530042002000D0"); //0x0928
                cyContentArray.Add(":080938004600580032000000E7");                 //0x0938
                cyContentArray.Add(":050D4400D200020D3C8D");                       //stacca-e
                cyContentArray.Add(":0107FF0022D7");                               //stacca-e
                cyContentArray.Add(":0207FD00D32205");                             //0x07fd
                cyContentArray.Add(":020D4D00D322AF");                             //0x0d4d
                cyContentArray.Add(":020D4F00D322AD");                             //0x0d4f
                cyContentArray.Add(":080D2C0090E6BAE0F51ED322A7");                 //0x0d2c
                cyContentArray.Add(":100D080090E740E51EF0E490E68AF090E68B04F068"); //0x0d08
                cyContentArray.Add(":020D1800D322E4");                             //0x0d18
                cyContentArray.Add(":080D340090E6BAE0F51CD322A1");                 //0x0d34
                cyContentArray.Add(":100D1A0090E740E51CF0E490E68AF090E68B04F058"); //0x0d1a
                cyContentArray.Add(":020D2A00D322D2");                             //0x0d2a
                cyContentArray.Add(":020D5100D322AB");                             //0x0d51
                cyContentArray.Add(":020D5300D322A9");                             //0x0d53
                cyContentArray.Add(":020D5500D322A7");                             //0x0d55
                cyContentArray.Add(":1000800090E678E05410FFC4540F4450F51D13E47B"); //0x0080
                cyContentArray.Add(":1000900033F51F90E6B9E0245EB40B004003020381"); //0x0090
                cyContentArray.Add(":1000A0002A9000A8F82828730201A20201A20201E6"); //0x00a0
                cyContentArray.Add(":1000B0001D0200C90200E302010302014C02019C7F"); //0x00b0
                cyContentArray.Add(":1000C00002012602013902017290E740E51FF0E4C7"); //0x00c0
                cyContentArray.Add(":1000D00090E68AF090E68B04F090E6A0E04480F091"); //0x00d0
                cyContentArray.Add(":1000E00002032A90E600E0FFC4540F90E740F0E4DA"); //0x00e0
                cyContentArray.Add(":1000F00090E68AF090E68B04F090E6A0E04480F071"); //0x00f0
                cyContentArray.Add(":1001000002032A90E740740FF0E490E68AF090E64C"); //0x0100
                cyContentArray.Add(":100110008B04F090E6A0E04480F002032A90E6BA57"); //0x0110
                cyContentArray.Add(":10012000E0F51D02032A90E67AE054FEF0E490E642"); //0x0120
                cyContentArray.Add(":100130008AF090E68BF002032A90E67AE04401F020"); //0x0130
                cyContentArray.Add(":10014000E490E68AF090E68BF002032A90E7407490"); //0x0140
                cyContentArray.Add(":1001500007F0E490E68AF090E68B04F090E6A0E0E9"); //0x0150
                cyContentArray.Add(":100160004480F07FE87E03120A75D204120BB502B8"); //0x0160
                cyContentArray.Add(":10017000032A90E6B5E054FEF090E6BFE090E68AF0"); //0x0170
                cyContentArray.Add(":10018000F090E6BEE090E68BF090E6BBE090E6B340"); //0x0180
                cyContentArray.Add(":10019000F090E6BAE090E6B4F002032A751F01433E"); //0x0190
                cyContentArray.Add(":1001A0001D0190E6BAE0753100F532A3E0FEE4EE01"); //0x01a0
                cyContentArray.Add(":1001B000423190E6BEE0753300F534A3E0FEE4EE94"); //0x01b0
                cyContentArray.Add(":1001C000423390E6B8E064C06003020292E5344531"); //0x01c0
                cyContentArray.Add(":1001D00033700302032A90E6A0E020E1F9C3E5347E"); //0x01d0
                cyContentArray.Add(":1001E0009440E533940050088533358534368006D5"); //0x01e0
                cyContentArray.Add(":1001F00075350075364090E6B9E0B4A335E4F537BF"); //0x01f0
                cyContentArray.Add(":10020000F538C3E5389536E53795355060E5322544"); //0x0200
                cyContentArray.Add(":1002100038F582E5313537F583E0FF74402538F550"); //0x0210
                cyContentArray.Add(":1002200082E434E7F583EFF00538E53870D405371C"); //0x0220
                cyContentArray.Add(":1002300080D0E4F537F538C3E5389536E5379535A0"); //0x0230
                cyContentArray.Add(":10024000501874402538F582E434E7F58374CDF016"); //0x0240
                cyContentArray.Add(":100250000538E53870E1053780DDAD367AE779405D"); //0x0250
                cyContentArray.Add(":100260007EE77F40AB07AF32AE311207A7E490E6DE"); //0x0260
                cyContentArray.Add(":100270008AF090E68BE536F02532F532E5353531FA"); //0x0270
                cyContentArray.Add(":10028000F531C3E5349536F534E5339535F533026C"); //0x0280
                cyContentArray.Add(":1002900001CD90E6B8E06440600302032AE53445EE"); //0x0290
                cyContentArray.Add(":1002A00033700302032AE490E68AF090E68BF09024"); //0x02a0
                cyContentArray.Add(":1002B000E6A0E020E1F990E68BE0753500F5369098"); //0x02b0
                cyContentArray.Add(":1002C000E6B9E0B4A335E4F537F538C3E53895363B"); //0x02c0
                cyContentArray.Add(":1002D000E5379535503874402538F582E434E7F534"); //0x02d0
                cyContentArray.Add(":1002E00083E0FFE5322538F582E5313537F583EFD8"); //0x02e0
                cyContentArray.Add(":1002F000F00538E53870D4053780D0AD367AE77927"); //0x02f0
                cyContentArray.Add(":10030000407EE77F40AB07AF32AE31120AECE536F4"); //0x0300
                cyContentArray.Add(":100310002532F532E5353531F531C3E5349536F51D"); //0x0310
                cyContentArray.Add(":0B03200034E5339535F53302029DC330");            //0x0320
                cyContentArray.Add(":01032B0022AF");                                //0x032b

                cyContentArray.Add(":100B8700C0E0C083C082C085C084C08675860090DF"); //0x0b87
                cyContentArray.Add(":100B9700E6B5E04401F0D2015391EF90E65D7401B0"); //0x0b97
                cyContentArray.Add(":0E0BA700F0D086D084D085D082D083D0E032CA");     //0x0ba7
                cyContentArray.Add(":100C6100C0E0C083C082C085C084C0867586005341"); //0x0c61
                cyContentArray.Add(":100C710091EF90E65D7404F0D086D084D085D08267"); //0x0c71
                cyContentArray.Add(":050C8100D083D0E03239");                       //0x0c81
                cyContentArray.Add(":100C8600C0E0C083C082C085C084C086758600531C"); //0x0c86
                cyContentArray.Add(":100C960091EF90E65D7402F0D086D084D085D08244"); //0x0c96
                cyContentArray.Add(":050CA600D083D0E03214");                       //0x0ca6
                cyContentArray.Add(":1009E900C0E0C083C082C085C084C086758600907F"); //0x09e9
                cyContentArray.Add(":1009F900E680E030E70E85080C85090D85100E8527"); //0x09f9
                cyContentArray.Add(":100A0900110F800C85100C85110D85080E85090FB5"); //0x0a09
                cyContentArray.Add(":100A19005391EF90E65D7410F0D086D084D085D0E4"); //0x0a19
                cyContentArray.Add(":060A290082D083D0E03210");                     //0x0a29
                cyContentArray.Add(":100C3A00C0E0C083C082C085C084C086758600D2E9"); //0x0c3a
                cyContentArray.Add(":100C4A00035391EF90E65D7408F0D086D084D08586"); //0x0c4a
                cyContentArray.Add(":070C5A00D082D083D0E0320C");                   //0x0c5a
                cyContentArray.Add(":100A2F00C0E0C083C082C085C084C0867586009038"); //0x0a2f
                cyContentArray.Add(":100A3F00E680E030E70E85080C85090D85100E85E0"); //0x0a3f
                cyContentArray.Add(":100A4F00110F800C85100C85110D85080E85090F6F"); //0x0a4f
                cyContentArray.Add(":100A5F005391EF90E65D7420F0D086D084D085D08E"); //0x0a5f
                cyContentArray.Add(":060A6F0082D083D0E032CA");                     //0x0a6f
                cyContentArray.Add(":010D57003269");                               //stacca-e
                cyContentArray.Add(":010D58003268");                               //stacca-e
                cyContentArray.Add(":010D59003267");                               //stacca-e
                cyContentArray.Add(":010D5A003266");                               //stacca-e
                cyContentArray.Add(":010D5B003265");                               //stacca-e
                cyContentArray.Add(":010D5C003264");                               //stacca-e
                cyContentArray.Add(":010D5D003263");                               //stacca-e
                cyContentArray.Add(":010D5E003262");                               //stacca-e
                cyContentArray.Add(":010D5F003261");                               //stacca-e
                cyContentArray.Add(":010D60003260");                               //stacca-e
                cyContentArray.Add(":010D6100325F");                               //stacca-e
                cyContentArray.Add(":010D6200325E");                               //stacca-e
                cyContentArray.Add(":010D6300325D");                               //stacca-e
                cyContentArray.Add(":010D6400325C");                               //stacca-e
                cyContentArray.Add(":010D6500325B");                               //stacca-e
                cyContentArray.Add(":010D6600325A");                               //stacca-e
                cyContentArray.Add(":010D67003259");                               //stacca-e
                cyContentArray.Add(":010D68003258");                               //stacca-e
                cyContentArray.Add(":010D69003257");                               //stacca-e
                cyContentArray.Add(":010D6A003256");                               //stacca-e
                cyContentArray.Add(":010D6B003255");                               //stacca-e
                cyContentArray.Add(":010D6C003254");                               //stacca-e
                cyContentArray.Add(":010D6D003253");                               //stacca-e
                cyContentArray.Add(":010D6E003252");                               //stacca-e
                cyContentArray.Add(":010D6F003251");                               //stacca-e
                cyContentArray.Add(":010D70003250");                               //stacca-e
                cyContentArray.Add(":010D7100324F");                               //stacca-e
                cyContentArray.Add(":010D7200324E");                               //stacca-e
                cyContentArray.Add(":010D7300324D");                               //stacca-e
                cyContentArray.Add(":010D7400324C");                               //stacca-e
                cyContentArray.Add(":010D7500324B");                               //stacca-e
                cyContentArray.Add(":010D7600324A");                               //stacca-e
                cyContentArray.Add(":010D77003249");                               //stacca-e
                cyContentArray.Add(":010D78003248");                               //stacca-e
                cyContentArray.Add(":010D79003247");                               //stacca-e
                cyContentArray.Add(":010D7A003246");                               //stacca-e
                cyContentArray.Add(":0609A000AB07AA06AC053E");                     //santi-e
                cyContentArray.Add(":1009A600E4FDE51F6010EA7E000DEE2400F582E40A"); //0x09a6
                cyContentArray.Add(":1009B600340EF583EAF0EBAE050D74002EF582E4F5"); //0x09b6
                cyContentArray.Add(":1009C600340EF583EBF0AF050D74002FF582E43499"); //0x09c6
                cyContentArray.Add(":1009D6000EF583ECF07A0E7B00AF1D120CECAF1D0A"); //0x09d6
                cyContentArray.Add(":0309E600020AB64C");                           //0x09e6
                cyContentArray.Add(":0A0AEC008E398F3A8D3B8A3C8B3D1A");             //stacca-e
                cyContentArray.Add(":100AF600E4F53EE53EC3953B5020053AE53AAE396E"); //0x0af6
                cyContentArray.Add(":100B06007002053914FFE53D253EF582E4353CF5D6"); //0x0b06
                cyContentArray.Add(":0A0B160083E0FD1209A0053E80D91E");             //0x0b16
                cyContentArray.Add(":010B200022B2");                               //stacca-e
                cyContentArray.Add(":0A07A7008E398F3A8D3B8A3C8B3D62");             //santi-e
                cyContentArray.Add(":1007B100E4FDF53EE51F6012E539FF7E000DEE24F4"); //0x07b1
                cyContentArray.Add(":1007C10000F582E4340EF583EFF0E53AAE050D74E1"); //0x07c1
                cyContentArray.Add(":1007D100002EF582E4340EF583E53AF07A0E7B00C3"); //0x07d1
                cyContentArray.Add(":1007E100AF1D120CECAB3DAA3CAD3BAF1D020CD0D2"); //0x07e1
                cyContentArray.Add(":03004300020800B0");                           //stacca-e
                cyContentArray.Add(":03005300020800A0");                           //stacca-e
                cyContentArray.Add(":10080000020B8700020C8600020C6100020C3A0009"); //0x0800
                cyContentArray.Add(":100810000209E900020A2F00020D5700020D5800DC"); //0x0810
                cyContentArray.Add(":10082000020D5900020D5A00020D5B00020D5C0022"); //0x0820
                cyContentArray.Add(":10083000020D5D00020D5E00020D5F00020D600002"); //0x0830
                cyContentArray.Add(":10084000020D6100020D5800020D6200020D6300EE"); //0x0840
                cyContentArray.Add(":10085000020D6400020D6500020D6600020D6700C6"); //0x0850
                cyContentArray.Add(":10086000020D6800020D5800020D5800020D5800DC"); //0x0860
                cyContentArray.Add(":10087000020D6900020D6A00020D6B00020D6C0092"); //0x0870
                cyContentArray.Add(":10088000020D6D00020D6E00020D6F00020D700072"); //0x0880
                cyContentArray.Add(":10089000020D7100020D7200020D7300020D740052"); //0x0890
                cyContentArray.Add(":1008A000020D7500020D7600020D7700020D780032"); //0x08a0
                cyContentArray.Add(":0808B000020D7900020D7A002F");                 //stacca-e
                cyContentArray.Add(":100BE20090E682E030E004E020E60B90E682E0301E"); //0x0be2
                cyContentArray.Add(":100BF200E119E030E71590E680E04401F07F147ED1"); //0x0bf2
                cyContentArray.Add(":0C0C020000120A7590E680E054FEF0221B");         //0x0c02
                cyContentArray.Add(":100CAB0090E682E044C0F090E681F04387010000BB"); //0x0cab
                cyContentArray.Add(":040CBB000000002213");                         //stacca-e
                cyContentArray.Add(":070BB50090E680E04408F027");                   //stacca-e
                cyContentArray.Add(":030BBC00E4F53924");                           //stacca-e
                cyContentArray.Add(":100BBF00300404E04402F07FDC7E05120A7590E6F3"); //0x0bbf
                cyContentArray.Add(":100BCF005D74FFF090E65FF05391EF90E680E05494"); //0x0bcf
                cyContentArray.Add(":030BDF00F7F0220A");                           //stacca-e
                cyContentArray.Add(":100A75008E3A8F3B90E600E05418700DE53AC313AB"); //0x0a75
                cyContentArray.Add(":100A8500F53AE53B13F53B801590E600E05418FF79"); //0x0a85
                cyContentArray.Add(":100A9500BF100BE53B25E0F53BE53A33F53AE53B81"); //0x0a95
                cyContentArray.Add(":100AA500153BAE3A7002153A4E6005120CBF80EE4A"); //0x0aa5
                cyContentArray.Add(":010AB500221E");                               //stacca-e
                cyContentArray.Add(":080D3C00E4F51BD2E9D2AF225D");                 //santi-e
                cyContentArray.Add(":100AB60090E678E020E6F9C2E990E678E04480F036"); //0x0ab6
                cyContentArray.Add(":100AC600EF25E090E679F090E678E030E0F990E600"); //0x0ac6
                cyContentArray.Add(":100AD60078E04440F090E678E020E6F990E678E0A9"); //0x0ad6
                cyContentArray.Add(":060AE60030E1D6D2E92246");                     //0x0ae6
                cyContentArray.Add(":100B5500A90790E678E020E6F9E51B702390E67892"); //0x0b55
                cyContentArray.Add(":100B6500E04480F0E925E090E679F08D16AF03A921"); //0x0b65
                cyContentArray.Add(":100B7500077517018A188919E4F51A751B01D3221F"); //0x0b75
                cyContentArray.Add(":020B8500C32289");                             //0x0b85
                cyContentArray.Add(":100B2100A90790E678E020E6F9E51B702590E678C4"); //0x0b21
                cyContentArray.Add(":100B3100E04480F0E925E0440190E679F08D16AFBC"); //0x0b31
                cyContentArray.Add(":100B410003A9077517018A188919E4F51A751B039A"); //0x0b41
                cyContentArray.Add(":040B5100D322C322C6");                         //0x0b51
                cyContentArray.Add(":03004B0002069F0B");                           //stacca-e
                cyContentArray.Add(":10069F00C0E0C083C082C085C084C086758600C09C"); //santi-e
                cyContentArray.Add(":1006AF00D075D000C000C001C002C003C006C00793"); //0x06af
                cyContentArray.Add(":1006BF0090E678E030E206751B0602078990E6782F"); //0x06bf
                cyContentArray.Add(":1006CF00E020E10CE51B64026006751B0702078939"); //0x06cf
                cyContentArray.Add(":1006DF00E51B24FE605F14603624FE700302077A68"); //0x06df
                cyContentArray.Add(":1006EF0024FC700302078624086003020789AB17F6"); //0x06ef
                cyContentArray.Add(":1006FF00AA18A919AF1A051A8F827583001209401B"); //0x06ff
                cyContentArray.Add(":10070F0090E679F0E51A65167070751B05806B9091"); //0x070f
                cyContentArray.Add(":10071F00E679E0AB17AA18A919AE1A8E8275830075"); //0x071f
                cyContentArray.Add(":10072F0012096D751B02E5166401704E90E678E0B4"); //0x072f
                cyContentArray.Add(":10073F004420F08045E51624FEB51A0790E678E0D0"); //0x073f
                cyContentArray.Add(":10074F004420F0E51614B51A0A90E678E04440F01C"); //0x074f
                cyContentArray.Add(":10075F00751B0090E679E0AB17AA18A919AE1A8E8F"); //0x075f
                cyContentArray.Add(":10076F008275830012096D051A800F90E678E044B8"); //0x076f
                cyContentArray.Add(":10077F0040F0751B008003751B005391DFD007D02D"); //0x077f
                cyContentArray.Add(":10078F0006D003D002D001D000D0D0D086D084D0F4"); //0x078f
                cyContentArray.Add(":08079F0085D082D083D0E03246");                 //0x079f
                cyContentArray.Add(":020C0E00A90734");                             //stacca-e
                cyContentArray.Add(":100C1000AE14AF158F828E83A3E064037017AD010D"); //0x0c10
                cyContentArray.Add(":100C200019ED7001228F828E83E07C002FFDEC3E57"); //0x0c20
                cyContentArray.Add(":090C3000FEAF0580DF7E007F00AD");               //0x0c30
                cyContentArray.Add(":010C39002298");                               //stacca-e
                cyContentArray.Add(":100CD000120B21E51B24FA600E146006240770F342"); //0x0cd0
                cyContentArray.Add(":0C0CE000D322E4F51BD322E4F51BD32241");         //0x0ce0
                cyContentArray.Add(":100CEC00120B55E51B24FA600E146006240770F3F2"); //0x0cec
                cyContentArray.Add(":0C0CFC00D322E4F51BD322E4F51BD32225");         //stacca-e
                cyContentArray.Add(":100CBF007400F58690FDA57C05A3E582458370F948"); //santi-e
                cyContentArray.Add(":010CCF002202");                               //0x0ccf
                cyContentArray.Add(":030000000207F103");                           //stacca-e
                cyContentArray.Add(":0C07F100787FE4F6D8FD75813E02032CF1");         //santi-e
                cyContentArray.Add(":10094000BB010CE58229F582E5833AF583E022506C"); //0x0940
                cyContentArray.Add(":1009500006E92582F8E622BBFE06E92582F8E222B6"); //0x0950
                cyContentArray.Add(":0D096000E58229F582E5833AF583E49322D0");       //0x0960
                cyContentArray.Add(":10096D00F8BB010DE58229F582E5833AF583E8F0C0"); //0x096d
                cyContentArray.Add(":10097D00225006E92582C8F622BBFE05E92582C86C"); //0x097d
                cyContentArray.Add(":02098D00F22254");                             //0x098d
                cyContentArray.Add(":10098F00EB9FF5F0EA9E42F0E99D42F0E89C45F0BE"); //santi-e
                cyContentArray.Add(":01099F002235");                               //0x099f
                // The end-of-file record has type 01, so the loader drops it along with other
                // non-data records.
                cyContentArray.Add(":00000001FF");
            }
            catch (Exception exMessage)
			{
                string exString = "FormatCyVendAx() => Exception: " + exMessage.Message;
                errorCode = -255;
                throw new Exception(exString);
			}
            return cyContentArray;
        }


        /// <summary>
        /// Parses the Intel HEX records in sList and writes their data into device RAM with vendor
        /// request 0xA0, putting the target address in the request value. sList is changed in
        /// place: non-data records are removed and each remaining line becomes address plus data
        /// hex. Contiguous records are merged into one write of under 0x1000 bytes; a jump in
        /// address or a full chunk flushes the pending bytes first. A failed write sets errorCode
        /// to -7, and exceptions are rethrown with -255.
        /// </summary>
        void LoadVendAxToCyRAM(List<String> sList, CWinUsbDevice usbDevice, ref int errorCode)
        {
            // Sized to the 0x1000-byte chunk limit checked below, so a whole chunk fits when
            // Hex2BytesConversion fills it.
            byte[] ucBuffer = new byte[0x1000];

            errorCode = 0;

            try
			{

                // remove non empty lines that are not data records
                for (int i = sList.Count - 1; i >= 0; i--)
                {
                    if (sList[i].Length > 0)
                    {
                        if ((System.Convert.ToInt32(sList[i].Substring(7, 2), 16) & int.MaxValue) != 0)
                        {
                            sList.RemoveAt(i);
                        }
                    }
                }

                for (int i = 0; i < sList.Count; i++)
                {
                    // Cuts off any "//" text after the record content; a match at position 0 is
                    // ignored because the test is > 0.
                    int nCommIndex = sList[i].IndexOf("//");
                    if (nCommIndex > 0)
                    {
                        sList[i] = sList[i].Substring(0, nCommIndex);
                    }

                    // Example: ":03004000AABBCC8C" has count 03, so nDataLength is 6 hex
                    // characters. Address "0040" and data "AABBCC" become "0040AABBCC", which
                    // drops the count, type and checksum.
                    if (sList[i].Length > 0)
                    {
                        String sReord = sList[i].Substring(3, 4);
                        int nDataLength = System.Convert.ToInt32(sList[i].Substring(1, 2), 16) << 1;
                        String sContent = sList[i].Substring(9, nDataLength);
                        sList[i] = sReord + sContent; // store to remove line length and checksum "    :00"
                    }
                }

                //reserve the extra bytes of USB control header
                ResetFX2(1, usbDevice);

                //start to transfer vendax
                usbDevice.m_ctrlEndPont.SetRequestCode(0xA0);
                // The value is preset to 0 because a chunk starting at address 0 takes the append
                // branch below, which never calls SetValue. ResetFX2 has just left the value at
                // 0xE600.
                usbDevice.m_ctrlEndPont.SetValue(0);
                usbDevice.m_ctrlEndPont.SetIndex(0);

                // sTotalHex holds the pending chunk as hex text, and loadAddress is the address
                // just after its last byte. iTotalData counts the chunk's bytes, including the
                // record being tested.
                String sTotalHex = "";
                UInt32 loadAddress = 0;
                int iTotalData = 0;
                for (int i = 0; i < sList.Count; i++)
                {
                    int iAddress = System.Convert.ToInt32(sList[i].Substring(0, 4), 16);

                    //number of byte to transfer
                    int iData = (sList[i].Length - 4) / 2;
                    // iData is the record's byte count from the stored line, e.g. "0040AABBCC"
                    // gives (10-4)/2 = 3 bytes ending at 0x0043.
                    UInt32 totalAddress = (UInt32)(iData + iAddress);

                    //max ram address is 0x2000
                    if (iAddress < 0x2000)
                    {
                        // A record that starts below 0x2000 but runs past it is cut. Starting at
                        // 0x1FF8 with 16 bytes gives totalAddress 0x2008, so only 8 bytes are
                        // kept. Records starting at 0x2000 or above are skipped entirely.
                        if (totalAddress > 0x2000)
                        {
                            iData = 0x2000 - iAddress;
                        }
                        iTotalData = iTotalData + iData;
                        // A record is appended when it starts exactly where the chunk ends and the
                        // chunk stays under 0x1000 bytes. Example: a 16-byte record at 0x0100
                        // leaves loadAddress at 0x0110, so a record at 0x0110 is appended. A
                        // record at 0x0200 then flushes those 32 bytes to 0x0100 and starts a new
                        // chunk.
                        if ((iAddress == loadAddress) && (iTotalData < 0x1000))
                        {
                            sTotalHex = sTotalHex + sList[i].Substring(4, iData * 2);
                        }
                        else
                        {
                            int iTotalLength = sTotalHex.Length / 2;
                            // An empty chunk, as at a first record with a nonzero address, just
                            // gets its start address set and nothing is written.
                            if (iTotalLength == 0)
                            {
                                usbDevice.m_ctrlEndPont.SetValue((UInt16)iAddress);
                                sTotalHex = sList[i].Substring(4, iData * 2);
                                iTotalData = iData;
                            }
                            else
                            {
                                // The request value still holds the chunk's start address from
                                // when the chunk began, so the write lands there before the value
                                // moves to the new record.
                                Hex2BytesConversion(sTotalHex, ucBuffer);
                                bool result = usbDevice.DoControlWrite(ucBuffer, (UInt16)iTotalLength);
                                if (result == false)
                                {
                                    errorCode = -7;
                                }
                                {
                                    usbDevice.m_ctrlEndPont.SetValue((UInt16)iAddress);
                                    sTotalHex = sList[i].Substring(4, iData * 2);
                                    iTotalData = iData;
                                }
                            }
                        }
                        // The next contiguous address is computed after any clipping at 0x2000.
                        loadAddress = (UInt32)(iData + iAddress);
                    }
                }

                //output last bytes of array
                int iLastLength = sTotalHex.Length / 2;
                // Flushes the last pending chunk, which the loop writes only when a later record
                // breaks contiguity.
                if (iLastLength != 0)
                {
                    Hex2BytesConversion(sTotalHex, ucBuffer);
                    bool result = usbDevice.DoControlWrite(ucBuffer, (UInt16)iLastLength);
                    if (result == false)
                    {
                        errorCode = -7; //Vx file transfer failed
                    }
                }
                //clear flag to active Cypress firmware
                ResetFX2(0, usbDevice);
            }
            catch (Exception vmExc)
            {
                string exString = "LoadVendAxToCyRAM() => Exception: " + vmExc.Message;
                errorCode = -255;
                throw new Exception(exString);
            }
        }
		
         /// <summary>
         /// Vendor request 0xA9 returns two bytes, read as one big-endian value; a failed read or
         /// 0xCDED gives false. Otherwise the endpoint is left set for outgoing requests with value
         /// and index 0.
         /// </summary>
         bool CYcheckEEPROM(CWinUsbDevice usbDevice)
        {
            usbDevice.m_ctrlEndPont.SetRequestCode(0xA9);
            byte[] ucBuffer = new byte[2];
            usbDevice.m_ctrlEndPont.SetValue(0);
            usbDevice.m_ctrlEndPont.SetIndex(0);
            bool result; 
            if (!usbDevice.DoControlRead(ucBuffer, 2) || (ucBuffer[0]<<8|ucBuffer[1])==0xCDED)
            {
                result=false;
            }
            else
	        {
                usbDevice.m_ctrlEndPont.SetDirection(0);
                usbDevice.m_ctrlEndPont.SetValue(0);
                usbDevice.m_ctrlEndPont.SetIndex(0);
                result=true;
	        }
            return result;
        }
		
        
        /// <summary>
        /// Reads pairs of hex digits after upper-casing and trimming the text, ignoring an odd
        /// final digit. It returns the byte count, and buf must hold at least Length/2 bytes.
        /// Example: "a1ff" fills 0xA1, 0xFF and returns 2. A pair that isn't hex throws
        /// FormatException from Convert.ToByte.
        /// </summary>
        int Hex2BytesConversion(String byteChars, byte[] buf)
        {
            //convert Hex String without blank to bytes and save in buf array
            int iBufLen;

            string sByteChars = byteChars.ToUpper().Trim();
            iBufLen = sByteChars.Length / 2;
            if (iBufLen != 0)
            {
                for (int i = 0; i < iBufLen; i++)
                {
                    String sReordc = sByteChars.Substring(i * 2, 2);
                    buf[i] = System.Convert.ToByte(sReordc, 16);
                }
            }
            return iBufLen;
        }
		/// <summary>
		/// Writes ucStop as one byte to address 0xE600 with request 0xA0. On EZ-USB FX2 parts that
		/// address is the CPU control register, where 1 holds the 8051 in reset and 0 releases it.
		/// LoadVendAxToCyRAM calls this with 1 before writing RAM and with 0 afterwards.
		/// </summary>
		void ResetFX2(byte ucStop, CWinUsbDevice usbDevice)
        {
            byte[]  ucBuf = new byte[1];
            ucBuf[0]      = ucStop;

            usbDevice.m_ctrlEndPont.SetRequestCode(0xA0);
            usbDevice.m_ctrlEndPont.SetValue(0xE600);
            usbDevice.m_ctrlEndPont.SetIndex(0);
            usbDevice.DoControlWrite(ucBuf, 1);
        }
		
		/// <summary>
		/// Fetches a version string from an IICfwClass instance into native memory and turns its
		/// characters 0 and 2 into numbers by subtracting 48 ('0'), e.g. "2.5" gives 2 and 5.
		/// GetVersionString is called twice: first with a null buffer and size 0 to learn the
		/// needed length, then with a buffer of that length, where a nonzero result means failure.
		/// fwVerOut must be a two-byte array. The using block disposes IICFV on every return.
		/// </summary>
		unsafe bool GetUsbFwVersionFromIIC_H(byte[] fwVerOut, ref int errorCode)
		{
            int verLength;
            sbyte* verIIC;

            using (IICfwClass IICFV = new IICfwClass())
			{
                // If IsInitialized reports false after Initialize, the method returns -13 before
                // any native memory is allocated.
                IICFV.Initialize();
                bool boolRes = IICFV.IsInitialized();
                if (!boolRes)
                {
                    errorCode = -13; //IIC not initialized
                    return false;
                }

                /**
                 * first calling parameters must be 0,0
                 * to precalculate the buffer length
                 * to use for fw version string
                 */
                verLength = IICFV.GetVersionString(null, 0);
                // The allocation and the frees below both go through NativeHeap, so each uses the
                // HGlobal heap.
                verIIC = (sbyte*)NativeHeap.malloc((UInt32)verLength);
                if (IICFV.GetVersionString(verIIC, (UInt32)verLength) != 0)
                {
                    if (verIIC != null)
                    {
                        NativeHeap.free((void*)verIIC);
                    }
                    errorCode = -14; //iicfw VERSION not succesful
                    return false;
                }

                if ((fwVerOut == null) || (fwVerOut.Length != 2))
                {
                    errorCode = -14; //iicfw VERSION not succesful
                    return false;
                }

                fwVerOut[0] = (byte)(Convert.ToByte((int)verIIC[0]) - 48);
                fwVerOut[1] = (byte)(Convert.ToByte((int)verIIC[2]) - 48);
                NativeHeap.free((void*)verIIC);

                return true;
			}
		}

        /// <summary>
        /// Copies the bytes into unmanaged memory, builds a string from them as UTF-8, and frees
        /// the memory in the finally block. Marshal.SizeOf of a byte is 1, so the allocation equals
        /// the array length. An empty array fails at managedArray[0] before anything is allocated.
        /// An exception from the copy or conversion sets errorCode to -255 and is rethrown with a
        /// method prefix; on success errorCode is 0.
        /// </summary>
        unsafe string CliArrayToStringConversion(byte[] managedArray, ref int errorCode)
        {
            string converted = null;
            IntPtr unmanagedBuf = Marshal.AllocHGlobal(Marshal.SizeOf((object)managedArray[0]) * managedArray.Length);
            try
            {
                try
                {
                    Marshal.Copy(managedArray, 0, unmanagedBuf, managedArray.Length);
                    converted = new string((sbyte*)unmanagedBuf.ToPointer(), 0, managedArray.Length, new UTF8Encoding());
                }
                catch (Exception exc)
                {
                    string exString = "CliArrayToStringConversion() => Exception: " + exc.Message;
                    errorCode = -255;
                    throw new Exception(exString);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedBuf);
            }
            errorCode = 0;
            return converted;
        }

        /// <summary>
        /// Derives _deviceMessage and _deviceModel from the stored VID and PID in two passes. The
        /// VID sets the message; then a PID check for that VID picks the model and may change the
        /// message to "Unrecognised usb device". VID 0x1721 with an unlisted PID still gets the
        /// model "EVRIVEX DEVICE", while an unknown VID clears the model.
        /// </summary>
        void DeviceCoding()
        {
            _deviceMessage = "";
            Int16 vid = _deviceVid;

            switch (vid)
            {
                case 0x04B4:
                    _deviceMessage = "CYPRESS usb device selected";
                    break;
                case 0x1721:
                    _deviceMessage = "EVRIVEX usb device selected";
                    break;
                default:
                    _deviceMessage = "Unrecognised usb device";
                    _deviceModel = "";
                    break;
            }

            if (vid == 0x1721)
            {
                switch (_devicePid)
                {
                    case 0x0620:
                        _deviceModel = "RENSARA PNA4500";
                        break;
                    case 0x0622:
                        _deviceModel = "EVRIVEX USB VNA";
                        break;
                    case 0x0623:
                        _deviceModel = "EVRIVEX VNA3000";
                        break;
                    case 0x0624:
                        _deviceModel = "EVRIVEX VNA1800";
                        break;
                    default:
                        _deviceMessage = "Unrecognised usb device";
                        _deviceModel = "EVRIVEX DEVICE";
                        break;
                }
            }

            if (vid == 0x04B4)
            {
                // _devicePid is Int16, so PID 0x8613 is stored as -31213. Casting to UInt16
                // restores 0x8613 so the comparison can match.
                if ((UInt16)_devicePid == 0x8613)
                {
                    _deviceModel = "Cypress  EZ-USB FX2LP - EEPROM missing";
                }
                else
                {
                    _deviceMessage = "Unrecognised usb device";
                    _deviceModel = "";
                }
            }
        }

        /// <summary>
        /// Sends vendor request 0xFF as a read (direction 1) and takes two bytes: byte 0 becomes
        /// the major value and byte 1 the minor. A failed read leaves both at 0 and sets -16. On
        /// success errorCode is left as the caller passed it. Needs a non-null _device.
        /// </summary>
        bool VRGetUsbFwVersion(ref int errorCode)
        {
            byte[] ucBuffer = new byte[2];
            _device.m_ctrlEndPont.SetRequestCode(0xFF);
            _device.m_ctrlEndPont.SetValue(0);
            _device.m_ctrlEndPont.SetIndex(0);
            _device.m_ctrlEndPont.SetDirection(1);
            _majFwVer = 0;
            _minFwVer = 0;

            bool result = _device.DoControlRead(ucBuffer, (UInt16)ucBuffer.Length);
            if (!result)
            {
                errorCode = -16; //reading fw version failed
                return false;
            }
            _majFwVer = ucBuffer[0];
            _minFwVer = ucBuffer[1];
            return result;
        }

        /// <summary>
        /// Only the four named models carry these options: the bitmask is 1, 2, 4 or 8 for them and
        /// 0 otherwise, so "EVRIVEX DEVICE" gives 0 and -18. For the rest, it reads 18 bytes with
        /// request 0xA2, value 0x4080 and index 0x0151. HwOpt is zeroed first, so a -18 or -22
        /// result leaves it zero.
        /// </summary>
        bool VRReadEEPROMhwOptions(byte[] HwOpt, ref int errorCode)
        {
            bool result = false;
            byte[] ucBuffer = new byte[18];

            if (HwOpt.Length != 2)
            {
                errorCode = -254; //bad buffer sizing
                return false;
            }
            HwOpt[0] = 0;
            HwOpt[1] = 0;

            try
            {
                byte modelFlags = (byte)((_deviceModel == "RENSARA PNA4500" ? 1 : 0)
                                       | (_deviceModel == "EVRIVEX USB VNA" ? 2 : 0)
                                       | (_deviceModel == "EVRIVEX VNA3000" ? 4 : 0)
                                       | (_deviceModel == "EVRIVEX VNA1800" ? 8 : 0));
                if (modelFlags == 0)
                {
                    errorCode = -18; //hw options are not available
                    return false;
                }

                _device.m_ctrlEndPont.SetRequestCode(0xA2);
                _device.m_ctrlEndPont.SetValue(0x4080);
                _device.m_ctrlEndPont.SetIndex(0x0151);
                _device.m_ctrlEndPont.SetDirection(1);
                Array.Clear(ucBuffer, 0, ucBuffer.Length);
                result = _device.DoControlRead(ucBuffer, (UInt16)ucBuffer.Length);
                if (!result)
                {
                    errorCode = -22; //reading hw options from EEPROM failed
                    return false;
                }
                // Only the last two of the 18 bytes are returned: index 16 goes to HwOpt[0] and
                // index 17 to HwOpt[1].
                Array.Copy(ucBuffer, 16, HwOpt, 0, HwOpt.Length);
            }
            catch (Exception exc)
            {
                string exString = "VRReadEEPROMhwOptions() => Exception: " + exc.Message;
                errorCode = -255;
                throw new Exception(exString);
            }
            errorCode = 0;
            return result;
        }

        /// <summary>
        /// Reads 32 bytes with request 0xA2 and index 0x0151 and turns them into a 32-byte key.
        /// Each key bit is the running XOR of the EEPROM bits taken lowest bit first. Byte i's bit
        /// 0 is also XORed with bit 7 of key byte i-1, so the parity carries across the whole
        /// 256-bit stream. A failed read or any exception gives null.
        /// </summary>
        byte[] WrEepromKeyCalc()
        {
            byte[] keyBuffer = null;
            byte[] eepromBuffer = new byte[32];
            byte shiftReg = 0;

            try
            {
                byte modelFlags = (byte)((_deviceModel == "RENSARA PNA4500" ? 1 : 0)
                                       | (_deviceModel == "EVRIVEX USB VNA" ? 2 : 0)
                                       | (_deviceModel == "EVRIVEX VNA3000" ? 4 : 0)
                                       | (_deviceModel == "EVRIVEX VNA1800" ? 8 : 0));
                // The four named models use address 0x4050 and every other model uses 0x4000, e.g.
                // "EVRIVEX USB VNA" gives flags 2 and 0x4050.
                UInt16 eepromAddress = (modelFlags != 0) ? (UInt16)0x4050 : (UInt16)0x4000;

                _device.m_ctrlEndPont.SetRequestCode(0xA2);
                _device.m_ctrlEndPont.SetValue(eepromAddress);
                _device.m_ctrlEndPont.SetIndex(0x0151);
                if (!_device.DoControlRead(eepromBuffer, (UInt16)eepromBuffer.Length))
                {
                    return null;
                }

                keyBuffer = new byte[32];
                for (int i = 0; i < keyBuffer.Length; i++)
                {
                    byte bitIdx = 1;
                    if (i == 0)
                    {
                        shiftReg = eepromBuffer[0];
                    }
                    else
                    {
                        // At this point shiftReg holds only the single carried bit, so the OR
                        // keeps bits 1-7 of EEPROM byte i and puts the carried bit in bit 0.
                        shiftReg = (byte)((eepromBuffer[i] & 0xFE) | shiftReg);
                    }
                    // Worked example for byte 0 = 0x05: its bits from bit 0 up are
                    // 1,0,1,0,0,0,0,0. The running XOR gives 1,1,0,0,0,0,0,0, so the key byte is
                    // 0x03, and its bit 7 carries 0 into the next byte.
                    byte xorBit = (byte)(shiftReg & 1);
                    byte keyByte = xorBit;
                    shiftReg = (byte)(shiftReg >> 1);
                    while (bitIdx < 8)
                    {
                        xorBit = (byte)((shiftReg & 1) ^ xorBit);
                        keyByte = (byte)((xorBit << bitIdx) | keyByte);
                        shiftReg = (byte)(shiftReg >> 1);
                        bitIdx++;
                    }
                    if (i < keyBuffer.Length - 1)
                    {
                        // Prepares bit 0 of the next byte as that byte's own bit 0 XOR this key
                        // byte's top bit; the last byte has no successor.
                        shiftReg = (byte)((eepromBuffer[i + 1] ^ (keyByte >> 7)) & 1);
                    }
                    keyBuffer[i] = keyByte;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return keyBuffer;
        }

        /// <summary>
        /// Sends the key from WrEepromKeyCalc back with request 0xE6 to the same EEPROM address and
        /// index it was derived from. If no key can be computed, nothing is sent and the method
        /// returns false.
        /// </summary>
        bool UnlockEepromForWrite()
        {
            byte[] keyBuffer = WrEepromKeyCalc();
            if (keyBuffer == null)
            {
                return false;
            }

            byte modelFlags = (byte)((_deviceModel == "RENSARA PNA4500" ? 1 : 0)
                                   | (_deviceModel == "EVRIVEX USB VNA" ? 2 : 0)
                                   | (_deviceModel == "EVRIVEX VNA3000" ? 4 : 0)
                                   | (_deviceModel == "EVRIVEX VNA1800" ? 8 : 0));
            UInt16 eepromAddress = (modelFlags != 0) ? (UInt16)0x4050 : (UInt16)0x4000;

            _device.m_ctrlEndPont.SetRequestCode(0xE6);
            _device.m_ctrlEndPont.SetValue(eepromAddress);
            _device.m_ctrlEndPont.SetIndex(0x0151);
            return _device.DoControlWrite(keyBuffer, (UInt16)keyBuffer.Length);
        }

        /// <summary>
        /// Writes the single byte 0xAA using the same request 0xE6, address choice and index as
        /// UnlockEepromForWrite.
        /// </summary>
        bool LockEepromForWrite()
        {
            byte[] lockBuffer = new byte[1];
            lockBuffer[0] = 0xAA;

            byte modelFlags = (byte)((_deviceModel == "RENSARA PNA4500" ? 1 : 0)
                                   | (_deviceModel == "EVRIVEX USB VNA" ? 2 : 0)
                                   | (_deviceModel == "EVRIVEX VNA3000" ? 4 : 0)
                                   | (_deviceModel == "EVRIVEX VNA1800" ? 8 : 0));
            UInt16 eepromAddress = (modelFlags != 0) ? (UInt16)0x4050 : (UInt16)0x4000;

            _device.m_ctrlEndPont.SetRequestCode(0xE6);
            _device.m_ctrlEndPont.SetValue(eepromAddress);
            _device.m_ctrlEndPont.SetIndex(0x0151);
            return _device.DoControlWrite(lockBuffer, (UInt16)lockBuffer.Length);
        }

        /// <summary>
        /// Maps a code to text in _errorMessage, replacing the previous text. Code 0 leaves it
        /// empty, and -255 uses the exception text passed in. Codes without a case, such as -12,
        /// give " Uncoded error". The -5 text reads _idxDevice, so the index must be stored before
        /// the open is tried.
        /// </summary>
        void DecodingError(int code, string excMessage)
        {
            _errorMessage = "";
            switch (code)
            {
                case 0:
                    break;
                case -1:
                    _errorMessage = "\tError to enumerate devices";
                    break;
                case -2:
                    _errorMessage = "\tThere are no usb devices connected";
                    break;
                case -3:
                    _errorMessage = "\tError getting all usb devices' paths";
                    break;
                case -4:
                    _errorMessage = "\tError extracting paths' informations";
                    break;
                case -5:
                    _errorMessage = "\tError opening usb device number " + _idxDevice.ToString();
                    break;
                case -6:
                    _errorMessage = "\tError getting usb device pipe informations";
                    break;
                case -7:
                    _errorMessage = " ERROR: Vx File transfer failed";
                    break;
                case -8:
                    _errorMessage = " EEprom data array is null";
                    break;
                case -9:
                    _errorMessage = " ERROR: EEPROM not enabled.";
                    break;
                case -10:
                    _errorMessage = " ERROR: Fw File transfer failed.";
                    break;
                case -11:
                    _errorMessage = " ERROR: device index out of range.";
                    break;
                case -13:
                    _errorMessage = " ERROR: data cy fw loading failed.";
                    break;
                case -14:
                    _errorMessage = " ERROR: cy fw reading version failed.";
                    break;
                case -15:
                    _errorMessage = " ERROR: cy fw reading model failed.";
                    break;
                case -16:
                    _errorMessage = " ERROR: reading fw version from EEPROM failed.";
                    break;
                case -17:
                    _errorMessage = " ERROR: reading serial number from EEPROM failed.";
                    break;
                case -18:
                    _errorMessage = " Hw options are not available.";
                    break;
                case -19:
                    _errorMessage = " ERROR: unlocking EEPROM failed.";
                    break;
                case -20:
                    _errorMessage = " ERROR: locking EEPROM failed.";
                    break;
                case -21:
                    _errorMessage = " ERROR: writing hw options to EEPROM failed.";
                    break;
                case -22:
                    _errorMessage = " ERROR: reading hw options from EEPROM failed.";
                    break;
                case -254:
                    _errorMessage = " ERROR: bad buffer sizing.";
                    break;
                case -255:
                    _errorMessage = "\t" + excMessage;
                    break;
                default:
                    _errorMessage = " Uncoded error";
                    break;
            }
        }

        /// <summary>
        /// Hook for derived classes to release their own resources; the public Dispose calls it
        /// with true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
