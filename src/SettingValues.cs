/*
 * Points registry-backed settings at a "Settings" key under the entry assembly's registry path,
 * optionally extended by a subkey. The first two constructors pass true as the base's first flag;
 * the others take it from isUser.
 */
using System.IO;


namespace QuabeNix.QuaneVik
{
    internal sealed class SettingValues : RegistrySettings
    {
        static readonly string RootKey = Path.Combine( AppInfo.Entry.AssemblyRegistryPath, "Settings" );
        static readonly string RootKeyWow6432 = Path.Combine( AppInfo.Entry.AssemblyRegistryPathWow6432, "Settings" );


        public SettingValues()
            : base( true, RootKey ) { }

        public SettingValues( string subKey )
            : base( true, System.IO.Path.Combine( RootKey, subKey ) ) { }

        public SettingValues( string subKey, bool isUser )
            : base( isUser, System.IO.Path.Combine( RootKey, subKey ) ) { }

        /// <summary>
        /// Picks the alternate root only when isWow6432 is true; e.g. subKey "Grid" with false
        /// yields RootKey\Grid.
        /// </summary>
        public SettingValues( string subKey, bool isUser, bool isWow6432 )
            : base( isUser, System.IO.Path.Combine( isWow6432 ? RootKeyWow6432 : RootKey, subKey ) ) { }


        /// <summary>
        /// Returns a PBKDF2 key for encrypting and decrypting sensitive settings.
        /// </summary>
        /// <returns>PBKDF2 key</returns>
        protected override string GetSecureKey()
        {
            return "SETTINGS-SECURE-KEY-PLACEHOLDER";
        }
    }
}
