/*
 * A List of DeviceSetting entries, the unit that DeviceSettingFile reads and writes.
 */
using System.Collections.Generic;

namespace GraphLib
{
	public class DeviceSettingList : List<DeviceSetting>
	{
		public DeviceSettingList()
			: base()
		{

		}
	}
}
