/*
 * Sends text commands to a device and returns its text replies.
 */
namespace GraphLib
{
    public interface DeviceController
    {
        void sendCommand(string str);
        string getResponse(string str);
    }
}
