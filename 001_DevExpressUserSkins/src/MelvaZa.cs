/*
 * Provides a fixed two-entry skin name list through one property.
 */
namespace DevExpress.UserSkins {
    public class MelvaZa {
        /// <summary>
        /// Each read allocates a fresh array.
        /// </summary>
        public string[] SkinInfo1 { get { return new string[] { "Office 2016 Colorful - Valvovo", "office 2016 colorful - valvovo." }; } }
    }
}
