namespace GraphLib
{
    /// <summary>
    /// Sends commands to a device and reads its replies through its DeviceInterface.
    /// </summary>
    public class DeviceInterfaceController : DeviceController
    {
        private DeviceInterface device;

        public DeviceInterfaceController(DeviceInterface device)
        {
            this.device = device;
        }

        public void sendCommand(string str)
        {
            device.SendString(str);
        }

        public string getResponse(string str)
        {
            return device.ReadString(str);
        }
    }
}
