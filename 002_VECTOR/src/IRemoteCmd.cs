/*
 * Declares the remote-command contract an implementation must provide, mostly as Get/Set pairs
 * over device settings such as mode, LO frequency, bandwidth, markers, power, scale, antenna,
 * trigger, display and TETRA parameters. Every method takes an int p1 first. Getters return their
 * data through out parameters. Most members return an int, two setters return double, and the
 * screenshot call returns bytes.
 */
namespace VECTOR
{
    public interface IRemoteCmd
    {
        int RemoteSetModeWork(int p1, int data);
        /// <summary>
        /// Getters hand their value back through the out parameter, so the int return is kept apart
        /// from the data.
        /// </summary>
        int RemoteGetModeWork(int p1, out int value);
        int RemoteCmdGetLoFreq(int p1, out uint value);
        int RemoteCmdSetLoFreq(int p1, uint value);
        int RemoteCmdGetBw(int p1, out int value);
        int RemoteCmdSetBw(int p1, int value);
        int RemoteCmdGetMeasSet(int p1, out string value);
        /// <summary>
        /// Some setters also yield an out value beside the int return, unlike plain setters such as
        /// RemoteCmdSetBw.
        /// </summary>
        int RemoteCmdSetMeasSet(int p1, string data, out string retval);
        /// <summary>
        /// Marker calls take a second int p2 and an ndigit argument alongside p1.
        /// </summary>
        int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit);
        int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit);
        int RemoteCmdGetMKenable(int p1, out string data);
        int RemoteCmdSetMKenable(int p1, char p2, char p3);
        int RemoteCmdSetMKmove(int p1, char p2, char p3);
        int RemoteCmdGetPw(int p1, out string value);
        int RemoteCmdSetPw(int p1, int data, out string value);
        int RemoteCmdGetMeasFormat(int p1, out string data, int d1);
        int RemoteCmdSetMeasFormat(int p1, int data);
        int RemoteCmdGetGP(int p1, out int data);
        int RemoteCmdSetGP(int p1, int data, out int dataOut);
        int RemoteCmdGetCAL(int p1, out int data);
        int RemoteCmdSetCAL(int p1, int data, out int dataOut);
        int RemoteCmdGetScaleTrace(int p1, out string data);
        /// <summary>
        /// Takes both an int and a double and returns a double through out.
        /// </summary>
        int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout);
        int RemoteCmdGetSerialNum(int p1, out string dataout);
        int RemoteCmdGetMKlayout(int p1, out string data);
        int RemoteCmdSetMKlayout(int p1, char p2);
        int RemoteCmdGetGraphic(int p1, out string dataout);
        int RemoteCmdSetPreset(int p1, string dataout);
        int RemoteCmdGetVelocityFactor(int p1, out string dataout);
        /// <summary>
        /// Returns double rather than int, as RemoteCmdSetRange does, while its Get counterpart
        /// returns int.
        /// </summary>
        double RemoteCmdSetVelocityFactor(int p1, string dataout);
        int RemoteCmdGetVelocityFactorList(int p1, out string dataout);
        int RemoteCmdSetVelocityFactorList(int p1, string dataout);
        int RemoteCmdGetRange(int p1, out string dataout);
        double RemoteCmdSetRange(int p1, string dataout);
        int RemoteCmdGetPowerAntenna(int p1, out int p2);
        int RemoteCmdSetPowerAntenna(int p1, int p2);
        int RemoteCmdGetSettingAntenna(int p1, out string dataout);
        int RemoteCmdSetSettingAntenna(int p1, string dataout);
        int RemoteCmdGetTimerAntenna(int p1, out string dataout);
        int RemoteCmdSetTimerAntenna(int p1, string dataout);
        int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit);
        int RemoteCmdSetTimeAxesPM(int p1, string dataout);
        int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit);
        int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit);
        int RemoteCmdGetDisplayMode(int p1, out string data, int d1);
        int RemoteCmdSetDisplayMode(int p1, int data);
        /// <summary>
        /// The only member returning a byte array, and it has no out parameter.
        /// </summary>
        byte[] RemoteCmdGetScreenShot(int p1);
        int RemoteCmdGetTetraParameter(int p1, out string data, int d1);
        int RemoteCmdSetTetraParameter(int p1, string data, out string retval);
        int RemoteCmdSetTetraFile(int p1, string dataout);
        int RemoteCmdGetChannel(int p1, out string data);
        int RemoteCmdSetChannel(int p1, string data, out string retval);
        /// <summary>
        /// Has no matching setter in this interface.
        /// </summary>
        int RemoteCmdGetChannelPwr(int p1, out string data);
    }
}
