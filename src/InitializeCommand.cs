using System;
using System.Collections;
using System.IO;

namespace GraphLib
{
    /// <summary>
    /// Hands ParentFormBase its factories and the menu texts of the language file beside the
    /// program. No device factory is made: nothing calls one.
    /// </summary>
    public class InitializeCommand : Command
    {
        public Hashtable execute()
        {
            Hashtable ret = new Hashtable();
            ret["dataFactory"] = new DefaultMeasuredDataFactory();
            ret["settingFormFactory"] = new DefaultSettingFormFactory();
            ret["languageSetting"] = new ParseConfigFileCommand(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "language.txt")).execute();
            return ret;
        }
    }
}
