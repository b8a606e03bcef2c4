// Stand-in for the outside settings framework: a settings object whose public properties are
// reached by name as items (value, limits, steps, visibility, translated names, change event),
// the attributes that describe them, and the type converters of the settings grid.
// Written from the callers in src/.
namespace RaltaLia.Settings
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    public delegate void SettingsHandler(object sender, SettingEventArgs args);

    public class SettingEventArgs : EventArgs
    {
        public SettingEventArgs(SettingItem setting)
        {
            Setting = setting;
        }

        public SettingItem Setting { get; private set; }
    }

    /// <summary>
    /// Base of a settings object: every public property with a getter and a setter is an item,
    /// reached with <c>this["PropertyName"]</c>.
    /// </summary>
    public class Setting
    {
        private readonly Dictionary<string, SettingItem> items = new Dictionary<string, SettingItem>();

        public Setting()
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0
                    && property.GetGetMethod() != null && property.GetSetMethod() != null)
                {
                    items[property.Name] = new SettingItem(this, property);
                }
            }
        }

        public SettingItem this[string propertyName]
        {
            get { return items[propertyName]; }
        }

        /// <summary>Sends one setting to where it applies; nothing to do in the base.</summary>
        public virtual void WriteSetting(string name)
        {
        }

        /// <summary>Sends every setting to where it applies; nothing to do in the base.</summary>
        public virtual void WriteAllSettings()
        {
        }
    }

    /// <summary>One property of a <see cref="Setting"/>, with what its attributes say about it.</summary>
    public class SettingItem
    {
        private static readonly Dictionary<string, ResourceManager> resourceManagers = new Dictionary<string, ResourceManager>();

        private readonly Setting owner;
        private readonly PropertyInfo property;
        private readonly TranslationAttribute translation;
        private string displayName;
        private string description;

        internal SettingItem(Setting owner, PropertyInfo property)
        {
            this.owner = owner;
            this.property = property;

            BrowsableAttribute browsable = property.GetCustomAttribute<BrowsableAttribute>();
            Visible = browsable == null || browsable.Browsable;
            ReadOnlyAttribute readOnly = property.GetCustomAttribute<ReadOnlyAttribute>();
            ReadOnly = readOnly != null && readOnly.IsReadOnly;

            ValidationAttribute validation = property.GetCustomAttribute<ValidationAttribute>();
            if (validation != null)
            {
                Bottom = Convert.ChangeType(validation.Min, validation.Type, CultureInfo.InvariantCulture);
                Up = Convert.ChangeType(validation.Max, validation.Type, CultureInfo.InvariantCulture);
                Format = validation.Format;
            }
            StepAttribute step = property.GetCustomAttribute<StepAttribute>();
            if (step != null)
            {
                CoarseStep = step.Coarse;
                FineStep = step.Fine;
            }
            translation = property.GetCustomAttribute<TranslationAttribute>();
        }

        public string Name
        {
            get { return property.Name; }
        }

        public string PropertyName
        {
            get { return property.Name; }
        }

        /// <summary>
        /// The property's value, boxed in the property's type. A value of another type is
        /// converted (an integer to the enum, a number to the property's numeric type). Every
        /// assignment raises <see cref="SettingsChanged"/>.
        /// </summary>
        public object Value
        {
            get { return property.GetValue(owner, null); }
            set
            {
                Type type = property.PropertyType;
                object converted = value;
                if (value != null && !type.IsInstanceOfType(value))
                {
                    if (type.IsEnum)
                    {
                        converted = Enum.ToObject(type, value);
                    }
                    else if (value is IConvertible)
                    {
                        converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    }
                }
                property.SetValue(owner, converted, null);

                SettingsHandler handler = SettingsChanged;
                if (handler != null)
                {
                    handler(this, new SettingEventArgs(this));
                }
            }
        }

        public bool Visible { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>Lowest allowed value (from [Validation]), null when unbounded.</summary>
        public object Bottom { get; set; }
        /// <summary>Highest allowed value (from [Validation]), null when unbounded.</summary>
        public object Up { get; set; }
        /// <summary>Display format, e.g. "0.00" (from [Validation]).</summary>
        public object Format { get; set; }
        public object FineStep { get; set; }
        public object CoarseStep { get; set; }
        /// <summary>The enum values offered for choice: an object[], or null for all of them.</summary>
        public object AllowedEnumValues { get; set; }

        /// <summary>
        /// The text given to <see cref="SetDisplayName"/>, else the translated name of the
        /// [Translation] key in the current UI culture, else the property name.
        /// </summary>
        public string DisplayName
        {
            get { return displayName ?? Translate(translation == null ? null : translation.DisplayNameKey) ?? property.Name; }
        }

        public string Category
        {
            get { return Translate(translation == null ? null : translation.CategoryKey) ?? ""; }
        }

        public string Description
        {
            get { return description ?? Translate(translation == null ? null : translation.DescriptionKey) ?? ""; }
        }

        public event SettingsHandler SettingsChanged;

        public void SetDisplayName(string text)
        {
            displayName = text;
        }

        public void SetDescription(string text)
        {
            description = text;
        }

        /// <summary>Reads a key of the [Translation] resource in the current UI culture.</summary>
        private string Translate(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            Assembly assembly = property.DeclaringType.Assembly;
            string cacheKey = translation.ResourceBaseName + "|" + assembly.FullName;
            ResourceManager resources;
            lock (resourceManagers)
            {
                if (!resourceManagers.TryGetValue(cacheKey, out resources))
                {
                    resources = new ResourceManager(translation.ResourceBaseName, assembly);
                    resourceManagers[cacheKey] = resources;
                }
            }
            try
            {
                return resources.GetString(key, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }

    /// <summary>Where a setting's name, category and description are translated.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TranslationAttribute : Attribute
    {
        public TranslationAttribute(string resourceBaseName, int order, string categoryKey, string displayNameKey, string descriptionKey)
        {
            ResourceBaseName = resourceBaseName;
            CategoryKey = categoryKey;
            DisplayNameKey = displayNameKey;
            DescriptionKey = descriptionKey;
        }

        public string ResourceBaseName { get; private set; }
        public string CategoryKey { get; private set; }
        public string DisplayNameKey { get; private set; }
        public string DescriptionKey { get; private set; }
    }

    /// <summary>The limits and display format of a numeric setting.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidationAttribute : Attribute
    {
        public ValidationAttribute(Type type, object min, object max, string format, bool allowOutOfRange)
        {
            Type = type;
            Min = min;
            Max = max;
            Format = format;
        }

        public Type Type { get; private set; }
        public object Min { get; private set; }
        public object Max { get; private set; }
        public string Format { get; private set; }
    }

    /// <summary>The coarse and fine steps by which a numeric setting is changed.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StepAttribute : Attribute
    {
        public StepAttribute(object coarse, object fine)
        {
            Coarse = coarse;
            Fine = fine;
        }

        public object Coarse { get; private set; }
        public object Fine { get; private set; }
    }

    /// <summary>Enum converter offering only the setting's allowed values, when it has some.</summary>
    public class EnumerationConverter : EnumConverter
    {
        public EnumerationConverter(Type type) : base(type)
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Setting setting = context == null ? null : context.Instance as Setting;
            if (setting != null && context.PropertyDescriptor != null)
            {
                object[] allowed = setting[context.PropertyDescriptor.Name].AllowedEnumValues as object[];
                if (allowed != null)
                {
                    return new StandardValuesCollection(allowed);
                }
            }
            return base.GetStandardValues(context);
        }
    }

    /// <summary>Float converter; parses and formats with the culture it is given (the current one).</summary>
    public class FloatTypeConverter : SingleConverter
    {
    }

    /// <summary>Integer converter; parses and formats with the culture it is given (the current one).</summary>
    public class IntTypeConverter : Int32Converter
    {
    }

    public enum StartStopStatus
    {
        OFF,
        ON
    }

    /// <summary>The application-wide settings: the language code of the user interface.</summary>
    public class LVAppSettings : Setting
    {
        public LVAppSettings()
        {
            Language = "en";
        }

        public string Language { get; set; }
    }
}
