/*
 * Unit tests that need no window, covering the remote-command decoder, the stepped Int, Double and
 * Ushort parameters, the device-information block and its error texts, user-calibration
 * compatibility, and Menu dispatch. FakeForm implements IRemoteCmd through a RealProxy that looks
 * up a handler by method name. A decoder test therefore supplies only the members its commands
 * reach, and any other call returns 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using VECTOR;
using Xunit;

namespace Tests
{
    public class RemoteCmdDecoderTests
    {
        /// <summary>
        /// The instrument form behind the decoder: each call runs the handler given for that
        /// member (which sets the out arguments in args and returns the result), else returns 0.
        /// </summary>
        private class FakeForm : RealProxy
        {
            /// <summary>
            /// Handlers are keyed by method name alone, so overloads share one handler.
            /// </summary>
            public readonly Dictionary<string, Func<object[], object>> Handlers = new Dictionary<string, Func<object[], object>>();

            /// <summary>
            /// Proxying the interface type is what lets GetTransparentProxy be cast to IRemoteCmd.
            /// </summary>
            public FakeForm() : base(typeof(IRemoteCmd)) { }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                // A handler writes its out values into this array. ReturnMessage hands the array
                // back as the out arguments, so the decoder's out variables receive them.
                object[] args = call.Args;
                // A missing handler yields 0, which the decoder answers with ???. SF0 in the
                // second test shows this: only the set handler exists there.
                object ret = Handlers.TryGetValue(call.MethodName, out var h) ? h(args) : 0;
                return new ReturnMessage(ret, args, args.Length, call.LogicalCallContext, call);
            }
        }

        private static string Send(FakeForm form, string cmd)
        {
            // Each command gets a new decoder, so no state passes between commands. With a null
            // form, no interface is registered.
            RemoteCmdDecoder decoder = new RemoteCmdDecoder();
            if (form != null)
                decoder.AddRemoteCmdInterfaceItem((IRemoteCmd)form.GetTransparentProxy());
            return decoder.DecodeCommand(cmd, out _);
        }

        [Fact]
        public void QueriesAndSetsAreAnsweredInTheirFieldWidths()
        {
            string preset = null;
            FakeForm form = new FakeForm();
            form.Handlers["RemoteGetModeWork"] = a => { a[1] = 3; return 1; };
            // Mode 5 is accepted with 1. Mode 7 gets 2, which the reply shows as MW17.
            form.Handlers["RemoteSetModeWork"] = a => (int)a[1] == 5 ? 1 : 2;
            // Frequencies go out as 11 digits, so 1000000 becomes 00001000000.
            form.Handlers["RemoteCmdGetLoFreq"] = a => { a[1] = 1000000u; return 1; };
            form.Handlers["RemoteCmdSetLoFreq"] = a => (uint)a[1] == 1500000u ? 1 : 0;
            form.Handlers["RemoteCmdSetCAL"] = a => { a[2] = 4; return 1; };
            // String answers go out unpadded.
            form.Handlers["RemoteCmdGetSerialNum"] = a => { a[1] = "SN-0001"; return 1; };
            // By the time the handler sees it, the 64-character name has lost its leading '0'
            // padding and gained .xml.
            form.Handlers["RemoteCmdSetPreset"] = a => { preset = (string)a[1]; return 1; };

            Assert.Equal("MW03;", Send(form, "MW0;"));
            Assert.Equal("MW05;", Send(form, "MW05;"));
            // Any positive result other than 1 puts '1' in the channel place.
            Assert.Equal("MW17;", Send(form, "MW07;"));
            Assert.Equal("SF000001000000;", Send(form, "SF0;"));
            Assert.Equal("SF100001500000;", Send(form, "SF100001500000;"));
            Assert.Equal("CL246;", Send(form, "CL24;"));
            Assert.Equal("SN1SN-0001;", Send(form, "SN1;"));
            Assert.Equal("LP01;", Send(form, "LP0" + "abc".PadLeft(64, '0') + ";"));
            Assert.Equal("abc.xml", preset);
        }

        [Fact]
        public void MalformedUnknownOrRefusedCommandsGetQuestionMarks()
        {
            FakeForm form = new FakeForm();
            form.Handlers["RemoteCmdSetLoFreq"] = a => 1;
            Assert.Equal("???", Send(form, "SF01500000;"));     // 8 digits instead of 11
            Assert.Equal("???", Send(form, "MW012;"));          // no ';' after the 1-digit field
            Assert.Equal("???", Send(form, "SF099999999999;")); // above uint.MaxValue
            Assert.Equal("???", Send(form, "ZZ0;"));
            Assert.Equal("???", Send(form, "SF0;"));            // handler answers 0
            Assert.Equal("???", Send(null, "MW0;"));            // no form registered
        }
    }

    public class ParameterTests
    {
        [Fact]
        public void IntParameterStepsByRoundedCountWithinStepAndValueLimits()
        {
            IntParameter p = new IntParameter(50, 0, 5, 100, 0, 20, 1);
            p.Incr(IncrDirection.Up, 2.6);   // 3 x 5
            Assert.Equal(65, p.UiVal);
            // 10 × 5 = 50 exceeds the cap of 20, so the result is 65 + 20 = 85.
            p.Incr(IncrDirection.Up, 10);    // 50, cut to MaxStep
            Assert.Equal(85, p.UiVal);
            // 4 × 5 = 20 would give 105, which is held at 100.
            p.Incr(IncrDirection.Up, 4);     // past MaxVal
            Assert.Equal(100, p.UiVal);
            // A step of 0 × 5 is raised to 1, giving 100 - 1 = 99.
            p.Incr(IncrDirection.Down, 0);   // raised to MinStep
            Assert.Equal(99, p.UiVal);
            // The settings string has the form value;step;, and -7 is clamped to MinVal 0.
            p.LoadFromString("-7;3;");       // value clamped, step kept
            Assert.Equal("0;3;", p.GetSettingsString());
            // Text that does not parse leaves the value and step unchanged.
            p.LoadFromString("bad");
            Assert.Equal("0;3;", p.GetSettingsString());
        }

        [Fact]
        public void DoubleParameterStepsAndWalksItsStepPresets()
        {
            DoubleParameter p = new DoubleParameter(1.0, 0, 0.1, 2.0, 0.0, new[] { 0.01, 0.1, 1.0 });
            p.Incr(IncrDirection.Up, 3);
            // Adds 3 × 0.1 to 1.0. The comparison uses 9 places because 0.1 has no exact binary
            // form.
            Assert.Equal(1.3, p.UiVal, 9);
            p.Incr(IncrDirection.Up, 100);   // step cut to the last preset, value to MaxVal
            // 100 × 0.1 = 10 is cut to 1.0, and 1.3 + 1.0 = 2.3 is then held at MaxVal 2.0.
            Assert.Equal(2.0, p.UiVal);
            p.IncrStep = 0.5;                // between presets: the next one in the direction
            // A step of 0.5 lies off the preset list, so it moves to the neighbouring preset in
            // the chosen direction: 0.1 down, 1.0 up.
            p.SetIncrPreset(IncrDirection.Down, 1);
            Assert.Equal(0.1, p.IncrStep);
            p.IncrStep = 0.5;
            p.SetIncrPreset(IncrDirection.Up, 1);
            Assert.Equal(1.0, p.IncrStep);
            // At the last preset, a further step up stays at 1.0. Five steps down stop at the
            // first preset, 0.01.
            p.SetIncrPreset(IncrDirection.Up, 1);
            Assert.Equal(1.0, p.IncrStep);
            p.SetIncrPreset(IncrDirection.Down, 5);
            Assert.Equal(0.01, p.IncrStep);
            p.LoadFromString("5;1;");
            // The loaded value 5 is clamped to MaxVal 2.0.
            Assert.Equal(2.0, p.UiVal);
        }

        [Fact]
        public void UshortParameterStaysWithinItsLimits()
        {
            UshortParameter p = new UshortParameter(10, 0, 4, 20, 2, 10, 1);
            p.Incr(IncrDirection.Up, 2);
            // 2 × 4 = 8 gives 18; the next step would give 26, which is held at 20.
            Assert.Equal(18, p.UiVal);
            p.Incr(IncrDirection.Up, 2);
            Assert.Equal(20, p.UiVal);
            p.Incr(IncrDirection.Down, 10);  // below 0 becomes MinVal, not a wrapped ushort
            Assert.Equal(2, p.UiVal);
        }
    }

    public class DeviceAndCalibrationTests
    {
        [Fact]
        public void DeviceInfoBlockIsDecodedAndWrongSizesRefused()
        {
            byte[] d = new byte[106];
            // The block is laid out as VID at 0, PID at 2, serial at 4, name at 36, company at 52,
            // model at 68, a float version at 92, and option bytes at 100 and 101.
            BitConverter.GetBytes((ushort)0x04B4).CopyTo(d, 0);
            BitConverter.GetBytes((ushort)0x1004).CopyTo(d, 2);
            System.Text.Encoding.ASCII.GetBytes("SN123").CopyTo(d, 4);
            System.Text.Encoding.ASCII.GetBytes("PNA4500").CopyTo(d, 36);
            System.Text.Encoding.ASCII.GetBytes("ACME").CopyTo(d, 52);
            System.Text.Encoding.ASCII.GetBytes("M1").CopyTo(d, 68);
            BitConverter.GetBytes(2.5f).CopyTo(d, 92);
            d[100] = 0x0D;
            d[101] = 0x01;
            DeviceInfoHwClass info = new DeviceInfoHwClass();
            // A return of 0 means the block was decoded, and FolderPath then ends with the
            // company, then the name.
            Assert.Equal(0, info.InitializeDeviceInfoHw(d, 106));
            Assert.True(info.IsInitialized);
            Assert.Equal((ushort)0x04B4, info.VID);
            Assert.Equal((ushort)0x1004, info.PID);
            Assert.Equal(new[] { "SN123", "PNA4500", "ACME", "M1" }, new[] { info.SerialNumber, info.Name, info.Company, info.Model });
            Assert.Equal(2.5f, info.HwVersion);
            Assert.Equal(0x0D, info.option1);
            Assert.Equal(0x01, info.option2);
            Assert.EndsWith("\\ACME\\PNA4500", info.FolderPath);

            DeviceInfoHwClass shortBlock = new DeviceInfoHwClass();
            // A 100-byte block is refused with -1 and leaves the object uninitialised.
            Assert.Equal(-1, shortBlock.InitializeDeviceInfoHw(new byte[100], 100));
            Assert.False(shortBlock.IsInitialized);

            // HW_NO_ERROR gives an empty string. Other codes give a name and eight hex digits, so
            // -1 shows as FFFFFFFF and an unlisted 3 falls back to EXTIO_ERROR.
            Assert.Equal("", info.DecodingDeviceInfoHwError(DeviceInfoHwClass.HW_NO_ERROR));
            Assert.Equal("EXTIO_ERROR_WRONG_SN.\nCode:00000010", info.DecodingDeviceInfoHwError(DeviceInfoHwClass.EXTIO_ERROR_WRONG_SN));
            Assert.Equal("Class initialize error.\nCode:FFFFFFFF", info.DecodingDeviceInfoHwError(-1));
            Assert.Equal("EXTIO_ERROR.\nCode:00000003", info.DecodingDeviceInfoHwError(3));
        }

        [Fact]
        public void CalibrationCompatibilityFollowsSpanAndPoints()
        {
            UserCalibration cal = new UserCalibration();
            // With no calibration done, nothing matches.
            Assert.Equal(CalCompatibleResult.Incompatible, cal.CalcCompatibleResult(1, 100, 201));
            // Done records the calibrated start 1, stop 100 and 201 points.
            cal.Done(1, 100, 201);
            Assert.Equal(CalCompatibleResult.Matching, cal.CalcCompatibleResult(1, 100, 201));
            // Fewer points over the same span, or a span inside 1..100, can be interpolated. A
            // start of 0.5 lies outside the calibrated span, so it is incompatible.
            Assert.Equal(CalCompatibleResult.Interpolate, cal.CalcCompatibleResult(1, 100, 101));
            Assert.Equal(CalCompatibleResult.Interpolate, cal.CalcCompatibleResult(10, 50, 201));
            Assert.Equal(CalCompatibleResult.Incompatible, cal.CalcCompatibleResult(0.5, 100, 201));
            // Discard returns the calibration to the state before Done.
            cal.Discard();
            Assert.Equal(CalCompatibleResult.Incompatible, cal.CalcCompatibleResult(1, 100, 201));
        }
    }

    public class MenuTests
    {
        [Fact]
        public void EachInputRunsTheFunctionOfItsSlot()
        {
            List<string> log = new List<string>();
            Func<int, int> key = n => { log.Add("key" + n); return 0; };
            Func<double, int> Log(string name) => v => { log.Add(name); return 0; };
            // The arguments are six pairs of button texts, six button functions, the knob, the
            // knob key, then eight functions taking a double. Only Btn3, the knob, the knob key,
            // Enter, the up and down arrows and UpRigth are exercised.
            Menu m = new Menu("A", "a", "B", "b", "C", "c", "D", "d", "E", "e", "F", "f",
                              key, key, key, key, key, key,
                              (dir, count) => { log.Add("knob " + dir + " " + count); return 0; },
                              () => { log.Add("knob key"); return 0; },
                              Log("enter"), Log("2"), Log("3"), Log("up"), Log("down"), Log("page up"), Log("7"), Log("8"));
            m.Btn3Function(3);
            m.KnobFunction(IncrDirection.Down, 2);
            m.KnobKeyFunction();
            m.EnterFunction(1.5);
            m.UpArrFunction(1);
            m.DownArrFunction(1);
            m.UpRigthFunction(1);
            Assert.Equal(new[] { "key3", "knob Down 2", "knob key", "enter", "up", "down", "page up" }, log);
            // Btn5 takes the fifth pair of texts.
            Assert.Equal(new[] { "E", "e" }, new[] { m.Btn5AStr, m.Btn5BStr });

            // The page a form starts with does nothing on any input.
            Menu empty = new Menu();
            // The sum is 0 only when each function returns 0.
            Assert.Equal(0, empty.Btn1Function(1) + empty.KnobFunction(IncrDirection.Up, 1) + empty.KnobKeyFunction() + empty.EnterFunction(0));
        }
    }
}
