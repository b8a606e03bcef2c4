// Stand-in for the outside forms framework: the base forms (translatable form, module form with
// its menu hooks, connections form), thread-safe text setters, the translation-id and id
// providers that designer code fills, and the module menu that routes item events to its form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
    /// <summary>The base form: a help provider for designer code and a translation hook.</summary>
    public class LVForm : Form
    {
        protected HelpProvider mHelpProvider = new HelpProvider();

        /// <summary>Called after a language change; derived forms re-read their texts here.</summary>
        public virtual void OnTranslate(object sender, EventArgs e)
        {
        }
    }

    /// <summary>The main form of a module: initialization hook and the module menu's events.</summary>
    public class LVModuleForm : LVForm
    {
        protected virtual void Initialize()
        {
        }

        protected virtual void OnMenuItemClick(object sender, EventArgs e)
        {
        }

        protected virtual void OnMenuPopUp(object sender, EventArgs e)
        {
        }

        internal void RaiseMenuItemClick(object sender, LVModuleMenuEventArgs e)
        {
            OnMenuItemClick(sender, e);
        }

        internal void RaiseMenuPopUp(object sender, LVModuleMenuEventArgs e)
        {
            OnMenuPopUp(sender, e);
        }
    }

    /// <summary>
    /// A window showing a connection diagram. On Load it translates itself (the derived form sets
    /// its title and picture there) and registers for later language changes.
    /// </summary>
    public class LVConnectionsForm : LVForm
    {
        public PictureBox PictureDiagram;

        public LVConnectionsForm()
        {
            PictureDiagram = new PictureBox();
            PictureDiagram.Dock = DockStyle.Fill;
            PictureDiagram.SizeMode = PictureBoxSizeMode.Zoom;
            PictureDiagram.BackColor = Color.White;
            Controls.Add(PictureDiagram);
        }

        public Image Picture
        {
            get { return PictureDiagram.Image; }
            set { PictureDiagram.Image = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            LVLanguage.LanguagePropertyProviderHashtable[this] = null;
            OnTranslate(this, EventArgs.Empty);
            base.OnLoad(e);
        }

        protected override void Dispose(bool disposing)
        {
            LVLanguage.LanguagePropertyProviderHashtable.Remove(this);
            base.Dispose(disposing);
        }
    }

    /// <summary>Setters that may be called from any thread; they run on the target's UI thread.</summary>
    public static class LVThreadSafe
    {
        public static void SetText(Control control, string text)
        {
            if (control.InvokeRequired)
            {
                control.Invoke((MethodInvoker)delegate { control.Text = text; });
            }
            else
            {
                control.Text = text;
            }
        }

        /// <summary>
        /// Sets the named property of target to the string that key has in the strongly typed
        /// resource class resourceType (its ResourceManager, in its Culture or the UI culture).
        /// A key the resources lack leaves the property as it is.
        /// </summary>
        public static void SetPropertyFromResKey(object target, Type resourceType, string key, string propertyName, object[] index = null)
        {
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            ResourceManager manager = (ResourceManager)resourceType.GetProperty("ResourceManager", statics).GetValue(null, null);
            PropertyInfo cultureProperty = resourceType.GetProperty("Culture", statics);
            CultureInfo culture = cultureProperty == null ? null : (CultureInfo)cultureProperty.GetValue(null, null);
            string text = manager.GetString(key, culture ?? CultureInfo.CurrentUICulture);
            if (text == null)
            {
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Control control = target as Control;
            if (control != null && control.InvokeRequired)
            {
                control.Invoke((MethodInvoker)delegate { property.SetValue(target, text, index); });
            }
            else
            {
                property.SetValue(target, text, index);
            }
        }
    }

    /// <summary>Holds the translation id (resource key) of each component of a container.</summary>
    public class LVLanguagePropertyProvider : Component
    {
        private readonly Dictionary<object, string> ids = new Dictionary<object, string>();

        public LVLanguagePropertyProvider(IContainer container)
        {
            container.Add(this);
        }

        public void SetTranslationID(object component, string key)
        {
            ids[component] = key;
        }

        public string GetTranslationID(object component)
        {
            string key;
            return ids.TryGetValue(component, out key) ? key : null;
        }

        /// <summary>Every (component, translation id) pair, for LVLanguage.</summary>
        internal IEnumerable<KeyValuePair<object, string>> Entries
        {
            get { return ids; }
        }
    }

    /// <summary>Holds a command id for each component (menu items).</summary>
    public class LVIdPropertyProvider : Component
    {
        private readonly Dictionary<object, string> ids = new Dictionary<object, string>();

        public LVIdPropertyProvider(IContainer container)
        {
            container.Add(this);
        }

        public void SetId(object component, string id)
        {
            ids[component] = id;
        }

        public string GetId(object component)
        {
            string id;
            return ids.TryGetValue(component, out id) ? id : null;
        }
    }

    public class LVModuleMenuEventArgs : EventArgs
    {
        public LVModuleMenuEventArgs(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    /// <summary>
    /// A main menu whose items carry ids (IdProvider). After EnableItemEvents, a click on a leaf
    /// item with an id reaches its form's OnMenuItemClick, and the opening of an item with
    /// sub-items and an id reaches OnMenuPopUp, both with that id.
    /// </summary>
    public class LVModuleMenu : MainMenu
    {
        public LVIdPropertyProvider IdProvider { get; set; }

        public void EnableItemEvents()
        {
            foreach (MenuItem item in MenuItems)
            {
                EnableItemEvents(item);
            }
        }

        private void EnableItemEvents(MenuItem item)
        {
            string id = IdProvider == null ? null : IdProvider.GetId(item);
            if (id != null)
            {
                if (item.MenuItems.Count > 0)
                {
                    item.Popup += delegate(object sender, EventArgs e)
                    {
                        LVModuleForm form = GetForm() as LVModuleForm;
                        if (form != null)
                        {
                            form.RaiseMenuPopUp(sender, new LVModuleMenuEventArgs(id));
                        }
                    };
                }
                else
                {
                    item.Click += delegate(object sender, EventArgs e)
                    {
                        LVModuleForm form = GetForm() as LVModuleForm;
                        if (form != null)
                        {
                            form.RaiseMenuItemClick(sender, new LVModuleMenuEventArgs(id));
                        }
                    };
                }
            }
            foreach (MenuItem child in item.MenuItems)
            {
                EnableItemEvents(child);
            }
        }
    }
}
