namespace RaltaLia.Instruments.CalsaRen
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;
    using RaltaLia.Settings;
    using RaltaLia.Instruments.CalsaRen.Resources.Translation;

    /// <summary>
    /// Settings panel docked at the right of the main form: a property grid of the visible
    /// thyristor settings, with their display names, categories, help texts, read-only flags and
    /// allowed values, kept current as the settings change.
    /// </summary>
    public class CalsaRenSettingsPanel : DockContent
    {
        private Label serialNumberLabel;
        private PropertyGrid settingsGrid;
        private CalsaRenSettings settings;
        private bool refreshPending = false;

        public CalsaRenSettingsPanel()
        {
            this.serialNumberLabel = new Label();
            this.settingsGrid = new PropertyGrid();

            this.serialNumberLabel.Dock = DockStyle.Top;
            this.serialNumberLabel.Height = 20;
            this.settingsGrid.Dock = DockStyle.Fill;
            this.settingsGrid.ToolbarVisible = false;

            this.Controls.Add(this.settingsGrid);
            this.Controls.Add(this.serialNumberLabel);
            this.CloseButton = false;
            this.Text = Strings.LKEY_113.Replace("&", "");
        }

        /// <summary>
        /// Shows the serial number of the interface the settings are written to.
        /// </summary>
        public void SetSerialNumber(string serialNumber)
        {
            this.serialNumberLabel.Text = Strings.SerialNumberPrefix + serialNumber;
        }

        /// <summary>
        /// Shows the settings in the grid. Only the visible settings are listed, and every change
        /// of a setting refreshes the grid, since a change can show, hide or lock other settings.
        /// </summary>
        public void InitGrid(CalsaRenSettings settings)
        {
            this.settings = settings;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(settings))
            {
                if (property.ComponentType == settings.GetType())
                    settings[property.Name].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
            }
            TypeDescriptor.AddProvider(new SettingsDescriptionProvider(TypeDescriptor.GetProvider(settings), settings), settings);
            this.settingsGrid.SelectedObject = settings;
        }

        private void OnSettingsChanged(object sender, SettingEventArgs args)
        {
            // Changes come in cascades and from other threads: the grid is rebuilt once, on the
            // UI thread, after the cascade is over.
            if (this.refreshPending || !this.IsHandleCreated)
                return;
            this.refreshPending = true;
            this.BeginInvoke(new MethodInvoker(this.RefreshGrid));
        }

        private void RefreshGrid()
        {
            this.refreshPending = false;
            this.settingsGrid.SelectedObject = null;
            this.settingsGrid.SelectedObject = this.settings;
        }

        /// <summary>Describes the settings object to the grid through its setting items.</summary>
        private class SettingsDescriptionProvider : TypeDescriptionProvider
        {
            private CalsaRenSettings settings;

            public SettingsDescriptionProvider(TypeDescriptionProvider parent, CalsaRenSettings settings) : base(parent)
            {
                this.settings = settings;
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new SettingsTypeDescriptor(base.GetTypeDescriptor(objectType, instance), this.settings);
            }
        }

        private class SettingsTypeDescriptor : CustomTypeDescriptor
        {
            private CalsaRenSettings settings;

            public SettingsTypeDescriptor(ICustomTypeDescriptor parent, CalsaRenSettings settings) : base(parent)
            {
                this.settings = settings;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> visible = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor property in base.GetProperties(attributes))
                {
                    if (property.ComponentType == this.settings.GetType() && this.settings[property.Name].Visible)
                        visible.Add(new SettingPropertyDescriptor(property, this.settings[property.Name]));
                }
                return new PropertyDescriptorCollection(visible.ToArray());
            }
        }

        /// <summary>
        /// One setting in the grid. An edit goes through the setting's Value, so the settings'
        /// change handlers run; a value outside Bottom..Up is refused and the old value stays.
        /// </summary>
        private class SettingPropertyDescriptor : PropertyDescriptor
        {
            private PropertyDescriptor property;
            private SettingItem setting;

            public SettingPropertyDescriptor(PropertyDescriptor property, SettingItem setting) : base(property)
            {
                this.property = property;
                this.setting = setting;
            }

            public override string DisplayName { get { return this.setting.DisplayName; } }
            public override string Category { get { return this.setting.Category; } }
            public override string Description { get { return this.setting.Description; } }
            public override bool IsReadOnly { get { return this.setting.ReadOnly; } }
            public override Type ComponentType { get { return this.property.ComponentType; } }
            public override Type PropertyType { get { return this.property.PropertyType; } }
            public override TypeConverter Converter { get { return this.property.Converter; } }

            public override object GetValue(object component)
            {
                return this.setting.Value;
            }

            public override void SetValue(object component, object value)
            {
                if (this.setting.Bottom != null && this.setting.Up != null &&
                    (Convert.ToDouble(value) < Convert.ToDouble(this.setting.Bottom) || Convert.ToDouble(value) > Convert.ToDouble(this.setting.Up)))
                {
                    throw new ArgumentOutOfRangeException(this.setting.DisplayName, value,
                        string.Format("{0} .. {1}", this.setting.Bottom, this.setting.Up));
                }
                this.setting.Value = value;
            }

            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
