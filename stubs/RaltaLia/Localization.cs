// Stand-in for the outside language framework: the current language, the registry of translatable
// containers and their translation ids, and the lookup of an assembly's translation resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Localization
{
    /// <summary>A container whose texts follow the language: its resources and its re-translation.</summary>
    public interface ITranslatableContainer
    {
        ResourceManager GetRessMgr();
        void OnTranslate(object sender, EventArgs e);
    }

    public static class LVLanguage
    {
        private const string DefaultLanguage = "en";
        private const string TranslationSuffix = "Resources.Translation.Strings.resources";

        private static string language = DefaultLanguage;
        private static readonly Dictionary<Assembly, ResourceManager> managers = new Dictionary<Assembly, ResourceManager>();

        /// <summary>Key: a translatable container; value: its LVLanguagePropertyProvider or null.</summary>
        public static Hashtable LanguagePropertyProviderHashtable = new Hashtable();

        public static void InitializeResourceManager()
        {
            language = DefaultLanguage;
        }

        public static string GetLanguage()
        {
            return language;
        }

        /// <summary>
        /// Makes code the UI and formatting culture of the calling thread and the default of every
        /// thread (a culture set inside an Invoke or a remoting call does not outlast it), then
        /// re-translates every registered container (provider texts first, then its OnTranslate).
        /// </summary>
        public static void SetLanguage(string code)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture(code);
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            language = code;

            foreach (DictionaryEntry entry in new ArrayList(LanguagePropertyProviderHashtable))
            {
                object container = entry.Key;
                LVLanguagePropertyProvider provider = (LVLanguagePropertyProvider)entry.Value;
                Control control = container as Control;
                if (control != null && control.IsDisposed)
                {
                    continue;
                }
                MethodInvoker work = delegate { Translate(container, provider, culture); };
                if (control != null && control.InvokeRequired)
                {
                    control.Invoke(work);
                }
                else
                {
                    work();
                }
            }
        }

        private static void Translate(object container, LVLanguagePropertyProvider provider, CultureInfo culture)
        {
            // The work may run on the container's own thread, which must read in the same culture.
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            ITranslatableContainer translatable = container as ITranslatableContainer;
            if (provider != null && translatable != null)
            {
                ResourceManager manager = translatable.GetRessMgr();
                foreach (KeyValuePair<object, string> pair in provider.Entries)
                {
                    string text = manager == null ? null : manager.GetString(pair.Value, culture);
                    if (text == null)
                    {
                        continue;
                    }
                    if (pair.Key is Control)
                    {
                        ((Control)pair.Key).Text = text;
                    }
                    else if (pair.Key is MenuItem)
                    {
                        ((MenuItem)pair.Key).Text = text;
                    }
                }
            }
            if (translatable != null)
            {
                translatable.OnTranslate(container, EventArgs.Empty);
            }
            else if (container is LVForm)
            {
                ((LVForm)container).OnTranslate(container, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The resource manager of the assembly's "...Resources.Translation.Strings" resources
        /// (one per assembly), or null when the assembly has none.
        /// </summary>
        public static ResourceManager GetTranslateResManager(Assembly assembly)
        {
            lock (managers)
            {
                ResourceManager manager;
                if (!managers.TryGetValue(assembly, out manager))
                {
                    foreach (string name in assembly.GetManifestResourceNames())
                    {
                        if (name.EndsWith(TranslationSuffix, StringComparison.Ordinal))
                        {
                            manager = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
                            break;
                        }
                    }
                    managers[assembly] = manager;
                }
                return manager;
            }
        }
    }
}
