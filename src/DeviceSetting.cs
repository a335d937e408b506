/*
 * Holds one instrument's connection entry: a display name, USB identifiers and a GPIB address,
 * with useUSB choosing which link applies.
 */
namespace GraphLib
{
	public class DeviceSetting
	{
		/// <summary>
		/// The fields are public as well as wrapped by properties; DeviceSettingFile.write reads
		/// name and gpibAddress directly.
		/// </summary>
		public string name;
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// DeviceSettingFile.read always passes empty venderCode and productCode values.
		/// </summary>
		public string venderCode;
		public string VenderCode
		{
			get { return venderCode; }
			set { venderCode = value; }
		}

		public string productCode;
		public string ProductCode
		{
			get { return productCode; }
			set { productCode = value; }
		}

		public string usbSerialNo;
		public string USBSerialNo
		{
			get { return usbSerialNo; }
			set { usbSerialNo = value; }
		}

		public int gpibAddress;
		public int GPIBAddress
		{
			get { return gpibAddress; }
			set { gpibAddress = value; }
		}

		public bool useUSB;

		public bool UseUSB
		{
			get { return useUSB; }
			set { useUSB = value; }
		}


		public DeviceSetting(string name, string vender, string product, string usbSerialNo,
								int gpibAddress, bool useUSB)
		{
			this.name = name;
			this.venderCode = vender;
			this.productCode = product;
			this.usbSerialNo = usbSerialNo;
			this.gpibAddress = gpibAddress;
			this.useUSB = useUSB;
		}

		
	}
}
