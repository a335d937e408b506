/*
 * Loads and saves a DeviceSettingList as a plain text file of blank-line-separated blocks, one
 * block per device. write ends each block with an empty line, which is what read needs in order to
 * accept it. Vendor and product codes are not stored in the file. Both methods swallow errors
 * instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
namespace GraphLib
{
	public class DeviceSettingFile
	{
		#region 静的メソッド



		/// <summary>
		/// Blocks of "key value" lines are separated by empty lines, and keys ignore case. A block
		/// is added only when an empty line ends it. On an I/O error, the blocks read so far are
		/// returned and the file is closed.
		/// </summary>
		public static DeviceSettingList read(string filename)
		{
			DeviceSettingList deviceList = new DeviceSettingList();
			StreamReader reader = null;

			try
			{
				FileInfo fileInfo = new FileInfo(filename);
				reader = fileInfo.OpenText();

				string name = "";
				string usbSerialNo = "";
				string gpibAddress = "";
				string deviceInterface = "";

				while (!reader.EndOfStream)
				{
					string line = reader.ReadLine();

					if (line == "")
					{
						try
						{
							// Any interface value other than usb, in any letter case, selects
							// GPIB.
							bool useUSB = deviceInterface.Equals("usb", StringComparison.CurrentCultureIgnoreCase);
							// int.Parse throws when GPIBAddress is missing or not an integer, so
							// such a block is dropped silently. The finally block clears the
							// fields either way, so values never carry into the next block.
							deviceList.Add(new DeviceSetting(name, "", "", usbSerialNo,
											int.Parse(gpibAddress), useUSB
							));
						}
						catch (Exception)
						{
						}
						finally
						{

							name = "";
							deviceInterface = "";
							usbSerialNo = "";
							gpibAddress = "";
						}
						continue;
					}

					// Splits on runs of tabs or spaces and keeps only the first two tokens, so a
					// name containing spaces keeps only its first word. Lines with one token are
					// ignored.
					string[] splitedLine = Regex.Split(line, "[\t ]+");
					if (splitedLine != null && splitedLine.Length >= 2)
					{
						if (splitedLine[0].Equals("name", StringComparison.CurrentCultureIgnoreCase))
						{
							name = splitedLine[1];
						}
						else if (splitedLine[0].Equals("interface", StringComparison.OrdinalIgnoreCase))
						{
							deviceInterface = splitedLine[1];
						}
						else if (splitedLine[0].Equals("usbserialno", StringComparison.OrdinalIgnoreCase))
						{
							usbSerialNo = splitedLine[1];
						}
						else
						{
							if (splitedLine[0].Equals("gpibaddress", StringComparison.OrdinalIgnoreCase))
							{
								gpibAddress = splitedLine[1];
							}
						}
					}
				}
				reader.Close();
			}
			catch (Exception)
			{

			}
			finally
			{
				if (reader != null) reader.Close();
			}
			return deviceList;
		}

		/// <summary>
		/// Create truncates an existing file, and the method returns false on any exception.
		/// </summary>
		public static bool write(string filename, DeviceSettingList deviceList)
		{
			FileStream fileStream;
			StreamWriter writer;

			try
			{
				FileInfo fileInfo = new FileInfo(filename);
				// The writer and the file are closed on a failure too.
				using (fileStream = fileInfo.Create())
				using (writer = new StreamWriter(fileStream))
				{
					foreach (DeviceSetting info in deviceList)
					{
						// Example block: Name, Interface USB or GPIB, USBSerialNo, and GPIBAddress
						// 7, with a tab between each key and value.
						writer.WriteLine("Name\t{0}", info.name);
						writer.WriteLine("Interface\t{0}", info.UseUSB ? "USB" : "GPIB");
						writer.WriteLine("USBSerialNo\t{0}", info.USBSerialNo);
						writer.WriteLine("GPIBAddress\t{0}", info.gpibAddress);

						writer.WriteLine();
					}
					writer.Close();
					fileStream.Close();
					return true;
				}
			}catch(Exception){
				return false;
			}
		}
		#endregion
	}
}
