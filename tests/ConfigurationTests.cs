/*
 * Reads two text formats and checks them. The first is a tab-separated language file applied to a
 * nested menu. The second is a device settings file, written and then read back as blocks.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using GraphLib;
using Xunit;

namespace GraphLib.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void LanguageFileTranslatesNestedMenus()
        {
            string path = Path.GetTempFileName();
            // Each line is a key, a tab and a text. The second line has two tabs, yet only Open...
            // is expected, and a line with no tab must not stop the parse.
            File.WriteAllText(path, "file\tFile\nfile_open\t\tOpen...\nno tab here\ncursor_hair\tHair\n");
            Hashtable language = new ParseConfigFileCommand(path).execute();
            File.Delete(path);

            MainMenu menu = new MainMenu();
            MenuItem file = menu.MenuItems.Add("file");
            MenuItem open = file.MenuItems.Add("file_open");
            // Items whose key has no entry, such as - and cursor, keep their text. The nested
            // cursor_hair is still translated, so submenus are walked too.
            MenuItem separator = file.MenuItems.Add("-");
            MenuItem cursor = file.MenuItems.Add("cursor");
            MenuItem hair = cursor.MenuItems.Add("cursor_hair");
            new SetMenuLanguageCommand(menu.MenuItems, language).execute();

            Assert.Equal("File", file.Text);
            Assert.Equal("Open...", open.Text);
            Assert.Equal("-", separator.Text);
            Assert.Equal("cursor", cursor.Text);
            Assert.Equal("Hair", hair.Text);
        }

        [Fact]
        public void DeviceSettingsSurviveWriteAndReadAndABadAddressDropsItsBlock()
        {
            string path = Path.GetTempFileName();
            DeviceSettingList devices = new DeviceSettingList();
            devices.Add(new DeviceSetting("Bench", "0x0D4A", "0x000F", "1234", 0, true));
            devices.Add(new DeviceSetting("Rack", "", "", "", 7, false));
            Assert.True(DeviceSettingFile.write(path, devices));

            DeviceSettingList read = DeviceSettingFile.read(path);
            Assert.Equal(2, read.Count);
            Assert.Equal("Bench", read[0].Name);
            Assert.True(read[0].UseUSB);
            Assert.Equal("1234", read[0].USBSerialNo);
            Assert.Equal("Rack", read[1].Name);
            Assert.False(read[1].UseUSB);
            Assert.Equal(7, read[1].GPIBAddress);

            // Blocks are divided by blank lines. Block A has the address seven, which does not
            // parse, and the whole block is expected to be dropped. Block B uses spaces and
            // lower-case keys and is still read, as a USB device.
            File.WriteAllText(path, "Name\tA\nInterface\tGPIB\nGPIBAddress\tseven\n\nname B\ninterface usb\nGPIBAddress 0\n\n");
            read = DeviceSettingFile.read(path);
            File.Delete(path);
            Assert.Single(read);
            Assert.Equal("B", read[0].Name);
            Assert.True(read[0].UseUSB);
        }
    }
}
