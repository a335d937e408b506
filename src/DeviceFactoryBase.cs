/*
 * Opens measuring instruments either over USB through VISA or over GPIB, choosing by the device
 * entry's USB flag. Instance methods look up the entry by index in the held device list and ask
 * the subclass for vendor and product numbers to build the USB resource name. The static
 * OpenDevice does the same from a single DeviceSetting.
 */
using System;
using System.Runtime.CompilerServices;

namespace GraphLib
{
    public abstract class DeviceFactoryBase : DeviceFactory
    {
		protected DeviceSettingList deviceList;

        /// <summary>
        /// Ventor番号を返す
        /// </summary>
        /// <param name="index">Instrument番号</param>
        /// <returns>Vendor番号</returns>
		public abstract string GetVenderNo(int index);

        /// <summary>
        /// Product番号を返す
        /// </summary>
        /// <param name="index">Instrument番号</param>
        /// <returns>Product番号</returns>
		public abstract string GetProductNo(int index);

		public DeviceSettingList DeviceList
		{
			get { return deviceList; }
			set { deviceList = value; }
		}
    	public DeviceFactoryBase(DeviceSettingList deviceList)
        {
			this.deviceList = deviceList;
        }

        /// <summary>
        /// no indexes deviceList, and that entry's useUSB flag alone decides the transport.
        /// </summary>
        public DeviceInterface open(int no)
        {
            if (deviceList[no].useUSB)
            {
                return openFromUSB(no);
            }
            else
            {
                return openFromGPIB(no);
            }
        }

        public virtual VisaDevice openFromUSB(int no)
        {
            string venderNo = GetVenderNo(no);
            string productNo = GetProductNo(no);
            // The resource name follows the VISA form USB0::vendor::product::serial::INSTR, with
            // the serial number taken from the same list entry.
            return VisaDevice.Open("USB0::" + venderNo + "::" + productNo + "::" + deviceList[no].usbSerialNo + "::INSTR");
        }
        public virtual VisaDevice openFromUSB(string venderNo, string productNo, string serialNo)
        {
            return VisaDevice.Open("USB0::" + venderNo + "::" + productNo + "::" +  serialNo + "::INSTR");
        }
        public virtual VisaDevice openFromUSB(string resource)
        {
            return VisaDevice.Open(resource);
        }

        public GPIBDevice openFromGPIB(int no)
        {
			return GPIBDevice.Open(deviceList[no].gpibAddress);
        }


        public static DeviceInterface OpenDevice(DeviceSetting device)
        {
            DeviceInterface gpibDevice;

            if (device.UseUSB)
            {
                return VisaDevice.Open("USB0::" + device.VenderCode + "::" + device.ProductCode + "::" + device.USBSerialNo + "::INSTR");
            }

            // Only GPIB failures are caught here, and the original exception is replaced by one
            // with a fixed message; USB open errors pass through unchanged.
            try
            {
                gpibDevice = GPIBDevice.Open(device.GPIBAddress);
            }
            catch (Exception)
            {
                throw new Exception("Unable to open board.");
            }

            return gpibDevice;
        }
    }
}
