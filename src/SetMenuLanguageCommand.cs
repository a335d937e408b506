using System.Collections;
using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// Replaces each menu text that is a key of the language table (file_open, ...) by the
    /// table's text, sub-menus included; other texts, such as separators, stay as they are.
    /// </summary>
    public class SetMenuLanguageCommand : Command
    {
        private Menu.MenuItemCollection menuItems;
        private Hashtable languageSetting;

        public SetMenuLanguageCommand(Menu.MenuItemCollection menuItems, Hashtable languageSetting)
        {
            this.menuItems = menuItems;
            this.languageSetting = languageSetting;
        }

        /// <summary>
        /// The menus are changed in place; the returned table is empty.
        /// </summary>
        public Hashtable execute()
        {
            setLanguage(menuItems);
            return new Hashtable();
        }

        private void setLanguage(Menu.MenuItemCollection items)
        {
            foreach (MenuItem item in items)
            {
                if (languageSetting.ContainsKey(item.Text))
                {
                    item.Text = (string)languageSetting[item.Text];
                }
                setLanguage(item.MenuItems);
            }
        }
    }
}
