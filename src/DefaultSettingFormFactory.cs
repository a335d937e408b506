/*
 * Builds the settings dialogs: a graph settings form for a single new data item or for several
 * data with an existing setting and axis set, and a connection form.
 */
using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// Makes the program's graph settings dialog and connection dialog.
    /// </summary>
    public class DefaultSettingFormFactory : SettingFormFactory
    {
        public GraphSettingFormInterface createGraphSettingForm(MeasuredData data)
        {
            // A null setting and axis set make the form start from its defaults.
            return new GraphSettingForm(new MeasuredData[] { data }, null, null);
        }

        public GraphSettingFormInterface createGraphSettingForm(MeasuredData[] data, GraphSetting setting, AxisSet axisSet)
        {
            return new GraphSettingForm(data, setting, axisSet);
        }

        public Form createConnectionSettingForm(DeviceFactory deviceFactory)
        {
            return new DeviceConnectionForm();
        }
    }
}
