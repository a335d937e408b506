/*
 * Searches for, opens and talks to the simulated analyser over USB through VISA and over GPIB. The
 * tests read measured data and the reply to *IDN? from it. TestData's environment settings decide
 * its resource name, its address, its reply and the files it serves.
 */
using System;
using System.Collections.Generic;
using GraphLib;
using Xunit;

namespace GraphLib.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test calls Simulate. Only the first
        /// call runs TestData's static constructor, which sets the environment before any device
        /// code runs.
        /// </summary>
        public DeviceTests()
        {
            TestData.Simulate();
        }

        [Fact]
        public void UsbSearchOfTheConnectionFormFindsTheAnalyser()
        {
            // FindRsrc turns ? into any one character and keeps * and [0-9] as regex syntax. The
            // expression therefore matches USB0::0x0D4A::0x000F::1234::INSTR, whose fields Parse
            // splits into product and serial.
            List<string> found = VisaDevice.Enum("USB[0-9]::0x0D4A::?*::INSTR");
            Assert.Equal(new string[] { TestData.UsbResource }, found.ToArray());
            UsbTmcDevice device = UsbTmcDevice.Parse(found[0]);
            Assert.Equal("FRA5022", UsbTmcDeviceUtility.GetProductName(device.Product));
            Assert.Equal("1234", device.Serial);

            // No resource matches a different vendor field, so FindRsrc throws. Enum is expected
            // to return an empty list, not to pass the exception on.
            Assert.Empty(VisaDevice.Enum("USB[0-9]::0x0B21::?*::INSTR"));
        }

        [Fact]
        public void GpibSearchNamesTheModelAtTheAnalysersAddressOnly()
        {
            Assert.Equal("FRA5022", GPIBDevice.GetDeviceName(TestData.GpibAddress));
            // Address 6 fails in ibdev, and the model name is then expected to be empty.
            Assert.Equal("", GPIBDevice.GetDeviceName(TestData.GpibAddress + 1));
        }

        [Fact]
        public void DataOpenedFromTheAnalyserAreThoseOfTheServedFile()
        {
            // Data number 1 is the second path in FRA_SIM_DATA, lowpass-operated.dat. Data read
            // over either interface must therefore match that file point for point and carry no
            // file name.
            MeasuredData served = new DefaultMeasuredDataFactory().fromFile(TestData.SamplePath("lowpass-operated.dat"));
            DeviceSetting usb = new DeviceSetting("usb", "0x0D4A", "0x000F", "1234", 0, true);
            DeviceSetting gpib = new DeviceSetting("gpib", "", "", "", TestData.GpibAddress, false);
            using (ParentFormBase parent = new ParentFormBase(new InitializeCommand()))
            {
                DefaultMeasuredDataFactory factory = new DefaultMeasuredDataFactory();
                factory.Executer = parent;
                foreach (DeviceSetting setting in new DeviceSetting[] { usb, gpib })
                {
                    using (DeviceInterface device = DeviceFactoryBase.OpenDevice(setting))
                    {
                        MeasuredData read = factory.fromDevice(device, setting, 1);
                        Assert.Equal("", read.Filename);
                        Assert.Equal(served.Parameter.DataTitle, read.Parameter.DataTitle);
                        Assert.Equal(served.Contents[0].Count, read.Contents[0].Count);
                        for (int i = 0; i < served.Contents[0].Count; i++)
                        {
                            Assert.Equal(served.Contents[0][i].Frequency, read.Contents[0][i].Frequency);
                            Assert.Equal(served.Contents[0][i].Gain, read.Contents[0][i].Gain);
                            Assert.Equal(served.Contents[0][i].Phase, read.Contents[0][i].Phase);
                        }
                    }
                }
            }
            // Opening at any address but the analyser's is expected to throw.
            Assert.ThrowsAny<Exception>(() => DeviceFactoryBase.OpenDevice(new DeviceSetting("other", "", "", "", TestData.GpibAddress + 1, false)));
        }

        [Fact]
        public void ConsoleGetsTheAnalysersIdentityOverUsbAndGpib()
        {
            foreach (DeviceSetting setting in new DeviceSetting[] {
                new DeviceSetting("usb", "0x0D4A", "0x000F", "1234", 0, true),
                new DeviceSetting("gpib", "", "", "", TestData.GpibAddress, false) })
            {
                using (DeviceInterface device = DeviceFactoryBase.OpenDevice(setting))
                using (DeviceControlPanel console = new DeviceControlPanel())
                {
                    console.Controller = new DeviceInterfaceController(device);
                    // The analyser appends a newline to its identity, and getResponse must return
                    // the reply unchanged, newline included.
                    Assert.Equal("Simulated,FRA5022,1234,1.00\n", console.getResponse("*IDN?"));
                }
            }
        }

        [Fact]
        public void CommandWithoutReplyGivesAnEmptyReplyOverGpib()
        {
            using (DeviceInterface device = DeviceFactoryBase.OpenDevice(new DeviceSetting("gpib", "", "", "", TestData.GpibAddress, false)))
            {
                DeviceController controller = new DeviceInterfaceController(device);
                // FREQ 1000 leaves no reply, so ibrd times out with ERR and TIMO, and getResponse
                // must give an empty string. It runs on a task with a 10 s wait so that a read
                // that never ends fails the test instead of blocking it.
                System.Threading.Tasks.Task<string> reply = System.Threading.Tasks.Task.Run(() => controller.getResponse("FREQ 1000"));
                Assert.True(reply.Wait(10000), "the read did not end");
                Assert.Equal("", reply.Result);
            }
        }
    }
}
