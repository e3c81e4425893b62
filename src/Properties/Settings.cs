using System.Configuration;

namespace Ixbenix.Properties
{
    /// <summary>
    /// The user's settings of the program, kept between runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Whether this computer may still ask for a trial licence.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool btnActiveTrial
        {
            get => (bool)this[nameof(btnActiveTrial)];
            set => this[nameof(btnActiveTrial)] = value;
        }

        /// <summary>
        /// The sale screen's basket column width as a share against the touch menu; 0 keeps
        /// the screen's own.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double SaleGridWidth
        {
            get => (double)this[nameof(SaleGridWidth)];
            set => this[nameof(SaleGridWidth)] = value;
        }
    }
}
