/*
 * Opens a device by number and holds a replaceable device setting list.
 */
namespace GraphLib
{
    public interface DeviceFactory
    {
        DeviceInterface open(int no);

        DeviceSettingList DeviceList
        {
            get;
            set;
        }
    }
}
